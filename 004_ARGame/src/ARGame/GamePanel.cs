/*
 * Makes the return button open a confirmation panel and pause play.
 */
using UnityEngine;
namespace ARGame
{
    // 游戏面板
    public class GamePanel : BaseUIForm
    {
        // Use this for initialization
        void Awake()
        {
            RigisterButtonObjectEvent("Btn_Return", (go) =>
            {
                OpenUIForm(SysDefine.SYS_ReturnPanel);
                // A zero time scale freezes all movement driven by scaled time.
                Time.timeScale = 0;
                SysDefine.ShootSwitch = false;
            });
        }
    }
}
