/*
 * Fireball behaviour. When it enters the trigger of an object named Player_EXCEPT, it passes its
 * damage to that object's PlayerHp, spawns an explosion copy and destroys itself.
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
            
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "Player_EXCEPT")
            {
                other.gameObject.transform.GetComponent<PlayerHp>().BloodRecAction_Player(DragonDamage_Dragon);
                GameObject gameObject = Instantiate(explosionPrefab_Dragon, base.transform.position, Quaternion.identity);
                gameObject.gameObject.SetActive(true);
                // The explosion copy is removed 1.5 seconds later. This script never destroys a
                // fireball that touches any other collider.
                Destroy(base.gameObject);
                Destroy(gameObject, 1.5f);
            }
        }
    }
}
