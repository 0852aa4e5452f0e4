/*
 * Moves the harpoon along its forward axis each physics step at the speed given through
 * HarpoonSpeed. While IsRotate is set, it spins the child "Model". When it touches an object
 * carrying FishMove, it dispatches the "抓鱼" action with the fish and harpoon transforms. Speed
 * starts at zero, so nothing moves until HarpoonSpeed is assigned.
 */
using UnityEngine;

namespace FishGame
{
    public class HarpoonMove : MonoBehaviour
    {
        private bool _Isrotate = false;
        private GameObject Model;
        private float m_Speed;

        void Awake()
        {
            Model = ARGame.UnityHelper.FinTheChildNode(this.gameObject, "Model").gameObject;
        }

        void FixedUpdate()
        {
            // Moves in world space by speed times step; for example, speed 5 with a 0.02 s step
            // moves 0.1 units.
            transform.Translate(transform.forward * Time.fixedDeltaTime * m_Speed, Space.World);
            if (_Isrotate)
            {
                // Turns 10 degrees per physics step about the model's own z axis, so the spin rate
                // depends on the fixed timestep.
                Model.transform.Rotate(Vector3.forward, 10f);
            }
            if (this.gameObject.activeInHierarchy == false)
            {
                _Isrotate = false;
            }
        }

        /// <summary>
        /// 发射
        /// </summary>
        public float HarpoonSpeed
        {
            set { m_Speed = value; }
        }

        /// <summary>
        /// 是否旋转
        /// </summary>
        public bool IsRotate
        {
            set { _Isrotate = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitModel()
        {
            Model.transform.localPosition = Vector3.zero;
            // Puts the model back at the parent origin, tilted 90 degrees on x.
            Model.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }

        /// <summary>
        /// 碰撞函数
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if(other.transform.GetComponent<FishMove>() != null)
            {
                MethodCenter.MethodDistribution.UseActionMethod("抓鱼", other.transform, transform);
            }
        }
    }
}
