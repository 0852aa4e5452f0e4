/*
 * Keeps pools of reusable game objects grouped under a string key, so spawning reuses an inactive
 * object of that key before creating a new one. Each create method asks Find for an inactive
 * member, then either repositions and reactivates it or instantiates a new one and registers it
 * with AddPool. Objects go back to the pool only by being deactivated, either directly through
 * SetFalse or after a delay through the coroutine.
 */
using ARGun;
using HRKit.Player;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ARGame
{
    public class GameProjectPool : MonoBehaviour
    {
        #region Instance
        static GameProjectPool instance;
        /// <summary>
        /// Resolves the shared pool lazily by reusing or adding the component on a scene object
        /// named AirPlanes. Only when no such object exists does it create a new object named
        /// ModelManager to host it.
        /// </summary>
        public static GameProjectPool GetInstance()
        {
            if (instance == null) {
                GameObject airPlanes = GameObject.Find("AirPlanes");
                if (airPlanes != null) {
                    instance = airPlanes.GetComponent<GameProjectPool>();
                    if (instance == null) {
                        instance = airPlanes.AddComponent<GameProjectPool>();
                    }
                }
                if (instance == null) {
                    instance = new GameObject("ModelManager").AddComponent<GameProjectPool>();
                }
            }
            return instance;
        }
        #endregion

        #region AirPlanePool
        /// <summary>
        /// Maps a key to every object ever created for it; entries are never removed, and an object
        /// counts as free while it is inactive.
        /// </summary>
        Dictionary<string, List<GameObject>> allAirPlanePool = new Dictionary<string, List<GameObject>>();

        public GameObject CreateGameObject(string name, GameObject go, Transform tf)
        {
            GameObject tempGo;
            tempGo = Find(name);
            if (tempGo != null) {
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                tempGo.SetActive(true);
            }
            else {
                // Parented under the pool's own transform, unlike the effect objects created in
                // CreateGameObjectFX.
                tempGo = GameObject.Instantiate(go, this.transform);
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                AddPool(name, tempGo);
            }
            return tempGo;
        }

        public GameObject CreatGameObjectHR(string name, string path, Transform tf)
        {
            GameObject tempGo;
            tempGo = Find(name);
            if (tempGo != null) {
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                tempGo.SetActive(true);
                ModelManager.Instance.AddAirPlaneInRadar(tempGo);
            }
            else {
                // The instance is created inside the load callback, so the returned tempGo holds
                // it only if the callback runs before LoadPrefab returns; otherwise the method
                // returns null.
                PlayerUtils.LoadPrefab(path, delegate (UnityEngine.Object objs)
                {
                    tempGo = UnityEngine.GameObject.Instantiate(objs, transform) as GameObject;
                    tempGo.transform.position = tf.position;
                    tempGo.transform.rotation = tf.rotation;
                    AddPool(name, tempGo);
                    ModelManager.Instance.AddAirPlaneInRadar(tempGo);
                });
            }
            return tempGo;
        }

        public GameObject CreateGameObjectFX(string name,GameObject go, Transform tf)
        {
            GameObject tempGo;
            tempGo = Find(name);
            if (tempGo != null) {
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                tempGo.SetActive(true);
            }
            else {
                tempGo = GameObject.Instantiate(go);
                tempGo.transform.position = tf.position;
                tempGo.transform.rotation = tf.rotation;
                AddPool(name, tempGo);
            }
            // Every effect, whether reused or new, is deactivated one second later, which frees it
            // for the next Find with this key.
            SetFalse(tempGo, 1f);
            return tempGo;
        }

        GameObject Find(string name)
        {
            if (allAirPlanePool.ContainsKey(name)) {
                // List.Find gives the first inactive member, or null when all are active, which
                // makes the caller instantiate another.
                return allAirPlanePool[name].Find(delegate (GameObject go) { return !go.activeSelf; });
            }
            return null;
        }

        void AddPool(string name, GameObject go)
        {
            if(!allAirPlanePool.ContainsKey(name)) {
                allAirPlanePool.Add(name, new List<GameObject>());
            }
            allAirPlanePool[name].Add(go);
        }

        public void SetFalse(GameObject setGo)
        {
            setGo.SetActive(false);
        }

        public void SetFalse(GameObject setGo, float delay)
        {
            StartCoroutine(SetDelayFalse(setGo, delay));
        }

        IEnumerator SetDelayFalse(GameObject go, float delay)
        {
            yield return new WaitForSeconds(delay);
            SetFalse(go);
        }
        #endregion
    }
}
