using UnityEngine;
using HRKit.Player;

public class Insert :MonoBehaviour {

    private GameObject obj;


    void Awake () {
         PlayerUtils.playerStart += LoadShot;
	}

    void LoadShot()
    {
        PlayerUtils.LoadPrefab("Shot", ob =>
        {
            obj = Instantiate(ob) as GameObject;
            obj.transform.SetParent(PlayerData.mediaPlayerData.centerObject.transform);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localPosition = new Vector3(0, -0.4f, 0);
        }); 
    }

 
}
