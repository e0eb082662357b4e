/*
 * Bridges Unity to the host Android activity: each public method leads to a call of a named Java
 * method on the current UnityPlayer activity. Both asset loaders call DecompressSuccess, and it
 * hides the splash only once both have loaded their bundles. ShowTargetManager calls HideBtn and
 * UnityBack when the showing time ends.
 */
using UnityEngine;

/// <summary>
/// UnityToIos脚本中执行调用安卓原生界面的方法
/// </summary>
public class UnityToIos : MonoBehaviour
{
    public static UnityToIos singleon;
    private void Awake()
    {
        singleon = this;
    }

    // 资源加载完毕
    public void DecompressSuccess()
    {
        if (ShowTargetManager.singleon.isDecompress && SoundManager.singleon.isDecompress)
        {
            LaunchCallAndroid();
        }
    }

    // 体验结束
    public void HideBtn()
    {
        HideBtnCallAndroid();
    }
    // 点击返回
    public void UnityBack()
    {
        BackCallAndroid();
    }

    #region 安卓

    // 隐藏闪屏界面
    private void LaunchCallAndroid()
    {
        // The host activity must define methods named HideSplash, HideView and UnityPlayer_Back
        // for these calls to work.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("HideSplash");
    }

    // 隐藏返回按钮
    private void HideBtnCallAndroid()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("HideView");
    }

    // 返回到原生界面
    private void BackCallAndroid()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("UnityPlayer_Back");
    }
    #endregion
}
