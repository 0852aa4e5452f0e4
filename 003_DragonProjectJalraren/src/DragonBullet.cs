/*
 * Fireball behaviour. When it enters the trigger of an object named Player_EXCEPT, it passes its
 * damage to that object's PlayerHp, spawns an explosion copy and destroys itself; a fireball that
 * misses is destroyed 4 seconds after it spawns.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class DragonBullet : MonoBehaviour
    {
        //龙火球伤害
        public float DragonDamage_Dragon = 50;
        //龙火球爆炸特效
        public GameObject explosionPrefab_Dragon;

        private void Awake()
        {
            Destroy(base.gameObject, 4f);
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "Player_EXCEPT")
            {
                other.gameObject.transform.GetComponent<PlayerHp>().BloodRecAction_Player(DragonDamage_Dragon);
                GameObject explosion = Instantiate(explosionPrefab_Dragon, base.transform.position, Quaternion.identity);
                explosion.SetActive(true);
                // The explosion copy is removed 1.5 seconds later. A fireball that touches any
                // other collider flies on until Awake's 4 seconds are up.
                Destroy(base.gameObject);
                Destroy(explosion, 1.5f);
            }
        }
    }
}
