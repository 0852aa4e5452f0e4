using System;
using UnityEngine;
using System.Collections;
using MethodCenter;
using ARGame;

namespace FishGame
{
    /// <summary>
    /// 播放音效
    /// </summary>
    public class VoiceControl : BaseMehod
    {
        public AudioClip[] _bubbleClip;

        private AudioSource _audio;

        void Awake()
        {
            BindObjectWithAllMethod();
        }

        [ActionMethod("播放")]
        void PlayCannonSound(AllMehodRequestList list)
        {
            if (_audio == null)
            {
                _audio = list.GetIndex<Transform>(0).GetComponent<AudioSource>();
            }
            _audio.Play();
        }

        [ActionMethod("播放气泡")]
        void PlayBubble(AllMehodRequestList list)
        {
            AudioSource bubbleSound = UnityHelper.FinTheChildNode(this.gameObject, "BubbleSound").GetComponent<AudioSource>();
            StartCoroutine(BubbleSound(bubbleSound, _bubbleClip));
        }

        IEnumerator BubbleSound(AudioSource audio, AudioClip[] clip)
        {
            while (ARGame.SysDefine.IsPlayingGame)
            {
                int r = UnityEngine.Random.Range(0, clip.Length);
                audio.clip = clip[r];
                audio.Play();
                int k = UnityEngine.Random.Range(3, 11);
                yield return new WaitForSeconds(k);
            }
        }

        [ActionMethod("播放鲸鱼")]
        void PlayBelugaSound(AllMehodRequestList list)
        {
            AudioSource BelugaSound = UnityHelper.FinTheChildNode(this.gameObject, "BelugaSound").GetComponent<AudioSource>();
            StartCoroutine(GroupSound(BelugaSound));
        }

        IEnumerator GroupSound(AudioSource _audio)
        {
            while (ARGame.SysDefine.IsPlayingGame)
            {
                _audio.Play();
                int k = UnityEngine.Random.Range(15, 21);
                yield return new WaitForSeconds(k);
            }
        }
    }
}
