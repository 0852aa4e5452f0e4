/*
 * A charged laser shot. It destroys itself 4 seconds after spawning, or half a second after
 * entering a collider named dragon_skin_EXCEPT. On that hit it passes 100 damage to DragonHp and
 * shows its Hit child.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class PlayerLeaserBullet : MonoBehaviour
    {
        //激光炮伤害
        public float LeaserBulletDamage_Player = 100;

        private void Start()
        {
            Destroy(base.gameObject,4f);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "dragon_skin_EXCEPT")
            {
                other.gameObject.transform.GetComponent<DragonHp>().DragonHpRecAction_Player(LeaserBulletDamage_Player);
                base.gameObject.transform.FindChild("Hit").gameObject.SetActive(true);
                Destroy(base.gameObject,.5f);
            }
        }

    }
}
