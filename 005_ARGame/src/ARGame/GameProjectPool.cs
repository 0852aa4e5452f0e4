/*
 * Keeps reusable GameObjects grouped by a string key, so that inactive ones are moved to a given
 * Transform and reactivated instead of being instantiated again. Each Create method first asks
 * SerchUnuseObj for an inactive object under the key, and only when there is none does it
 * instantiate a new one and record it with AddToDic. Objects go back to the pool just by being
 * deactivated, either directly through SetFalse or after a delay run as a coroutine on this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ARGame
{
    public class GameProjectPool : MonoBehaviour
    {
        /// <summary>
        /// Cached pool component, filled lazily by GetInstance from the scene object named
        /// "ModelManager".
        /// </summary>
        private static GameProjectPool _instance;

        /// <summary>
        /// Maps a key to every object created under it; an object counts as free while it is
        /// inactive (activeSelf false), and entries are never removed.
        /// </summary>
        private Dictionary<string, List<GameObject>> objDic = new Dictionary<string, List<GameObject>>();

        public static GameProjectPool GetInstance()
        {
            // First looks for an existing pool component on the "ModelManager" object.
            if(null == _instance)
            {
                _instance = GameObject.Find("ModelManager").GetComponent<GameProjectPool>();
            }

            // Only when that object has no pool component is one added, so the pool always lives
            // on that object.
            if(null == _instance)
            {
                _instance = GameObject.Find("ModelManager").AddComponent<GameProjectPool>();
            }

            return _instance;
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="go"></param>
        /// <param name="tf"></param>
        /// <returns></returns>
        public GameObject CreateGameObject(string name, GameObject go, Transform tf)
        {
            // A reused object keeps its current parent; only its rotation and position are reset
            // before it is shown again.
            GameObject tempGo = SerchUnuseObj(name);
            if(tempGo)
            {
                tempGo.transform.rotation = tf.rotation;
                tempGo.transform.position = tf.position;
                tempGo.SetActive(true);
            }
            else
            {
                // New objects are parented under the pool's transform. The pool list is chosen by
                // name, not by go, so the same prefab passed under two names is pooled twice.
                tempGo = Instantiate(go, transform);
                tempGo.transform.rotation = tf.rotation;
                tempGo.transform.position = tf.position;
                AddToDic(name, tempGo);
            }

            return tempGo;
        }

        /// <summary>
        /// 创建对象2
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tf"></param>
        /// <returns></returns>
        public GameObject CreateGameObject2(string name, Transform tf)
        {
            GameObject tempGo = SerchUnuseObj(name);
            if(tempGo)
            {
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                tempGo.SetActive(true);
            }
            else
            {
                // The prefab is loaded by name; tempGo is assigned and registered inside the load
                // callback, and the method returns whatever tempGo holds when LoadPrefab returns.
                HRKit.Player.PlayerUtils.LoadPrefab(name, objs => {
                    tempGo = Instantiate(objs, transform) as GameObject;
                    tempGo.transform.position = tf.position;
                    tempGo.transform.rotation = tf.rotation;
                    AddToDic(name, tempGo);
                });
            }
            return tempGo;
        }

        /// <summary>
        /// 创建对象3
        /// </summary>
        /// <param name="name"></param>
        /// <param name="go"></param>
        /// <param name="tf"></param>
        /// <returns></returns>
        public GameObject CreateGameObjectFX(string name, GameObject go, Transform tf)
        {
            GameObject tempGo = SerchUnuseObj(name);
            if(tempGo)
            {
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                tempGo.SetActive(true);
                // Effect objects are deactivated one second after being shown, which puts them
                // back in the pool.
                SetFalse(tempGo, 1);
                return tempGo;
            }

            // Unlike CreateGameObject, the new effect is instantiated without a parent.
            tempGo = Instantiate(go);
            tempGo.transform.position = tf.position;
            tempGo.transform.rotation = tf.rotation;
            AddToDic(name, tempGo);
            SetFalse(tempGo, 1);

            return tempGo;
        }

        /// <summary>
        /// 搜索未使用对象
        /// </summary>
        /// <param name="key"></param>
        private GameObject SerchUnuseObj(string key)
        {
            GameObject unused;
            if(objDic.ContainsKey(key))
            {
                // Returns the first inactive object in list order, or null when every object under
                // the key is active.
                unused = objDic[key].Find(match: (go) => { return !go.activeSelf; });
            }
            else
            {
                unused = null;
            }

            return unused;
        }

        private void AddToDic(string key, GameObject go)
        {
            // The list for a key is created on its first use.
            if(!objDic.ContainsKey(key))
            {
                objDic.Add(key, new List<GameObject>());
            }

            objDic[key].Add(go);
        }

        /// <summary>
        /// 设置为false
        /// </summary>
        /// <param name="setGo"></param>
        public void SetFalse(GameObject setGo)
        {
            setGo.SetActive(false);
        }

        /// <summary>
        /// Delaies the set false.
        /// </summary>
        /// <param name="setGo">Set go.</param>
        /// <param name="delay">Delay.</param>
        public void SetFalse(GameObject setGo, float delay)
        {
            // The coroutine runs on this pool component, so it stops if the pool is disabled or
            // destroyed before the delay ends.
            StartCoroutine(DelaySetFalse(setGo, delay));
        }

        /// <summary>
        /// 延迟撤销对象
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delay"></param>
        private IEnumerator DelaySetFalse(GameObject go, float delay)
        {
            // WaitForSeconds counts scaled game time.
            yield return new WaitForSeconds(delay);
            SetFalse(go);
        }
    }
}
