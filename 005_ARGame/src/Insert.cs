/*
 * When the player start event fires, loads the Shot prefab and, in its callback, instantiates it
 * under the player's center object.
 */
using UnityEngine;
using HRKit.Player;

public class Insert :MonoBehaviour {

    private GameObject shot;


    void Awake () {
         PlayerUtils.playerStart += LoadShot;
	}

    void LoadShot()
    {
        PlayerUtils.LoadPrefab("Shot", prefab =>
        {
            shot = Instantiate(prefab) as GameObject;
            shot.transform.SetParent(PlayerData.mediaPlayerData.centerObject.transform);
            shot.transform.localRotation = Quaternion.identity;
            // It sits 0.4 units below that center along local y, with no rotation.
            shot.transform.localPosition = new Vector3(0, -0.4f, 0);
        }); 
    }

 
}
