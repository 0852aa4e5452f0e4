/*
 * Throws batches of fruit from the scene's throw points through GameProjectPool. Awake registers
 * the static _Instance used by FruitGameManager and copies the points of the scene's
 * PointCollection into a working list. CreatObject then runs a coroutine that takes one random
 * point per fruit and removes it, so InitPoint must refill the list before each batch. InitPools
 * hides every direct child of this object.
 */
using System.Collections;
using System.Collections.Generic;
using ARGame;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fruit
{
    /// <summary>
    /// 砸水果系统脚本
    /// </summary>
    public class FruitsManager : MonoBehaviour
    {
        #region 变量

        public static FruitsManager _Instance; //用于保存这个脚本

        public Transform[] FruitsObj;

        private PointCollection _Points; //获取所有的投掷点

        //用来存放所有投掷点的集合
        private List<Transform> _pointsInTagBottom;
        private int fruitTypeIndex; //水果类型索引
        private int pointPosIndex; //投掷点索引
        private float FruitsTimeInPoint;
        #endregion

        #region 游戏核心逻辑
        private void Awake()
        {
            // Set in Awake so other scripts can reach this component through _Instance.
            _Instance = this;
            InitPointCollection();
            InitPoint();
        }

        //获取场景中的投掷点集合
        private void InitPointCollection()
        {
            _Points = FindObjectOfType<PointCollection>();
        }

        #region 初始化所有Point点位信息

        //把投掷点集合中的所有点位保存下来
        public void InitPoint()
        {
            // A new list is built on each call, so points removed by the previous batch become
            // available again.
            _pointsInTagBottom = new List<Transform>();
            foreach (var point in _Points.Points) _pointsInTagBottom.Add(point.transform); //保存
        }

        #endregion

        #region 初始化所有投掷物品持有池子
        public void InitPools()
        {
            foreach (Transform childTrans in transform)
            {
                // Deactivates each direct child of this object.
                childTrans.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 创建新的水果对象的逻辑
        //按给定数量依次抛出水果
        public void CreatObject(int _fruitNumber)
        {
            StartCoroutine(StartCreatObejctCoro(_fruitNumber));
        }

        //每隔0.2秒从一个未用过的投掷点抛出一个随机的投掷物
        IEnumerator StartCreatObejctCoro(int _fruitNumber)
        {
            for (int i = 0; i < _fruitNumber; i++)
            {
                fruitTypeIndex = Random.Range(0, FruitsObj.Length);
                // The integer overload excludes the maximum, so the index always falls inside the
                // points that remain.
                pointPosIndex = Random.Range(0, _pointsInTagBottom.Count);
                var fruitName= FruitsObj[fruitTypeIndex].name;
                var current = GameProjectPool.GetInstance().CreateGameObject(fruitName, FruitsObj[fruitTypeIndex].gameObject,
                    _pointsInTagBottom[pointPosIndex]);
                    // Puts the Rigidbody to sleep, then schedules the object's deactivation after
                    // SysDefine.DisappearTime.
                    current.GetComponent<Rigidbody>().Sleep();
                GameProjectPool.GetInstance().SetFalse(current,SysDefine.DisappearTime);
                //接着执行抛出的脚本
                current.GetComponent<EmitPoint>().OnEmitBehaviour();
                //用过的投掷点移除
                _pointsInTagBottom.RemoveAt(pointPosIndex);
                // At 0.2 s per fruit, a batch of 11 takes 2.2 s, counting the wait after the last
                // fruit.
                yield return new WaitForSeconds(0.2f);
            }
        }


        #endregion
    }
}
#endregion
