/*
 * Drives one enemy plane as a state machine that runs each physics step: it wanders between random
 * points, switches to attacking the player centre after a random wander time, and flees once its
 * health drops low. While attacking inside its firing band it shows fire effects and, when a
 * counter reaches cd, takes 0.5 from the shared player health, possibly ending the game. Bullet
 * triggers lower the plane's own health; at zero it rewards the player, spawns an explosion and
 * returns itself to the pool. Movement, turning and the wander timer all scale with
 * Time.fixedDeltaTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ARGame;
using HRKit.Player;
namespace ARGun
{
    /// <summary>
    /// Expects a child at index 0 that is rolled as the visible body, a separate fireAudio source,
    /// and an AudioSource on this object for the engine loop.
    /// </summary>
    public class RotateAround : MonoBehaviour
    {
        /// <summary>
        /// 是否伤害玩家 控制玩家的扣血
        /// </summary>
        public bool isHurt;
        /// <summary>
        /// 开火音频播放
        /// </summary>
        public AudioSource fireAudio;
        /// <summary>
        /// 开火音效是否已停止
        /// </summary>
        private bool isBombAudio;
        /// <summary>
        /// 受伤特效
        /// </summary>
        public GameObject getHurtFX;
        /// <summary>
        /// 爆炸特效
        /// </summary>
        public GameObject explosionFX;
        /// <summary>
        /// 控制不同等级的飞机
        /// </summary>
        public AirPlaneLevel ThisAirPlaneLevel;
        /// <summary>
        /// 玩家中心
        /// </summary>
        private Transform mPlayerCenterObj;
        /// <summary>
        /// 自由飞行的时间，达到随机时间后攻击一次
        /// </summary>
        private float RotateAroundTime;
        /// <summary>
        /// 自由飞行的时间 随机数
        /// </summary>
        private float RotateAroundTime_Random;
        /// <summary>
        /// 正常移动的目标
        /// </summary>
        private Transform targetPosition;
        /// <summary>
        /// 飞机血量
        /// </summary>
        private float airPlaneHp;
        /// <summary>
        /// 飞机初始的Z轴角度
        /// </summary>
        private float originalAngleZ;
        /// <summary>
        /// 状态机
        /// </summary>
        private SysDefine.FlyState mFlyState;
        /// <summary>
        /// 距离目标的距离，攻击目标
        /// </summary>
        private float ToTargetDis;
        /// <summary>
        /// 离开目标的距离 逃离目标
        /// </summary>
        private float FromTargetDis;
        /// <summary>
        /// 开火的特效
        /// </summary>
        public GameObject[] fire;
        /// <summary>
        /// 攻击玩家所需的CD
        /// </summary>
        public float cd;
        /// <summary>
        /// CD计数
        /// </summary>
        private float RecoverTimeNum;
        /// <summary>
        /// 是否刚进入攻击状态
        /// </summary>
        private bool isInRecoverTimeNum;
        private void Awake()
        {
            // The player centre object must already exist when the plane wakes, since every attack
            // and flee distance is measured to it.
            mPlayerCenterObj = PlayerData.mediaPlayerData.centerObject.transform;

            // The wander time before the first attack is between 10 and 25 seconds. The move speed
            // below is a shared static, so each plane that wakes overwrites it for every reader.
            RotateAroundTime_Random = Random.Range(10f, 25f);
            //获取移动速度
            SysDefine.Air_Current_MoveSpeed = Random.Range(1f, 3f);

            targetPosition = ModelManager.Instance.RamdonPoint();

            // Roll is read from the root transform but applied to child 0 in TiltBody as its
            // resting angle.
            originalAngleZ = base.transform.eulerAngles.z;
            // Firing band is between 2 and 8 units from the player; fleeing ends once farther than
            // 8.
            ToTargetDis = 8f;
            FromTargetDis = 2f;
            // With 20 damage per bullet the plane dies on the third hit: 50, 30, 10, then -10.
            airPlaneHp = 50f;

            //飞机背景音效处理
            if (SysDefine.IsAudioOpen)
            {
                // The engine sound only loops when global audio is enabled.
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().loop = true;
            }
        }
        void FixedUpdate()
        {
            switch (mFlyState)
            {
                case SysDefine.FlyState.Freedom:
                    MoveFreedom();
                    break;
                case SysDefine.FlyState.Attack:
                    Fire();
                    break;
                case SysDefine.FlyState.Flee:
                    Escape();
                    break;
                default:
                    break;
            }
            // The state step still runs first, then any active plane recycles itself while no game
            // is being played.
            if (!SysDefine.IsPlayingGame && base.gameObject.activeInHierarchy)
            {
                Recovery();
            }
        }
        /// <summary>
        /// 飞机自由状态 也就是正常 移动
        /// </summary>
        void MoveFreedom()
        {
            // Fire effects are hidden on every wander step, but the fire audio is stopped only
            // once thanks to the isBombAudio flag.
            CloseFire();
            RotateAroundTime += Time.fixedDeltaTime;
            // Within 1 unit a new random point is picked and the plane does not move on that step.
            if (DistanceToTarget(targetPosition) < 1f)
            {
                targetPosition = ModelManager.Instance.RamdonPoint();
            }
            else
            {
                TiltBody(FlyToTarget(targetPosition, 6f));//自由移动到目标position
            }
            // The timer is reset before switching, so the next wander lasts the same random span,
            // which is chosen once in Awake. isInRecoverTimeNum is cleared 3 seconds later by
            // ActiveAsyn.
            if (RotateAroundTime >= RotateAroundTime_Random)
            {
                RotateAroundTime = 0f;
                SysDefine.SetFlyState(ref mFlyState, SysDefine.FlyState.Attack);
                isInRecoverTimeNum = true;
                StartCoroutine(ActiveAsyn());
            }
        }

        /// <summary>
        /// 射击玩家
        /// </summary>
        private void Fire()
        {
            float distance = DistanceToTarget(mPlayerCenterObj);
            // Distance over 8 closes in at speed 6; strictly between 2 and 8 closes at speed 4 and
            // shoots; 2 or less, or exactly 8, returns to wandering. For example, 5 units away
            // means shooting, and 1.5 units away means wandering again.
            if (distance > ToTargetDis)
            {
                TiltBody(FlyToTarget(mPlayerCenterObj, 6f));
            }
            else if (distance < ToTargetDis && distance > FromTargetDis)
            {
                TiltBody(FlyToTarget(mPlayerCenterObj, 4f));
                effectControl();//射击
                // isHurt is set only after effectControl, so on the first step in the band
                // Fire_Button returns early and deals no damage.
                isHurt = true;
            }
            else
            {
                SysDefine.SetFlyState(ref mFlyState, SysDefine.FlyState.Freedom);
                isHurt = false;
            }
        }
        /// <summary>
        /// 逃离玩家
        /// </summary>
        private void Escape()
        {
            CloseFire();
            if (DistanceToTarget(mPlayerCenterObj) < ToTargetDis)
            {
                // The plane heads straight away from the player at speed 8 until it is more than 8
                // units away.
                Vector3 awayFromPlayer = (base.transform.position - mPlayerCenterObj.position).normalized;
                FlyToDirection(awayFromPlayer, 8f);
                TiltBody(awayFromPlayer);
            }
            else
            {
                SysDefine.SetFlyState(ref mFlyState, SysDefine.FlyState.Freedom);
            }
        }
        private IEnumerator ActiveAsyn()
        {
            yield return new WaitForSeconds(3f);
            isInRecoverTimeNum = false;
        }
        private Vector3 FlyToTarget(Transform target, float speed)
        {
            Vector3 direction = (target.position - base.transform.position).normalized;
            // The turn is spread over several steps by Slerp with factor 3 × fixedDeltaTime. The
            // desired direction is returned, not the new forward, so TiltBody can measure how far
            // the plane still has to turn.
            base.transform.forward = Vector3.Slerp(base.transform.forward, direction, 3f * Time.fixedDeltaTime);
            base.transform.Translate(base.transform.forward * Time.fixedDeltaTime * speed, Space.World);
            return direction;
        }
        void FlyToDirection(Vector3 direction, float speed)
        {
            base.transform.forward = Vector3.Slerp(base.transform.forward, direction, 3f * Time.fixedDeltaTime);
            base.transform.Translate(base.transform.forward * Time.fixedDeltaTime * speed, Space.World);
        }
        /// <summary>
        /// 转向时飞机机身倾斜
        /// </summary>
        void TiltBody(Vector3 direction)
        {
            // The sign of the cross product's y tells the turn side. Turns over 5 degrees roll the
            // body 50 degrees from originalAngleZ, minus for positive y and plus for negative y.
            // Smaller turns ease back to the resting roll at the slower rate of 2.
            if (direction != base.transform.forward)
            {
                float turnAngle = Vector3.Angle(base.transform.forward, direction);
                Vector3 turnAxis = Vector3.Cross(base.transform.forward, direction);
                if (turnAngle > 5f && turnAxis.y > 0f)
                {
                    base.transform.GetChild(0).rotation = Quaternion.Lerp(base.transform.GetChild(0).rotation, Quaternion.Euler(base.transform.GetChild(0).eulerAngles.x, base.transform.GetChild(0).eulerAngles.y, originalAngleZ - 50f), 3f * Time.fixedDeltaTime);
                }
                else if (turnAngle > 5f && turnAxis.y < 0f)
                {
                    base.transform.GetChild(0).rotation = Quaternion.Lerp(base.transform.GetChild(0).rotation, Quaternion.Euler(base.transform.GetChild(0).eulerAngles.x, base.transform.GetChild(0).eulerAngles.y, originalAngleZ + 50f), 3f * Time.fixedDeltaTime);
                }
                else
                {
                    base.transform.GetChild(0).rotation = Quaternion.Lerp(base.transform.GetChild(0).rotation, Quaternion.Euler(base.transform.GetChild(0).eulerAngles.x, base.transform.GetChild(0).eulerAngles.y, originalAngleZ), 2f * Time.fixedDeltaTime);
                }
            }
        }
        /// <summary>
        /// 开火！
        /// </summary>
        void effectControl()
        {
            foreach (GameObject fireEffect in fire)
            {
                fireEffect.SetActive(true);
            }
            Fire_Button();
            // isBombAudio being true means the fire sound is stopped, so the sound starts once per
            // firing run and not on every step.
            if (isBombAudio)
            {
                fireAudio.Play();
                isBombAudio = false;
            }
        }
        /// <summary>
        /// 射击的功能函数
        /// </summary>
        void Fire_Button()
        {
            if (!isHurt)
            {
                return;
            }
            // RecoverTimeNum counts finished one-frame coroutines, not seconds. Each step below cd
            // starts another coroutine, and the counter resets after each hit. With cd = 30, about
            // thirty increments pass between hits.
            if (RecoverTimeNum >= cd)
            {
                SysDefine.AirPlaneHit = true;
                SysDefine.Air_CurrentPlayer_Hp -= 0.5f;//飞机扣血
                ARGame.UIManager.GetInstance().SetPlayerHpInUI();
                RecoverTimeNum = 0f;
                // Player health is clamped at 0 before the game manager ends the game.
                if (SysDefine.Air_CurrentPlayer_Hp <= 0f)
                {
                    SysDefine.Air_CurrentPlayer_Hp = 0f;
                    ARGame.MonoSingleTon<ARGame.GameManager>.M_Instance.GameOver();
                }
            }
            else
            {
                StartCoroutine(RecoverTimeIe());
            }
        }
        private IEnumerator RecoverTimeIe()
        {
            // Yielding 0 waits one frame before incrementing.
            yield return 0;
            RecoverTimeNum += 1f;
        }
        /// <summary>
        /// 关闭开火特效
        /// </summary>
        void CloseFire()
        {
            foreach (GameObject fireEffect in fire)
            {
                fireEffect.SetActive(false);
            }
            if (!isBombAudio)
            {
                fireAudio.Stop();
                isBombAudio = true;
            }
        }
        private float DistanceToTarget(Transform target)
        {
            return Vector3.Distance(base.transform.position, target.position);
        }
        private void OnTriggerEnter(Collider other)
        {
            // Any collider whose name contains "Bullet" counts as a hit, whatever its type.
            if (!other.name.Contains("Bullet"))
            {
                return;
            }
            airPlaneHp -= 20f;
            ARGame.UIManager.GetInstance().SetPlayerHpInUI();
            if (airPlaneHp <= 0f)
            {
                // A kill restores 30 player health and adds 300 score. Health is reset to 50 so
                // the pooled plane comes back whole.
                SysDefine.Air_CurrentPlayer_Hp += 30f;
                ARGame.UIManager.GetInstance().SetPlayerHpInUI();
                GameObject explosion = Instantiate<GameObject>(explosionFX);
                explosion.transform.position = base.transform.position;
                Recovery();
                SysDefine.CurrentScore += 300;
                ARGame.UIManager.GetInstance().SetScore(SysDefine.CurrentScore);
                DamageCount.TriggerDamageCount(this);
                airPlaneHp = 50f;
            }
            else
            {
                GameObject hurt = Instantiate<GameObject>(getHurtFX);
                hurt.transform.position = base.transform.position;
            }
            // After a kill health is already back at 50, so only a surviving plane at 30 or less
            // switches to fleeing.
            if (airPlaneHp <= 30f)
            {
                SysDefine.SetFlyState(ref mFlyState, SysDefine.FlyState.Flee);
            }
        }
        /// <summary>
        /// 回收飞机
        /// </summary>
        void Recovery()
        {
            // Only the wander timer is reset here; health, state and the fire counter carry over
            // to the plane's next use from the pool.
            ARGame.GameProjectPool.GetInstance().SetFalse(base.gameObject);
            ModelManager.Instance.DestoryAirPlaneInRadar(base.gameObject);
            RotateAroundTime = 0f;
        }
    }
}
