/*
 * Fades an image between its normal and highlight colours over half a second as the pointer enters
 * or leaves, running the fade as a UniRx micro-coroutine.
 */
using System;
using UniRx;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PeripheralUIHighlight : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public Image highlightIMG;

	public Color normalColor;
	public Color highlightColor;

	IDisposable highlightEffect;
	const float kColorLerpTime = 0.5f;

	void Start() {
		this.highlightIMG.color = normalColor;
	}

	public void SetHighlight(bool highlight) {
		if (highlightEffect != null)
			highlightEffect.Dispose();
		// The running fade is disposed first so two fades never overlap. A new fade always starts
		// from the full opposite colour.
		highlightEffect = Observable.FromMicroCoroutine(() => IHighlightEffect(highlight)).Subscribe();
	}

	void OnDestroy() {
		if (highlightEffect != null)
			highlightEffect.Dispose();
	}

	IEnumerator IHighlightEffect(bool highlight) {
		float timer = 0;
		float progress = 0;
		Color startColor = highlight ? normalColor : highlightColor;
		Color endColor = highlight ? highlightColor : normalColor;

		while (progress < 1) {
			highlightIMG.color = Color.Lerp(startColor, endColor, progress);
			// Unscaled time keeps the fade running even when Time.timeScale is 0.
			timer += Time.unscaledDeltaTime;
			progress = timer / kColorLerpTime;
			yield return null;
		}
		// The loop exits without drawing the final step, so the end colour is set here.
		highlightIMG.color = endColor;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		SetHighlight(true);
	}


	public void OnPointerExit(PointerEventData eventData) {
		SetHighlight(false);
	}

}
