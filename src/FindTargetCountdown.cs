/*
 * When the countdown ends, hides this object and shows the found target.
 */
using UnityEngine;

public class FindTargetCountdown : MonoBehaviour {

    //倒计时结束回调
    public void CountdownOver() {
        gameObject.SetActive(false);
        ShowTargetManager.singleon.ShowFindTarget();
    }
}
