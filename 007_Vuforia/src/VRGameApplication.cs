using UnityEngine;

public class VRGameApplication : MonoBehaviour
{
	public enum ConnectionType
	{
		Http,
		UnityWebRequest
	}

	public new static VRGameApplication instance;
	public ConnectionType connectionType;

	public static VRGameApplication Instance
	{
		get
		{
			// The Unity bool test also treats a destroyed object as missing, so a new search runs
			// after destruction.
			if (!instance)
			{
				instance = FindObjectOfType<VRGameApplication>();
			}
			return instance;
		}
	}

	public virtual void Quit()
	{
		Application.Quit();
	}
}
