// Stand-in for the EasyAR SDK (namespace EasyAR): an image tracker that finds the one card when a
// camera stand-in (CardCamera, set by the host) sees it. It checks no licence key and accepts none.
// Not the SDK's code; only what the game's scripts and the player call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyAR
{
    public class ARBuilder
    {
        public static ARBuilder Instance { get; } = new ARBuilder();

        /// <summary>No key is checked or accepted here.</summary>
        public bool InitializeEasyAR(string key)
        {
            Debug.Log("EasyAR stand-in: no licence key is accepted; InitializeEasyAR returns false");
            return false;
        }

        /// <summary>Binds each image target of the scene to the scene's image tracker; false when there is no tracker.</summary>
        public bool EasyBuild()
        {
            ImageTrackerBaseBehaviour[] trackers = UnityEngine.Object.FindObjectsOfType<ImageTrackerBaseBehaviour>();
            if (trackers.Length == 0)
            {
                return false;
            }
            ImageTargetBaseBehaviour[] targets = UnityEngine.Object.FindObjectsOfType<ImageTargetBaseBehaviour>();
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i].tracker = trackers[0];
                targets[i].Target = new Target { Name = targets[i].name, Id = i + 1 };
            }
            return true;
        }
    }

    /// <summary>The camera: whether the card is in view, set by the host.</summary>
    public static class CardCamera
    {
        internal static bool inView;

        public static void SetInView(bool cardInView) => inView = cardInView;
    }

    public static class Engine
    {
        internal static bool paused;

        public static void Pause() => paused = true;

        public static void Resume() => paused = false;

        public static void OnApplicationQuit()
        {
            foreach (ImageTrackerBaseBehaviour tracker in UnityEngine.Object.FindObjectsOfType<ImageTrackerBaseBehaviour>())
            {
                tracker.UnloadAll();
            }
        }
    }

    public class Target
    {
        public string Name { get; internal set; }
        public int Id { get; internal set; }
    }

    public class TargetAbstractBehaviour : MonoBehaviour
    {
        public Target Target { get; internal set; }
        internal bool found;

        public event Action<TargetAbstractBehaviour> TargetFound;
        public event Action<TargetAbstractBehaviour> TargetLost;

        internal void Found(bool isFound)
        {
            found = isFound;
            (isFound ? TargetFound : TargetLost)?.Invoke(this);
        }
    }

    public class ImageTargetBaseBehaviour : TargetAbstractBehaviour
    {
        internal ImageTrackerBaseBehaviour tracker;

        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetUnload;

        protected virtual void Awake() { }

        /// <summary>A bound target loads into its tracker.</summary>
        protected virtual void Start()
        {
            if (tracker != null)
            {
                tracker.targets.Add(this);
                TargetLoad?.Invoke(this, tracker, true);
            }
        }

        internal void Unload() => TargetUnload?.Invoke(this, tracker, true);
    }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        internal readonly List<ImageTargetBaseBehaviour> targets = new List<ImageTargetBaseBehaviour>();
        private bool tracking, seeing;

        /// <summary>The SDK's tracker starts tracking when it starts.</summary>
        protected virtual void Start() => StartTrack();

        public void StartTrack() => tracking = true;

        public void StopTrack() => tracking = false;

        /// <summary>A card is found on the frame that it comes into view of a tracking, running tracker, or that tracking starts with it in view; a found card that leaves view is lost.</summary>
        private void Update()
        {
            bool sees = tracking && !Engine.paused && CardCamera.inView;
            foreach (ImageTargetBaseBehaviour target in targets.ToArray())
            {
                if (sees && !seeing)
                {
                    target.Found(true);
                }
                else if (target.found && !CardCamera.inView)
                {
                    target.Found(false);
                }
            }
            seeing = sees;
        }

        internal void UnloadAll()
        {
            foreach (ImageTargetBaseBehaviour target in targets)
            {
                target.Unload();
            }
            targets.Clear();
        }
    }

    public class ARCameraBaseBehaviour : MonoBehaviour { }
    public class ARSceneBaseBehaviour : MonoBehaviour { }
    public class ARSceneTrackerBaseBehaviour : MonoBehaviour { }
    public class CameraDeviceBaseBehaviour : MonoBehaviour { }
    public class CloudRecognizerBaseBehaviour : MonoBehaviour { }
    public class ObjectTargetBaseBehaviour : MonoBehaviour { }
    public class ObjectTrackerBaseBehaviour : MonoBehaviour { }
    public class QRCodeScannerBaseBehaviour : MonoBehaviour { }
    public class RealityPlaneBaseBehaviour : MonoBehaviour { }
    public class RecorderBaseBehaviour : MonoBehaviour { }
    public class RenderCameraBaseBehaviour : MonoBehaviour { }
    public class VideoPlayerBaseBehaviour : MonoBehaviour { }
}
