/*
 * Runs a device-check dialog before a scene. CheckPeripheralConnecting records whether a
 * connection is required and builds a completion callback chain that ends by closing the dialog.
 * It then subscribes to the peripheral manager's state event and shows the UI unless the manager's
 * check returns true. Later state events drive the UI: no connection or a disconnect shows the
 * dialog and starts a scan, a scan result fills the device list, and a connection hands the
 * device's message to the callback chain. The display and checking flags stop repeated Display and
 * Close calls, and they make state events that arrive after closing do nothing.
 */
using System;
using HRKit.Player.Internal;
using UnityEngine;

public class PeripheralConnectManager : MonoBehaviour {
	public enum UIControllerType {
		Single,
		Multi,
	}
	public delegate void CheckComplete(string deviceName);
	public bool mustConnect;
	public bool display;
	public PeripheralUIControllerAbstrct[] uiControllers;
	public UIControllerType uiControllerType;
	PeripheralManager peripheralManager;
	[SerializeField] bool checking;
	CheckComplete checkCompleteEvent;
	Peripheral.PeripheralState peripheralState;
	/// <summary>
	/// 设备扫描
	/// </summary>
	public void PeripheralScan() {
		// Once a device is connected, no new scan is started.
		if (peripheralState == Peripheral.PeripheralState.Connected)
			return;
		CurrentUIController().Scanning();
		peripheralManager.PerperalAction(PeripheralManager.PerperalActionType.Scanning);
	}

	/// <summary>
	/// 进入场景
	/// </summary>
	public void EntranceScene() {
		if (peripheralState == Peripheral.PeripheralState.Connected)
			return;

		CurrentUIController().EntranceScene();
		PlayerManager.Instance.connectManager.PeripheralScanStop();
		// This sends "Not Need Device" through the callback chain, and the lambda added in
		// CheckPeripheralConnecting then closes the dialog.
		if (checkCompleteEvent != null)
			checkCompleteEvent("Not Need Device");
	}
	#region 开放部分

	/// <summary>
	/// 检查外围设备状态
	/// </summary>
	/// <param name="mustConnect">进入场景是否必需要连接设备</param>
	/// <param name="checkComplete">UI界面关闭后回掉 并返回deviceName</param>
	public void CheckPeripheralConnecting(PlayerControllerPeripheralType[] types, bool mustConnect = false, CheckComplete checkComplete = null) {

		checking = true;
		this.mustConnect = mustConnect;

		// Resetting to null drops callbacks from an earlier check. The caller's callback is added
		// before the closing lambda, so it runs first and Close runs last.
		checkCompleteEvent = null;
		checkCompleteEvent += checkComplete;
		checkCompleteEvent += (string deviceName) => {
			Close();

		};
		// When entranceScene is true, the Multi controller at index 1 is used; otherwise the
		// Single controller at index 0 is used.
		uiControllerType = PlayerManager.Instance.entranceScene.Value ? UIControllerType.Multi : UIControllerType.Single;
		peripheralState = Peripheral.PeripheralState.NoConnect;
		// Subscription happens before CheckPheripheralState, so any state event raised during the
		// check is handled; Close removes it again.
		peripheralManager.peripheralStateEvent += PeripheralState;
		if (peripheralManager.CheckPheripheralState(types))
			return;
		Display();		
	}

	#endregion
	void Start() {
		this.peripheralManager = PlayerManager.Instance.peripheralManager;
		PlayerManager.Instance.loadingUIManager.Loading(false);
	}

	void Display() {
		if (display)
		return;
		// With no current controller, the platform is set up in single-screen mode and the setting
		// buttons are shown with an empty list.
		if (!PlayerManager.Instance.GetCurrentController()) {
			PlayerManager.Instance.InitPlatform(ScreenMode.Single, true);
			PlayerManager.Instance.settingManager.SettingButtonActive(new string[0]);
			PlayerManager.Instance.settingManager.ButtonsActive(true);
			PlayerManager.Instance.settingManager.EscapeMaskActive(false);
		}

		display = true;
		CurrentUIController().Display();
		// The entrance button is usable only when connecting is not mandatory.
		CurrentUIController().EntranceButtonActive(!mustConnect);
		PeripheralScan();

		// The settings close event and the Android escape button both lead to SettingClose, and
		// Close unsubscribes both, so handlers do not pile up across repeated displays.
		PlayerManager.Instance.settingManager.closeEvent += SettingClose;
		AndroidMessageManager.Instance.callEscapeButton += SettingClose;
	}

	public void Close() {
		// This returns only when both flags are false, so Close still runs once after a check that
		// never showed the dialog.
		if (!display && !checking)
			return;

		display = false;
		checking = false;
		CurrentUIController().Close();

		PlayerManager.Instance.InitPlatform(ScreenMode.Single, false);
		PlayerManager.Instance.settingManager.closeEvent -= SettingClose;
		AndroidMessageManager.Instance.callEscapeButton -= SettingClose;

		peripheralManager.peripheralStateEvent -= PeripheralState;
	}
	#region 界面和管理器交互
	private void PeripheralState(int state, string[] messages) {
		if (!display && !checking)
			return;

		peripheralState = (Peripheral.PeripheralState)state;
		switch (peripheralState) {
			case Peripheral.PeripheralState.NoConnect:
			case Peripheral.PeripheralState.Disconnect:
				Display();
				break;
			case Peripheral.PeripheralState.Scanned:
				ScannedDevices(messages);
				break;
			case Peripheral.PeripheralState.Connected:
				// messages[0] is the key into the controller's item dictionary, and the controller
				// passes the item's raw message on to checkCompleteEvent.
				CurrentUIController().Connected(messages[0], __ => { checkCompleteEvent(__); });
				break;
		}
	}
	private void ScannedDevices(string[] messages) {
		CurrentUIController().Scanned(messages);
	}
	private void SettingClose() {
		Close();
		PlayerManager.Instance.settingManager.ButtonsActive(false);
		PlayerManager.Instance.connectManager.EscapeAction();
	}
	#endregion
	PeripheralUIControllerAbstrct CurrentUIController() {
		// The enum value is used as the array index, so uiControllers must hold Single at index 0
		// and Multi at index 1.
		return uiControllers[(int)uiControllerType];
	}
}
