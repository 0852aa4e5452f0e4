/*
 * Manages interactive model viewing: selecting a model, moving, rotating and zooming it, and the
 * control and setting panels that go with it. One model controller per PlayerControllerType comes
 * from ModelControllerFactory. Their reactive flags and selection feed SelectTarget and the
 * SetRotate, SetZoom and SetTranslate handlers. The controller active for the current controller
 * type is chosen by SwitchControllerType and driven each frame in Update. A selected model can be
 * pulled toward a detail point attached to the camera rotater, and later put back under its own
 * pivot, while MonitorFacingStatble waits until the view direction stops changing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HRKit.Player;
using HRKit.Player.Internal;
using UnityEngine;
using UniRx;

public class VRImportModelSceneManager : VRImportSceneManager
{
	private static VRImportModelSceneManager instance;
	public GameObject uiContainer;
	public GameObject settingUI;
	public GameObject controlUI;
	public Progressbar3D progressbar;
	public const float MAXI_SIZE = 3;
	public const float MINI_SIZE = 1;
	public const float TOUCH_STATABLE_TIME = 1.3f;
	public const float VIRTUAL_STATABLE_TIME = 3;
	public const float FACING_STABLE_TIME = 1.2f;
	public const float FACING_STABLE_ANGLE = 3;
	public const float UI_DISTANCE = 10;
	Vector3 vectorZero = Vector3.zero;
	Vector3 vectorOne = Vector3.one;
	/// <summary>
	/// True while ILerpToCenter may still be moving the selected model under detailPoint;
	/// ResetModelParent only acts when it is set.
	/// </summary>
	bool hasLerp;
	/// <summary>
	/// True while a facing-stability monitor is running; Update then feeds the current facing
	/// direction into facingVector.
	/// </summary>
	bool hasFacing;
	/// <summary>
	/// Player position captured once in Start; UIEffectCenter measures from it.
	/// </summary>
	Vector3 center;
	/// <summary>
	/// One CompositeDisposable per initialized controller, each disposed in AllDisposable.
	/// </summary>
	List<CompositeDisposable> compositeDisposableList = new List<CompositeDisposable>();
	IDisposable lerpToCenterDisposable;
	IDisposable facingVectorDisposable;
	IDisposable switchControllerTypeDisposable;
	IModelController modelController;
	public bool isZoom { get; private set; }
	public bool isRotate { get; private set; }
	public bool hasTarget { get; private set; }
	/// <summary>
	/// Parent of the collider object that was hit, not the hit object itself.
	/// </summary>
	public Transform selectTarget { get; protected set; }
	public bool isTranslate { get; private set; }
	/// <summary>
	/// Empty object under the camera rotater; the selected model is reparented to it while being
	/// pulled to the center.
	/// </summary>
	Transform detailPoint;
	/// <summary>
	/// Original parent of selectTarget, which the model returns to in ResetModelParent.
	/// </summary>
	Transform modelPivot;
	Vector3ReactiveProperty facingVector;
	List<HighlightUI> settingHightUI;
	List<HighlightUI> controllerHightUI;

	public static VRImportModelSceneManager Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType<VRImportModelSceneManager>();
			}
			return instance;
		}
	}

	#region Publish Method

	public void ModelTranslate()
	{
		modelController.modelTranslate.ExecuteTarget(selectTarget);
	}

	public void ModelSetting()
	{
		ControlUI(false);
		SettingUI(true);
	}

	public void SettingZoom()
	{
		modelController.modelZoom.ExecuteTarget(selectTarget);
	}

	public void SettingRotate()
	{
		modelController.modelRotate.ExecuteTarget(selectTarget);
	}

	public void SettingBack()
	{
		SettingUI(false);
		ControlUI(true);
	}

	public override void Escape()
	{
		ModelControllerFactory.Deinit();
		AllDisposable();
		base.Escape();
	}

	/// <summary>
	/// Buffers facing directions in windows of FACING_STABLE_TIME (1.2 s). A window counts as
	/// stable when no sample differs from the window's first sample by more than
	/// FACING_STABLE_ANGLE (3 degrees). On the first stable window the callback runs and the
	/// monitor stops. Samples arrive only while a target is selected, through Update.
	/// </summary>
	public void MonitorFacingStatble(Action statableCallback)
	{
		hasFacing = true;
		facingVector = new Vector3ReactiveProperty(PlayerManager.Instance.FacingDirection());
		facingVectorDisposable = facingVector.Buffer(TimeSpan.FromSeconds(FACING_STABLE_TIME)).Subscribe((__) => {
			if (__.Where((___) => {
				return Vector3.Angle(___, __[0]) > FACING_STABLE_ANGLE;
			}).ToList().Count <= 0)
			{
				if (statableCallback != null)
				{
					statableCallback();
				}
				facingVectorDisposable.Dispose();
				hasFacing = false;
			}
		});
	}

	public void FacingDisposable()
	{
		if (facingVectorDisposable != null)
		{
			facingVectorDisposable.Dispose();
		}
		hasFacing = false;
	}

	public void ToCenterDisposable()
	{
		if (lerpToCenterDisposable != null)
		{
			lerpToCenterDisposable.Dispose();
		}
		hasFacing = false;
	}

	/// <summary>
	/// Starts ILerpToCenter as a UniRx micro-coroutine; disposing lerpToCenterDisposable stops it.
	/// </summary>
	public void ModelToCenter(Action complete)
	{
		hasLerp = true;
		lerpToCenterDisposable = Observable.FromMicroCoroutine(() => { return ILerpToCenter(complete); }).Subscribe();
	}

	public void MoveModelContainerUnderCamera(bool setUnder)
	{
		if (setUnder)
		{
			// Under the camera rotater the container follows camera rotation; when released, it
			// goes back to the scene root at the origin.
			modelContainer.transform.SetParent(cameraRotater);
		}
		else
		{
			modelContainer.transform.SetParent(null);
			modelContainer.transform.localPosition = vectorZero;
		}
	}

	/// <summary>
	/// Stops any running pull-to-center, turns the pivot to the player's facing rotation and
	/// reparents the model under it. Unity's SetParent keeps the world position, so the model stays
	/// where the pull left it.
	/// </summary>
	public void ResetModelParent()
	{
		if (hasLerp)
		{
			lerpToCenterDisposable.Dispose();
			modelPivot.rotation = PlayerManager.Instance.FacingRotation();
			selectTarget.SetParent(modelPivot);
			hasLerp = false;
		}
	}

	public Vector3 UIEffectCenter()
	{
		return Helper.GetVectorPosition(center, PlayerManager.Instance.FacingDirection(), 8);
	}

	public override void OpenModel()
	{
		base.OpenModel();
		// Loads the main asset asynchronously; the instance is placed at the origin, parented to
		// modelContainer, and the player is then told the main asset has finished loading.
		PlayerManager.Instance.resourceManager.LoadPrefab(PlayerManager.Instance.modelFileManager.assetBundlePackageInfo.mainAssetName, (objs) => {
			var model = Instantiate(objs, Vector3.zero, Quaternion.identity) as GameObject;
			model.transform.SetParent(modelContainer.transform);
			PlayerManager.Instance.MainAssetLoadComplete();
		});
	}
	#endregion

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		// Factory is initialized in Awake so InitModelController in Start can fetch the
		// controllers; Escape calls Deinit.
		ModelControllerFactory.Init();
	}

	protected override void Start()
	{
		base.Start();
		var detailPointObj = new GameObject("Model Detail Point");
		detailPoint = detailPointObj.transform;
		// detailPoint sits at the rotater's origin and is moved forward along the facing direction
		// when a model is selected.
		detailPoint.SetParent(cameraRotater);
		detailPoint.localPosition = Vector3.zero;
		detailPoint.rotation = Quaternion.identity;
		SettingUI(false);
		ControlUI(false);
		// Controllers are subscribed before the controller-type subscription, so the controller
		// chosen in SwitchControllerType has its handlers wired.
		InitModelController();
		switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe(SwitchControllerType);
		center = PlayerManager.Instance.Position();
		// Highlight components are gathered once here; SettingUI and ControlUI clear their
		// highlights whenever they toggle a panel.
		settingHightUI = Helper.GetAllChildComponent<HighlightUI>(settingUI.transform, false);
		controllerHightUI = Helper.GetAllChildComponent<HighlightUI>(controlUI.transform, false);
	}

	protected override void Update()
	{
		base.Update();
		// Selection is processed every frame; rotate, zoom and translate run only while a model is
		// selected and their enabled flag is set.
		modelController.modelSelect.ExecuteProcess();
		if (hasTarget)
		{
			if (isRotate)
			{
				modelController.modelRotate.ExecuteProcess();
			}
			if (isZoom)
			{
				modelController.modelZoom.ExecuteProcess();
			}
			if (isTranslate)
			{
				modelController.modelTranslate.ExecuteProcess();
			}
			if (hasFacing)
			{
				facingVector.Value = PlayerManager.Instance.FacingDirection();
			}
		}
	}

	void InitModelController()
	{
		foreach (PlayerControllerType type in Enum.GetValues(typeof(PlayerControllerType)))
		{
			var item = ModelControllerFactory.ModelController(type);
			// Skips controllers already initialized, so each controller is subscribed and
			// initialized at most once.
			if (item != null && !item.hasInitial)
			{
				var compositeDisposable = new CompositeDisposable();
				item.modelSelect.selectTarget.Subscribe(SelectTarget).AddTo(compositeDisposable);
				item.modelRotate.rotateEnabled.Subscribe(SetRotate).AddTo(compositeDisposable);
				item.modelZoom.zoomEnabled.Subscribe(SetZoom).AddTo(compositeDisposable);
				item.modelZoom.zoomPercent.Subscribe(ModelSizePercentChange).AddTo(compositeDisposable);
				item.modelTranslate.translateEnabled.Subscribe(SetTranslate).AddTo(compositeDisposable);
				item.Init();
				compositeDisposableList.Add(compositeDisposable);
			}
		}
	}

	#region Model Controller
	void SwitchControllerType(PlayerControllerType controllerType)
	{
		// Interrupts any operation on the previous controller before replacing it, so a drag or
		// zoom does not stay active on a controller that is no longer driven.
		if (modelController != null)
		{
			modelController.modelTranslate.ExecuteInterupt();
			modelController.modelRotate.ExecuteInterupt();
			modelController.modelZoom.ExecuteInterupt();
		}
		modelController = ModelControllerFactory.ModelController(controllerType);
	}
	#endregion

	#region UI Handle

	void ControlUI(bool active)
	{
		// Returns early when the panel is already in the requested state, so highlights are
		// cleared only on a real toggle.
		if (controlUI.activeSelf == active)
		{
			return;
		}
		ControllerHighlightActive(false);
		controlUI.SetActive(active);
	}

	void SettingUI(bool active)
	{
		if (settingUI.activeSelf == active)
		{
			return;
		}
		SettingHighlightActive(false);
		settingUI.SetActive(active);
	}
	#endregion

	IEnumerator ILerpToCenter(Action lerpComplete)
	{
		// Ends at once when no model is selected; note that hasLerp remains set in that case.
		if(!selectTarget)
		{
			yield break;
		}
		selectTarget.SetParent(detailPoint);
		// Each frame moves the local offset a share of Time.deltaTime*3 toward zero, so at 60 fps
		// 5% of the remaining offset. The loop stops once the model is within 0.1 world units of
		// detailPoint.
		while (Vector3.Distance(selectTarget.position, detailPoint.position) > 0.1f)
		{
			selectTarget.localPosition = Vector3.Lerp(selectTarget.localPosition, vectorZero, Time.deltaTime * 3);
			yield return null;
		}
		lerpToCenterDisposable.Dispose();
		if (lerpComplete != null)
		{
			lerpComplete();
		}
	}

	void ModelSizePercentChange(float sizePercent)
	{
		if(!selectTarget)
		{
			return;
		}
		progressbar.value.Value = sizePercent;
		// Maps percent linearly to uniform scale: 0 gives 1, 0.5 gives 2, 1 gives 3. SetZoom
		// applies the inverse, (scale - 1) / 2, to start the progress bar.
		selectTarget.localScale = vectorOne * (sizePercent * 2 + 1);
	}

	void AdaptationUI()
	{
		if (!selectTarget)
		{
			return;
		}
		var playerPosition = PlayerManager.Instance.Position();
		var direction = selectTarget.position - playerPosition;
		// Places the UI container on the line from the player toward the model, UI_DISTANCE from
		// the player, turned to face the player.
		uiContainer.transform.position = Helper.GetVectorPosition(playerPosition, direction, UI_DISTANCE);
		uiContainer.transform.LookAt(playerPosition);
	}

	void SetRotate(bool rotateEnabled)
	{
		isRotate = rotateEnabled;
		if (selectTarget)
		{
			// The setting panel hides while rotating and comes back when rotation ends, but only
			// when a model is selected.
			SettingUI(!rotateEnabled);
		}
	}

	void SetZoom(bool zoomEnabled)
	{
		isZoom = zoomEnabled;
		if (selectTarget)
		{
			SettingUI(!zoomEnabled);
			progressbar.value.Value = (selectTarget.localScale.x - 1) / 2;
			progressbar.gameObject.SetActive(zoomEnabled);
		}
	}

	void SetTranslate(bool translateEnabled)
	{
		isTranslate = translateEnabled;
		if (selectTarget)
		{
			// The control panel hides during translation. When translation ends, the UI is moved
			// to the model's new position and the model goes back under its pivot.
			ControlUI(!translateEnabled);
			if (!translateEnabled)
			{
				AdaptationUI();
				ResetModelParent();
			}
		}
	}

	void SelectTarget(GameObject target)
	{
		if (target)
		{
			// Hitting a child of the model already selected changes nothing.
			if (target && selectTarget && target.transform.parent == selectTarget)
			{
				return;
			}
			// The old selection is unloaded and its highlight swapped back to the interactable
			// state before the new target replaces it.
			Unload();
			if (selectTarget)
			{
				HighlightingModelInteractable(selectTarget.gameObject, true);
				HighlightingModel(selectTarget.gameObject, false);
			}
			selectTarget = target.transform.parent;
			// detailPoint is placed along the facing direction at the model's current distance
			// from the player, so a later pull to center only needs to move sideways.
			detailPoint.position = Helper.GetVectorPosition(PlayerManager.Instance.Position(), PlayerManager.Instance.FacingDirection(), Vector3.Distance(selectTarget.position, PlayerManager.Instance.Position()));
			modelPivot = selectTarget.parent;
			AdaptationUI();
			ControlUI(true);
			HighlightingModel(selectTarget.gameObject, true);
			HighlightingModelInteractable(selectTarget.gameObject, false);
			hasTarget = true;
		}
		else
		{
			// A null target clears the selection, which hides the control panel and stops Update
			// from driving the controllers.
			Unload();
			if (selectTarget)
			{
				HighlightingModelInteractable(selectTarget.gameObject, true);
				HighlightingModel(selectTarget.gameObject, false);
			}
			selectTarget = null;
			ControlUI(false);
			hasTarget = false;
		}
	}

	/// <summary>
	/// Puts the model back, interrupts only the operations currently enabled, hides the settings
	/// panel and stops any facing monitor.
	/// </summary>
	void Unload()
	{
		ResetModelParent();
		if (isTranslate)
		{
			modelController.modelTranslate.ExecuteInterupt();
		}
		if (isRotate)
		{
			modelController.modelRotate.ExecuteInterupt();
		}
		if (isZoom)
		{
			modelController.modelZoom.ExecuteInterupt();
		}
		SettingUI(false);
		if (hasFacing)
		{
			facingVectorDisposable.Dispose();
			hasFacing = false;
		}
	}

	void AllDisposable()
	{
		// 销毁 Controller的监听
		if (switchControllerTypeDisposable != null)
		{
			switchControllerTypeDisposable.Dispose();
		}
		// 销毁 模型中心化的监听
		if (lerpToCenterDisposable != null)
		{
			lerpToCenterDisposable.Dispose();
		}
		// 销毁 朝向的监听
		if (facingVectorDisposable != null)
		{
			facingVectorDisposable.Dispose();
		}
		//销毁 基类Controller监听 
		compositeDisposableList.ForEach((__) => {
			__.Dispose();
		});
	}

	void SettingHighlightActive(bool active)
	{
		settingHightUI.ForEach((__) => {
			__.HighlightEnabled(active);
		});
	}

	void ControllerHighlightActive(bool active)
	{
		controllerHightUI.ForEach((__) => {
			__.HighlightEnabled(active);
		});
	}
}
