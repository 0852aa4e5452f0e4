/*
 * Spawns the dragon's fireballs and counts down the shots left in the current burst. DragonMove
 * calls FireBullet_Dragon on its attack timer. Each call lowers attackNum_Drangon by one. When the
 * count reaches zero, DragonMove calls StopDragonAttack_Dragon, which draws a new count for the
 * next attack stop.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class DragonAttack : MonoBehaviour
    {
        //龙的攻击欲念次数
        public int attackNum_Drangon = 3;
        //最小攻击次数
        public int minNum_Dragon = 3;
        //最大攻击次数
        public int maxNum_Dragon = 5;
        //龙火球的预置体
        public GameObject fireBallPrefab_Dragon;
        //龙的发射点
        private Transform firePoint_Dragon;
        //龙的目标玩家
        private GameObject tagetPlayer_Dragon;
        //龙开始攻击间隔
        public float AttackTimer_Dragon = 0.2f;

        private void Awake()
        {
        }

        private void Start()
        {
            firePoint_Dragon = base.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Neck1/Bip01 Neck2/Bip01 Neck3/Bip01 Head/Bip01 Ponytail1/FirePoint");
            // The player is found as a sibling named Player_EXCEPT under the dragon's parent, so
            // both objects must share that parent.
            tagetPlayer_Dragon = base.transform.parent.transform.FindChild("Player_EXCEPT").gameObject;
        }

        /// <summary>
        /// 克隆游戏对象--龙火球
        /// </summary>
        public void FireBullet_Dragon()
        {
            GameObject fireBall = Instantiate(fireBallPrefab_Dragon);
            fireBall.SetActive(true);
            fireBall.transform.position = firePoint_Dragon.transform.position;
            fireBall.transform.rotation = firePoint_Dragon.transform.rotation;
            Rigidbody fireBallBody = fireBall.transform.GetComponent<Rigidbody>();
            // The push is the unit direction from the fire point to the player's position at
            // firing time, scaled by 300 in one AddForce call, so its strength does not depend on
            // distance.
            Vector3 force = tagetPlayer_Dragon.transform.position - firePoint_Dragon.transform.position;
            fireBallBody.AddForce(force.normalized * 300f);
            attackNum_Drangon--;
        }

        /// <summary>
        /// 停止龙的攻击
        /// </summary>
        public void StopDragonAttack_Dragon()
        {
            // Random.Range on integers excludes the maximum, so with 3 and 5 the next burst has 3
            // or 4 shots.
            attackNum_Drangon = Random.Range(minNum_Dragon, maxNum_Dragon);
        }
    }
}
