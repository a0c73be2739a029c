/*
 * A coroutine waits for the end of the frame, renders _camera into a screen-sized texture, copies
 * it into _texture2D, and writes a PNG into an album folder under persistent data. The path of
 * that PNG is kept in _GPath.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 截图并保存到相册文件夹
/// </summary>
public static class ScreenshotManager
{
    public static Camera _camera;
    public static Texture2D _texture2D;
    /// <summary>
    /// 最近一次保存的图片路径
    /// </summary>
    public static string _GPath;

    public static IEnumerator Save(string fileName, string albumName, bool callback = false)
    {
        // _camera must be set before the coroutine reaches this point, or the next lines throw
        // NullReferenceException.
        yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        _camera.targetTexture = rt;
        _camera.Render();
        RenderTexture.active = rt;
        _texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        _texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        _texture2D.Apply();
        // The camera's target and the active render texture are restored so that normal rendering
        // continues.
        _camera.targetTexture = null;
        RenderTexture.active = null;

        string album = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(album);
        // The timestamp goes down to the second, so two saves of the same name within one second
        // share a path, and the second write replaces the first file.
        _GPath = Path.Combine(album, fileName + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
        _texture2D.name = Path.GetFileName(_GPath);
        File.WriteAllBytes(_GPath, _texture2D.EncodeToPNG());
        // Screenshot.instance is told only after the file has been written.
        if (callback)
        {
            Screenshot.instance.ScreenshotSaved();
        }
    }
}
