/*
 * Image target that hooks EasyAR target events in Awake. Finding a target calls
 * ScanManager.FindTarget, which stops scanning and updates the UI; lost, load and unload only log.
 */
using UnityEngine;
using EasyAR;

public class QJImageTargetBehaviour : ImageTargetBehaviour
{

    protected override void Awake()
    {
        base.Awake();
        // Handlers are added after base.Awake and are never removed.
        this.TargetFound += OnTargetFound;
        this.TargetLost += OnTargetLost;
        this.TargetLoad += OnTargetLoad;
        this.TargetUnload += OnTargetUnload;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    //找到目标回调
    private void OnTargetFound(TargetAbstractBehaviour behaviour) {
        Debug.Log("发现:" + this.Target.Name);
        // ScanManager.singleon must already be set by its Awake.
        ScanManager.singleon.FindTarget();
    }

    private void OnTargetLost(TargetAbstractBehaviour behaviour)
    {
        Debug.Log("Lost: " + this.Target.Id);
    }

    private void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
    {
        Debug.Log("Load target (" + status + "): " + this.Target.Id + " (" + this.Target.Name + ")" + "  -> " + tracker);
    }

    private void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
    {
        Debug.Log("Unload target (" + status + "): " + this.Target.Id + " (" + this.Target.Name + ")" + "  -> " + tracker);
    }
}
