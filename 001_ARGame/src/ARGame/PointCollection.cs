/*
 * Gathers the direct children of its GameObject into a list once in Awake, then returns the
 * Transform of one of them, picked at random, on each RandomPoint call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ARGame
{
    public class PointCollection : MonoBehaviour
    {
        [HideInInspector]
        public List<GameObject> Points;

        private void Awake()
        {
            // Only direct children are collected, because iterating a Transform yields just its
            // immediate children, not grandchildren.
            Points = new List<GameObject>();

            foreach (Transform point in transform)
            {
                Points.Add(point.gameObject);
            }
        }

        public static void PointNumberJudge()
        {
            
        }
        
        /// <summary>
        /// 在PointCollection中选择一个随机点
        /// </summary>
        /// <returns>随机点的Transform</returns>
        public Transform RandomPoint()
        {
            // The int overload of Range excludes the upper bound, so with 3 points index is 0, 1
            // or 2; with no children Count is 0 and the indexer below throws.
            int index = UnityEngine.Random.Range(0, Points.Count);

            return Points[index].transform;
        }
    }
}
