/*
 * Base for UI panels that shows and hides its own game object and binds click handlers to child
 * buttons through EventTriggerListener. It opens and closes forms by name through the UIManager
 * singleton. It drives the level flow through GameManager.M_Instance. Restarting closes this form
 * and restores the score saved at the start of the level. In the AirPlaneGame scene it also
 * refills the player's HP, then starts the level again. Subclasses call the protected helpers,
 * usually from Awake.
 */
using System;
using UnityEngine;

namespace ARGame
{
    /// <summary>
    ///  UI窗体的基类。
    ///  每一个UI窗体，都必须继承自BaseUIForm基类。
    ///  实现窗体的显示、隐藏等等生命周期的管理。
    /// </summary>
    public class BaseUIForm : MonoBehaviour
    {
        public void DisPlay()
        {
            gameObject.SetActive(true);
        }

        public void Hiding()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 注册按钮事件
        /// </summary>
        /// <param name="buttonName">按钮名称</param>
        /// <param name="delHandle">对应按钮的事件处理函数</param>
        protected void RigisterButtonObjectEvent(string buttonName, EventTriggerListener.VoidDelegate delHandle)
        {
            // Finds the child named buttonName under this form and assigns delHandle to its
            // onClick, replacing any handler assigned before rather than adding another.
            GameObject goButton = UnityHelper.FinTheChildNode(gameObject, buttonName).gameObject;
            if (goButton != null)
                EventTriggerListener.Get(goButton).onClick = delHandle;
        }

        protected void RigisterButtonObjectEvent2(string buttonName)
        {
            GameObject goButton = UnityHelper.FinTheChildNode(gameObject, buttonName).gameObject;
            if (goButton != null)
                EventTriggerListener.Get(goButton).onClick = delegate(GameObject p)
                {
                    // The level number is parsed from the text after the first 'Q' in the captured
                    // button name when the button is clicked: a button named "BtnQ3" splits into
                    // "Btn" and "3" and sets level 3. A name without 'Q' throws when clicked, and
                    // so does text after the 'Q' that is not an integer.
                    SysDefine.CurrentGameLevel = int.Parse(buttonName.Split('Q')[1]);

                    this.StartGame();
                };
        }

        /// <summary>
        /// 注册按钮事件
        /// </summary>
        /// <param name="button">按钮物体</param>
        /// <param name="delHandle">对应按钮的事件处理函数</param>
        protected void RigisterButtonObjectEvent(GameObject button, EventTriggerListener.VoidDelegate delHandle)
        {
            // Works like the name-based overload but takes a button object already in hand; a null
            // button is skipped without registering anything.
            if (button != null)
                EventTriggerListener.Get(button).onClick = delHandle;

        }

        /// <summary>
        /// 打开一个UI窗口
        /// </summary>
        /// <param name="uiFormName">UI窗口的名字</param>
        protected void OpenUIForm(string uiFormName)
        {
            UIManager.GetInstance().ShowUIForm(uiFormName);  //打开指定名称的界面
        }

        /// <summary>
        /// 关闭自己当前的窗体
        /// </summary>
        protected void CloseUIForm()
        {
            string strUIFormName = string.Empty;     //用于存储我这个窗体的名称。
            int intPosition = -1;
            // GetType().ToString() gives the namespace-qualified name, such as "ARGame.GamePanel".
            // Only the text after the first dot, "GamePanel", is passed to UIManager, so the form
            // is closed under its class name.
            strUIFormName = GetType().ToString();
            intPosition = strUIFormName.IndexOf('.');
            if (intPosition != -1)
            {
                strUIFormName = strUIFormName.Substring(intPosition + 1);
            }
            UIManager.GetInstance().CloseUIForm(strUIFormName);
        }

        public void SetFalse()
        {
            gameObject.SetActive(false);
        }

        protected void ReturnToStart()
        {
            // The game manager resets to the start state first, then the background music is
            // switched with true.
            GameManager.M_Instance.ReturnToStart();

            UIManager.GetInstance().SwithBackGroundMusic(true);

        }

        protected void StartGame()
        {

            GameManager.M_Instance.StartGame();
        }

        protected void RestartGame()
        {

            // This form closes first, then the score goes back to the value saved for the start of
            // this level, and the UI shows it before play resumes.
            CloseUIForm();
            SysDefine.CurrentScore = SysDefine.StartSoreInCurrentLevel;
            UIManager.GetInstance().SetScore(SysDefine.CurrentScore);

            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "AirPlaneGame")
            {
                // The player's HP is refilled to 100 only in the AirPlaneGame scene; other scenes
                // keep their current HP.
                SysDefine.Air_CurrentPlayer_Hp = SysDefine.Air_Player_Hp;
                UIManager.GetInstance().SetPlayerHpInUI();
            }

            this.StartGame();

        }




    }
}
