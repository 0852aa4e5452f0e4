/*
 * Gives each subclass one shared instance of itself, which is found in the scene, adopted in
 * Awake, or created on demand. Clearing the reference makes the next access search again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ARGame
{
    public class MonoSingleTon<T> : MonoBehaviour where T : MonoSingleTon<T>
    {
        private static T m_Instance = default(T);

        public static T M_Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    Object[] instances = FindObjectsOfType(typeof(T));
                    // With several instances in the scene, the one whose GameObject is named after
                    // the active scene is chosen; if none matches, a new one is created below.
                    if (instances != null && instances.Length == 1) {
                        m_Instance = instances[0] as T;
                    }
                    else if (instances != null && instances.Length > 1) {
                        for (int i = 0; i < instances.Length; i++){
                            if (instances[i].name == SceneManager.GetActiveScene().name) {
                                m_Instance = instances[i] as T;
                                break;
                            }
                        }
                    }
                    if (m_Instance == null) {
                        // The new GameObject is named after the type and carries T as its only
                        // added component.
                        m_Instance = new GameObject("Singleton of " + typeof(T).ToString(),typeof(T)).GetComponent<T>();
                        if (m_Instance == null) {
                            Debug.LogError("Problem during the creation of " + typeof(T).ToString());
                        }
                        else {
                            m_Instance.Init();
                        }
                    }
                }
                return m_Instance;
            }
        }

        private void Awake()
        {
            // An instance that wakes while another is already registered keeps running, but it is
            // not adopted and its Init is not called.
            if (m_Instance == null) {
                m_Instance = this as T;
                m_Instance.Init();
            }
        }

        public virtual void Init()
        {

        }

        void OnApplicationQuit()
        {
            m_Instance = null;
        }

        public  void ClearTheInsance()
        {
            m_Instance = null;
        }
    }
}
