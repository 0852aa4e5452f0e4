/*
 * Registers the start screen's buttons: Start begins at level 1, and ten level buttons named
 * Btn_GQ1 through Btn_GQ10 each get the second registration handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARGame
{
    public class StartPanel : BaseUIForm
    {
        private void Awake()
        {
            this.RigisterButtonObjectEvent("Btn_Start", p=>
            {
                SysDefine.CurrentGameLevel = 1;
                this.StartGame();
            });
            // i runs from 1 to 10, matching Air_GameLevel.
            for (int i = 1; i < 11; i++)
            {
                RigisterButtonObjectEvent2("Btn_GQ" + i);
            }
            SysDefine.CurrentGameLevel = 1;
        }
    }
}
