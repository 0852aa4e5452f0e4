/*
 * Shows a screen damage flash. Every frame, OnTakeDamaged reads the shared
 * ARGame.SysDefine.AirPlaneHit flag; when it is set, it plays the hurt sound and snaps
 * damage_Image to flash_Color, and otherwise it fades the image toward clear.
 */
using HRKit;
using UnityEngine;
using UnityEngine.UI;

namespace ARGun
{
    public class HurtEffect : MonoBehaviour
    {
        public Image damage_Image;
        private bool damageTaken;
        public Color flash_Color;
        public float flash_Speed;
        private AudioSource hurtAudio;

        // Use this for initialization
        void Start()
        {
            hurtAudio = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            OnTakeDamaged();
        }

        void OnFade()
        {
            if (damageTaken)
            {
                damage_Image.color = flash_Color;
            }
            else
            {
                damage_Image.color = Color.Lerp(damage_Image.color, Color.clear, flash_Speed * Time.deltaTime);
            }

            damageTaken = false;
        }

        void OnTakeDamaged()
        {
            if (ARGame.SysDefine.AirPlaneHit)
            {
                hurtAudio.Play();
                damage_Image.color = flash_Color;
            }
            else
            {
                // Each frame moves flash_Speed * deltaTime of the way to clear. With speed 3 at 60
                // fps that is 5% per frame, so the fade slows as it nears transparent.
                damage_Image.color = Color.Lerp(damage_Image.color, Color.clear,
                    flash_Speed * Time.deltaTime);
            }

            // Resetting the flag makes one hit give one flash and one sound.
            ARGame.SysDefine.AirPlaneHit = false;
        }

        public void TakeDamage()
        {
            damageTaken = true;
        }
    }
}
