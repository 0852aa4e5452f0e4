/*
 * One row in the device list. ItemInfo splits a raw message on underscores into a name and a MAC,
 * and it sorts by the raw string. The row shows the raw message and sends a connect request to the
 * peripheral manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class PeripheralUIDeviceItem : MonoBehaviour {
	[Serializable]
	public class ItemInfo : IComparable<ItemInfo> {
		/// <summary>
		/// 原始数据
		/// </summary>
		public string rawMessage;

		/// <summary>
		/// 设备名称
		/// </summary>
		public string deviceName;
		/// <summary>
		/// 设备Mac
		/// </summary>
		public string deviceMac;
		/// <summary>
		/// 设备状态
		/// </summary>
		public Peripheral.PeripheralState state;


		public void InitMessage(string rawMessage, Peripheral.PeripheralState state) {
			this.rawMessage = rawMessage;
			this.state = state;
			//初始化名称
			if (String.IsNullOrEmpty(rawMessage)) {
				Debug.LogError("信息为空");
			} else {
				// For "A_B", the name is "A" and the MAC is "B"; any further parts are ignored.
				string[] infos = rawMessage.Split('_');
				deviceName = infos[0];
				deviceMac = infos[1];
			}
		}

		public int CompareTo(ItemInfo other) {
			// The culture-sensitive string comparison here is what List.Sort uses in Scanned.
			int total = this.rawMessage.CompareTo(other.rawMessage);
			return total;
		}
	}
	public ItemInfo itemInfo;
	public Text deviceNameLabel;
	public Image buttonIMG;

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init() {
		deviceNameLabel.text = itemInfo.rawMessage;
		DeviceState(itemInfo.state);
	}
	/// <summary>
	/// 设备状态
	/// </summary>
	/// <param name="state"></param>
	public void DeviceState(Peripheral.PeripheralState state) {
		this.itemInfo.state = state;
	}
	/// <summary>
	/// 连接设备
	/// </summary>
	public void Connect() {
		string selectValue = PlayerManager.Instance.selectDeviceRecording.rawMessage;
		// Picking the device that is already recorded is logged and ignored.
		if (!String.IsNullOrEmpty(selectValue) && selectValue == itemInfo.rawMessage) {
			Debug.LogError("选择相同 " + selectValue);
			return;
		}
		// The row is marked Connecting before the request; the controller later sets it to
		// Connected when the state event arrives.
		DeviceState(Peripheral.PeripheralState.Connecting);
		PlayerManager.Instance.peripheralManager.PerperalAction(PeripheralManager.PerperalActionType.Connect, this.itemInfo.rawMessage);
	}

	public void Acitvie(bool active) {
		// This controls only whether the row receives clicks; it stays visible either way.
		buttonIMG.raycastTarget = active;
	}
}
