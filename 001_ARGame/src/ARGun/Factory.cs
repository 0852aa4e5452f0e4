/*
 * Fires pooled bullets under a frame-counted cooldown. OnFire checks the cooldown and the global
 * playing flag, plays the shot sound if audio is on, spawns a copy of go through the pool at this
 * transform, aims it, and then restarts the CoolDown coroutine, which raises _curCoolDown by one
 * each frame.
 */
using System.Collections;
using HRKit;
using HRKit.Player;
using UnityEngine;

namespace ARGun
{
    public class Factory : MonoBehaviour
    {
        public GameObject go;
        private float _curCoolDown;
        public float cood;
        private AudioSource shotAudio;

        private void Start()
        {
            shotAudio = GetComponent<AudioSource>();
            // Starting at cood lets the first shot through at once.
            _curCoolDown = cood;
        }

        public void OnFire()
        {
            if (_curCoolDown < cood)
            {
                return;
            }

            if (ARGame.SysDefine.IsPlayingGame)
            {
                if (ARGame.SysDefine.IsAudioOpen)
                {
                    shotAudio.Play();
                }

                GameObject bullet = ARGame.GameProjectPool.GetInstance().CreateGameObjectFX(go.name, go, transform);
                SetDirection(bullet);

                _curCoolDown = 0;
                StartCoroutine(CoolDown());
            }
        }

        /// <summary>
        /// Counts frames, not seconds. With cood 3 the value goes 0, 1, 2, 3 over three frames, so
        /// the next OnFire passes the check.
        /// </summary>
        IEnumerator CoolDown()
        {
            while (_curCoolDown <= cood)
            {
                _curCoolDown = _curCoolDown + 1.0f;
                yield return 0;
            }
        }

        private void SetDirection(GameObject bullet)
        {
            //判断条件 摄像头的正前方
            Vector3 target = Camera.main.ScreenToWorldPoint(
                new Vector3(Screen.width / 2, Screen.height / 2, 0));
            // Aims 1000 units along the centre object's forward, starting from the screen-centre
            // point on the camera plane.
            target += PlayerData.mediaPlayerData.centerObject.transform.forward * 1000;

            bullet.transform.LookAt(target);
        }
    }
}
