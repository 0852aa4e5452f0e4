/*
 * Throws a fruit when FruitGameManager raises its emit event. It is subscribed only while the
 * component is enabled. In HP mode, touching the ScoreCountPlane costs health.
 */
using UnityEngine;
using ARGame;

namespace Fruit
{
    public class EmitPoint : MonoBehaviour
    {

        private Rigidbody rig;
        private Transform tran;

        void Awake()
        {
            if (rig == null)
            {
                rig = GetComponent<Rigidbody>();
            }

            if (tran == null)
            {
                tran = Camera.main.transform.Find("CenterPoint");
            }
        }


        void OnEnable()
        {
            FruitGameManager._EmitTheFruits += OnEmitBehaviour;
        }

        /// <summary>
        /// 响应发射器的发射事件
        /// </summary>
        public void OnEmitBehaviour()
        {
            Vector3 direction = transform.up;

            // Speed is twice the shared value along local up; with EmitVelocity 5 the fruit leaves
            // at 10.
            rig.velocity = direction * SysDefine.EmitVelocity * 2;
        }


        void OnDisable()
        {
            FruitGameManager._EmitTheFruits -= OnEmitBehaviour;
        }

        void OnTriggerEnter(Collider other)
        {
            // Outside HP mode, contacts never cost health.
            if (SysDefine.CurrentGameMode != GameMode.HPMode)
            {
                return;
            }

            if (other.name == "ScoreCountPlane")
            {
                // Damage counts only while the first child object is active; otherwise the contact
                // is ignored.
                if (this.transform.GetChild(0).gameObject.activeSelf == true)
                {
                    ScoreAndHPManager.DamageCount();
                }
                return;
            }
        }
    }
}
