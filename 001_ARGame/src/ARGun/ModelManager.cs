/*
 * Spawns enemy planes in waves at random points and keeps a list of planes for the radar. Awake
 * registers the static Instance and caches the transforms from the PointCollection on the
 * "ShowPoint" object. CreatModelAndSetPoint clears the radar list, plays the wave sound while the
 * game is running, and starts the CreatePlanes coroutine. AddAirPlaneInRadar and
 * DestoryAirPlaneInRadar edit that list, and ClearAirPlanes hands this object's children back to
 * the pool.
 */
using System.Collections;
using System.Collections.Generic;
using ARGame;
using UnityEngine;

namespace ARGun
{
    public class ModelManager : MonoBehaviour
    {
        public AudioSource au;
        public static ModelManager Instance;
        private List<Transform> points;
        [HideInInspector] public List<GameObject> _currentShowAirPlaneModels;
        private PointCollection pc;
        private int index;
        private int _curOccur;

        private GameObject plane;

        private void Awake()
        {
            Instance = this;
            _currentShowAirPlaneModels = new List<GameObject>();
            // Needs a ShowPoint object with a PointCollection in the scene when Awake runs.
            pc = GameObject.Find("ShowPoint").GetComponent<PointCollection>();
            points = new List<Transform>();
            foreach (var o in pc.Points)
            {
                points.Add(o.transform);
            }
        }

        public void InitCurrenPointsAndModels()
        {
            _currentShowAirPlaneModels.Clear();
        }

        public void ClearAirPlanes()
        {
            // Only this object's direct children are passed to the pool's SetFalse.
            foreach (Transform t in transform)
            {
                GameProjectPool.GetInstance().SetFalse(t.gameObject);
            }

            _currentShowAirPlaneModels.Clear();
        }

        public void DestoryAirPlaneInRadar(GameObject airPlane)
        {
            _currentShowAirPlaneModels.Remove(airPlane);
        }

        public Transform RamdonPoint()
        {
            return pc.RandomPoint();
        }

        public void CreatModelAndSetPointTest(int count)
        {
        }

        public void CloseAudioSource()
        {
            au.Stop();
        }


        //produce plane
        public void CreatModelAndSetPoint(int times)
        {
            if (ARGame.SysDefine.IsPlayingGame)
            {
                au.Play();
            }

            InitCurrenPointsAndModels();
            StartCoroutine(CreatePlanes(times));
        }

        public void AddAirPlaneInRadar(GameObject airplane)
        {
            _currentShowAirPlaneModels.Add(airplane);
        }

        private IEnumerator CreatePlanes(int times)
        {
            if (!ARGame.SysDefine.IsPlayingGame)
            {
                yield break;
            }

            // Each wave spawns two planes and then waits one second. A times value of 3 gives six
            // planes at 0, 1 and 2 s, and the coroutine ends after 3 s unless the game stops
            // first.
            for (int wave = 0; wave < times; wave++)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Integer Random.Range excludes the maximum, so index is 1 to 5 and selects
                    // prefabs AirPlane1 to AirPlane5.
                    index = Random.Range(1, 6);
                    _curOccur = Random.Range(0, points.Count);
                    plane = GameProjectPool.GetInstance().CreatGameObjectHR("AirPlane" + index.ToString(),
                        "AirPlaneGame/Prefabs/Plane/AirPlane" + index.ToString(), points[_curOccur]);
                }

                yield return new WaitForSeconds(1f);

                if (!ARGame.SysDefine.IsPlayingGame)
                {
                    yield break;
                }
            }
        }
    }
}
