/*
 * Base component for UI forms: it shows or hides its own GameObject, attaches click handlers to
 * child buttons through EventTriggerListener, and hands form opening and closing to the UIManager
 * singleton and game start or return to GameManager. CloseUIForm builds the form name from the
 * runtime type name with the part before the first dot removed, so UIManager must know the form by
 * that name. RestartGame closes this form and then starts the game.
 */
using System;
using UnityEngine;

namespace ARGame
{
    /// <summary>
    /// 所有UI界面（窗体）的基类
    /// </summary>
    public class BaseUIForm:MonoBehaviour
    {
        public void DisPlay()
        {
            this.gameObject.SetActive(true);
        }
        public void Hiding()
        {
            gameObject.SetActive(false);
        }

        protected void RigisterButtonObjectEvent(string buttonName, EventTriggerListener.VoidDelegate delHandle)
        {
            // Finds the named child under this form; assigning onClick with = replaces any handler
            // set earlier on that button.
            GameObject goButton = ARGame.UnityHelper.FinTheChildNode(this.gameObject, buttonName).gameObject;
            if (goButton != null)
            {
                EventTriggerListener.Get(goButton).onClick = delHandle;
            }

        }

        protected void RigisterButtonObjectEvent(GameObject button, EventTriggerListener.VoidDelegate delHandle)
        {
            if (button != null)
            {
                EventTriggerListener.Get(button).onClick = delHandle;
            }
        }

        /// <summary>
        /// 打开UI窗体或者弹窗
        /// </summary>
        /// <param name="uiFormName"></param>
        protected void OpenUIForm(string uiFormName)
        {
            UIManager.GetInstance().ShowUIForm(uiFormName);
        }

        /// <summary>
        /// 关闭或返回上一个窗体
        /// </summary>
        protected void CloseUIForm() 
        {
            string strUIFormName;//UI窗体的名称

            // For a type named "ARGame.MainForm" the dot is at index 6, giving "MainForm"; only
            // the first dot is cut, so "A.B.C" gives "B.C".
            int intPosition = this.GetType().ToString().IndexOf('.');
            if (intPosition == -1)
            {
                strUIFormName = this.GetType().ToString();
            }
            else
            {
                strUIFormName = this.GetType().ToString().Substring(intPosition + 1);
            }

            UIManager.GetInstance().CloseUIForm(strUIFormName);
        }

        /// <summary>
        /// 返回开始游戏页面
        /// </summary>
        protected void ReturnToStart()
        {
            ARGame.MonoSingleTon<GameManager>.M_Instance.ReturnToStart();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        protected void StartGame()
        {
            ARGame.MonoSingleTon<GameManager>.M_Instance.StartGame();
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        protected void RestartGame()
        {
            // The form is closed before the game starts.
            CloseUIForm();
            StartGame();
        }
    }
}
