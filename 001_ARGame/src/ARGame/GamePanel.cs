/*
 * In-game panel that, on Awake, binds its return button to open the ReturnPanel form and pause the
 * game.
 */
namespace ARGame
{
    using UnityEngine;

    public class GamePanel : BaseUIForm
    {
        // Use this for initialization
        void Awake()
        {
            RigisterButtonObjectEvent("Btn_Return", delegate (GameObject p)
            {
                OpenUIForm("ReturnPanel");
                // A time scale of zero stops time-scaled updates such as physics and movement
                // while the return panel is open.
                Time.timeScale = 0f;
            });
        }

    }
}
