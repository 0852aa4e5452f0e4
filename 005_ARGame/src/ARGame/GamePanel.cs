/*
 * Game-screen panel whose return button opens the confirmation panel and pauses play.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ARGame {
  public class GamePanel : BaseUIForm
  {
    void Awake()
    {
      RigisterButtonObjectEvent("Btn_Return", ReturnGameEvent);
    }

    /// <summary>
    /// 返回游戏开始界面
    /// </summary>
    /// <param name="p"></param>
    void ReturnGameEvent(GameObject p)
    {
      OpenUIForm("ReturnPanel");
      SysDefine.IsPlayingGamePause = true;
      // Zero time scale freezes deltaTime-based motion and physics until restored.
      Time.timeScale = 0;
    }
  }
}
