/*
 * Generic base that gives each MonoBehaviour subclass T one shared instance, which is found in the
 * scene, claimed in Awake, or created on demand. The M_Instance getter and Awake both fill the
 * static field. Init is called by Awake and by the getter when the getter has to create the
 * object. The field is cleared on application quit or through ClearTheInsance, so a later access
 * looks the instance up again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace ARGame
{
    public class MonoSingleTon<T> : MonoBehaviour where T : MonoSingleTon<T>
    {
        private static T _instance = null;

        public static T M_Instance
        {
            get
            {
                if (_instance == null)
                {
                    var objs = FindObjectsOfType(typeof(T));
                    if (objs != null && objs.Length == 1)
                        _instance = objs[0] as T;
                    else if (objs != null && objs.Length > 1)
                    {
                        foreach (var obj in objs)
                        {
                            // When several objects of type T exist, the one whose GameObject name
                            // equals the active scene's name wins; if none matches, a new one is
                            // created below.
                            if (obj.name == SceneManager.GetActiveScene().name)
                            {
                                _instance = obj as T;
                                break;
                            }
                        }
                    }
                    if (_instance == null)
                    {
                        _instance = new GameObject("Singleton of " + typeof(T), typeof(T))
                            .GetComponent<T>();
                        if (_instance == null)
                        {
                            Debug.LogError("Problem during the creation of " + typeof(T));
                        }
                        else
                        {
                            _instance.Init();
                        }
                    }
                }
                return _instance;
            }
        }

        private void Awake()
        {
            // An object that awakes after an instance is already set neither replaces it nor runs
            // Init, and it is not destroyed.
            if (_instance == null)
            {
                _instance = this as T;
                _instance.Init();
            }
        }

        public virtual void Init() { }

        private void OnApplicationQuit()
        {
            _instance = null;
        }
		public void ClearTheInsance()
		{
			_instance = null;
		}
    }
}
