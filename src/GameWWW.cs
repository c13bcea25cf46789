using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Pictures from the web, cached as files.
/// </summary>
public class GameWWW
{
    /// <summary>
    /// Returns the cached picture at path if its file exists; otherwise downloads url, saves it to
    /// path, calls callback(0, picture, arg) and returns null.
    /// </summary>
    public static Texture2D GetTexture(string path, string url, int arg, Action<int, Texture2D, object> callback)
    {
        if (File.Exists(path))
        {
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(path));
            return tex;
        }
        UIManage.Self.StartCoroutine(download(path, url, arg, callback));
        return null;
    }

    private static IEnumerator download(string path, string url, int arg, Action<int, Texture2D, object> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // 下载失败
        if (www.error != null)
        {
            callback(-1, null, arg);
            yield break;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, www.bytes);
        callback(0, www.texture, arg);
    }
}
