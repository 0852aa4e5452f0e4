/*
 * A paging button that raises scrollButtonFire with its direction when ScrollButtonDown is called.
 * It fades its icon between active and inactive colours over 0.35 seconds whenever interactability
 * changes. Disabling it also turns off raycasts on its own Image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class PeripheralUIScrollButton : MonoBehaviour {
	public enum ScrollButtonType {
		ScrollUp,
		ScrollDown,
	}
	public ScrollButtonType scrollButtonType;
	public Image icon;
	public Color activeColor;
	public Color inactiveColor;
	public bool interactable;
	IDisposable effectDisposable;
	public event Action<ScrollButtonType> scrollButtonFire;
	const float kInteractableEffectTime = 0.35f;
	Image button;

	void Awake() {
		button = GetComponent<Image>();
	}
	void Start() {
		// The first colour is set directly, without a fade.
		icon.color = this.interactable ? activeColor : inactiveColor;
	}

	void OnDestroy() {
		if (effectDisposable != null)
			effectDisposable.Dispose();
	}
	/// <summary>
	/// 设置可交互状态
	/// </summary>
	/// <param name="interactable"></param>
	public void SetInteractable(bool interactable) {
		// The early return keeps repeated UpdateScrollButton calls from restarting the fade.
		if (interactable == this.interactable)
			return;
		button.raycastTarget=interactable;
		this.interactable = interactable;
		if (effectDisposable != null)
			effectDisposable.Dispose();
		// The previous fade is disposed before the new one starts, so only one runs at a time.
		effectDisposable = Observable.FromMicroCoroutine(__ => IInteractableEffect(interactable)).Subscribe();
	}

	IEnumerator IInteractableEffect(bool interactable) {
		float timer = 0;
		float progress = 0;
		Color startColor = interactable ? inactiveColor : activeColor;
		Color endColor = interactable ? activeColor : inactiveColor;

		while (progress < 1) {
			this.icon.color = Color.Lerp(startColor, endColor, progress);
			timer += Time.unscaledDeltaTime;
			progress = timer / kInteractableEffectTime;
			yield return null;
		}
		this.icon.color = endColor;
	}

	public void ScrollButtonDown() {
		if (scrollButtonFire != null)
			scrollButtonFire(scrollButtonType);
	}
}
