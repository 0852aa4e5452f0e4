/*
 * Same behaviour as HighlightImage, but the colour is written to a material property, "_Color" by
 * default, instead of an Image. FunctionButton clears the highlight in Visible.
 * FunctionButtonSwitchVirtual turns interactable off to freeze it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HighlightUI : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public Color normalColor;
    public Color highlightColor;
    public Material highlightTargetMaterial;
    [SerializeField]
    private string propertyName = "_Color";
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
        if (!interactable)
        {
            return;
        }
        if (this.highlight == highlight)
        {
            return;
        }
        this.highlight = highlight;
        // The material must have a colour property named propertyName.
        highlightTargetMaterial.SetColor(propertyName, highlight ? highlightColor : normalColor);
    }

    private void Awake()
    {
        // Only the colour is reset here; the serialized highlight flag keeps its value. If that
        // flag is saved as true, the first HighlightEnabled(true) does nothing.
        highlightTargetMaterial.SetColor(propertyName, normalColor);
    }
}
