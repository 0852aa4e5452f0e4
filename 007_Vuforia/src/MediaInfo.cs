/*
 * Describes one media file: how it is loaded, its type, and either a local path or a network file
 * ID. The array constructor fills these fields from text parts that were already split. ToString
 * prints every field for logs.
 */
using System;
using UnityEngine;

/// <summary> 媒体类型 </summary>
[Serializable]
public class MediaInfo
{
    #region - 成员变量 -

    /// <summary> 拆分标识 </summary>
    public const char splitInfoChar = ';';

    /// <summary> 媒体资源加载类型 </summary>
    public LoadMediaType loadMediaType;

    /// <summary> 媒体文件类型 </summary>
    public MediaType mediaType;

    /// <summary> 媒体文件ID </summary>
    public int fildID;

    /// <summary> 媒体资源文件链接 </summary>
    public string url;

    #endregion

    #region - 系统函数 -

    public MediaInfo ()
    {
    }

    public MediaInfo (string[] infos)
    {
        // The first part is cast to the enum without a range check, and int.Parse throws on
        // non-numeric text. A value matching neither case leaves url and fildID at their defaults,
        // and mediaType is never set here.
        loadMediaType = (LoadMediaType) int.Parse (infos[0]);

        switch (loadMediaType)
        {
            case LoadMediaType.Local:

                url = infos[1].Replace ('\\', '/');
                break;
            case LoadMediaType.Net:

                fildID = int.Parse (infos[1]);
                break;
        }

    }

    public override string ToString ()
    {
        string report = "方式 : " + loadMediaType.ToString () + "\n" +
            "文件 : " + fildID + "\n" +
            "位置 : " + url + "\n" +
            "类型 : " + mediaType + "\n";
        return report;
    }

    #endregion

}
