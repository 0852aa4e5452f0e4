/*
 * Single-screen panel variant: it loads the single-item prefab, lets the entrance button's
 * interactable flag follow EntranceButtonActive, and hands scene entry to
 * connectPeripherEntranceRecording.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeripheralUIControllerSingle : PeripheralUIControllerAbstrct {
	private Button entranceButton;
	public override void EntranceButtonActive(bool active) {
		base.EntranceButtonActive(active);
		entranceButton.interactable = active;
	}
	protected override void Awake() {
		base.Awake();
		this.entranceButton = entranceSceneButton.GetComponent<Button>();
	}
	protected override GameObject ActiveItem() {
		return Instantiate(Resources.Load("Device Item Single"), deviceItemContainer) as GameObject;
	}

	protected override void internal_EntranceScene() {
		base.internal_EntranceScene();
		PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
	}
}
