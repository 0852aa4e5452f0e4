/*
 * Fires the player's shot and limits how often it can fire. OnFire acts only when the cooldown
 * counter equals cood and the game is running and not paused. It plays the shot sound if audio is
 * on, shows the effect object for 0.3 seconds and clears SysDefine.FireSwith until the effect
 * hides. The cooldown is counted in frames: with cood 10, the counter goes from 0 back to 10 over
 * ten frames.
 */
using System.Collections;
using ARGame;
using HRKit.Player;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;




namespace Fruit 
{ 
    public class CameraController : MonoBehaviour
    {
      public static CameraController _Instance;

        private RaycastHit hit;
        public GameObject fx;
        private AudioSource _audio;
        public Texture2D _zx;
       private float coolDownCount;
       public float cood;

        // use this for initialization
        void Awake()
        {
            _audio = GetComponent<AudioSource>();
            // The last instance to wake becomes the shared static reference.
            _Instance = this;
            coolDownCount = cood;
        }

        public void OnFire()
        {
            if (coolDownCount == cood)
            {
                if (SysDefine.IsPlayingGame == true && SysDefine.IsPlayingGamePause == false)
                {
                    coolDownCount = 0;
                    Fire();
                    SysDefine.FireSwith = false;
                    StartCoroutine(CoolDown());
                }
            }
        }

        public void Fire()
        {
           if(SysDefine.IsAudioOpen == true)
            {
                _audio.Play();
            }
            fx.SetActive(true);
            StartCoroutine(WaitOnShotOver());
        }

        private IEnumerator CoolDown()
        {
            while (coolDownCount != cood)
            {
                coolDownCount++;
                // Yielding 0 waits one frame, so each step adds one per frame.
                yield return 0;
            }
        }

        private IEnumerator WaitOnShotOver()
        {
            yield return new WaitForSeconds(0.3f);
            fx.SetActive(false);
            SysDefine.FireSwith = true;
        }
    }

}
