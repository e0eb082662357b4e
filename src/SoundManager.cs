/*
 * Loads every audio clip from a sound asset bundle into a dictionary keyed by clip name and plays
 * the clips through one AudioSource. Start loads the bundle as a coroutine, then sets isDecompress
 * and notifies UnityToIos. Until loading ends, lookups find nothing and the play calls stay
 * silent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager singleon;

    // 音频播放器
    public AudioSource audioSource;

    public bool isDecompress;           // 资源加载完毕

    private Dictionary<string, AudioClip> audioDict = new Dictionary<string, AudioClip>();
    private void Awake()
    {
        singleon = this;
    }
    IEnumerator Start()
    {
        string path = Application.dataPath + "!assets" + "/Android" + "/sounds.unity3d";
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
        yield return request;

        AssetBundle assetBundle = request.assetBundle;

        AudioClip[] audios = assetBundle.LoadAllAssets<AudioClip>();
        foreach (var item in audios)
        {
            // Dictionary.Add throws on a duplicate clip name, which would end the coroutine before
            // isDecompress is set.
            audioDict.Add(item.name, item);
        }

        isDecompress = true;

        UnityToIos.singleon.DecompressSuccess();
    }

    // 播放音乐
    public void PlaySound(string clipName)
    {
        // Requests for these two names play nothing.
        if (clipName == "wolfHowl" || clipName == "beerIdle")
        {
            return;
        }
        else
        {
            AudioClip clip;
            if (audioDict.TryGetValue(clipName, out clip))
            {
                // PlayOneShot plays over whatever the source already plays, including a looping
                // clip.
                audioSource.PlayOneShot(clip);
            }
        }
    }

    // 播放循环音乐
    public void PlaySoundLoop(string clipName)
    {
        AudioClip clip;
        if (audioDict.TryGetValue(clipName, out clip))
        {
            // Replacing the source's clip means only one loop plays at a time; StopPlay ends it.
            audioSource.clip = clip;
            audioSource.loop = true;
            audioSource.Play();
        }
    }

    //停止播放
    public void StopPlay()
    {
        audioSource.Stop();
    }
}
