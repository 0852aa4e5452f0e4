/*
 * Runs an imported game scene that lives on across scene loads. Start wires PlayerInvoke events to
 * PlayerManager's scene, cursor and resource services, and forwards pad input as named messages.
 * LoadScene handles scene switches requested through PlayerInvoke and records every scene it
 * registers in registerSceneName. Escape undoes all of this through ClearBanding: it unregisters
 * the recorded scenes, disposes the input subscriptions and removes each handler added in Banding.
 */
using System.Collections.Generic;
using HRKit;
using HRKit.Player.Internal;
using HRKit.Player;
using UnityEngine;
using UniRx;

public class VRImportGameSceneManager : VRImportSceneManager
{
	private static VRImportGameSceneManager instance;
	/// <summary>
	/// Scene names this manager registered with the switch-scene manager, including the main asset
	/// name, so ClearBanding can unregister exactly these.
	/// </summary>
	private List<string> registerSceneName = new List<string>();
	/// <summary>
	/// Holds every pad subscription made in PadControl; it is disposed once in ClearBanding.
	/// </summary>
	private CompositeDisposable compositeDisposable = new CompositeDisposable();

	public static VRImportGameSceneManager Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType<VRImportGameSceneManager>();
			}
			return instance;
		}
	}

	public override void Escape()
	{
		PlayerInvoke.Invoke("HR_Player_Escape_Message");
		ClearBanding();
		Destroy(gameObject);
		base.Escape();
		PlayerManager.Instance.eyesAimManager.ResetDefault();
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		// Keeps the manager alive through scene loads started by LoadScene, so its event bindings
		// and registered names remain in place.
		DontDestroyOnLoad(gameObject);
	}

	protected override void Start()
	{
		base.Start();
		// Bindings are made before the start message is sent, so handlers that react to that
		// message can already load scenes or prefabs.
		Banding();
		PlayerInvoke.Invoke("HR_Player_Start_Message");
		PlayerManager.Instance.MainAssetLoadComplete();
		// The main asset is recorded so it gets unregistered on Escape along with scenes loaded
		// later.
		registerSceneName.Add(PlayerManager.Instance.modelFileManager.assetBundlePackageInfo.mainAssetName);
	}

	/// <summary>
	/// Bound to PlayerInvoke.loadSceneEvent. The real scene name comes asynchronously from
	/// CheckScene, so nothing is reset until that callback runs.
	/// </summary>
	void LoadScene(string sceneName, System.Action loadCompleteAction, System.Action entranceSceneAction, bool autoEnterScene)
	{
		PlayerManager.Instance.resourceManager.CheckScene(sceneName, (realSceneName) => {
			// false keeps extension objects tagged "Extension Dont Destroy" across the switch;
			// Escape clears them all.
			ClearExtension(false);
			PlayerInvoke.Invoke("Player Data Reset Default");
			PlayerInvoke.Invoke("Perpheral_Reset_Default");
			PlayerManager.Instance.peripheralManager.ResetDefault();
			PlayerInvoke.Invoke("HR_Player_Reset_Message");
			// Registers a scene only once, so a name already known to the switch manager is not
			// recorded twice in registerSceneName.
			if (!PlayerManager.Instance.switchSceneManager.ContaineScene(realSceneName))
			{
				registerSceneName.Add(realSceneName);
				PlayerManager.Instance.switchSceneManager.RegisterScene(realSceneName);
			}
			// This adds to the caller's delegate. If the caller passed null, the start message
			// becomes the only entrance action.
			entranceSceneAction += () => {
				PlayerInvoke.Invoke("HR_Player_Start_Message");
			};
			PlayerManager.Instance.switchSceneManager.BeginLoad(realSceneName, loadCompleteAction, entranceSceneAction, autoEnterScene);
		});
	}

	/// <summary>
	/// Forwards peripheral state to named PlayerInvoke messages: keys 1 to 10 send their int state
	/// under HR_Pad_Control_Action1 to Action10, and the axis type, axis value and pad interactable
	/// flag go under their own names.
	/// </summary>
	void PadControl()
	{
		PadControl(PlayerManager.Instance.peripheralManager.key1, "HR_Pad_Control_Action1");
		PadControl(PlayerManager.Instance.peripheralManager.key2, "HR_Pad_Control_Action2");
		PadControl(PlayerManager.Instance.peripheralManager.key3, "HR_Pad_Control_Action3");
		PadControl(PlayerManager.Instance.peripheralManager.key4, "HR_Pad_Control_Action4");
		PadControl(PlayerManager.Instance.peripheralManager.key5, "HR_Pad_Control_Action5");
		PadControl(PlayerManager.Instance.peripheralManager.key6, "HR_Pad_Control_Action6");
		PadControl(PlayerManager.Instance.peripheralManager.key7, "HR_Pad_Control_Action7");
		PadControl(PlayerManager.Instance.peripheralManager.key8, "HR_Pad_Control_Action8");
		PadControl(PlayerManager.Instance.peripheralManager.key9, "HR_Pad_Control_Action9");
		PadControl(PlayerManager.Instance.peripheralManager.key10, "HR_Pad_Control_Action10");

		PlayerManager.Instance.peripheralManager.directionType.Subscribe((type) => {
			PlayerInvoke.Invoke("HR_Pad_Control_Axis_Type", type);
		}).AddTo(compositeDisposable);
		PlayerManager.Instance.peripheralManager.directionValue.Subscribe((value) => {
			PlayerInvoke.Invoke("HR_Pad_Control_Axis_Value", value);
		}).AddTo(compositeDisposable);
		PlayerManager.Instance.peripheralManager.padInteractable.Subscribe((interactable) => {
			PlayerInvoke.Invoke("HR_Pad_Control_Interactable", interactable);
		}).AddTo(compositeDisposable);
	}

	void PadControl(IntReactiveProperty key, string action)
	{
		// Each key gets its own subscription, and all of them are added to the shared
		// compositeDisposable so one Dispose stops all pad forwarding.
		key.Subscribe((state) => {
			PlayerInvoke.Invoke(action, state);
		}).AddTo(compositeDisposable);
	}

	void Banding()
	{
		// Each handler added here is removed with the same method group in ClearBanding; delegate
		// removal matches on target and method, so both lists must stay in step.
		PlayerInvoke.entranceSceneEvent += PlayerManager.Instance.switchSceneManager.Entrance;
		PlayerInvoke.loadSceneEvent += LoadScene;
		PlayerInvoke.cursorContainEvent += PlayerManager.Instance.cursorManager.ContainCursor;
		PlayerInvoke.addCursorEvent += PlayerManager.Instance.cursorManager.AddCursor;
		PlayerInvoke.activeCursorEvent += PlayerManager.Instance.cursorManager.ActiveCursor;
		PlayerInvoke.loadPrefabEvent += PlayerManager.Instance.resourceManager.LoadPrefab;
		// The singular and plural prefab and resource events bind to LoadPrefab and LoadResource
		// by name, so the overload chosen depends on each event's delegate type.
		PlayerInvoke.loadPrefabsEvent += PlayerManager.Instance.resourceManager.LoadPrefab;
		PlayerInvoke.loadResourceEvent += PlayerManager.Instance.resourceManager.LoadResource;
		PlayerInvoke.loadResourcesEvent += PlayerManager.Instance.resourceManager.LoadResource;

		PadControl();
	}

	void ClearBanding()
	{
		// Unregisters every scene this manager added, then empties the list so a second call
		// unregisters nothing.
		foreach (var name in registerSceneName)
		{
			PlayerManager.Instance.switchSceneManager.UnregisterScene(name);
		}
		registerSceneName.Clear();
		compositeDisposable.Dispose();

		PlayerInvoke.entranceSceneEvent -= PlayerManager.Instance.switchSceneManager.Entrance;
		PlayerInvoke.loadSceneEvent -= LoadScene;
		PlayerInvoke.cursorContainEvent -= PlayerManager.Instance.cursorManager.ContainCursor;
		PlayerInvoke.addCursorEvent -= PlayerManager.Instance.cursorManager.AddCursor;
		PlayerInvoke.activeCursorEvent -= PlayerManager.Instance.cursorManager.ActiveCursor;
		PlayerInvoke.loadPrefabEvent -= PlayerManager.Instance.resourceManager.LoadPrefab;
		PlayerInvoke.loadPrefabsEvent -= PlayerManager.Instance.resourceManager.LoadPrefab;
		PlayerInvoke.loadResourceEvent -= PlayerManager.Instance.resourceManager.LoadResource;
		PlayerInvoke.loadResourcesEvent -= PlayerManager.Instance.resourceManager.LoadResource;
		// Peripherals are reset after the handlers are detached, so the reset messages are not
		// forwarded into the game scene.
		PlayerInvoke.Invoke("Perpheral_Reset_Default");
		PlayerInvoke.Invoke("HR_Player_Reset_Message");
		PlayerManager.Instance.peripheralManager.ResetDefault();
	}
}
