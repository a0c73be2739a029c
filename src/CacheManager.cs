/*
 * Maps Unity's network reachability to an int code and loads image files from disk into named
 * textures.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 网络状态和本地缓存
/// </summary>
public class CacheManager : MonoSingleton<CacheManager>
{
    /// <summary>
    /// 0 没有网络，1 Wi-Fi，2 移动网络
    /// </summary>
    public static int IntNetworkReachable()
    {
        // Driver's "network none" gives 0, "mobile" gives 2, and any other word gives 1.
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return 1;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return 2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 读取本地图片，没有文件时返回 null
    /// </summary>
    public Texture2D LoadByIO(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        // The 2x2 size is only a placeholder: LoadImage resizes the texture to the file's image,
        // and the name becomes the bare file name, e.g. "a.png".
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        texture.name = Path.GetFileName(path);
        return texture;
    }
}
