/*
 * Collects the child transforms as spawn points and picks one at random. The static judge sets the
 * start point count for the current level from the active scene's name.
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
            Points = new List<GameObject>();
            // Only direct children are iterated, in hierarchy order.
            foreach (Transform point in transform)
            {
                Points.Add(point.gameObject);
            }
        }
        public static void PointNumberJudge()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "RecycleGame")
            {
                // The count doubles each level from three: level 1 gives 3, and level 3 gives
                // 2^2*3 = 12.
                SysDefine.StartPointNumberInCurrentLevel = (int)Mathf.Pow(2, SysDefine.CurrentGameLevel - 1) * 3;
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "KillPairGame")
            {
                // The count grows linearly, so level 3 gives 12. Any other scene leaves the count
                // unchanged.
                SysDefine.StartPointNumberInCurrentLevel = SysDefine.CurrentGameLevel * 4;
            }
        }
        public Transform RandomPoint()
        {
            // The int overload excludes its upper bound, so the index runs from 0 to Count-1.
            int index = Random.Range(0, Points.Count);
            return Points[index].transform;
        }
    }
}
