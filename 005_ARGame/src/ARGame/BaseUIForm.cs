/*
 * Base class for UI panels that shows and hides its own GameObject and wires button clicks found
 * by child name. It passes opening, closing, restarting and returning to start on to the UIManager
 * and GameManager singletons. Subclasses call the protected helpers. The restart and level-button
 * handlers read SysDefine statics for score, mode and level.
 */
using UnityEngine;
using ARGame;
using UnityEngine.SceneManagement;

namespace ARGame
{
    public class BaseUIForm :MonoBehaviour {


        public void DisPlay() {
            gameObject.SetActive(true);
        }
        public void Hiding() {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 添加Button事件监听通过名称
        /// </summary>
        /// <param name="buttonName">按钮名称</param>
        /// <param name="delHandle">按钮事件</param>
        protected void RigisterButtonObjectEvent(string buttonName, EventTriggerListener.VoidDelegate delHandle)
        {
            GameObject button = UnityHelper.FinTheChildNode(this.gameObject, buttonName).gameObject;
            if (button != null)
                EventTriggerListener.Get(button).onClick = delHandle;
        }
        
        /// <summary>
        /// 添加Button事件监听通过名称
        /// </summary>
        /// <param name="buttonName">按钮名称</param>
        protected void RigisterButtonObjectEvent2(string buttonName )
        {
            GameObject button = UnityHelper.FinTheChildNode(this.gameObject, buttonName).gameObject;

            if (button != null) {
                EventTriggerListener.Get(button).onClick = delegate (GameObject p) {
                    // The button name must hold 'Q' followed by an integer; for example "LevelQ3"
                    // splits into "Level" and "3", setting level 3 before the game starts.
                    SysDefine.CurrentGameLevel = int.Parse(buttonName.Split(new char[] { 'Q' })[1]);
                    this.StartGame();
                };
            }
        }

        /// <summary>
        /// 添加Button事件监听通过名称
        /// </summary>
        /// <param name="button">按钮</param>
        /// <param name="delHandle">按钮事件</param>
        protected void RigisterButtonObjectEvent(GameObject button, EventTriggerListener.VoidDelegate delHandle)
        {
            if (button != null)
                EventTriggerListener.Get(button).onClick = delHandle;
        }

        protected void OpenUIForm(string uiFormName) {
            UIManager.GetInstance().ShowUIForm(uiFormName);
        }

        protected void CloseUIForm() {
            // The form name is the runtime type name with everything up to the first dot removed,
            // e.g. "ARGame.MenuForm" becomes "MenuForm"; a name with no dot is used unchanged.
            string formName = this.GetType().ToString();

            int index = formName.IndexOf('.');
            if(index!=-1)
            {
                formName = formName.Substring(index + 1);
            }
            UIManager.GetInstance().CloseUIForm(formName);
        }
        /// <summary>
        /// 流程控制
        /// </summary>
        public void SetFalse() {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 返回startscene
        /// </summary>
        protected void ReturnToStart() {
            MonoSingleTon<GameManager>.M_Instance.ReturnToStart();
        }
        /// <summary>
        /// 通过游戏类型开始游戏
        /// </summary>
        /// <param name="mode"></param>
        protected void StartGame(GameMode mode) {
            // GameManager starts before the mode is stored, so while it runs
            // SysDefine.CurrentGameMode still holds the previous mode.
            MonoSingleTon<GameManager>.M_Instance.StartGame(mode);
            SysDefine.CurrentGameMode = mode;
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        protected void StartGame() {
            MonoSingleTon<GameManager>.M_Instance.StartGame();
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        protected void RestartGame() {
            CloseUIForm();//结束当前UIForm
            // The score goes back to its value when this level began, and the display is refreshed
            // before the game restarts.
            SysDefine.CurrentScore = SysDefine.StartSoreInCurrentLevel;
            UIManager.GetInstance().SetScore(SysDefine.CurrentScore);

            // Only the FruitGame scene restarts by game mode; other scenes use the parameterless
            // start.
            if (SceneManager.GetActiveScene().name == "FruitGame") {
                this.StartGame(SysDefine.CurrentGameMode);
            }
            else {
                this.StartGame();
            }
        }
    }
}
