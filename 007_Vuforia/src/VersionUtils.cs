/*
 * Decides whether a content version can play on this player build. VersionCheck first rejects
 * content newer than PlayerVersion. It then matches the version against the supported list that
 * SourceVersion builds from VersionEnum names and reports the result through a callback.
 * CompareVersion does the numeric comparison of dot-separated parts for both steps. Invoke turns a
 * version error name, sent with a string command, into a versionErrorEvent raise.
 */
using System;
using UnityEngine;

public class VersionUtils
{
	public const string VERSION_ERROR = "Version Error";

	public static event Action<VersionError> versionErrorEvent;
	public static event Action<VersionError> extensionVersionErrorEvent;

	public static void Invoke(string command, object message)
	{
		switch (command) {
			case VERSION_ERROR:
				if (versionErrorEvent != null)
					versionErrorEvent((VersionError) Enum.Parse(typeof(VersionError), message as string));
				break;
		}
    }

    /// <summary>
    /// version1大返回false,一样返回false,version2大返回true
    /// </summary>
    public static bool CompareVersion(string version1, string version2)
    {
        // Parts are compared as numbers, not text. "1.2.10" against "1.2.9" stops at 10 > 9 and
        // returns false. Int32.Parse throws on any non-numeric part in the shared range.
        var isChange = false;
        var v1 = version1.Split('.');
        var v2 = version2.Split('.');
        var count = Mathf.Min(v1.Length, v2.Length);
        var isSet = false;
        for (var i = 0; i < count; i++)
        {
            if (Int32.Parse(v1[i]) > Int32.Parse(v2[i]))
            {
                isSet = true;
                isChange = false;
                break;
            }
            else if (Int32.Parse(v1[i]) < Int32.Parse(v2[i]))
            {
                isSet = true;
                isChange = true;
                break;
            }
        }

        // All shared parts are equal here. A longer version2 counts as newer only if its extra
        // parts sum above zero, so "1.2" against "1.2.1" is true but "1.2" against "1.2.0" is
        // false.
        if (!isSet)
        {
            if (v1.Length >= v2.Length)
                isChange = false;
            else
            {
                var value = 0;
                for (var i = count; i < v2.Length; i++)
                {
                    value += Int32.Parse(v2[i]);
                }
                isChange = value > 0;
            }
        }

        return isChange;
    }


    public static bool CompareVersion(int local, int net)
    {
        return net > local;
    }

    /// <summary>
    /// 检查资源版本与播放器版本是否兼容,结果通过回调返回
    /// </summary>
    public static void VersionCheck(string sourceVersion, Action<VersionError> versionError)
    {
        var isSame = false;
        // Content newer than the player is reported before the supported list is checked. For
        // example, source "1.3" against player "1.2.2".
        if (CompareVersion(PlayerVersion, sourceVersion))
        {
            if (versionError != null)
                versionError(VersionError.Player_Version_Lower);
        }
        else
        {
            // SourceVersion yields "1.2.1_1.2.2_". Removing empty entries drops the piece after
            // the trailing separator, which leaves two versions.
            var srcVersions = SourceVersion().Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            var isLow = true;
            var isHigh = true;
            foreach (var srcVersion in srcVersions)
            {
                if (srcVersion == sourceVersion)
                {
                    isSame = true;
                    break;
                }
                isLow &= CompareVersion(sourceVersion, srcVersion);
                isHigh &= CompareVersion(srcVersion, sourceVersion);
            }

            if (!isSame)
            {
                if (isLow && versionError != null)
                    versionError(VersionError.Source_Version_Lower);
                else if (versionError != null)
                    versionError(VersionError.Source_Version_Higher);
            }
            else if (versionError != null)
                versionError(VersionError.NONE);
        }
    }

    private const string PlayerVersion = "1.2.2";

    private enum VersionEnum
    {
        V1_2,V1_2_1,V1_2_2
    }

    private static string SourceVersion()
    {
        switch (StringToVersionEnum(PlayerVersion))
        {
            case VersionEnum.V1_2_2:
                return VersionEnumToString(VersionEnum.V1_2_1, VersionEnum.V1_2_2);
            default:
                Debug.LogErrorFormat("播放器版本\"{0}\"未定义",PlayerVersion);
                return string.Empty;
        }
    }

    private static string VersionEnumToString(VersionEnum version)
    {
        var s = version.ToString();
        // Strips the leading V and turns underscores into dots, so V1_2_1 becomes "1.2.1".
        s = s.Remove(0, 1);
        return s.Replace('_', '.');
    }

    private static string VersionEnumToString(params VersionEnum[] versions)
    {
        var s = string.Empty;
        foreach (var version in versions)
        {
            s += VersionEnumToString(version) + "_";
        }
        return s;
    }

    private static VersionEnum StringToVersionEnum(string version)
    {
        // The reverse of VersionEnumToString: "1.2.2" becomes V1_2_2. Enum.Parse throws if no such
        // member exists.
        return (VersionEnum)Enum.Parse(typeof(VersionEnum), "V" + version.Replace('.','_'));
    }
}
