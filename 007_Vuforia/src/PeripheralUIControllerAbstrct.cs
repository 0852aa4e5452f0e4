/*
 * Base class for the device-selection panel. It keeps list items in a dictionary keyed by each
 * device's raw message, rebuilds that list on every scan result and resizes the container to fit.
 * Subclasses supply the item prefab through ActiveItem and hook into Scanned,
 * internal_EntranceScene and EntranceButtonActive. Tip texts pass through Localization as keys.
 * Awake must run before any list change, because layout is read there from the container's
 * GridLayoutGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
abstract public class PeripheralUIControllerAbstrct : MonoBehaviour {
	public GameObject uiContainer;
	public RectTransform deviceItemContainer;
	public PeripheralUISignal uiSignal;
	public Text tipLabel;
	public GameObject entranceSceneButton;
	protected GridLayoutGroup layout;
	/// <summary>
	/// Keys are raw device messages, and AddPeripheralDeviceItem logs and skips duplicates.
	/// </summary>
	Dictionary<string, PeripheralUIDeviceItem> uiItems = new Dictionary<string, PeripheralUIDeviceItem>();

	/// <summary>
	/// 激活时的预制件
	/// </summary>
	/// <returns></returns>
	abstract protected GameObject ActiveItem();

	/// <summary>
	/// 正在搜索时
	/// </summary>
	public void Scanning() {
		uiSignal.Visible(true);
		SetTipLabelMessage("搜索中");
	}

	/// <summary>
	/// 需要展示时
	/// </summary>
	public virtual void Display() {
		ClearPeripheralDeviceItem();

		uiSignal.Visible(true);
		uiContainer.SetActive(true);
		SetTipLabelMessage("搜索中");
	}

	public virtual void Close() {
		uiSignal.Visible(false);
		uiContainer.SetActive(false);
	}

	public void Scanned(string[] messages) {
		SetTipLabelMessage("请选择设备");
		uiSignal.Visible(false);
		// Full stops the signal animation and leaves the last sprite showing.
		uiSignal.Full();
		PlayerManager.SelectDeviceRecording selectDeviceRecording = PlayerManager.Instance.selectDeviceRecording;
		// The list is rebuilt from scratch on every scan, so a device missing from the latest scan
		// disappears.
		ClearPeripheralDeviceItem();
		List<PeripheralUIDeviceItem.ItemInfo> itemInfoList = new List<PeripheralUIDeviceItem.ItemInfo>();
		foreach (var message in messages) {
			PeripheralUIDeviceItem.ItemInfo info = new PeripheralUIDeviceItem.ItemInfo();
			info.InitMessage(message, Peripheral.PeripheralState.NoConnect);
			itemInfoList.Add(info);
		}
		// Items are ordered by comparing their raw message strings through ItemInfo.CompareTo.
		itemInfoList.Sort();
		itemInfoList.ForEach(__ => { AddPeripheralDeviceItem(__); });

		Scanned();
	}

	public void Connected(string deviceName, Action<string> action) {
		// When no items exist, the raw message of the recorded selection is passed to the callback
		// instead.
		if (uiItems.Count > 0) {
			if (uiItems.ContainsKey(deviceName)) {
				uiItems[deviceName].DeviceState(Peripheral.PeripheralState.Connected);
				SetTipLabelMessage("加载场景中");
				// Turning off raycasts on every row prevents a second device from being picked
				// while the scene loads.
				uiItems.Values.ToList().ForEach(__ => __.Acitvie(false));
				action?.Invoke(uiItems[deviceName].itemInfo.rawMessage);
			} else {
				Debug.LogErrorFormat("UI Item 名称\"{0}\"不存在", deviceName);
			}
		} else {
			SetTipLabelMessage("加载场景中");
			action?.Invoke(PlayerManager.Instance.selectDeviceRecording.rawMessage);
		}

	}

	public void EntranceScene() {
		SetTipLabelMessage("加载场景中");
		uiItems.Values.ToList().ForEach(__ => __.Acitvie(false));
		internal_EntranceScene();
	}

	public virtual void EntranceButtonActive(bool active) { }

	virtual protected void internal_EntranceScene() {
	}

	virtual protected void Scanned() {

	}

	virtual protected void Awake() {
		this.layout = this.deviceItemContainer.GetComponent<GridLayoutGroup>();
	}

	virtual protected void Start() {


	}
	#region 列表功能
	/// <summary>
	/// 更新容器大小
	/// </summary>
	void UpdateContainerSize() {
		int tatol = uiItems.Count;//个数
		float cellX = layout.cellSize.x;
		float cellY = layout.cellSize.y;
		float sapaceX = layout.spacing.x;
		float sapaceY = layout.spacing.y;

		// For example, 3 items with cell height 80 and spacing 10 give 3*80 + 2*10 = 260. With no
		// items, the result is minus one spacing.
		float h = tatol * cellY + (tatol - 1) * sapaceY;

		float w = cellX;
		deviceItemContainer.sizeDelta = new Vector2(w, h);

	}
	/// <summary>
	/// 清空所有设备显示项
	/// </summary>
	void ClearPeripheralDeviceItem() {
		// RemovePeripheralDeviceItem only destroys each row's object and leaves its key in place,
		// so enumerating Keys here is not disturbed; Clear empties the dictionary afterwards.
		foreach (var item in uiItems.Keys) {
			RemovePeripheralDeviceItem(item);
		}
		uiItems.Clear();
		UpdateContainerSize();
	}
	/// <summary>
	/// 增加设备显示项
	/// </summary>
	/// <param name="info"></param>
	void AddPeripheralDeviceItem(PeripheralUIDeviceItem.ItemInfo info) {
		if (ContaineItem(info.rawMessage)) {
			Debug.LogErrorFormat("相同名称包含设备:{0}", info.rawMessage);
		} else {
			GameObject o = ActiveItem();
			PeripheralUIDeviceItem item = o.GetComponent<PeripheralUIDeviceItem>();
			item.itemInfo = info;
			item.Init();
			uiItems.Add(info.rawMessage, item);
			UpdateContainerSize();
		}
	}
	/// <summary>
	/// 移除设备显示项
	/// </summary>
	/// <param name="rawMessage"></param>
	void RemovePeripheralDeviceItem(string rawMessage) {
		if (ContaineItem(rawMessage)) {
			InactiveItem(rawMessage);
			UpdateContainerSize();
		} else {
			Debug.LogErrorFormat("未包含该设备:{0}", rawMessage);
		}
	}
	/// <summary>
	/// 是否包含相同名称的设备
	/// </summary>
	/// <param name="rawMessage"></param>
	/// <returns></returns>
	bool ContaineItem(string rawMessage) {
		return uiItems.ContainsKey(rawMessage);
	}
	/// <summary>
	/// 销毁设备显示项
	/// </summary>
	/// <param name="rawMessage"></param>
	void InactiveItem(string rawMessage) {
		// Unity destroys the object at the end of the frame, and the dictionary entry stays until
		// the caller clears it.
		Destroy(uiItems[rawMessage].gameObject);
	}
	/// <summary>
	/// 设置标签信息
	/// </summary>
	/// <param name="messageKey"></param>
	void SetTipLabelMessage(string messageKey) {
		tipLabel.text = Localization.GetText(messageKey);
	}
	#endregion
}
