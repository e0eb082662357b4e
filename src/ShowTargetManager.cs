/*
 * Picks a random animal, loads its prefab from an asset bundle, places it in front of the main
 * camera and times how long it stays on show. Start loads the prefab bundle as a coroutine, sets
 * isDecompress and reports to UnityToIos, which goes on only once SoundManager has loaded its
 * bundle too. ShowFindTarget draws an index with ShowTargetIndex, instantiates the matching prefab
 * under animalParent, sets its AnimatorCtrl type and description sound, stops tracking through
 * ScanManager and starts the timer that Update advances. When playedTime reaches duration, TimeEnd
 * hides the timer, shows the end screen and hands control back through UnityToIos. ReScan destroys
 * the shown animal so that ShowFindTarget can create a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Members follow the order of prefabNames, so the 1-based index num in ShowFindTarget maps to
/// prefabNames[num - 1] and to the num-th member here. The first twelve are realistic animals and
/// the last seven are cartoon ones.
/// </summary>
public enum ObjType
{
    Chicken,        //鸡
    Rabbit,         //兔子
    Deer,           //鹿
    Bear,           //熊
    Cattle,         //牛
    Boar,           //野猪
    Ibex,           //羱羊
    Wolf,           //狼
    Goat,           //山羊
    Crocodile,      //鳄鱼
    GreatWhiteShark,//大白鲨
    Octopus,        //章鱼

    CartoonBear,    // 卡通熊
    CartoonCat,     // 卡通猫
    CartoonDog,     // 卡通狗
    CartoonHorse,   // 卡通马
    CartoonLion,    // 卡通狮
    CartoonPig,     // 卡通猪
    CartoonTiger,   // 卡通虎
}

public enum PlatformType
{
    Mac,            // Mac OS版本
    Android,        // 安卓版本
    IOS         // IOS版本
}

public class ShowTargetManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; UnityToIos reads isDecompress through it.
    /// </summary>
    public static ShowTargetManager singleon;
    /// <summary>
    /// Holds the animal currently on show, or null. ShowFindTarget returns early while it is set
    /// and ReScan clears it, so repeated calls don't stack animals.
    /// </summary>
    public GameObject findObj;

    /// <summary>
    /// Stays null for cartoon animals, which makes PlayDesVoice choose a looping background track
    /// instead. Once a track is chosen its name stays here until ReScan resets it.
    /// </summary>
    private string desSoundName;    // 描述声音名字

    //扫描到的动物摆放在的父级地方
    public GameObject animalParent;

    /// <summary>
    /// Captured right after instantiation, before ShowTarget moves the animal. ReScan restores both
    /// values, and ToCenterClick restores only the scale.
    /// </summary>
    private Vector3 objOrignPos;        // 扫描前预设体原位置
    private Vector3 objOrignScal;       // 扫描前预设体的原缩放数值

    /// <summary>
    /// Seconds an animal stays on show before TimeEnd runs. playedTime counts up toward it and is
    /// reset to 0 for each new animal and on time-out.
    /// </summary>
    public float duration = 120f;
    public float playedTime;

    /// <summary>
    /// True from ShowFindTarget until TimeEnd; Update advances the timer only while it is set.
    /// </summary>
    public bool isShowTarget;
    private UIManager uiManager;

    private PlatformType platform;      // 平台类型

    private AssetBundle assetBundle;    // 动物预设体的AB包

    public bool isDecompress;           // 资源加载完毕

    // 预设体资源名称
    string[] prefabNames = {"Chicken","Rabbit", "Deer", "Bear", "Cattle", "Boar", "Ibex","Wolf", "Goat", "Crocodile", "GreatWhiteShark", "Octopus",
        "CartoonBear", "CartoonCat", "CartoonDog", "CartoonHorse", "CartoonLion", "CartoonPig", "CartoonTiger" };

    /// <summary>
    /// Background tracks for cartoon animals; PlayDesVoice picks one at random and loops it.
    /// </summary>
    string[] cartoonBgs = { "cartoonBg1", "cartoonBg2", "cartoonBg3" ,"cartoonBg4" , "cartoonBg5" , "cartoonBg6" };

    private void Awake()
    {
        singleon = this;
    }
    /// <summary>
    /// The coroutine yields until the bundle finishes loading and then raises the flag.
    /// DecompressSuccess is called from here and from SoundManager.Start, and it acts only when
    /// both flags are true, so whichever load finishes second triggers it.
    /// </summary>
    IEnumerator Start()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<UIManager>();

        string path = Application.dataPath + "!assets/Android/prefabs.unity3d";
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
        yield return request;

        // Stays null if loading failed; ShowFindTarget checks this and then creates nothing.
        assetBundle = request.assetBundle;

        isDecompress = true;

        UnityToIos.singleon.DecompressSuccess();
    }


    #region 按钮点击显示预设体

    //测试代码，让找目标扫描界面自动运行
    private void TestTest()
    {
        ShowFindTarget();
    }
    #endregion

    //结果界面的时间结算
    void Update()
    {
        //动物展示期间的操作
        if (isShowTarget == true && !uiManager.animalModel.activeInHierarchy)
        {
            // The timer pauses while the style selection panel (animalModel) is active, because
            // the condition above skips this increment.
            playedTime += Time.deltaTime;
            if (uiManager.showTime)
            {
                // Shows the whole seconds left, rounded up. With duration 120 and playedTime 0.3,
                // the 119.7 left shows as "120 s".
                uiManager.time.text = (int)Mathf.Ceil(duration - playedTime) + " s";
            }

            // TimeEnd clears isShowTarget, so this fires once per showing.
            if (playedTime >= duration)
            {
                TimeEnd();
            }
        }
    }

    /// <summary>
    /// Maps platform to a relative bundle path; a value outside the three cases returns null.
    /// </summary>
    string AssetBundlesPath()
    {
        string path = null;
        switch (platform)
        {
            case PlatformType.Mac:
                path = "AssetBundles/Mac/prefabs.unity3d";
                break;
            case PlatformType.Android:
                path = "AssetBundles/Android/prefabs.unity3d";
                break;
            case PlatformType.IOS:
                path = "AssetBundles/iOS/prefabs.unity3d";
                break;
            default:
                break;
        }
        return path;
    }

    #region 扫描到目标相关显示隐藏脚本

    // 找得到目标的扫描
    // 随机展示动物
    public void ShowFindTarget()
    {
        // The countdown is hidden even when an animal is already shown and the method returns
        // below.
        uiManager.countDown.SetActive(false);

        if (findObj != null)
        {
            return;
        }
        // num is 1-based: 1–12 are realistic animals and 13–19 are cartoon ones.
        int num = ShowTargetIndex();
        Debug.Log("随机-->" + num);
        if (num - 1 < prefabNames.Length)
        {
            // With no bundle loaded, nothing is created. ShowTargetIndex has already saved num as
            // the last index.
            if (assetBundle == null)
            {
                return;
            }
            // Loads the prefab by its name; for example, num 11 loads "GreatWhiteShark".
            GameObject prefab = assetBundle.LoadAsset<GameObject>(prefabNames[num - 1]);
            // Spawned at the origin under animalParent; ShowTarget moves it afterwards.
            findObj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity, animalParent.transform);
        }
        else
        {
            return;
        }

        //随机展示物体
        switch (num)
        {
            // Cases 1–12 also set a description clip, and cases 13–19 leave desSoundName null so
            // that PlayDesVoice falls back to a cartoon background.
            case 1:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Chicken;
                desSoundName = "desChicken";
                break;
            case 2:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Rabbit;
                desSoundName = "desRabbit";
                break;
            case 3:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Deer;
                desSoundName = "desDeer";
                break;
            case 4:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Bear;
                desSoundName = "desBear";
                break;
            case 5:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Cattle;
                desSoundName = "desCattle";
                break;
            case 6:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Boar;
                desSoundName = "desBoar";
                break;
            case 7:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Ibex;
                desSoundName = "desIbex";
                break;
            case 8:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Wolf;
                desSoundName = "desWolf";
                break;
            case 9:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Goat;
                desSoundName = "desGoat";
                break;
            case 10:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Crocodile;
                desSoundName = "desCrocodile";
                break;
            case 11:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.GreatWhiteShark;
                // Unlike the other clip names, this one does not repeat the enum name.
                desSoundName = "desShark";
                break;
            case 12:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.Octopus;
                desSoundName = "desOctopus";
                break;
            case 13:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonBear;
                break;
            case 14:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonCat;
                break;
            case 15:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonDog;
                break;
            case 16:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonHorse;
                break;
            case 17:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonLion;
                break;
            case 18:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonPig;
                break;
            case 19:
                findObj.GetComponent<AnimatorCtrl>().objType = ObjType.CartoonTiger;
                break;
            default:
                break;
        }
        if (findObj != null)
        {
            objOrignPos = findObj.transform.position;           // 记录原位置
            objOrignScal = findObj.transform.localScale;        // 记录原缩放数值

            ShowTarget();
            // Runs 0.2 s later and is called by name through Invoke, so renaming PlayDesVoice
            // breaks this call.
            Invoke("PlayDesVoice", 0.2f);
            ScanManager.singleon.StopTrack();

            isShowTarget = true;
            // Restarts the countdown from the full duration.
            playedTime = 0f;
            if (uiManager.showTime)
            {
                uiManager.time.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获取随机产生的动物数组顺序
    /// </summary>
    /// <returns></returns>
    private int ShowTargetIndex()
    {
        int num = 0;
        // The style defaults to cartoon when nothing is saved. Any value other than "realistic"
        // takes the cartoon range.
        string animalName = PlayerPrefs.GetString("AnimalModel", "cartoon");          // 获取动物形象
        // The last index is stored in PlayerPrefs, so it survives restarts and the same animal is
        // not drawn twice in a row.
        int oldNum = PlayerPrefs.GetInt("AnimalIndex", 0);          // 获取上一次产生的随机数字
        if (animalName == "realistic")
        {
            // 随机数字
            num = Random.Range(1, 13);
            // Integer Random.Range excludes its upper bound, so this draws 1–12 and keeps
            // redrawing until the result differs from the previous index. If oldNum lies in the
            // other style's range, the first draw stands.
            while (num == oldNum)
            {
                num = Random.Range(1, 13);
            }
        }
        else
        {
            // Draws 13–19 for cartoon animals.
            num = Random.Range(13, 20);
            while (num == oldNum)
            {
                num = Random.Range(13, 20);
            }
        }
        // 记录上一次产生的随机数数字
        PlayerPrefs.SetInt("AnimalIndex", num);
        return num;
    }

    /// <summary>
    /// 点击扫描到的界面显示动物
    /// </summary>
    public void ShowTarget()
    {
        //动物扫描出来后的界面预设的设定
        findObj.SetActive(true);
        //摄像头摆放位置的设定
        findObj.transform.position = Camera.main.ScreenToWorldPoint(
            new Vector3(Screen.width / 2, Screen.height / 2, 15f)
            );

        if (!SystemInfo.supportsGyroscope)
        {
            //如果手机没有陀螺仪，则无法移动镜头，所以需要将模型摆正
            findObj.transform.Rotate(new Vector3(90, 0, 0));
            // Rotate works in local space and applies in order: 90° about X, then 150° about Y.
            // ReScan applies the opposite rotations in reverse order.
            findObj.transform.Rotate(new Vector3(0, 150, 0));
            // The point sits 100 px left of and 300 px below the screen centre, since screen y
            // grows upward, at 15 world units in front of the camera.
            findObj.transform.position = Camera.main.ScreenToWorldPoint(
                 new Vector3(Screen.width / 2 - 100, Screen.height / 2 - 300, 15f)
                 );
        }
    }

    // 描述声音
    private void PlayDesVoice()
    {
        // A realistic animal gets a one-shot description. A cartoon animal gets a random looping
        // background, and that track's name stays in desSoundName.
        if (desSoundName != null)
        {
            SoundManager.singleon.PlaySound(desSoundName);
        }
        else
        {
            // Random.Range(0, 6) gives 0–5, so every entry can be chosen.
            desSoundName = cartoonBgs[Random.Range(0, cartoonBgs.Length)];
            SoundManager.singleon.PlaySoundLoop(desSoundName);
        }
    }

    // 重新扫描
    public void ReScan()
    {
        if (findObj == null)
        {
            return;
        }
        if (!SystemInfo.supportsGyroscope)
        {
            //为了保证再动用扫描的时候重头开始，所以需要恢复位置
            findObj.transform.Rotate(new Vector3(0, -150, 0));
            findObj.transform.Rotate(new Vector3(-90, 0, 0));
            findObj.transform.position = Camera.main.ScreenToWorldPoint(
                 new Vector3(Screen.width / 2 + 100, Screen.height / 2 + 300, 15f)
                 );
        }
        findObj.transform.position = objOrignPos;           // 恢复原位置
        findObj.transform.localScale = objOrignScal;        // 恢复原缩放数值

        findObj.SetActive(false);
        // Destroy takes effect only at the end of the frame. Deactivating the object first and
        // clearing the reference now let ShowFindTarget spawn a new animal straight away.
        Destroy(findObj);
        findObj = null;

        // Clearing this lets the next realistic animal set its own clip and lets the next cartoon
        // animal draw a fresh background.
        desSoundName = null;
    }
    #endregion

    #region 目标居中
    public void ToCenterClick()
    {
        // Recentres the animal and restores its spawn-time scale but keeps its current rotation.
        if (findObj != null)
        {
            //摄像头摆放位置的设定
            findObj.transform.position = Camera.main.ScreenToWorldPoint(
                new Vector3(Screen.width / 2, Screen.height / 2, 15f)
                );
            findObj.transform.localScale = objOrignScal;
        }
    }
    #endregion

    /// <summary>
    /// Ends the showing: stops the timer, stops the scan through ScanManager, shows the end screen
    /// and asks the native side to hide its button.
    /// </summary>
    private void TimeEnd()
    {
        isShowTarget = false;
        playedTime = 0f;
        if (uiManager.showTime)
        {
            uiManager.time.gameObject.SetActive(false);
        }

        ScanManager.singleon.StopUnity();
        ShowTimeEnd();

        // Looks up UnityToIos by scene object name rather than through its singleon field, so
        // renaming that object breaks this call.
        GameObject.Find("EasyAR_Startup").GetComponent<UnityToIos>().HideBtn();
    }

    //AR体验时间截至界面
    private void ShowTimeEnd()
    {
        uiManager.endBg.SetActive(true);
        SoundManager.singleon.PlaySound("arEndMusic");
        // ArEndBack runs 2.5 s later, called by name, to return to the native screen.
        Invoke("ArEndBack",2.5f);
    }

    private void ArEndBack()
    {
        GameObject.Find("EasyAR_Startup").GetComponent<UnityToIos>().UnityBack();
    }
}
