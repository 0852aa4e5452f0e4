/*
 * Handles the confirm-quit screen: Yes returns to the start, restores normal time and clears the
 * playing flag, while No reopens the game panel and restores normal time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ARGame
{
    public class ReturnPanel : BaseUIForm
    {
        private void Awake()
        {
            this.RigisterButtonObjectEvent("Btn_Yes", p=>
            {
                ReturnToStart();
                // Restoring the time scale to 1 here means game time runs at normal speed after
                // leaving this panel.
                Time.timeScale = 1f;
                SysDefine.IsPlayingGame = false;

                Scene currentScene = SceneManager.GetActiveScene();
                // The literal equals SysDefine.SYS_AirPlaneGame, so the gun audio is closed only
                // when that scene is active.
                bool isAirPlanGame = currentScene.name == "AirPlaneGame"; 
                
                if(isAirPlanGame)
                    ARGun.ModelManager.Instance.CloseAudioSource();
            });
			
            this.RigisterButtonObjectEvent("Btn_No", p=>
            {
                this.OpenUIForm("GamePanel");
                Time.timeScale = 1f;
            });
        }
    }
}
