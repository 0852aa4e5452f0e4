/*
 * Sets up a scene for the current screen mode and reports the scene's AR capability to the player
 * manager. Awake runs InitScene, which reads the screen mode and shows either the single-screen or
 * the multi-screen objects. Start then passes ARUseable() and that mode to PlayerManager, so
 * subclasses that override Awake or Start must call the base versions to keep this order.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SceneInitialization : MonoBehaviour
{
	private static SceneInitialization instance;
	public static SceneInitialization Instance
	{
		get
		{
			// Lazy lookup: the first access searches the scene, and later accesses reuse the
			// cached reference until the object is destroyed.
			if (instance == null)
			{
				instance = FindObjectOfType<SceneInitialization>();
			}
			return instance;
		}
	}

	public List<GameObject> singleScreen;
	public List<GameObject> multipleScreen;
	protected ScreenMode screenMode;
	protected bool isSingle;

	protected virtual void Awake()
	{
		InitScene();
	}

	protected virtual void Start()
	{
		PlayerManager.Instance.sceneARUseable = ARUseable();
		PlayerManager.Instance.InitPlatform(screenMode, true);
	}

	protected virtual void InitScene()
	{
		screenMode = PlayerManager.Instance.playerInfo.screenMode;
		// Any mode other than Single counts as multiple, so exactly one of the two lists ends up
		// active.
		isSingle = screenMode == ScreenMode.Single;
		singleScreen.ForEach((GameObject obj) => { obj.SetActive(isSingle); });
		multipleScreen.ForEach((GameObject obj) => { obj.SetActive(!isSingle); });
	}
	protected abstract bool ARUseable();

	protected virtual void OnDestroy()
	{

	}
}
