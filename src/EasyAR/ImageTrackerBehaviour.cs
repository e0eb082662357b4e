/*
 * Image tracker that stops right after base Start; ScanManager.StartTrack starts it.
 */
using UnityEngine;

namespace EasyAR
{
    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
    {
        protected override void Start()
        {
            base.Start();
            StopTrack();
        }
    }
}
