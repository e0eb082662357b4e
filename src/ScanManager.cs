/*
 * Runs scanning and its UI. The static singleon, set in Awake, lets other scripts reach it. Start
 * keeps the screen awake, then finds the child ImageTracker and the Canvas UIManager. isTrack
 * records whether tracking was started, so MenuClick can pause tracking and RecoverTrack can
 * resume it. FindTarget stops tracking and may start the countdown that FindTargetCountdown ends.
 * StopUnity hides all UI and resets sound and ShowTargetManager state.
 */
using UnityEngine;
using EasyAR;

public class ScanManager : MonoBehaviour {

    public static ScanManager singleon;
    private ImageTrackerBehaviour tracker;
    private UIManager uiManager;
    private bool isTrack;

    private void Awake()
    {
        // Set in Awake so other scripts' Start and callbacks can use it.
        singleon = this;
    }

    // Use this for initialization
    void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        tracker = transform.Find("ImageTracker").GetComponent<ImageTrackerBehaviour>();
        uiManager = GameObject.Find("Canvas").GetComponent<UIManager>();
    }

    #region track
    //开始扫描
    public void StartTrack() {
        // isTrack changes only when the tracker was found; the scan box is shown either way.
        if (tracker != null)
        {
            tracker.StartTrack();
            isTrack = true;
        }
        uiManager.scanBox.SetActive(true);
    }

    //停止扫描
    public void StopTrack() {
        if (tracker != null) {
            tracker.StopTrack();
            isTrack = false;
        }
    }    

    //找到目标
    public void FindTarget() {
        StopTrack();
        uiManager.scanBox.SetActive(false);
        // The countdown starts only when ShowTargetManager has no found object yet.
        if (ShowTargetManager.singleon.findObj == null)
        {
            //显示倒计时
            uiManager.countDown.SetActive(true);
        }  
    }

    #endregion

    #region stopUnity
    public void StopUnity() {

        //隐藏扫描框
        uiManager.scanBox.SetActive(false);

        //隐藏倒数计时
        uiManager.countDown.SetActive(false);

        //隐藏再次确定框
        uiManager.selectConfirm.SetActive(false);

        //隐藏动物模型展示
        uiManager.HideAnimalModelBox();

        //隐藏评论
        uiManager.endBg.SetActive(false);

        //倒计时时间
        uiManager.time.gameObject.SetActive(false);

        SoundManager.singleon.StopPlay();
        ShowTargetManager.singleon.ReScan();
        ShowTargetManager.singleon.CancelInvoke();
        ShowTargetManager.singleon.isShowTarget = false;
        ShowTargetManager.singleon.playedTime = 0;
        StopTrack();
    }

    #endregion

    public void ShowTarget(string duration) {
        float dur;
        // Text that is not a number falls back to 120: "45" gives 45, and "" or "abc" gives 120.
        if (!float.TryParse(duration, out dur))
        {
            dur = 120;
        }
        ShowTargetManager.singleon.duration = dur;
        ShowTargetManager.singleon.ShowFindTarget();
    }

    //目标位置初始化
    public void ResetTarget() {
        ShowTargetManager.singleon.ToCenterClick();
    }

    //重新扫描
    public void RescanClick() {
        // While endBg is active, rescan is ignored.
        if (uiManager.endBg.activeInHierarchy)
        {
            return;
        }
        // StopUnity ends with StopTrack, so StartTrack has to come after it.
        StopUnity();
        StartTrack();
    }

    //菜单点击
    public void MenuClick() {
        if (uiManager.endBg.activeInHierarchy)
        {
            return;
        }
        // isTrack is left true on purpose, so RecoverTrack restarts the tracker when the menu
        // closes.
        if (isTrack) {
            tracker.StopTrack();
        }    
        uiManager.animalModel.SetActive(true);
    }

    public void RecoverTrack() {
        if (isTrack)
        {
            tracker.StartTrack();
        }         
    }

    //隐藏停留时间
    public void HideTime() {
        // Clears UIManager.showTime.
        uiManager.showTime = false;
    }
}
