/*
 * Extension-method forms of two Helper calls; each passes its arguments straight through to
 * Helper.
 */
using UnityEngine;

/// <summary>
/// Helper的扩展方法形式
/// </summary>
public static class HelperExtension
{
    public static Sprite CreateSprite(this Texture2D texture)
    {
        return Helper.CreateSprite(texture);
    }

    public static Vector3 ResetVector3Z(this Vector3 original, float zValue)
    {
        return Helper.ResetVector3Z(original, zValue);
    }
}
