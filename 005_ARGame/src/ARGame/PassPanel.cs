/*
 * Level-passed dialog. Next closes the dialog, raises the current level by one and then starts a
 * game. Restart calls RestartGame and leaves the level as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARGame
{
    public class PassPanel : BaseUIForm
    {
        private void Awake()
        {
            RigisterButtonObjectEvent("Btn_Next", this.OnNextButtonClick);
            RigisterButtonObjectEvent("Btn_Restart", this.OnRestartButtonClick);
        }
        void OnNextButtonClick(GameObject go)
        {
            CloseUIForm();
            SysDefine.CurrentGameLevel++;
            this.StartGame();
        }
        void OnRestartButtonClick(GameObject go)
        {
            RestartGame();
        }

    }
}
