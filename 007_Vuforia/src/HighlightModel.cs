/*
 * Tracks whether this object is highlighted, driven by EventSystem pointer enter and exit events,
 * and ignores every request while interactable is off.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class HighlightModel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Color highlight = new Color(0.93333334f, 0.7058824f, 0.13333334f);
    public bool interactable = true;

    private IDisposable highlightingDisposable;

    [SerializeField]
    private bool isHighlighting = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        HighlightEnabled(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HighlightEnabled(false);
    }

    /// <summary>
    /// Returns early when interaction is off or the requested state already holds, so repeated
    /// enter or exit events leave the flag unchanged.
    /// </summary>
    public void HighlightEnabled(bool enabled)
    {
        if (interactable == false)
            return;

        if (isHighlighting == enabled)
            return;

        isHighlighting = enabled;

    }
}
