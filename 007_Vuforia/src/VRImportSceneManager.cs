/*
 * Base for imported-content scene managers. It shows the loading UI when a model opens, keeps
 * world-space UI in step with screen-mode switches, and on Escape closes the model's resources,
 * removes extension objects and resets the cursor. ClearExtension decides which extension objects
 * survive.
 */
using System.Collections.Generic;
using System;
using HRKit;
using UnityEngine;
using UniRx;

public abstract class VRImportSceneManager : VRModelSceneManager
{
	private static VRImportSceneManager instance;
	IDisposable switchScreenModeDisposable;

	public static VRImportSceneManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<VRImportSceneManager>();
			}
			return instance;
		}
	}

	public override void OpenModel()
	{
		// Only the loading UI is shown here; subclasses call this and then load the content
		// themselves.
		PlayerManager.Instance.loadingUIManager.Loading(true);
	}

	public override bool RotateEnable()
	{
		return true;
	}

	public override void Escape()
	{
		// The base Escape runs first; VRModelSceneManager.Escape calls CloseModel, so resources
		// are closed before the extensions are destroyed.
		base.Escape();
		if (switchScreenModeDisposable != null)
		{
			switchScreenModeDisposable.Dispose();
		}
		HRKit.Player.Internal.PlayerInvoke.Invoke("Player Data Reset Default");
		ClearExtension(true);
		PlayerManager.Instance.cursorManager.Escape();
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// Each screen-mode switch re-runs world-space adaptation; the subscription is disposed in
		// Escape.
		switchScreenModeDisposable = PlayerManager.Instance.switchScreenModeEvent.Subscribe((__) => {
			HRKitBinding.AdaptationWorldSpace();
		});
	}

	protected override bool ARUseable()
	{
		return true;
	}

	protected override void CloseModel()
	{
		PlayerManager.Instance.resourceManager.Close();
		PlayerManager.Instance.modelFileManager.DeleteDecompressionFile();
	}

	protected void ClearExtension(bool clearAll)
	{
		// Objects are gathered into a list first and destroyed after all child loops finish.
		var destroyList = new List<GameObject> ();
		destroyList.AddRange(HRKitBinding.ClearExtensionUI(clearAll));

		foreach (Transform child in HRKit.Player.PlayerData.mediaPlayerData.dontDestroyContainer.transform)
		{
			// With clearAll false, children tagged "Extension Dont Destroy" are kept; with true,
			// they are removed.
			if (!clearAll && child.tag == "Extension Dont Destroy")
			{
				continue;
			}
			destroyList.Add(child.gameObject);
		}

		foreach (Transform child in HRKit.Player.PlayerData.mediaPlayerData.centerObject.transform)
		{
			if (!clearAll && child.tag == "Extension Dont Destroy")
			{
				continue;
			}
			// Center-object children whose name contains "Destroy Except" are kept even when
			// clearAll is true.
			if (child.name.Contains("Destroy Except"))
			{
				continue;
			}
			destroyList.Add(child.gameObject);
		}
		foreach (var obj in destroyList)
		{
			Destroy(obj.gameObject);
		}
	}
}
