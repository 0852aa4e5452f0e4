/*
 * Tints a UI Image between a normal and a highlight colour as the EventSystem reports the pointer
 * entering and leaving. HighlightEnabled ignores calls while the component is not interactable,
 * and also calls that would not change the state. Awake starts the Image in its normal colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HighlightImage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image highlightTarget;
    public Color normalColor;
    public Color highlightColor;
    [SerializeField]
    private bool highlight;
    public bool interactable = true;
    public void OnPointerEnter(PointerEventData eventData)
    {
        HighlightEnabled(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HighlightEnabled(false);
    }

    public void HighlightEnabled(bool highlight)
    {
        // While not interactable, the stored highlight state is frozen, so the colour changes
        // again only after interactable returns and the requested state differs.
        if (!interactable)
        {
            return;
        }
        // A repeated request leaves the Image's colour untouched.
        if (this.highlight == highlight)
        {
            return;
        }
        this.highlight = highlight;
        highlightTarget.color = highlight ? highlightColor : normalColor;
    }

    private void Awake()
    {
        highlightTarget.color = normalColor;
    }
}
