/*
 * Keeps pooled game object instances keyed by a name string, treating any inactive instance under
 * a key as free for reuse. Each Create method first asks getGameObjectFromPool for an inactive
 * match and reactivates it; otherwise it makes a new copy and registers it with
 * PutGameObjectInPool. Instances are never removed from the pool. Returning an object to the pool
 * only means deactivating it, either at once through SetFalse or after a delay through the
 * _SetFalse coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HRKit.Player;
using System;

namespace ARGame
{
	/// <summary>
	/// 类名:GameProjectPool
	/// 路径:GameControll/ModelManager
	/// 注释:游戏物体对象池
	/// </summary>
	public class GameProjectPool : MonoBehaviour 
	{
		/// <summary>
		/// Maps each pool key to every instance ever created under it, active or not; a key's list
		/// only grows.
		/// </summary>
		private Dictionary<string, List<GameObject> > ObjectsDic= new Dictionary<string, List<GameObject>>();
		/// <summary>
		/// Cached by GetInstance, so the scene lookup runs only while this is null.
		/// </summary>
		private static GameProjectPool singleInstance;
		public static GameProjectPool GetInstance()
		{
			// Tries three sources in order: the existing component on GameControll/ModelManager,
			// then a component added to that child, then a brand-new ModelManager object.
			if (singleInstance == null) 
			{
				singleInstance = GameObject.Find ("GameControll").transform.FindChild ("ModelManager").GetComponent<GameProjectPool> ();
			} 
			if (singleInstance == null)
			{
				singleInstance = GameObject.Find ("GameControll").transform.FindChild ("ModelManager").gameObject.AddComponent<GameProjectPool>();
			}
			if (singleInstance == null)
			{
				singleInstance = new GameObject ("ModelManager").AddComponent<GameProjectPool>();
			}
			return singleInstance;
		}
		/// <summary>
		/// 对于鱼来说(主角,怪),需要进行节点绑定,
		/// 对于非精灵类义如特效则不需要进行节点绑定,故同样的代码参数有差别
		/// 使用对象池中的对象。
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="tf">Tf.</param>
		public GameObject CreateGameObject(string name,GameObject go,Transform tf)
		{
			GameObject tempGo = getGameObjectFromPool (name);
			if (tempGo != null) 
			{
				tempGo.transform.rotation = tf.rotation;
				tempGo.SetActive (true);
			} 
			else
			{
				// New instances are parented under the pool's own transform, unlike in
				// CreateGameObjectFish and CreateGameObjectFX, which create them without a parent.
				tempGo = Instantiate (go, transform);
				PutGameObjectInPool (name, tempGo);
				tempGo.transform.rotation = tf.rotation;
			}
			// Position is applied after either branch, so reused and new objects both land on tf.
			tempGo.transform.position = tf.position;
			//直接赋值
			return tempGo;
		}

		/// <summary>
		/// 对于鱼来说(主角,怪),需要进行节点绑定,
		/// 对于非精灵类义如特效则不需要进行节点绑定,故同样的代码参数有差别
		/// 使用对象池中的对象。
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="tf">Tf.</param>
		public GameObject CreatGameObjectHR(string name,string path,Transform tf)
		{
			GameObject tempGo = getGameObjectFromPool (name);
			if (tempGo != null) 
			{
				tempGo.transform.position = tf.position;
				tempGo.transform.rotation = tf.rotation;
				tempGo.SetActive (true);
			} 
			else
			{
				// The new instance is created, pooled and placed inside the LoadPrefab callback,
				// while the method returns whatever tempGo holds once LoadPrefab returns.
				PlayerUtils.LoadPrefab (path, (objs) =>
				     {
						tempGo = (GameObject)Instantiate (objs, transform);
						PutGameObjectInPool (name, tempGo);
						tempGo.transform.position = tf.position;
						tempGo.transform.rotation = tf.rotation;
				});	
			}
			//直接赋值
			return tempGo;
		}
		/// <summary>
		/// 使用对象池中的对象。
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="tf">Tf.</param>
		public GameObject CreateGameObjectFish(string name,GameObject go,Transform tf)
		{
			GameObject tempGo = getGameObjectFromPool (name);
			if (tempGo != null) 
			{
				tempGo.transform.rotation = tf.rotation; 
				tempGo.SetActive (true);
			} 
			else
			{
				// Created without a parent, so this instance does not sit under the pool's
				// transform.
				tempGo = Instantiate (go);
				PutGameObjectInPool (name, tempGo);
				tempGo.transform.rotation = tf.rotation;
			}
			tempGo.transform.position = tf.position;
			//直接赋值
			return tempGo;
		}




		/// <summary>
		///特效逻辑不用改内部，而且特效要控制时间会自动Setfalse到对象池里，
		///使用对象池对象及特效消失
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="go">Go.</param>
		/// <param name="tf">Tf.</param>
		public GameObject CreateGameObjectFX(string name,GameObject go,Transform tf,float disppearTime = 1.0f)
		{
			GameObject tempGo = getGameObjectFromPool (name);
			if (tempGo != null)
			{
				tempGo.transform.position = tf.position;
				tempGo.transform.rotation = tf.rotation;
				tempGo.SetActive (true);
				// Schedules deactivation, so the object becomes reusable under its key again
				// afterwards; with the default 1.0, the effect goes inactive one second later.
				SetFalse (tempGo, disppearTime);
			} 
			else
			{
				tempGo = Instantiate (go);
				tempGo.transform.position = tf.position;
				PutGameObjectInPool (name, tempGo);
				tempGo.transform.rotation = tf.rotation;
				// New effects get the same timed deactivation as reused ones, so every FX instance
				// returns to the pool by itself.
				SetFalse (tempGo, disppearTime);
			}
			return tempGo;
		}

		/// <summary>
		/// 从对象池中获取激活状态为false的物体。
		/// </summary>
		/// <returns>The game object from pool.</returns>
		/// <param name="name">Pool key.</param>
		private GameObject getGameObjectFromPool(string name)
		{
			if (ObjectsDic.ContainsKey (name)) 
				{
					// Returns the first instance, in creation order, whose own active flag is off;
					// an object that is itself active but sits under an inactive parent still
					// counts as in use.
					GameObject go = ObjectsDic [name].Find ((p) => !p.activeSelf);
					if (go != null)
					return go;
					else
					return null;
				} 
				else
				{
					return null;
				}
		}
		/// <summary>
		/// 将对象缓存进对象池。
		/// </summary>
		/// <param name="name">Pool key.</param>
		/// <param name="go">Object to cache.</param>
		private void PutGameObjectInPool(string name,GameObject go)
		{
			// The list for a key is created the first time that key is stored.
			if (!ObjectsDic.ContainsKey (name))
			{
				ObjectsDic.Add (name, new List<GameObject> ());
			}
			ObjectsDic [name].Add (go);
		}

		/// <summary>
		/// Sets the false.
		/// </summary>
		/// <param name="setGo">Set go.</param>
		public void SetFalse(GameObject setGo)
		{
			// Deactivating is the whole return step; the object stays in its list and
			// getGameObjectFromPool can hand it out again.
			setGo.SetActive (false);
		}
		/// <summary>
		/// Sets the false.
		/// </summary>
		/// <param name="setGo">Set go.</param>
		/// <param name="delay">Delay.</param>
		public void SetFalse(GameObject setGo, float delay)
		{
			// The coroutine runs on this pool component, not on setGo.
			StartCoroutine (_SetFalse (setGo, delay));
		}

		/// <summary>
		/// 延时回收。
		/// </summary>
		/// <param name="go">Object to recycle.</param>
		/// <param name="delay">Delay.</param>
		private IEnumerator _SetFalse(GameObject go,float delay)
		{
			// WaitForSeconds uses scaled game time, so the delay stretches when Time.timeScale is
			// lowered.
			yield return new WaitForSeconds (delay);
			SetFalse (go);
		}

	}
}
