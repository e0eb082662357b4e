/*
 * Touch control for a model. One finger dragging sideways turns it about its local Y axis, and two
 * fingers pinch to scale it. isDraw turns on when two fingers are down and stays on until every
 * finger lifts. AnimatorCtrl reads isDraw to ignore clicks during a gesture. orignScal, stored in
 * Start, limits how small the model can get.
 */
using UnityEngine;

public class QJGestureController : MonoBehaviour {

    public bool isDraw;
    private Touch oldTouch1;//上次触摸点1(手指1)  
    private Touch oldTouch2;//上次触摸点2(手指2)  
    private Vector3 orignScal;  //原来大小

    // Use this for initialization
    void Start () {
        orignScal = transform.localScale;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount <= 0)
        {
            isDraw = false;
            return;
        }
            

        //单手点击
        if (Input.touchCount == 1 && !isDraw)
        {
            Touch touch1 = Input.GetTouch(0);
            Vector2 delta = touch1.deltaPosition;
            transform.Rotate(0, -delta.x,0);
        }

        if (Input.touchCount < 2)
        {
            return;
        }
        isDraw = true;

        //双指点击
        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);

        //记录第二根手指  
        if (newTouch2.phase == TouchPhase.Began)
        {
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        //2点触屏下计算第2次到现在的距离差distance和第1次到现在的距离差olddistance的差值  
        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float distance = Vector2.Distance(newTouch1.position, newTouch2.position);
        float offset = distance - oldDistance;
        // Example: fingers 60 px farther apart than last frame give 60/300 = 0.2, so every axis is
        // multiplied by 1.2.
        float scaleFactor = offset / 300;
        Vector3 localScale = gameObject.transform.localScale;
        Vector3 scale = new Vector3(localScale.x * (scaleFactor + 1), localScale.y * (scaleFactor + 1), localScale.z * (scaleFactor + 1));

        // Shrinking stops once x would reach 30% of the starting scale or less; growth has no
        // limit.
        if (scale.x/orignScal.x > 0.3f)
        {
            gameObject.transform.localScale = scale;
        }

        //记录第二根手指  
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;
    }

    /// <summary>
    /// Stops sound and asks ShowTargetManager to rescan.
    /// </summary>
    public void ReScan() {
        SoundManager.singleon.StopPlay();
        ShowTargetManager.singleon.ReScan();
    }
    private void OnGUI()
    {

    }
}
