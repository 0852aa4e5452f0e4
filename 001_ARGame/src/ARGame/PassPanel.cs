/*
 * Wires the level-passed screen's two buttons: one closes the panel, advances the shared level
 * counter and starts play; the other restarts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARGame
{
    public class PassPanel : BaseUIForm
    {
        private void Awake()
        {
            this.RigisterButtonObjectEvent("Btn_Next", p =>
            {
                CloseUIForm();
                // Incremented before StartGame is called, so that call sees the new level number.
                SysDefine.CurrentGameLevel += 1;
                this.StartGame();
            });

            this.RigisterButtonObjectEvent("Btn_Restart", p =>
            {
                this.RestartGame();
            });
        }
    }
}
