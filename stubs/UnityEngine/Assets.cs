// Stand-in for the Unity engine's asset bundles, and for the speaker, the animation system and the
// native Android app (AudioSource, Animator, AndroidJavaClass), which print one line of what they
// are asked. A bundle file is this stand-in's own plain text, one asset a line:
//   AudioClip NAME                       a blank clip (missing art is a blank placeholder)
//   GameObject NAME COMPONENT...         a prefab with those components, types found by name
// Not Unity's code or format; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        /// <summary>The Android form "DATAPATH!assets/REST" is read from the folder DATAPATH/REST; a missing file gives no bundle.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            path = path.Replace("!assets/", "/");
            AssetBundleCreateRequest request = new AssetBundleCreateRequest { isDone = true };
            if (File.Exists(path))
            {
                AssetBundle bundle = new AssetBundle();
                foreach (string[] words in File.ReadAllLines(path).Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(words => words.Length > 1))
                {
                    bundle.assets.Add(words[0] == "AudioClip" ? new AudioClip { name = words[1] } : Prefab(words[1], words.Skip(2)));
                }
                request.assetBundle = bundle;
            }
            return request;
        }

        private static GameObject Prefab(string name, IEnumerable<string> componentNames)
        {
            GameObject prefab = new GameObject(name, false);
            foreach (string componentName in componentNames)
            {
                prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
                    .First(type => type.Name == componentName && type.IsSubclassOf(typeof(Component))));
            }
            return prefab;
        }

        public T[] LoadAllAssets<T>() where T : Object => assets.OfType<T>().ToArray();

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(asset => asset.name == name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Console.WriteLine("AudioSource: Play " + clip?.name + (loop ? " (loop)" : ""));

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("AudioSource: PlayOneShot " + oneShot.name);

        public void Stop() => Console.WriteLine("AudioSource: Stop");
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine("Animator " + gameObject.name + ": " + name);
    }

    public class Sprite : Object { }

    public class AndroidJavaObject
    {
        public void Call(string methodName) => Console.WriteLine("Android: " + methodName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}
