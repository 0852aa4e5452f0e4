/*
 * Base for scenes that show a model. Awake caches the camera rotater from PlayerManager, and Start
 * opens the model through the subclass. Escape closes it again through CloseModel. Each frame the
 * optional light copies the camera rotater's rotation.
 */
using UniRx;
using UnityEngine;

public abstract class VRModelSceneManager : VRSceneManager
{
	public event System.Action completeEvent;

	public GameObject modelContainer;
	public Transform lightObj;

	private static VRModelSceneManager instance;

	public static VRModelSceneManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (VRModelSceneManager)FindObjectOfType(typeof(VRModelSceneManager));
			}
			return instance;
		}
	}

	protected Transform cameraRotater { get; private set; }

	public override void Escape()
	{
		base.Escape();
		CloseModel();
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		// Cached in Awake, so subclasses can parent objects to it in their own Start.
		cameraRotater = PlayerManager.Instance.rotateCamera.cameraRotater;
	}

	protected override void Start()
	{
		base.Start();
		// OpenModel runs after the base Start, once the scene has been set up.
		OpenModel();
	}

	protected void LoadCompleteAction()
	{
		// Raises completeEvent only when there are subscribers.
		if (completeEvent != null)
		{
			completeEvent();
		}
	}

	protected virtual void Update()
	{
		if (lightObj)
		{
			// Keeps the light turned the same way as the camera rotater, so lighting follows the
			// view.
			lightObj.rotation = cameraRotater.rotation;
		}
	}

	public abstract void OpenModel();

	protected abstract void CloseModel();
}
