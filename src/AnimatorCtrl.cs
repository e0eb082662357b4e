/*
 * Plays random Animator triggers on a model, picked by objType, when the screen is tapped and the
 * ray hits a collider, or after 8 seconds with no animation. Clicks alternate between starting an
 * animation and stopping it. Triggers that leave the model moving clear isIdel, so the next click
 * sends "Stop" instead of a new animation. A click does nothing while the QJGestureController on
 * the same object reports isDraw. Start needs an Animator on this object, and ModelClick needs the
 * QJGestureController.
 */
using UnityEngine;

public class AnimatorCtrl : MonoBehaviour {

    public ObjType objType;  //物体类型
    private Camera ArCamera;
    private Animator animator;  //切换动画
    /// <summary>
    /// True when the next click should pick a new animation; false when it should send "Stop"
    /// first.
    /// </summary>
    private bool isIdel;

    /// <summary>
    /// Seconds since the last ModelClick; drives the automatic animation.
    /// </summary>
    private float lastAnimateTime;
    /// <summary>
    /// Idle seconds before ModelClick runs by itself.
    /// </summary>
    private float autoAnimateTime = 8;

    // Use this for initialization
    void Start () {
        ArCamera = Camera.main;
        animator = GetComponent<Animator>();
        isIdel = true;
    }
	
	// Update is called once per frame
	void Update () {

        lastAnimateTime += Time.deltaTime;
        if (lastAnimateTime >= autoAnimateTime)
        {
            // ModelClick sets lastAnimateTime back to 0 before any early return, so this fires at
            // most once per 8 seconds.
            ModelClick();
        }

        if (Input.GetMouseButtonDown(0))
        {
            //射线像素坐标
            Ray ray = this.ArCamera.ScreenPointToRay(Input.mousePosition);
            //虚拟物体射线碰撞检测
            RaycastHit hitInfo;
            //是否碰撞
            if (Physics.Raycast(ray, out hitInfo))
            {
                // The 0.2 s delay lets QJGestureController set isDraw first if a second finger
                // lands, and ModelClick then returns. Taps within the delay each queue a call, and
                // the first call to run cancels the others.
                Invoke("ModelClick",0.2f);
            }
        }
    }

    //点击事件
    private void ModelClick() {

        // Cancels every pending Invoke on this component, so queued taps collapse into this one
        // call.
        CancelInvoke();

        lastAnimateTime = 0;
        Debug.Log("点击事件");

        //正在双指拖拽模型
        if (gameObject.GetComponent<QJGestureController>().isDraw)
        {
            return;
        }

        // The last trigger left the model walking, running or similar, so this click only stops
        // it.
        if (!isIdel) {
            animator.SetTrigger("Stop");
            isIdel = true;
            return;
        }

        switch (objType) {
            case ObjType.Chicken:
            case ObjType.Rabbit:
            case ObjType.Deer:
                CommonAnimator1();
                break;
            case ObjType.Bear:
            case ObjType.Cattle:
            case ObjType.Boar:
            case ObjType.Ibex:
                CommonAnimator2();
                break;
            case ObjType.Goat:
                GoatAnimator();
                break;
            case ObjType.Wolf:
                WolfAnimator();
                break;
            case ObjType.Crocodile:
                CrocodileAnimator();
                break;
            case ObjType.GreatWhiteShark:
                GreatWhiteSharkAnimator();
                break;
            case ObjType.Octopus:
                OctopusAnimator();
                break;
            case ObjType.CartoonBear:
            case ObjType.CartoonCat:
            case ObjType.CartoonDog:
            case ObjType.CartoonHorse:
            case ObjType.CartoonLion:
            case ObjType.CartoonPig:
            case ObjType.CartoonTiger:
                CartoonAnimator();
                break;
            // Unlisted types get no animation, and isIdel stays true.
            default:
                break;
        }
    }

    //动物动画（鸡、兔、鹿）
    private void CommonAnimator1() {

        // Integer Random.Range excludes its upper bound, so this gives 1 to 3. "Eat" keeps isIdel
        // true, so the next click picks again instead of stopping.
        int ran = UnityEngine.Random.Range(1,4);
        switch (ran) {
            case 1:
                isIdel = false;
                animator.SetTrigger("Walk");
                break;
            case 2:
                isIdel = false;
                animator.SetTrigger("Run");
                break;
            case 3:
                isIdel = true;
                animator.SetTrigger("Eat");
                break;
            default:
                break;
        }
    }

    //动物动画（熊、牛、野猪、野山羊）
    private void CommonAnimator2() {

        // Gives 1 to 4; "Eat" and "Attack" need no Stop afterwards.
        int ran = UnityEngine.Random.Range(1, 5);    
        switch (ran)
        {
            case 1:
                isIdel = false;
                animator.SetTrigger("Walk");
                break;
            case 2:
                isIdel = false;
                animator.SetTrigger("Run");
                break;
            case 3:
                isIdel = true;
                animator.SetTrigger("Eat");
                break;
            case 4:
                isIdel = true;
                animator.SetTrigger("Attack");
                break;
            default:
                break;
        }
    }

    //羚羊
    private void GoatAnimator() {
        // Gives 1 to 5. Here "Idle" clears isIdel, so a "Stop" follows it on the next click.
        int ran = UnityEngine.Random.Range(1, 6);  //Goat
        switch (ran)
        {
            case 1:
                isIdel = false;
                animator.SetTrigger("Walk");
                break;
            case 2:
                isIdel = false;
                animator.SetTrigger("Run");
                break;
            case 3:
                isIdel = true;
                animator.SetTrigger("Eat");
                break;
            case 4:
                isIdel = true;
                animator.SetTrigger("Attack");
                break;
            case 5:
                isIdel = false;
                animator.SetTrigger("Idle");
                break;
            default:
                break;
        }
    }

    //野狼
    private void WolfAnimator() {
        // Gives 1 to 7; only "Walk" and "Run" need a following Stop.
        int ran = UnityEngine.Random.Range(1, 8);    //Wolf
        switch (ran)
        {
            case 1:
                isIdel = false;
                animator.SetTrigger("Walk");
                break;
            case 2:
                isIdel = false;
                animator.SetTrigger("Run");
                break;
            case 3:
                isIdel = true;
                animator.SetTrigger("Eat");
                break;
            case 4:
                isIdel = true;
                animator.SetTrigger("Attack");
                break;
            case 5:
                isIdel = true;
                animator.SetTrigger("Howl");
                break;
            case 6:
                isIdel = true;
                animator.SetTrigger("Idle1");
                break;            
            case 7:
                isIdel = true;
                animator.SetTrigger("Idle2");
                break;
            default:
                break;
        }
    }

    //鳄鱼
    private void CrocodileAnimator() {
        // Gives 1 to 3.
        int ran = UnityEngine.Random.Range(1, 4);    //Crocodile
        switch (ran)
        {
            case 1:
                isIdel = false;
                animator.SetTrigger("Walk");
                break;
            case 2:
                isIdel = false;
                animator.SetTrigger("Run");
                break;
            case 3:
                isIdel = true;
                animator.SetTrigger("Attack");
                break;
            default:
                break;
        }
    }

    //大白鲨
    private void GreatWhiteSharkAnimator() {
        // Gives 1 or 2.
        int ran = UnityEngine.Random.Range(1, 3);    //大白鲨
        switch (ran)
        {
            case 1:
                isIdel = false;
                animator.SetTrigger("FastSwim");
                break;
            case 2:
                isIdel = true;
                animator.SetTrigger("Attack");
                break;          
            default:
                break;
        }
    }

    //章鱼
    private void OctopusAnimator() {
        // Only one animation, so clicks alternate between "Run" and "Stop".
        isIdel = false;
        animator.SetTrigger("Run");
    }

    //卡通动物（熊猫cat、小狗Dog、小马Horse、狮子lion、小猪Pig、老虎Tiger）
    private void CartoonAnimator() {
        // Same Run and Stop alternation for every cartoon type.
        isIdel = false;
        animator.SetTrigger("Run");
    }

    /// <summary>
    /// Passes the clip name on to SoundManager's shared instance.
    /// </summary>
    public void PlayVoice(string clipName) {
        SoundManager.singleon.PlaySound(clipName);
    }

}
