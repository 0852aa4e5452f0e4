/*
 * Holds the player's health and subtracts incoming damage, which is scaled down while the
 * DefendMode shield object is active. It sets the health bar to the fraction that remains and
 * shows the lose image at zero or below.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class PlayerHp : MonoBehaviour
    {
        //玩家血量
        public float PlayerHp_Player = 200;
        //玩家起始血量
        public float PlayerStartHp_Player = 0;
        /// <summary>
        /// Shield multiplier: with the shield active, a 50-damage fireball removes 5 health instead
        /// of 50.
        /// </summary>
        public float defendDamage_Player = .1f;
        public GameObject DefendMode_Player;
        void Start()
        {
            PlayerStartHp_Player = PlayerHp_Player;
            // The shield is the child named DefendMode. Its active state alone decides whether
            // damage is scaled.
            DefendMode_Player = base.transform.FindChild("DefendMode").gameObject;
        }

        /// <summary>
        /// 玩家血液接收方法
        /// </summary>
        /// <param name="damage"></param>
        public void BloodRecAction_Player(float damage)
        {
            if (!DefendMode_Player.activeSelf && PlayerHp_Player > 0)
            {
                PlayerHp_Player -= damage;
                UIManager.Instance.PlayerHpUI_Update(PlayerHp_Player / PlayerStartHp_Player);
            }
            else if (DefendMode_Player.activeSelf && PlayerHp_Player > 0)
            {
                PlayerHp_Player -= defendDamage_Player * damage;
                UIManager.Instance.PlayerHpUI_Update(PlayerHp_Player / PlayerStartHp_Player);
            }
            // This runs on every hit while health is zero or below, so the lose image is shown
            // again each time.
            if (PlayerHp_Player <=0)
            {
                UIManager.Instance.ShowPlayerDeadImage();
            }
        }
    }
}
