/*
 * UI form whose Btn_Return button, registered in Awake, calls ReturnToStart to go back to the
 * start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using HRKit.Player;
using HRKit;
namespace ARGame
{
    public class WinPanel : BaseUIForm
    {
        void Awake()
        {
            //监听退出按钮
            this.RigisterButtonObjectEvent("Btn_Return", delegate (GameObject p)
            {
                ReturnToStart();
            });
        }
    }
}
