/*
 * Wires the lose screen's return and restart buttons to the base form's return-to-start and
 * restart actions.
 */
using UnityEngine;

namespace ARGame
{
    public class LosePanel: BaseUIForm
    {
        private void Awake()
        {
            RigisterButtonObjectEvent("Btn_Return", OnReturnClick);
            RigisterButtonObjectEvent("Btn_Restart", OnRestartClick);
        }
        void OnReturnClick(GameObject go) => ReturnToStart();
        void OnRestartClick(GameObject go) => RestartGame();
    }
}
