/*
 * Holds the dragon's health and sets the UI health bar to the fraction that remains. Once health
 * is zero or below, it shows the win image and plays a death clip.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class DragonHp : MonoBehaviour
    {
        //龙血量
        public float dragonHp_Dragon = 1000;
        //龙起始血量
        public float dragonStartHp_Dragon = 0;
        //龙动画
        private Animation anim_Dragon;

        private void Start()
        {
            // The starting health is kept so the bar shows current over initial health; for
            // example, one laser shot of 100 leaves 900/1000 = 0.9.
            dragonStartHp_Dragon = dragonHp_Dragon;
            anim_Dragon = base.transform.GetComponent<Animation>();
        }

        /// <summary>
        /// 龙血量接收方法
        /// </summary>
        /// <param name="damage"></param>
        public void DragonHpRecAction_Player(float damage)
        {
            if (dragonHp_Dragon > 0)
            {
                dragonHp_Dragon -= damage;
                UIManager.Instance.DragonHpUI_Update(dragonHp_Dragon / dragonStartHp_Dragon);
            }
            // This is checked apart from the subtraction, so every hit at zero or below shows the
            // dead image and plays the death clip again. The clip chosen depends on whether "fly"
            // is playing.
            if (dragonHp_Dragon<=0)
            {
                UIManager.Instance.ShowDragonDeadImage();
                if (anim_Dragon.IsPlaying("fly"))
                {
                    anim_Dragon.Play("fly death");
                }
                else
                {
                    anim_Dragon.Play("death");
                }
            }
        }
    }
}
