/*
 * Derives a model's name, extension and file path from a MediaInfo's URL.
 */
using System;

/// <summary> 媒体信息缓存文件类 </summary>
[Serializable]
public class HRPackageInformation
{
    #region - 成员变量 -

    /// <summary> 模型文件名 </summary>
    public string Name;

    /// <summary> 模型文件链接 </summary>
    public string URL;
    
    /// <summary> 模型文件全名 </summary>
    public string FullName;

    /// <summary> 加载模型方式 </summary>
    public LoadMediaType loadMediaType;

    /// <summary> 加载模型扩展类型 </summary>
    public ModelSourceExtension extension;

    #endregion

    #region - 系统函数 -

    public HRPackageInformation (MediaInfo mediaInfo)
    {
        URL = mediaInfo.url;
        loadMediaType = mediaInfo.loadMediaType;
        // For a URL ending in "chair.obj", this gives Name "chair" and an extension parsed from
        // "OBJ"; the extension is the text after the last dot, so "chair.v2.obj" is an OBJ too. A
        // name without a dot, or an extension that is not in ModelSourceExtension, makes Enum.Parse
        // throw.
        string fileName = URL.Substring (URL.LastIndexOf ('/') + 1);
        string[] nameParts = fileName.Split ('.');
        Name = nameParts[0];
        extension = (ModelSourceExtension) Enum.Parse (typeof (ModelSourceExtension), nameParts[nameParts.Length - 1].ToUpper ());
        // Local media use the URL as it is. Other media get a file under the download Models
        // folder, and reading that path creates the folder if it is missing.
        FullName = loadMediaType == LoadMediaType.Local?URL:PathData.downloadModelRootPath + fileName;
    }
    #endregion
}
