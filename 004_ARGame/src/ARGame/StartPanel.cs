/*
 * Start screen whose Btn_Start button calls StartGame when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARGame
{
    public class StartPanel : BaseUIForm
    {
        void Awake()
        {
            RigisterButtonObjectEvent("Btn_Start", (go) => StartGame());
        }
    }
}
