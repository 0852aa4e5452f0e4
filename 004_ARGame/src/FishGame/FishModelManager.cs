/*
 * Spawns and clears pooled fish models in response to named actions: Awake registers its action
 * methods and fills the model names, and Start fetches spawn points through the "获取所有点" function.
 * A "生成鱼" request starts a coroutine that, once per second, takes three random models from
 * GameProjectPool at random spawn points, while "清理鱼" hands every child of this object back to the
 * pool.
 */
using ARGame;
using MethodCenter;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FishGame
{
    /// <summary>
    /// 鱼类模型管理
    /// </summary>
    public class FishModelManager : BaseMehod
    {
        private void Awake()
        {
            BindObjectWithAllMethod();
            fishNames = new string[] { "BlueTang", "ButterflyFish",
                                        "ClownFish", "Discus", "Moorish",
                                        "NapoleonFish", "Oreochromis", "Piranha",
                                        "PurpleFish", "RedRockfish"};
        }

        private void Start()
        {
            InitFishNodePts();
        }

        /// <summary>
        /// 初始化鱼类出生点
        /// </summary>
        void InitFishNodePts()
        {
            // The cast gives null if the response is not a List<Transform>, and the spawn
            // coroutine indexes this list, so it must be filled before spawning.
            fishNodesPts = MethodDistribution.UseFuncMethod("获取所有点").respone as List<Transform>;
        }

        /// <summary>
        /// 清理场上的鱼物体
        /// </summary>
        [ActionMethod("清理鱼")]
        void ClearFish(AllMehodRequestList requestList)
        {
            foreach (Transform item in transform)
            {
                GameProjectPool.GetInstance().SetFalse(item.gameObject);
            }
        }

        /// <summary>
        /// 改变场景里鱼的数量
        /// </summary>
        [ActionMethod("生成鱼")]
        void ChangeFishNumber(AllMehodRequestList requestList)
        {
            // Argument 0 is the number of three-fish rounds, not the number of fish.
            StartCoroutine(CrsChangeFishNumber(requestList.GetIndex<int>(0)));
        }


        IEnumerator CrsChangeFishNumber(int times)
        {
            //控制循环生成的次数
            for (int i = 0; i < times; i++)
            {
                // Checked once per round, so ending the game stops further rounds; with times of
                // 10 the loop spawns at most 30 fish over about 10 seconds.
                if (SysDefine.IsPlayingGame == false)
                {
                    yield break;
                }

                //遍历鱼类生成
                for (int j = 0; j < 3; j++)
                {
                    // Integer Random.Range excludes its upper bound, so both indexes stay within
                    // their collections.
                    fishModelIndex = UnityEngine.Random.Range(0, fishNames.Length);
                    //产生一个随机的位置
                    pointIndex = UnityEngine.Random.Range(0, fishNodesPts.Count);
                    //利用HR工具方法创建物体
                    GameProjectPool.GetInstance().CreatGameObjectHR(fishNames[fishModelIndex], SysDefine.SYS_FISHMODEL_PATH + fishNames[fishModelIndex], fishNodesPts[pointIndex]);
                }
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// 存储鱼模型的名字
        /// </summary>
        string[] fishNames;
        /// <summary>
        /// 记录当前鱼模型的下标
        /// </summary>
        int fishModelIndex;
        /// <summary>
        /// 存储鱼类生成位置信息
        /// </summary>
        List<Transform> fishNodesPts;

        /// <summary>
        /// 创建位置下标
        /// </summary>
        int pointIndex;
    }
}
