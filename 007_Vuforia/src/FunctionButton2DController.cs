/*
 * Manages a row of flat menu buttons found under container. Awake initialises every child
 * FunctionButton2D, indexes it by the buttonName that Init produced, and hides it.
 * Init(activeNames) hides all of them, records which names belong to the current menu, shows the
 * menu icon only if there is at least one, and sizes the container to fit that many buttons side
 * by side. Visible and ToggleVisible then show or hide only the recorded names.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class FunctionButton2DController : MonoBehaviour {
    public GameObject icon;
    public Transform container;
    public Vector2 buttonSize;
    public float buttonSpacing;
    [SerializeField]
    private string[] activeNames;

    private Dictionary<string, FunctionButton2D> functionButtons = new Dictionary<string, FunctionButton2D>();
    private RectTransform containerRT;
    private bool visible;
    public void Init(string[] activeNames)
    {
        ResetButtons();
        this.activeNames = activeNames;
        icon.SetActive(activeNames.Length > 0);
        // Width is n button widths plus n-1 gaps. For example, 3 buttons of width 40 with spacing
        // 10 give 3*40 + 2*10 = 140, and the height is one button high.
        containerRT.sizeDelta = new Vector2(
            activeNames.Length * buttonSize.x + (activeNames.Length - 1) * buttonSpacing, buttonSize.y);
    }


    public FunctionButton2D GetButton(string name)
    {
        // An unknown name is only logged here; the indexer below still throws
        // KeyNotFoundException.
        if (!functionButtons.ContainsKey(name))
        {
            Debug.LogError("不包含功能键 " + name);
        }
        return functionButtons[name];
    }

    public void ToggleVisible()
    {
        Visible(!visible);
    }

    public void Visible(bool visible)
    {
        this.visible = visible;
        // Only buttons named in the last Init are touched; the others stay hidden from
        // ResetButtons or Awake.
        foreach (var name in activeNames)
        {
            GetButton(name).gameObject.SetActive(visible);
        }
    }

    private void Awake()
    {
        containerRT = container.GetComponent<RectTransform>();
        var buttons = Helper.GetAllChildComponent<FunctionButton2D>(container, false);
        // Every button is initialised before any is indexed, because Init is what sets buttonName.
        // A duplicate name makes Add throw.
        buttons.ForEach(__ =>
        {
            __.Init();
        });
        buttons.ForEach(__ =>
        {
            functionButtons.Add(__.functionButtonInfo.buttonName, __);
        });
        buttons.ForEach(__ =>
        {
            __.gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// Only deactivates objects. The visible flag is left as it was, so the next ToggleVisible acts
    /// on the old value.
    /// </summary>
    private void ResetButtons()
    {
        foreach (var button in functionButtons.Values)
        {
            button.gameObject.SetActive(false);
        }
    }
}
