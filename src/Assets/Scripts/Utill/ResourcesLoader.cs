/*
 * Loads assets in two ways. Static helpers read from Resources synchronously. Instance methods
 * read StreamingAssets through WWW in a coroutine and then hand a Texture2D or a Sprite to a
 * callback. Instance is set in Awake, and the asynchronous path needs that live component to run
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 资源加载器
/// </summary>
public class ResourcesLoader : MonoBehaviour
{
    public static ResourcesLoader Instance;

    void Awake()
    {
        // If more than one loader wakes, the last Awake wins.
        Instance = this;
    }
    /// <summary>
    /// 用于WWW读取StreamingAsset路径
    /// </summary>
    public static string STREAMING_ASSET_PATH
    {
        get
        {
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                return "file://" + Application.streamingAssetsPath + "/";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return Application.streamingAssetsPath + "/";
            }
            else
            {
                return "file://" + Application.streamingAssetsPath + "/";
            }
        }
    }

    /// <summary>
    /// 从自身软件包获取资源
    /// </summary>
    /// <returns>The resources.</returns>
    public static UnityEngine.Object loadResources(string resName)
    {
        UnityEngine.Object obj = Resources.Load(resName);

        // A missing asset is logged as an error, and null is still returned to the caller.
        if (obj == null)
        {
            Debug.LogError("resName:" + resName + " not found in Resources");
        }
        return obj;
    }

    /// <summary>
    /// 从自身软件包获取所有资源
    /// </summary>
    /// <returns>The all resource.</returns>
    /// <param name="resFullName">Res full name.</param>
    public static UnityEngine.Object[] loadAllResource(string resFullName)
    {
        UnityEngine.Object[] obj = Resources.LoadAll(resFullName);

        if (obj == null)
        {
            print("resName:" + resFullName + " not found in Resources");
        }
        return obj;
    }

    /// <summary>
    /// 加载StreamingAssets目录资源
    /// 支持jpg 和png
    /// </summary>
    /// <returns>The streaming assets.</returns>
    /// <param name="resFullName">Res full name.</param>
    /// <param name="callBack">Call back.</param>
    public void loadStreamingAssets<T>(string resFullName, Action<UnityEngine.Object> callBack)
    {
        // Only Sprite requests get the extension added. For example, "bg" becomes "bg.png", while
        // "bg.png" is left unchanged.
        if (typeof(Sprite) == typeof(T))
        {
            if (!resFullName.EndsWith(".png"))
            {
                resFullName += ".png";
            }
        }

        StartCoroutine(LoadAssets<T>(resFullName, callBack));
    }

    /// <summary>
    /// 异步加载Asset资源
    /// U5.6 不支持
    /// </summary>
    private IEnumerator LoadAssets<T>(string resFullName, Action<UnityEngine.Object> callBack)
    {
        //Image类型
        StringBuilder sb = new StringBuilder();
        sb.Append(STREAMING_ASSET_PATH);
        sb.Append(resFullName);

        WWW www = new WWW(sb.ToString());
        yield return www;

        // On failure the callback receives null. On success it is called only when T is Texture2D
        // or Sprite. Any other T gets no callback at all.
        if (string.IsNullOrEmpty(www.error))
        {
            if (typeof(Texture2D) == typeof(T))
            {
                if (callBack != null)
                {
                    // Texture2D requests get the non-readable texture, so its pixels cannot be
                    // read back on the CPU.
                    callBack(www.textureNonReadable);
                }
            }
            else if (typeof(Sprite) == typeof(T))
            {
                Texture2D t2=www.texture;

				t2.wrapMode = TextureWrapMode.Clamp;
				t2.filterMode = FilterMode.Bilinear;
				t2.anisoLevel = 4;
                
                // The sprite covers the whole texture, pivots at its centre and uses 100 pixels
                // per unit. For example, a 200x100 image becomes 2x1 world units.
                Sprite obj = Sprite.Create(t2,
                    new Rect(0, 0, t2.width, t2.height),
                    Vector2.one * 0.5f, 100, 0, SpriteMeshType.FullRect);
                if (callBack != null)
                {
                    callBack(obj);
                }
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
        // The WWW object is disposed after every path, once the callback has already run.
        www.Dispose();
    }
}
