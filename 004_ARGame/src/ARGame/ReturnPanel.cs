/*
 * Handles the quit-or-resume dialog: Yes goes back to the start screen and No reopens the game
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARGame
{
    public class ReturnPanel : BaseUIForm
    {
        void Awake()
        {
            RigisterButtonObjectEvent("Btn_Yes", delegate (GameObject go)
            {
                ReturnToStart();

                // Both buttons set time scale back to 1, so game time runs at normal speed again.
                Time.timeScale = 1;

                SysDefine.IsPlayingGame = false;
            });

            RigisterButtonObjectEvent("Btn_No", delegate (GameObject go)
            {
                OpenUIForm(SysDefine.SYS_GamePanel);

                SysDefine.ShootSwitch = true;

                Time.timeScale = 1;
            });
        }
    }
}
