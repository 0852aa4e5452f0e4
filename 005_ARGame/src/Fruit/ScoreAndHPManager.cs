/*
 * Static score and life bookkeeping: each hit adds 100 and updates the UI, and each damage removes
 * one life and notifies ReduceHP listeners such as HPDisplay.
 */
using ARGame;
using UnityEngine;

namespace Fruit {
    public class ScoreAndHPManager {
        public delegate void ScoreAndHPManagerHander();

        public static ScoreAndHPManagerHander ReduceHP;

        public static void ScoreCount() {
            SysDefine.CurrentScore += 100;
            UIManager.GetInstance().SetScore(SysDefine.CurrentScore);
        }

        public static void DamageCount() {
            SysDefine.CurrentHp -= 1;
            if (ReduceHP != null) {
                ReduceHP();
            }
            // Game over requires a game in progress, so damage after it has ended only lowers HP
            // and notifies listeners.
            if (SysDefine.CurrentHp <= 0 && SysDefine.IsPlayingGame) {
                SysDefine.CurrentHp = 0;
                MonoSingleTon<GameManager>.M_Instance.GameOver();
            }
        }
    }

}
