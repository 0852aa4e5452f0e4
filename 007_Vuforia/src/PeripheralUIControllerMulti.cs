/*
 * Multi-screen panel variant that pages the device list with up and down buttons. It moves the
 * container by pageHeight, clamped between zero and the container height minus one page. It dims
 * and disables the entrance button when entry is not allowed. If an ARModeSceneManager exists, it
 * turns off AR-scene clicks while the panel is shown and restores them on close, unless the panel
 * was left through scene entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeripheralUIControllerMulti : PeripheralUIControllerAbstrct {

	public PeripheralUIScrollButton scrollButtonUp;
	public PeripheralUIScrollButton scrollButtonDown;
	float pageItemNumb = 5;
	float currentRectPosition = 0;
	RectTransform containerRectTransform;
	float pageHeight;
	public Color entranceButtonActiveColor;
	public Color entranceButtonInactiveColor;
	Image entranceButtonIMG;
	bool clickEntrance;
	public override void EntranceButtonActive(bool active) {
		base.EntranceButtonActive(active);
		entranceButtonIMG.raycastTarget = active;
		entranceButtonIMG.color = active ? entranceButtonActiveColor : entranceButtonInactiveColor;
	}
	public override void Display() {
		base.Display();
		clickEntrance = false;

		// The Instance is touched only when such an object exists in the scene.
		if (FindObjectOfType(typeof(ARModeSceneManager))) {
			ARModeSceneManager.Instance.ClickEnabled(false);
		}
	}
	public override void Close() {
		base.Close();
		
		if (!clickEntrance && FindObjectOfType(typeof(ARModeSceneManager)))
			ARModeSceneManager.Instance.ClickEnabled(true);
	}

protected override GameObject ActiveItem() {
		return Instantiate(Resources.Load("Device Item Multiple"), deviceItemContainer) as GameObject;
	}

	protected override void Awake() {
		base.Awake();
		// For example, cell height 80 and spacing 10 give (80 + 10) * 5 = 450.
		pageHeight = (layout.cellSize.y + layout.spacing.y) * pageItemNumb;
		containerRectTransform = deviceItemContainer.GetComponent<RectTransform>();
		scrollButtonUp.scrollButtonFire += ScrollButton_scrollButtonFire;
		scrollButtonDown.scrollButtonFire += ScrollButton_scrollButtonFire;
		entranceButtonIMG = entranceSceneButton.GetComponent<Image>();
	}


	protected override void Scanned() {
		base.Scanned();
		UpdateScrollButton();
	}

	protected override void internal_EntranceScene() {
		base.internal_EntranceScene();
		// Setting clickEntrance keeps Close from re-enabling AR clicks after entering the scene.
		clickEntrance = true;
		PlayerManager.Instance.modelFileManager.EntranceScene();
	}
	#region 滚动条功能

	private void ScrollButton_scrollButtonFire(PeripheralUIScrollButton.ScrollButtonType obj) {
		float h = 0;
		switch (obj) {
			case PeripheralUIScrollButton.ScrollButtonType.ScrollUp: {
					// For example, with a container 1000 high and a page of 450, paging down from
					// 450 gives Clamp(900, 0, 550) = 550, and paging up from there gives 100.
					h = Mathf.Clamp(currentRectPosition - pageHeight, 0, containerRectTransform.sizeDelta.y - pageHeight);
				}
				break;
			case PeripheralUIScrollButton.ScrollButtonType.ScrollDown: {
					h = Mathf.Clamp(currentRectPosition + pageHeight, 0, containerRectTransform.sizeDelta.y - pageHeight);
				}
				break;
		}
		currentRectPosition = h;
		SetContainerPosition(h);
		UpdateScrollButton();
	}

	void UpdateScrollButton() {
		// The button states come from the real anchored position, not from currentRectPosition.
		float nowPosition = containerRectTransform.anchoredPosition.y;
		scrollButtonUp.SetInteractable(nowPosition != 0);
		// Down stays enabled while the position is still above the start of the last page.
		scrollButtonDown.SetInteractable((containerRectTransform.sizeDelta.y - pageHeight) > nowPosition);
	}


	void SetContainerPosition(float height) {
		containerRectTransform.anchoredPosition = new Vector2(0, height);
	}
	#endregion

}
