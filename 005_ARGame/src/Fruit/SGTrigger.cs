/*
 * Makes a clickable object react to a hit: while a game is playing and SysDefine.FireSwith is on,
 * a click hides the model, plays the effect and adds score, and one second later the object is
 * deactivated and reset.
 */
using ARGame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fruit {
    /// <summary>
    /// 水果切片触发器
    /// </summary>
    public class SGTrigger : MonoBehaviour, IPointerClickHandler {
        public GameObject fx;

        public GameObject model;

        public void Act() {
            model.SetActive(false);
            fx.SetActive(true);
            if (fx.GetComponent<ParticleSystem>()) {
                fx.GetComponent<ParticleSystem>().Play();
            }
            StartCoroutine(ExeAct());
        }
        IEnumerator ExeAct() {
            yield return new WaitForSeconds(1);
            gameObject.SetActive(false);
            // Resetting after deactivation leaves the model visible and the effect cleared, so the
            // object is ready when it is activated again.
            Init();
        }

        public void Init() {
            model.SetActive(true);
            if (fx.GetComponent<ParticleSystem>()) {
                fx.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
            fx.SetActive(false);
        }
        public void OnPointerClick(PointerEventData eventData) {
            if (!SysDefine.IsPlayingGame) return;

            if (SysDefine.FireSwith) {
                Act();
                ScoreAndHPManager.ScoreCount();
            }
        }
    }
}
