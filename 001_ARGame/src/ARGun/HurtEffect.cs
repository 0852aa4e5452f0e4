using HRKit;
using UnityEngine;
using UnityEngine.UI;

namespace ARGun
{
    public class HurtEffect : MonoBehaviour
    {
        public Image damage_Image;
        private bool yiwei;
        public Color flash_Color;
        public float flash_Speed;
        private AudioSource clip;

        // Use this for initialization
        void Start()
        {
            clip = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            OnTakeDamaged();
        }

        void OnFade()
        {
            if (yiwei)
            {
                damage_Image.color = flash_Color;
            }
            else
            {
                damage_Image.color = Color.Lerp(damage_Image.color, Color.clear, flash_Speed * Time.deltaTime);
            }

            yiwei = false;
        }

        void OnTakeDamaged()
        {
            if (ARGame.SysDefine.AirPlaneHit)
            {
                clip.Play();
                damage_Image.color = flash_Color;
            }
            else
            {
                damage_Image.color = Color.Lerp(damage_Image.color, Color.clear,
                    flash_Speed * Time.deltaTime);
            }

            ARGame.SysDefine.AirPlaneHit = false;
        }

        public void TakeDamage()
        {
            yiwei = true;
        }
    }
}
