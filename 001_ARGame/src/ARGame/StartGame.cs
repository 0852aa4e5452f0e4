/*
 * Starts the game and the player's gun through HRKit events. Awake subscribes to playerStart; when
 * it fires, the aim reticle is set and the Shot prefab is loaded with a callback. That callback
 * instantiates the gun under the player's center object and only then subscribes the fire handler
 * to the action-1 event. Start creates the game manager, shows the start panel, applies plane
 * properties and routes escape to GameOver.
 */
using HRKit.Player;
using HRKit.Player.Internal;
using UnityEngine;

namespace ARGame
{
    public class StartGame : MonoBehaviour
    {
        private GameObject gamePlayer;

        private GameObject gameObject;

        /// <summary>
        /// Texture passed as the first argument of EyesAimData when the reticle is set.
        /// </summary>
        public Texture2D _zx;

        private void Awake()
        {
            PlayerUtils.playerStart += PlayerStart;
        }

        void PlayerStart()
        {
            PlayerUtils.SetEyesAim(new EyesAimData(_zx, Color.blue, new Vector2(50f, 50)));

            PlayerUtils.LoadPrefab("AirPlaneGame/Prefabs/Shot", PlayerLoadPrefab);
        }

        void PlayerLoadPrefab(Object obj)
        {
            this.gamePlayer = Instantiate(obj) as GameObject;
            gamePlayer.transform.SetParent(
                PlayerData.mediaPlayerData.centerObject.transform);
            // Subscribing here rather than in Awake means gamePlayer is already assigned whenever
            // PlayerShotEvent runs.
            PlayerControl.action1StateEvent += PlayerShotEvent;
            Debug.Log("加载成功");
        }

        void PlayerShotEvent(int state)
        {
            // The state argument is ignored, so every action-1 event fires the gun whatever its
            // value.
            this.gamePlayer.GetComponent<ARGun.Factory>().OnFire();
        }

        private void Start()
        {
            Debug.Log("开始");

            GameMgrFactory.CreatGameManager();
            
            UIManager.GetInstance().ShowUIForm("StartPanel");

            UIManager.GetInstance().SetAirPlaneProperty();

            // The manager is created by CreatGameManager above, before M_Instance is read here.
            PlayerUtils.playerEscape += MonoSingleTon<GameManager>.M_Instance.GameOver;
        }
    }
}
