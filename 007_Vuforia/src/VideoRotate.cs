/*
 * Shows or hides a container, and raises onFire when OnClick is called; nothing happens if no
 * listener is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 模式
/// </summary>
public class VideoRotate : MonoBehaviour
{
    public GameObject container;

    public Action onFire;

    public virtual void Active(bool active)
    {
        container.SetActive(active);
    }

    protected void OnClick()
    {
        if (onFire != null)
        {
            onFire();
        }
    }
}
