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
       private float isHit;
       public float cood;

        // use this for initialization
        void Awake()
        {
            _audio = GetComponent<AudioSource>();
            _Instance = this;
            isHit = cood;
        }

        public void OnFire()
        {
            if (isHit == cood)
            {
                if (SysDefine.IsPlayingGame == true && SysDefine.IsPlayingGamePause == false)
                {
                    isHit = 0;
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
            while (isHit != cood)
            {
                isHit++;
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
