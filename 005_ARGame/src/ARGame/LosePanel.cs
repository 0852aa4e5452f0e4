/*
 * Lose screen that wires its return and restart buttons to the inherited ReturnToStart and
 * RestartGame actions.
 */
using UnityEngine;

namespace ARGame
{
    public class LosePanel : BaseUIForm
    {
        private void Awake()
        {
            RigisterButtonObjectEvent("Btn_Return", (p) => ReturnToStart());
            RigisterButtonObjectEvent("Btn_Restart", (p) => RestartGame());
        }
    }
}
