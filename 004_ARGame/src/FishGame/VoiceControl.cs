/*
 * Awake registers the ActionMethod-tagged handlers through BindObjectWithAllMethod so that they
 * can be called by the names "播放", "播放气泡" and "播放鲸鱼". The cannon handler plays the AudioSource on
 * the first transform in the request. The bubble and beluga handlers start coroutines on child
 * sources that replay sounds at random intervals while SysDefine.IsPlayingGame stays true.
 */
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
                // Cached on the first call, so later requests with another transform still play
                // this first source.
                _audio = list.GetIndex<Transform>(0).GetComponent<AudioSource>();
            }
            _audio.Play();
        }

        [ActionMethod("播放气泡")]
        void PlayBubble(AllMehodRequestList list)
        {
            AudioSource bubbleSound = UnityHelper.FinTheChildNode(this.gameObject, "BubbleSound").GetComponent<AudioSource>();
            // Each call starts another loop; two calls give two overlapping loops.
            StartCoroutine(BubbleSound(bubbleSound, _bubbleClip));
        }

        IEnumerator BubbleSound(AudioSource audio, AudioClip[] clips)
        {
            while (ARGame.SysDefine.IsPlayingGame)
            {
                // The int Range excludes its maximum, so any index from 0 to Length - 1 can be
                // picked.
                audio.clip = clips[UnityEngine.Random.Range(0, clips.Length)];
                audio.Play();
                // The int overload waits a whole number of seconds, 3 to 10.
                yield return new WaitForSeconds(UnityEngine.Random.Range(3, 11));
            }
        }

        [ActionMethod("播放鲸鱼")]
        void PlayBelugaSound(AllMehodRequestList list)
        {
            AudioSource belugaSound = UnityHelper.FinTheChildNode(this.gameObject, "BelugaSound").GetComponent<AudioSource>();
            StartCoroutine(GroupSound(belugaSound));
        }

        IEnumerator GroupSound(AudioSource audio)
        {
            while (ARGame.SysDefine.IsPlayingGame)
            {
                audio.Play();
                // Waits 15 to 20 whole seconds between plays.
                yield return new WaitForSeconds(UnityEngine.Random.Range(15, 21));
            }
        }
    }
}
