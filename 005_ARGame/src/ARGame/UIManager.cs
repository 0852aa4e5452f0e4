/*
 * Keeps a registry of BaseUIForm panels keyed by GameObject name and switches them on and off,
 * along with the in-game time, score and HP displays. Awake fills the registry from the
 * BaseUIForms found in the scene, then InitManager finds "GameView" and caches its Time and Score
 * Text components, which ShowTime and SetScore rely on. GetInstance returns the cached instance,
 * or finds one in the scene, or loads it from a prefab. When the player-start event fires, it sets
 * up the aim reticle and fire input and hides GameView until SetGameViewValue shows it. Time,
 * score and audio state are shared through SysDefine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Fruit;
using HRKit.Player;

namespace ARGame
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Only GetInstance assigns this; Awake does not.
        /// </summary>
        private static UIManager instance;

        /// <summary>
        /// Keys are GameObject names, and Add throws on duplicates, so two panels with the same
        /// name in the scene make Awake throw.
        /// </summary>
        private Dictionary<string, BaseUIForm> m_AllFormsDic = new Dictionary<string, BaseUIForm>();

        public Texture2D _zx;
        AudioSource audioSource = null;

        private Transform GameView;

        private Text textTime, textScore;
        public Slider slider;
        private Image img_Hp;
        private Sprite[] sprites;
        private Image img;

        private BaseUIForm[] allPanels;
        public static UIManager GetInstance()
        {

            if (instance == null)
            {
                // The lookup runs in order: cached field, then a scene search, then a prefab load;
                // a null result is only reported with a print.
                instance = FindObjectOfType<UIManager>();

                if (instance == null)
                {
                    instance = ResourcesMgr.GetInstance().LoadAsset("UIPrefabs/UIManager", false).GetComponent<UIManager>();

                    if (instance == null)
                    {
                        print("出现错误，请检查！");
                    }
                }
            }

            return instance;
        }

        void Awake()
        {
            // FindObjectsOfType skips inactive objects, so panels that start disabled are not
            // registered here, and ShowAll never reaches them.
            allPanels = FindObjectsOfType<BaseUIForm>();

            foreach (var item in allPanels)
            {
                m_AllFormsDic.Add(item.name, item);
            }

            InitManager();
        }

        void InitManager()
        {
            // GameObject.Find also skips inactive objects, so GameView must be active at Awake;
            // OnPlayerStart hides it afterwards. This must run before InitEachGameProperty, which
            // reads GameView.
            GameView = GameObject.Find("GameView").transform;

            audioSource = GetComponent<AudioSource>();


            InitEachGameProperty();

            // OnPlayerStart runs every time playerStart is raised.
            PlayerUtils.playerStart += OnPlayerStart;         

        }

        public BaseUIForm GetBaseUIFormPanel(string uiName)
        {
            BaseUIForm baseUIForm = null;

            // On a missing key TryGetValue leaves baseUIForm null, so the method falls through to
            // the message.
            m_AllFormsDic.TryGetValue(uiName, out baseUIForm);

            if (baseUIForm != null)
            {
                return baseUIForm;
            }

            print("找不到对象，请检查！ uiName：" + uiName);
            return null;
        }

        void OnPlayerStart()
        {
            PlayerUtils.SetEyesAim(new HRKit.Player.Internal.EyesAimData(_zx, Color.red, new Vector2(50f, 50f)));
            //发射子弹
            Action<int> action1 = (state) => { CameraController._Instance.OnFire(); };

            PlayerControl.action1StateEvent += action1;

            PlayerUtils.MarkAsDontDestroy(gameObject, DontDestroyType.Scene, true);

            PlayerUtils.SettingPanelVisible(true);

            PlayerUtils.SetAsHRUI(GameView.gameObject, true);

            // GameView is hidden only after SetAsHRUI is applied to it.
            GameView.gameObject.SetActive(false);         //隐藏游戏界面         
        }


        /// <summary>
        /// 控制界面的开启与关闭
        /// </summary>
        /// <param name="value"></param>
        public void SetGameViewValue(bool value)
        {
            GameView.gameObject.SetActive(value);          
        }


        public void InitEachGameProperty()
        {
            textTime = UnityHelper.FinTheChildNode(GameView.gameObject, "Time").GetComponent<Text>();

            textScore = UnityHelper.FinTheChildNode(GameView.gameObject, "Score").GetComponent<Text>();

        }

        public void DelayShowUIForm(float time, string name)
        {
            StartCoroutine(_DelayShowUIForm(time, name));
        }

        IEnumerator _DelayShowUIForm(float time,string name)
        {
       
            yield return new WaitForSeconds(time);
            ShowUIForm(name);
        }

        public void ShowUIForm(string name)
        {
            BaseUIForm baseUIForm;

            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            if (m_AllFormsDic.ContainsKey(name))
            {

                baseUIForm = m_AllFormsDic[name];
            }
            else
            {
                // A form not yet registered is looked up among this object's children by name and
                // cached, so later calls take the dictionary path.
                baseUIForm = transform.FindChild(name).GetComponent<BaseUIForm>();

                m_AllFormsDic.Add(name, baseUIForm);
            }

            // Every registered form is hidden, including the target, before the target is
            // displayed. This leaves it as the only form shown through this method.
            foreach (var item in m_AllFormsDic.Values)
            {
                item.Hiding();
            }

            baseUIForm.DisPlay();
        }




        public void ShowUI(string name)
        {
            BaseUIForm baseUIForm;

            // Unlike ShowUIForm, this neither hides other forms nor searches children.
            if (m_AllFormsDic.TryGetValue(name, out baseUIForm) && baseUIForm != null)
            {
                baseUIForm.DisPlay();
                return;
            }
            print("找不到对象，请检查！ uiName：" + name);
        }

        //关闭窗口 
        public void CloseUIForm(string name)
        {
            BaseUIForm baseUIForm;


            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            if (m_AllFormsDic.ContainsKey(name))
            {
                baseUIForm = m_AllFormsDic[name];
                baseUIForm.Hiding();
            }
            else
            {
                print("错误的窗口名字，请检查！");
            }
        }


        /// <summary>
        /// 显示游戏时间
        /// </summary>
        public void ShowTime()
        {

            // With CurrentTime 125, minutes is 2, giving "02", and seconds is 5, giving "05". The
            // label reads "Time：02:05".
            int minutes = SysDefine.CurrentTime / 60;
            string minutesText = "";
            if (minutes < 10)
            {
                minutesText = "0" + minutes.ToString();
            }
            else if (minutes < 60)
            {
                minutesText = minutes.ToString();
            }

            int seconds = SysDefine.CurrentTime % 60;
            string secondsText = "";
            if (seconds < 10)
            {
                secondsText = "0" + seconds.ToString();
            }
            else
            {
                secondsText = seconds.ToString();
            }

            textTime.text = "Time：" + minutesText + ":" + secondsText;

        }


        /// <summary>
        ///  飞机的Hp
        /// </summary>
        /// <param name="hp"></param> 
        public void ShowAirPlaneHp(float hp)
        {
            slider.gameObject.SetActive(true);
            // hp is expected on a 0–100 scale; for example, 75 becomes a slider value of 0.75.
            slider.value = hp / 100;
            // Each call starts its own coroutine, so an earlier one can hide the slider less than
            // 0.5 s after a later hit.
            StartCoroutine(_DelaySetActive());
        }

        IEnumerator _DelaySetActive()
        {
            yield return new WaitForSeconds(0.5f);
            slider.gameObject.SetActive(false);
        }
        /// <summary>
        /// 游戏分数的数值显示
        /// </summary>
        /// <param name="score"></param>
        public void SetScore(int score)
        {
            SysDefine.CurrentScore = score;
            textScore.text = "Score：" + score.ToString();
        }


        /// <summary>
        /// 时间的初始化数值
        /// </summary>

        public void InitTime()
        {
            // In any other scene CurrentTime is left as it was before ShowTime redraws it.
            if(SceneManager.GetActiveScene().name == "RecycleGame")
            {
                SysDefine.CurrentTime = SysDefine.Recycle_GameTime;

            } else if (SceneManager.GetActiveScene().name == "KillPairGame")
            {
                SysDefine.CurrentTime = SysDefine.KillPair_GameTime;
            }
            ShowTime();
        }


        /// <summary>
        /// 设置耳机的音效开关
        /// </summary>
        ///value - true - 开启  Flase- 关闭
        public void SetAudioToggle(bool value)
        {
            // The flag is stored before audioSource is touched, so SysDefine reflects the request
            // either way.
            SysDefine.IsAudioOpen = value;
            if (SysDefine.IsAudioOpen)
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();

            }
        }



        public void SetHpTrue()
        {
            GameObject obj;
            // SetHpTrue and SetTimeTrue swap which of the HP and Time children is visible. HP is
            // reinitialised on every switch to it.
            GameView.FindChild("Time").gameObject.SetActive(false);
            obj = GameView.FindChild("HP").gameObject;
            obj.SetActive(true);
            obj.GetComponent<HPDisplay>().InitHP();
        }

        public void SetTimeTrue()
        {

            GameView.transform.FindChild("HP").gameObject.SetActive(false);
            GameView.transform.FindChild("Time").gameObject.SetActive(true);
       
        }

        /// <summary>
        /// 设置界面开启
        /// </summary>
        /// <param name="value"></param>
        public void SetGameObjectVisible(string name, bool value)
        {
  
            // The search covers this UIManager's own hierarchy, not GameView.
            GameObject GameObj =  UnityHelper.FinTheChildNode(gameObject, name).gameObject;
            GameObj.SetActive(value);
        }


        //一键开启
        public void ShowAll()
        {
            // Only the panels captured in Awake are shown; forms added later by ShowUIForm are
            // not.
            foreach (var item in allPanels)
            {
                item.DisPlay();
            }
        }
    }
}
