/*
 * Start screen. Btn_Start begins a health-based game and Btn_Dojo a timed one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ARGame
{
    public class StartPanel: BaseUIForm
    {
        private void Awake()
        {
            print("in startpanel awake");
            this.RigisterButtonObjectEvent("Btn_Start", p =>
            {
                StartGame(GameMode.HPMode);
                // Both handlers set the displayed score to zero right after starting the mode.
                UIManager.GetInstance().SetScore(0);
            });
            this.RigisterButtonObjectEvent("Btn_Dojo", p =>
            {
                StartGame(GameMode.TimeMode);
                UIManager.GetInstance().SetScore(0);
            });
           
        }

    }
}
