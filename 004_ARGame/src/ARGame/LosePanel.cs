/*
 * Lose screen that, on Awake, binds Btn_Return to ReturnToStart and Btn_Restart to RestartGame
 * through RigisterButtonObjectEvent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARGame
{
	/// <summary>
	/// 类名:LosePanel
	/// 路径:Canvas/UIPlanel/WinPanel
	/// 注释:失败界面UI处理逻辑
	/// </summary>
	public class LosePanel : BaseUIForm 
	{
		void Awake()
		{
			// Both handlers ignore the clicked GameObject argument.
			RigisterButtonObjectEvent("Btn_Return", delegate(GameObject go) {
				ReturnToStart();
			});
			RigisterButtonObjectEvent("Btn_Restart", delegate(GameObject go) {
				RestartGame();
			});
		}
	}
}
