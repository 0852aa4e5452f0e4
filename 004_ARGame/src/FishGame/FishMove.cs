/*
 * Moves a fish object on each physics step through a set of movement modes, but only while the
 * game is playing and isFishMove is set. FixedUpdate first moves the fish along its forward axis.
 * It then runs the handler for the current mode, which tilts the pitch, turns the yaw or sets the
 * speed. When a timed mode runs out, RandomEnter picks the next mode and speed. A distance check
 * against the main camera then forces Flee whenever the fish is outside the 8 to 20 unit band. The
 * handlers share target angles and flags that each handler resets when it arrives, so the next
 * step draws a fresh target.
 */
using HRKit;
using UnityEngine;

namespace FishGame
{
    public class FishMove : MonoBehaviour
    {
        /// <summary>
        /// 为 true 时才开始移动
        /// </summary>
        [HideInInspector]
        public bool isFishMove = false;

        // 当前的移动模式
        private ARGame.FishMoveMode moveMode;
        private ARGame.FishRotateMode rotateMode;

        /// <summary>
        /// Length in seconds of the current timed mode, drawn by CanChangeMoveMode as the whole
        /// number 2, 3 or 4.
        /// </summary>
        private float moveDuration;
        /// <summary>
        /// Set by RandomEnter and FromTargetChangeState so that the next timed check draws a new
        /// duration.
        /// </summary>
        private bool canChange;
        /// <summary>
        /// True when RandomRotating must pick a new yaw target; LerpToAngleY sets it again once the
        /// yaw is within 5 degrees.
        /// </summary>
        private bool changeSuccess;
        /// <summary>
        /// True when generateLerpToAngles must draw a new pitch target instead of turning toward
        /// the current one.
        /// </summary>
        private bool pickAngleX;
        private float speed;
        private float mainCameraFocus;
        private float futrueAngleY;
        private float originZ;
        private float originX;
        /// <summary>
        /// Holds a relative yaw offset for LeftRotating and RightRotating, but an absolute yaw in
        /// RandomRotating, which adds the current yaw to it.
        /// </summary>
        private float dirDelta;
        private float futrueAngleX;
        private int[] angleSteps;
        private float[] speeds;
        /// <summary>
        /// Seconds spent in the current timed mode; reset to zero once the duration is exceeded.
        /// </summary>
        private float accumulatedTime;
        /// <summary>
        /// Seconds spent in Flee; EnterTargetState stops at 2 and then resets it.
        /// </summary>
        private float fleeTime;
        private float maxDistance;
        private float minDistance;

        private void Awake()
        {
            // The starting pitch and roll are the level pose that SelfChangePosition and StartMove
            // return to, and the starting yaw is the heading that the left and right swings centre
            // on.
            originZ     = transform.eulerAngles.z;
            futrueAngleY = transform.eulerAngles.y;
            originX = transform.eulerAngles.x;
            // RandomEnter indexes these speeds 0 to 3.
            speeds = new float[] { 0.5f, 1f, 1.5f, 2f };
            // Yaw offsets in degrees, used by the rotate helpers.
            angleSteps = new int[] { -60, -30, -15, 15, 30, 60 };
            // Band of camera distance in world units; outside it FixedUpdate forces Flee.
            minDistance = 8f;
            maxDistance = 20f;
        }

        private void FixedUpdate()
        {
            if (!ARGame.SysDefine.IsPlayingGame) return;

            if (isFishMove == false) return;

            // On false the timed span is over, so only RandomEnter runs and the fish does not move
            // on that step.
            if (CanChangeMoveMode())
            {
                // Movement runs before the mode handler, so a speed set by the handler takes
                // effect from the next step.
                MoveForward(speed);
                switch (moveMode)
                {
                    case ARGame.FishMoveMode.None:
                        {
                            EnterNone();
                        }
                        break;
                    case ARGame.FishMoveMode.InclinedDown:
                        {
                            EnterTopDownORDown();
                        }
                        break;
                    case ARGame.FishMoveMode.Target:
                        {
                            TargetUpdate();
                        }
                        break;
                    // Up only steers toward world up; it is timed, and RandomEnter leaving Up
                    // draws only 1 or 2.
                    case ARGame.FishMoveMode.Up:
                        {
                            lookYShangUpdate();
                        }
                        break;
                    case ARGame.FishMoveMode.Oblique:
                        {
                            TopDownORDownUpdate();
                        }
                        break;
                    case ARGame.FishMoveMode.Flee:
                        {
                            EnterTargetState();
                        }
                        break;
                    // Quick is untimed in CanChangeMoveMode, so speed 5 holds until the distance
                    // check below switches the mode to Flee.
                    case ARGame.FishMoveMode.Quick:
                        {
                            SetQuickSpeed();
                        }
                        break;
                    case ARGame.FishMoveMode.Straight:
                        {
                            StartMove();
                        }
                        break;
                }
            }
            else
            {
                RandomEnter();
            }

            // 离得太远或太近时进入逃离状态
            if (DistanceTo(UnityEngine.Camera.main.transform.position) > maxDistance
                || DistanceTo(UnityEngine.Camera.main.transform.position) < minDistance)
            {
                // This runs after the mode handler, so when Flee times out and RandomEnter picks a
                // new mode, a fish still out of range is put straight back into Flee with fleeTime
                // at zero.
                FromTargetChangeState(ARGame.FishMoveMode.Flee);
            }
        }


        /// <summary>
        /// 初始状态
        /// </summary>
        void EnterNone()
        {
            InitNone();
            // None moves slowly while SelfChangePosition levels pitch and roll, and calls
            // RandomEnter once they are within 3 degrees.
            speed = 0.3f;
            EnterRotateMode(ARGame.FishRotateMode.None);
        }

        /// <summary>
        /// 直线运动
        /// </summary>
        private void StartMove()
        {
            // 恢复初始俯仰角
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(originX, transform.eulerAngles.y, transform.eulerAngles.z), 3f * Time.fixedDeltaTime);
            // Pitch eases back to originX while RandomRotating turns the yaw in the same step;
            // each lerp rebuilds the rotation from the current Euler angles, so the two turns keep
            // each other's axis.
            EnterRotateMode(ARGame.FishRotateMode.RandomRotate);
        }

        /// <summary>
        /// 朝上游动
        /// </summary>
        void lookYShangUpdate()
        {
            // Slerp moves a fixed fraction of the remaining angle per step, e.g. 4% at a 0.02 s
            // step, so the nose approaches straight up without overshooting.
            transform.forward = Vector3.Slerp(transform.forward, Vector3.up, 2f * Time.fixedDeltaTime);
        }

        /// <summary>
        /// 向下
        /// </summary>
        void EnterTopDownORDown()
        {
            // The first call only draws a downward pitch target, and later calls turn toward it;
            // the yaw wander runs alongside.
            generateLerpToAngles(ARGame.FishMoveMode.InclinedDown);
            EnterRotateMode(ARGame.FishRotateMode.RandomRotate);
        }

        /// <summary>
        /// 向上
        /// </summary>
        void TopDownORDownUpdate()
        {
            // Draws an upward pitch target; on reaching it, the callback levels the fish and
            // starts a new mode.
            generateLerpToAngles(ARGame.FishMoveMode.Oblique);
            EnterRotateMode(ARGame.FishRotateMode.RandomRotate);
        }

        /// <summary>
        /// 进入速度冲刺
        /// </summary>
        void SetQuickSpeed()
        {
            speed = 5f;
        }

        /// <summary>
        /// 进入目标状态
        /// </summary>
        void EnterTargetState()
        {
            // Flee lasts 2 seconds of fixed steps, then hands over to RandomEnter.
            if (fleeTime < 2f)
            {
                // Stays zero when the fish is already inside the 8 to 20 band.
                Vector3 dir = Vector3.zero;
                fleeTime += Time.fixedDeltaTime;

                // 离得太远,朝目标方向加速
                if (DistanceTo(UnityEngine.Camera.main.transform.position) > maxDistance)
                {
                    dir = UnityEngine.Camera.main.transform.position - this.transform.position;
                    dir = dir.normalized;
                    // Too far: head toward the camera at speed 5. Too near: head away at speed 2.
                    speed = 5f;
                }
                // 离得太近,朝反方向游开
                else if (DistanceTo(UnityEngine.Camera.main.transform.position) < minDistance)
                {
                    dir = this.transform.position - UnityEngine.Camera.main.transform.position;
                    dir = dir.normalized;
                    speed = 2f;
                }

                // 平滑转向目标方向
                this.transform.forward = Vector3.Slerp(transform.forward, dir, 3f * Time.fixedDeltaTime);
            }
            else
            {
                fleeTime = 0f;
                RandomEnter();
            }
        }

        void TargetUpdate()
        {
        }

        void InitNone()
        {
        }

        /// <summary>
        /// 到目标的距离
        /// </summary>
        float DistanceTo(Vector3 target)
        {
            // Straight-line distance in world units; every caller passes the main camera position.
            return Vector3.Distance(transform.position, target);
        }

        /// <summary>
        /// 随机进入方式
        /// </summary>
        private void RandomEnter()
        {
            // Random.Range with int arguments excludes the maximum, so Up draws 1 or 2,
            // InclinedDown 3 or 4, and any other mode 0 to 4; the int result is stored as a float.
            float nextState = 0f;

            if (moveMode == ARGame.FishMoveMode.Up)
            {
                nextState = Random.Range(1, 3);
            }
            else if (moveMode == ARGame.FishMoveMode.InclinedDown)
            {
                nextState = Random.Range(3, 5);
            }
            else
            {
                nextState = Random.Range(0, 5);
            }
            // All three flags reset so the new mode draws a fresh duration, pitch target and yaw
            // target.
            canChange = true;
            pickAngleX = true;
            changeSuccess = true;
            // A whole float prints without decimals, e.g. 3f becomes "3", which Enum.Parse reads
            // as the numeric value of a FishMoveMode member.
            moveMode = (ARGame.FishMoveMode)System.Enum.Parse(typeof(ARGame.FishMoveMode), nextState.ToString());
            // The int overload gives an index from 0 to 3, so the speed is 0.5, 1, 1.5 or 2.
            speed = speeds[Random.Range(0, 4)];
        }


        private void FromTargetChangeState(ARGame.FishMoveMode mode)
        {
            // Flee is untimed in CanChangeMoveMode, so it runs until the 2-second limit in
            // EnterTargetState.
            moveMode = mode;
            canChange = true;
        }

        /// <summary>
        /// 时间到后下一段移动时间
        /// </summary>
        /// <returns></returns>
        private bool CanChangeMoveMode()
        {
            // These modes are untimed; they run until their own handler or the distance check
            // changes the mode.
            if (moveMode == ARGame.FishMoveMode.None
                || moveMode == ARGame.FishMoveMode.Quick
                || moveMode == ARGame.FishMoveMode.Flee
                || moveMode == ARGame.FishMoveMode.Target)
            {
                return true;
            }

            if (canChange == true)
            {
                // The int overload gives a duration of 2, 3 or 4 seconds.
                moveDuration = Random.Range(2, 5);
                canChange = false;
            }

            // The mode continues while the time is at or below the duration; after that the method
            // returns false once.
            if (accumulatedTime <= moveDuration)
            {
                accumulatedTime += Time.fixedDeltaTime;
                return true;
            }

            // Resets the timer so the next mode's span starts at zero; the false return makes
            // FixedUpdate call RandomEnter.
            accumulatedTime = 0f;
            return false;
        }

        /// <summary>
        /// 直接获取一个面向向上或者面向下的角度
        /// </summary>
        void generateLerpToAngles(ARGame.FishMoveMode mode)
        {
            // 需要新的目标俯仰角
            if (pickAngleX)
            {
                if (mode == ARGame.FishMoveMode.Oblique)
                {
                    // In Unity a negative X angle pitches the nose up; the draw is added to the
                    // current pitch read from eulerAngles.
                    futrueAngleX = Random.Range(-55f, -15f);
                    futrueAngleX += transform.eulerAngles.x;
                }
                else if (mode == ARGame.FishMoveMode.InclinedDown)
                {
                    // E.g. a current pitch of 10 and a draw of 30 give a target of 40; any sum of
                    // 60 or more is clamped to 60.
                    futrueAngleX = Random.Range(15f, 55f);
                    futrueAngleX += transform.eulerAngles.x;
                    if (futrueAngleX >= 60f)
                    {
                        futrueAngleX = 60f;
                    }
                }
                else if (mode == ARGame.FishMoveMode.Up)
                {
                    // A fixed target tilted 80 degrees up, offset by the starting pitch.
                    futrueAngleX = -80f - originX;
                }
                pickAngleX = false;
                // Returns without turning, so the turn starts on the next call.
                return;
            }

            // 达到目的角度后主动换方向
            if (moveMode == ARGame.FishMoveMode.Oblique)
            {
                LerpToAngleX(SelfChangePosition);
            }
            else
            {
                LerpToAngleX(null);
            }
        }

        #region 旋转角度
        /// <summary>
        /// 设置旋转方式
        /// </summary>
        /// <param name="mode"></param>
        void EnterRotateMode(ARGame.FishRotateMode mode)
        {
            switch (mode)
            {
                case ARGame.FishRotateMode.None:
                    SelfChangePosition();
                    break;
                case ARGame.FishRotateMode.Right:
                    RightRotating();
                    break;
                case ARGame.FishRotateMode.Left:
                    LeftRotating();
                    break;
                case ARGame.FishRotateMode.RandomRotate:
                    RandomRotating();
                    break;
            }
        }

        /// <summary>
        /// 左右偏移
        /// </summary>
        void LeftRotating()
        {
            //未达到目标点
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, futrueAngleY - dirDelta)) > 2)
            {
                // The left and right swings centre on the yaw recorded in Awake; e.g. futrueAngleY
                // 90 and dirDelta 30 give targets of 60 (left) and 120 (right).
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, futrueAngleY - dirDelta, transform.eulerAngles.z), 3 * Time.fixedDeltaTime);
            }
            else
            {
                //获取下一个目的地
                dirDelta = angleSteps[Random.Range(0, 6)];
            }
        }



        /// <summary>
        /// 往右走
        /// </summary>
        void RightRotating()
        {
            //未达到目标点
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, futrueAngleY + dirDelta)) > 2)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, futrueAngleY + dirDelta, transform.eulerAngles.z), 3 * Time.fixedDeltaTime);
            }
            else
            {
                //获取下一个目的地
                dirDelta = angleSteps[Random.Range(0, 6)];
            }
        }
        /// <summary>
        /// 随机改变水平朝向
        /// </summary>
        void RandomRotating()
        {
            if (changeSuccess)
            {
                // 获取下一个水平角度
                dirDelta = angleSteps[Random.Range(0, 5)];
                dirDelta += transform.eulerAngles.y;
                changeSuccess = false;
            }
            else
            {
                LerpToAngleY();
            }
        }

        #endregion

        /// <summary>
        /// 主动改变方向
        /// </summary>
        void SelfChangePosition()
        {
            // Pitch has a 3 degree tolerance; roll is also pulled back to originZ while levelling.
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.x, originX)) > 3)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(originX, transform.eulerAngles.y, originZ), 2 * Time.fixedDeltaTime);
            }
            else
            {
                // 随机进入新的移动状态
                RandomEnter();
            }
        }

        /// <summary>
        /// 转向目标水平角度
        /// </summary>
        private void LerpToAngleY()
        {
            // DeltaAngle wraps around 360, so a yaw of 355 against a target of 5 counts as 10
            // degrees apart.
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, dirDelta)) > 5)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, dirDelta, transform.eulerAngles.z), 3 * Time.fixedDeltaTime);
            }
            else
            {
                // 达到角度后改变状态
                changeSuccess = true;
            }
        }

        /// <summary>
        /// 转向目标俯仰角,到达后执行回调
        /// </summary>
        private void LerpToAngleX(System.Action onReached = null)
        {
            // Within 3 degrees, a missing callback requests a new pitch target; otherwise the
            // callback runs.
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.x, futrueAngleX)) > 3f)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(futrueAngleX, transform.eulerAngles.y, transform.eulerAngles.z), 3f * Time.fixedDeltaTime);
            }
            else if (onReached == null)
            {
                pickAngleX = true;
            }
            else
            {
                onReached();
            }
        }

        /// <summary>
        /// 往前运动 speed 多少
        /// </summary>
        /// <param name="speed"></param>
        private void MoveForward(float speed)
        {
            // Moves in world space along forward, covering speed × fixedDeltaTime per step, e.g. 2
            // × 0.02 = 0.04 units.
            transform.Translate(transform.forward * Time.fixedDeltaTime * speed, Space.World);
        }
    }
}
