/*
 * Flies the dragon around a loop of twelve waypoints and makes the even-numbered waypoints into
 * attack stops. Each Update, while the dragon has health, MoveAction_Dragon either moves along the
 * current leg or, during an attack, faces the player and fires through DragonAttack. When the
 * burst count runs out, StopAttack_Dragon resumes the route. This class also sets
 * PlayerManager.isCanAttackDragon to true while flying and false while attacking, which controls
 * when the player's beam works. Flags in isToPoint_Dragon decide whether the dragon may leave its
 * current waypoint.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class DragonMove : MonoBehaviour
    {
        //动画时间
        private float timerAnim_Dragon = 0;
        private Animation anim_Dragon;
        //攻 击 计 时 器
        private float timerAttack_Dragon = 0;
        //存储龙飞行位置数组
        private Transform[] paths_Dragon = new Transform[12];
        private Transform flyPointsParent_Dragon;
        //是否飞行到目标点
        private bool[] isToPoint_Dragon = new bool[12];
        /// <summary>
        /// This is distance per frame, not per second, because UpPointNextPoint_Dragon adds it
        /// without Time.deltaTime. A step of 0.05 is smaller than the 0.1 arrival distance.
        /// </summary>
        public float speedFly_Dragon = .05f;
        //旋转速度
        public float angleSpeed_Dragon = .5f;
        //点数组索引
        private int indexPaths_Dragon = 0;
        /// <summary>
        /// Index of the waypoint being flown toward: indexPaths_Dragon + 1, wrapping from 11 back
        /// to 0.
        /// </summary>
        private int nextIndexPaths_Dragon = 0;
        //是否攻击
        public bool isAttack_Dragon = false;
        private Transform PlayerTaget_Player;
        private DragonAttack DragonAttack_Dragon;
        //玩家血量脚本
        public PlayerHp PlayerHp_Scr;
        //玩家管理脚本
        public PlayerManager PlayerManager_Scr;
        //龙血量脚本
        private DragonHp DragonHp_Scr;

        private void Start()
        {
            //初始化所有点为false
            for (int i = 0; i < 12; i++)
            {
                isToPoint_Dragon[i] = false;
            }
            // Only waypoint 0 starts as ready to leave, so the first leg uses the direction from
            // waypoint 0 to waypoint 1.
            isToPoint_Dragon[0] = true;
            anim_Dragon = base.transform.GetComponent<Animation>();
            // The waypoints are the first twelve children of the first child of the parent. Fewer
            // than twelve children makes GetChild throw.
            flyPointsParent_Dragon = base.transform.parent.GetChild(0).transform;
            for (int i = 0; i < paths_Dragon.Length; i++)
            {
                paths_Dragon[i] = flyPointsParent_Dragon.GetChild(i).transform;
            }
            PlayerTaget_Player = base.transform.parent.transform.FindChild("Player_EXCEPT");
            DragonAttack_Dragon = base.transform.GetComponent<DragonAttack>();
            DragonHp_Scr = base.transform.GetComponent<DragonHp>();
        }

        /// <summary>
        /// 龙的移动方法
        /// </summary>
        private void MoveAction_Dragon()
        {
            if (isAttack_Dragon==false)
            {
                // The timer grows at 0.1 per second. The 1.5 threshold below is reached 15 seconds
                // after start, and 10 seconds after each attack, because StopAttack_Dragon sets it
                // back to 0.5.
                timerAnim_Dragon += Time.deltaTime * 0.1f;
            }
            // The dragon only moves while its current waypoint is marked ready to leave. During an
            // attack the flag is false, so the dragon stays where it is.
            if (isToPoint_Dragon[indexPaths_Dragon])
            {
                nextIndexPaths_Dragon = indexPaths_Dragon + 1;
                nextIndexPaths_Dragon %= paths_Dragon.Length;
                // The heading is the vector from this waypoint to the next, not from the dragon's
                // own position.
                Vector3 vec_Dragon = paths_Dragon[nextIndexPaths_Dragon].transform.position - paths_Dragon[indexPaths_Dragon].transform.position;
                Rotate_Dragon(vec_Dragon, angleSpeed_Dragon);
                if (timerAnim_Dragon>1.5f)
                {
                    //播放飞行动画
                    anim_Dragon.Play("fly");
                    // This is set on every flying frame, so the player's beam works only while the
                    // dragon is travelling.
                    PlayerManager_Scr.isCanAttackDragon = true;
                    UpPointNextPoint_Dragon(vec_Dragon, speedFly_Dragon);
                    // Arrival means being within 0.1 units. The position is not snapped onto the
                    // waypoint.
                    if (Vector3.Distance(base.transform.position, paths_Dragon[nextIndexPaths_Dragon].transform.position) < 0.1f)
                    {
                        indexPaths_Dragon++;
                        indexPaths_Dragon %= paths_Dragon.Length;
                        // Odd waypoints are pass-through points: they are marked ready at once.
                        // The turn speed doubles at each one (0.5, 1, 2, 4 and so on) and is never
                        // reset.
                        if (indexPaths_Dragon % 2 == 1)
                        {
                            //将点设置为true进行转向
                            isToPoint_Dragon[indexPaths_Dragon] = true;
                            //将点旋转速度变快
                            angleSpeed_Dragon = angleSpeed_Dragon * 2;
                        }
                        // Even waypoints are attack stops while the player is alive. Once the
                        // player is dead, the dragon keeps flying instead.
                        if (indexPaths_Dragon % 2 == 0)
                        {
                            if (PlayerHp_Scr.PlayerHp_Player>0)
                            {
                                isToPoint_Dragon[indexPaths_Dragon] = false;
                                isAttack_Dragon = true;
                                PlayerManager_Scr.isCanAttackDragon = false;
                            }
                            else
                            {
                                isToPoint_Dragon[indexPaths_Dragon] = true;
                            }
                        }
                    }
                }
            }
            // Attack phase: the dragon turns toward the player at speed 2. With AttackTimer_Dragon
            // at 0.2 and the timer growing at 0.1 per second, it fires every 2 seconds.
            if (isAttack_Dragon == true)
            {
                timerAttack_Dragon += Time.deltaTime * 0.1f;
                anim_Dragon.Play("idle");
                AttackStatus_Dragon();
                if (timerAttack_Dragon > DragonAttack_Dragon.AttackTimer_Dragon)
                {
                    //攻击时间到播放攻击动画
                    anim_Dragon.Play("breath fire");
                    //发射子弹
                    DragonAttack_Dragon.FireBullet_Dragon();
                    timerAttack_Dragon = 0;
                    // When DragonAttack's burst count reaches zero, the dragon resumes its route
                    // from this waypoint.
                    if (DragonAttack_Dragon.attackNum_Drangon <= 0)
                    {
                        StopAttack_Dragon();
                    }
                }
            }
        }
        /// <summary>
        /// 旋转方法
        /// </summary>
        /// <param name="dic"></param>
        private void Rotate_Dragon(Vector3 dic, float roSpeed)
        {
            float angle = Vector3.Angle(base.transform.forward, dic);
            // The dragon turns only when it is more than 0.02 degrees off. The Lerp factor of
            // deltaTime times speed eases toward the target instead of turning at a fixed rate.
            if (angle > 0.02f)
            {
                Quaternion dir = Quaternion.LookRotation(dic);
                base.transform.rotation = Quaternion.Lerp(base.transform.rotation, dir, Time.deltaTime * roSpeed);
            }
        }
        /// <summary>
        /// 向下一个点移动
        /// </summary>
        private void UpPointNextPoint_Dragon(Vector3 dic, float speed)
        {
            base.transform.position += dic.normalized * speed;
        }
        private void AttackStatus_Dragon()
        {
            Vector3 direction_Dragon = PlayerTaget_Player.transform.position - base.transform.position;
            Rotate_Dragon(direction_Dragon, 2);
        }

        /// <summary>
        /// 停止攻击
        /// </summary>
        private void StopAttack_Dragon()
        {
            anim_Dragon.Play("idle");
            timerAnim_Dragon = .5f;
            // Marking this even waypoint as ready lets MoveAction_Dragon start the next leg once
            // the timer passes 1.5. StopDragonAttack_Dragon then draws the next burst size.
            isToPoint_Dragon[indexPaths_Dragon] = true;
            isAttack_Dragon = false;
            DragonAttack_Dragon.StopDragonAttack_Dragon();
        }

        private void Update()
        {
            // All movement and attacks stop once the dragon's health is zero or below.
            if (DragonHp_Scr.dragonHp_Dragon>0)
            {
                MoveAction_Dragon();
            }
        }
    }
}
