/*
 * On scene start, sets up the game manager, shows the start screen and hooks GameOver to the
 * player's escape.
 */
using UnityEngine;
using HRKit.Player;

namespace ARGame
{
    public class StartGame : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            GameMgrFactory.CreatGameManager();
            UIManager.GetInstance().ShowUIForm("StartPanel");
            // CreatGameManager runs first, since M_Instance is read here.
            PlayerUtils.playerEscape += GameManager.M_Instance.GameOver;

        }


    }
}
