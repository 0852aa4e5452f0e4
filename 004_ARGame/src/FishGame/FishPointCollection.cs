/*
 * Collects the direct child transforms of this object as points on Awake and returns that list
 * from an attribute-tagged method, after Start has called the base-class binding and the method
 * distribution.
 */
using MethodCenter;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace FishGame
{
    public class FishPointCollection : BaseMehod
    {
        private List<Transform> points = new List<Transform>();
        void Awake()
        {
            // Enumerating a transform yields only its direct children, so grandchildren are not
            // added as points.
            foreach (Transform item in transform)
            {
                points.Add(item);
            }
        }


        // Start is called before the first frame update
        void Start()
        {
            BindObjectWithAllMethod();
            MethodDistribution.GetFunMethod();
        }
        [FuncMethod("获取所有点")]
        object GetAllPoints(AllMehodRequestList request)
        {
            return points;
        }
    }
}
