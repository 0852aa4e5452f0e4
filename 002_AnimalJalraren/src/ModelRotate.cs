/*
 * Moves one model through three public flags that other scripts set and this script clears. Start
 * records the starting forward direction and scale and makes the enlarged scale 2.5 times the
 * start. Each Update then spins, grows or shrinks the model one step for every flag still set.
 */
using UnityEngine;

namespace Animal_Jalraren
{
    public class ModelRotate : MonoBehaviour //模型旋转,放大脚本
    {
        #region 成员
        public bool isRotate = false;
        public bool isScaleUp = false;
        public bool isScaleDown = false;

        private float Rotate_Timer = 0;
        private Animation anim;
        private Vector3 Rotation_Start;
        private Vector3 StartScale;
        private Vector3 EndScale;
        #endregion
        void Start()
        {
            anim = transform.GetComponent<Animation>();
            Rotation_Start = transform.forward;
            StartScale = transform.localScale;
            EndScale = StartScale * 2.5f;
        }

        void Update()
        {
            if (isRotate)
            {
                Rotate_Timer += Time.deltaTime * 1;
                // Turns one degree about the local Y axis per frame, so a full turn takes 360
                // frames, six seconds at 60 fps.
                transform.Rotate(new Vector3(0, 1, 0));
                if (!anim.IsPlaying("scene"))
                {
                    anim.Play("scene");
                }
                // The spin ends only after at least 2 seconds and only when forward is back within
                // half a step of its recorded starting direction.
                if (Rotate_Timer >= 2 && Vector3.Angle(transform.forward, Rotation_Start) < 0.5f)
                {
                    isRotate = false;
                    Rotate_Timer = 0;
                }
            }
            if (isScaleUp && transform.localScale != EndScale)
            {
                // Grows by one unit per second on each axis regardless of the start size; from a
                // scale of 1, reaching 2.5 takes 1.5 seconds before snapping to EndScale.
                transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);
                if (transform.localScale.y >= EndScale.y)
                {
                    transform.localScale = EndScale;
                    transform.localPosition = new Vector3(transform.position.x, -2f, transform.position.z);
                    isScaleUp = false;
                }
            }

            if (isScaleDown == true && transform.localScale != StartScale)
            {
                isScaleUp = false;
                transform.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);
                if (!anim.IsPlaying("scene"))
                {
                    anim.Play("scene");
                }
                if (transform.localScale.y <= StartScale.y)
                {
                    transform.localScale = StartScale;
                    transform.localPosition = new Vector3(transform.position.x, -1f, transform.position.z);
                    isScaleDown = false;
                }
            }
            else isScaleDown = false;
        }
    }
}
