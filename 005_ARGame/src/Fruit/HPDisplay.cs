/*
 * Shows remaining lives as the child objects of this transform, one per life, and hides one each
 * time ScoreAndHPManager raises ReduceHP. Awake builds the list before OnEnable subscribes, and
 * the handler is removed on disable so an inactive display gets no events.
 */
using ARGame;
using System.Collections.Generic;
using UnityEngine;

namespace Fruit {
    /// <summary>
    /// 生命值显示
    /// </summary>
    public class HPDisplay : MonoBehaviour {
        List<GameObject> hpGoList;

        private void Awake() {
            InitHP();
        }

        private void OnEnable() {
            ScoreAndHPManager.ReduceHP += OnReduceHp;
        }

        private void OnDisable() {
            ScoreAndHPManager.ReduceHP -= OnReduceHp;
        }

        /// <summary>
        /// 初始化生命值
        /// </summary>
        public void InitHP() {
            hpGoList = new List<GameObject>();
            foreach (Transform child in transform) {
                child.gameObject.SetActive(true);
                hpGoList.Add(child.gameObject);
            }
        }

        /// <summary>
        /// 减少生命值
        /// </summary>
        public void OnReduceHp() {
            // Hides the last remaining child; once all are hidden, further calls do nothing.
            if (hpGoList.Count > 0) {
                hpGoList[hpGoList.Count - 1].SetActive(false);
                hpGoList.RemoveAt(hpGoList.Count - 1);
            }
        }
    }
}
