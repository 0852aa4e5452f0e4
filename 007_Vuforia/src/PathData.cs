/*
 * Builds the folders the player stores its data in, all below Application.persistentDataPath. The
 * download getters create their folder on each read if it is missing, so callers can write into
 * the returned path right away. Every folder path ends with a slash, ready for a file name to be
 * appended.
 */
using System.IO;
using UnityEngine;

/// <summary> 数据存放路径统一管理类 </summary>
public static class PathData
{
    #region - 成员变量 -

    /// <summary> 下载文件根目录 </summary>
    public static string downloadRootPath
    {
        get
        {
            // For a persistent data path P, this gives P/Download/. The Videos and Models getters
            // below give P/Download/Videos/ and P/Download/Models/, and reading them also creates
            // Download first.
            string path = string.Format ("{0}{1}/", rootPath, "Download");
            if (!Directory.Exists (path))
            {
                Directory.CreateDirectory (path);
            }
            return path;
        }
    }

    /// <summary> 下载视频文件根目录 </summary>
    public static string downloadVideoRootPath
    {
        get
        {
            string path = string.Format ("{0}{1}/", downloadRootPath, "Videos");
            if (!Directory.Exists (path))
            {
                Directory.CreateDirectory (path);
            }
            return path;
        }
    }

    /// <summary> 下载模型文件根目录 </summary>
    public static string downloadModelRootPath
    {
        get
        {
            string path = string.Format ("{0}{1}/", downloadRootPath, "Models");
            if (!Directory.Exists (path))
            {
                Directory.CreateDirectory (path);
            }
            return path;
        }
    }

    /// <summary> VR参数档案存储路径 </summary>
    public static string viewerParameterPath
    {
        get
        {
            // Only the file path is built here; no folder is created.
            return string.Format ("{0}{1}", rootPath, "Parameters.json");
        }
    }
    
    /// <summary> 数据存储根目录 </summary>
    public static string rootPath { get { return string.Format ("{0}/", Application.persistentDataPath); } }

    /// <summary> 框架示例包内路径 </summary>
    public static string streamingAssetsPath
    {
        get
        {
            string path = string.Empty;
            // Points inside the assets folder of the Android package, using a jar URL built from
            // Application.dataPath.
            path = "jar:file://" + Application.dataPath + "!/assets/";
            return path;
        }
    }
    #endregion
}
