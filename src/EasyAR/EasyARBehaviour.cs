/*
 * Builds EasyAR once from Awake with the Key set in the Inspector, and passes application pause,
 * resume and quit on to Engine.
 */
using UnityEngine;

namespace EasyAR {
    public class EasyARBehaviour : MonoBehaviour {
        [TextArea(1, 10)]
        public string Key;
        private bool initialized;

        protected virtual void Awake() {
            Initialize();
        }

        protected virtual void OnApplicationPause(bool pause) {
            if (pause) {
                Engine.Pause();
            } else {
                Engine.Resume();
            }
        }

        protected virtual void OnApplicationQuit() {
            Engine.OnApplicationQuit();
        }

        public void Initialize() {
            // Later calls return here. The flag is set before building, so a failed build is
            // logged but never retried.
            if (initialized) {
                return;
            }

            initialized = true;
            ARBuilder.Instance.InitializeEasyAR(Key);
            if (!ARBuilder.Instance.EasyBuild())
            {
                Debug.LogError("fail to build AR");
            }
        }
    }
}
