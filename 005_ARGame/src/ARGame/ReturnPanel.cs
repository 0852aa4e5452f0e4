/*
 * Return-confirmation dialog. Yes goes back to the start screen, restores normal time and marks no
 * game as playing. No reopens GamePanel, clears the pause flag and resumes time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ARGame
{
    public class ReturnPanel: BaseUIForm
    {
        private void Awake()
        {
            this.RigisterButtonObjectEvent("Btn_Yes", p => { this.ReturnToStart(); Time.timeScale = 1; SysDefine.IsPlayingGame = false; });
            this.RigisterButtonObjectEvent("Btn_No", p => 
            {
                this.OpenUIForm("GamePanel");
                SysDefine.IsPlayingGamePause = false;
                Time.timeScale = 1;
            });
        }
    }
}
