/*
 * Animates a signal icon by cycling through sprites every changeInterval seconds while visible;
 * Full stops the cycle on the last sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class PeripheralUISignal : MonoBehaviour {
	public GameObject container;
	public Image targetIMG;
	int spriteIndex;
	public Sprite[] sprites;
	public float changeInterval = 0.1f;

	IDisposable visibleDisposable;

	public void Active(bool active) {
		container.SetActive(active);
	}
	public void Visible(bool visible) {
		if (visible) {
			if (visibleDisposable != null)
				visibleDisposable.Dispose();
			// Restarting keeps spriteIndex, so the cycle resumes where it stopped.
			visibleDisposable = Observable.FromCoroutine(IChangeSpriteEffect).Subscribe();
		} else {
			if (visibleDisposable != null)
				visibleDisposable.Dispose();
		}
	}

	public void Full() {
		Visible(false);
		this.targetIMG.sprite = sprites[sprites.Length - 1];
	}

	IEnumerator IChangeSpriteEffect() {
		while (true) {
			this.targetIMG.sprite = sprites[spriteIndex];
			// With 4 sprites, the index runs 0, 1, 2, 3 and then back to 0.
			if (++spriteIndex >= sprites.Length)
				spriteIndex = 0;
			// FromCoroutine is used rather than a micro-coroutine because this loop yields a timer
			// instruction, not only null.
			yield return Observable.Timer(TimeSpan.FromSeconds(changeInterval)).ToYieldInstruction();
		}
	}

}
