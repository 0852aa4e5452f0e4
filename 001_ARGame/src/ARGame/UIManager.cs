/*
 * Runs a single UI controller for the scene. Awake fills a name-keyed dictionary with every
 * BaseUIForm it finds, binds the GameView root and score text, subscribes to
 * PlayerUtils.playerStart, and opens StartPanel. Callers then show one panel and hide the rest,
 * toggle single panels, or show all of them. When the player starts, the handler marks the object
 * with PlayerUtils, loads and loops background music, and hides GameView. Score and HP values go
 * into SysDefine fields and are shown on Text and Image components under GameView.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HRKit.Player;

namespace ARGame
{
    public class UIManager : MonoBehaviour
    {
        // 全局唯一实例
        private static UIManager _instance;

        /// <summary>
        /// 当前场景中所有窗体集合
        /// </summary>
        Dictionary<string, BaseUIForm> dicUIForms = new Dictionary<string, BaseUIForm>();

        // 背景音乐
        private AudioSource _bgmAudio;

        // 根节点
        private Transform m_RootTransform;

        private Text scoreText;
        private Image m_HpImage_Make;
        private Sprite[] m_HpSprites_Make;
        private Image m_HpImage_Player;
       
		private BaseUIForm[] m_AllUForms;
	
        /// <summary>
        /// Checks three sources in order: the cached field, then any UIManager in the scene, then a
        /// new instance from the UIManager prefab. The null check after LoadPrefab finds the
        /// instance only if the callback has already run; otherwise it prints the error and returns
        /// null.
        /// </summary>
        public static UIManager GetInstance()
        {
			// 内存中没有 UIManager 实例，需要查找
            if (_instance == null)
            {
				_instance = FindObjectOfType<UIManager>();

                if (_instance == null)
                {
                    // 采用预设创建一个 UIManager 实例
                    PlayerUtils.LoadPrefab("UIManager", (obj) =>
                    {
                        GameObject go = GameObject.Instantiate(obj) as GameObject;
                        _instance = go.GetComponent<UIManager>();
                    });

                    if (_instance == null)
                    {
                        print("出现错误，请检查！");
                    }
                }
            }

			// 内存中已有 UIManager 实例，直接返回
            return _instance;
        }

        // 4、外部显示界面
        /// <summary>
        /// 外部调用这个方法来显示制定窗体，只需要传入一个窗体名称
        /// </summary>
        /// <param name="name"></param>
        public void ShowUIForm(string name)
        {
            // Uses cached forms first. An uncached name is looked up only among this object's
            // direct children by exact name and then added to the cache.
            BaseUIForm form = null;

            //1、参数检查
            if (string.IsNullOrEmpty(name)) return;

            //2、“UI所有窗体"集合中，记录有此窗体，则直接取出即可
            if (dicUIForms.ContainsKey(name))
            {
                form = dicUIForms[name];
            }
            else//3、"UI所有窗体"集合中，没有记录此窗体，则从子节点中查找并记录
            {
                form = transform.FindChild(name).GetComponent<BaseUIForm>();               
                dicUIForms.Add(name, form);
            }

            //5、隐藏场景上的所有窗体                
            foreach (BaseUIForm baseForm in dicUIForms.Values)
            {
                // Hides every cached form, including the requested one, before showing it. Calling
                // DisPlay after the loop is what leaves the target visible.
                baseForm.Hiding();	
            }

            //显示当前窗体
            form.DisPlay();
        }

        // 此方法很简单，直接通过窗体的名称来从字典中获取，如果有精确到窗体对象
        // 如果没有加载窗体则返回 Null，此时就要借助 ShowUIForm 方法先加载内存
        public BaseUIForm GetBaseUIFormPanel(string uiName)
        {
        	BaseUIForm baseUIForm = null;          

        	// TryGetValue leaves the result null when the name is absent, so unknown names fall
        	// through to the message and return null.
        	dicUIForms.TryGetValue(uiName, out baseUIForm);

            if (baseUIForm != null)
        		return baseUIForm;

            print("找不到对象，请检查！ uiName：" + uiName);
        	return null;
        }

        private void Awake()
        {
            // Registers forms by GameObject name through Dictionary.Add, which throws on a
            // duplicate key, so every form in the scene needs a unique name. The cache is filled
            // before StartPanel is shown so that it is found without a child search.
            m_AllUForms = FindObjectsOfType<BaseUIForm>();
            
        	foreach (var item in m_AllUForms)
            {
                dicUIForms.Add(item.name, item);
            }

            CommonInfo();
            ShowUIForm("StartPanel");
        }

        // 对根节点进行赋值
        private void CommonInfo()
        {
            // A GameObject named GameView must exist. The root must be assigned before
            // InitEachGameProperty, which searches beneath it.
            m_RootTransform = GameObject.Find("GameView").transform;
            _bgmAudio = GetComponent<AudioSource>();
            InitEachGameProperty();
            PlayerUtils.playerStart += PlayerStart;
        }
      
		// playerStart 后播放BGM，将场景设定在3D下并将 m_RootTransform 失活
        void PlayerStart()
        {
            PlayerUtils.MarkAsDontDestroy(gameObject, DontDestroyType.Always, true);
            SetAndPlayBGMusic("AirPlaneGame");
            PlayerUtils.SetAsHRUI(m_RootTransform.gameObject,true);
            // GameView stays hidden after start until SetGameViewValue(true) is called.
            m_RootTransform.gameObject.SetActive(false);
        }
		
        /// <summary>
        /// 设定GameView节点是否显示
        /// </summary>
        /// <param name="value"></param>
        public void SetGameViewValue(bool value)
        {
            m_RootTransform.gameObject.SetActive(value);
        }
		
		//-------------game-------------

        /// <summary>
        /// 初始化各种UI数据
        /// </summary>
        public void InitEachGameProperty()
        {
            // Looks up the child named Score under GameView. SetScore depends on this text being
            // bound.
            this.scoreText = UnityHelper.FinTheChildNode(m_RootTransform.gameObject, "Score").GetComponent<Text>();
        }        

        // 对精灵属性进行赋值
        public void SetAirPlaneProperty()
        {
            //玩家血量UI图片
            this.m_HpImage_Player = UnityHelper.FinTheChildNode(m_RootTransform.gameObject, "PlayerHp").GetComponent<Image>();
            // Must run before SetPlayerHpInUI, because it is what assigns m_HpImage_Player.
            this.m_HpImage_Player.gameObject.SetActive(true);

            //刷新各项数据属性
            this.SetPlayerHpInUI();
        }

        // 延时出现 UIForm
        public void DelayShowUIForm(float time, string name)
        {
            // The coroutine runs on this component, so the delayed ShowUIForm (which hides every
            // other form) fires only if this object remains active for the whole wait.
            StartCoroutine(DelayShow(time, name));
        }
        IEnumerator DelayShow(float time, string name)
        {
            yield return new WaitForSeconds(time);
            ShowUIForm(name);
        }

        /// <summary>
        /// 显示某一个UI窗体
        /// </summary>
        /// <param name="name">窗体名称</param>
        public void ShowUI(string name)
        {
            // Unlike ShowUIForm, this shows only forms already in the cache and leaves every other
            // form as it is.
            BaseUIForm baseForm = null;

            dicUIForms.TryGetValue(name, out baseForm);

            if (baseForm != null)
            {
                baseForm.DisPlay();
            }
            else
            {
                print("找不到对象，请检查！ uiName：" + name);
            }
        }
        /// <summary>
        /// 关闭某一个UI窗口
        /// </summary>
        /// <param name="uiName">窗口名称</param>
        public void CloseUIForm(string name)
        {
            BaseUIForm baseForm = null;

            if (string.IsNullOrEmpty(name)) return;

            if (!dicUIForms.ContainsKey(name))
            {
                print("错误的窗口名字，请检查！");
                return;
            }

            //1.1、把当前窗体“假”行为（window窗体进行 让其隐藏）
            baseForm = dicUIForms[name];
            // Only hides the form. It stays in the cache, so ShowUIForm or ShowUI can display it
            // again.
            baseForm.Hiding();
        }

        /// <summary>
        /// 背景音乐
        /// </summary>
        /// <param name="name"></param>
        public void SetAndPlayBGMusic(string name)
        {
            //从脚本工具类加载资源，注意不用这里的工具类
            PlayerUtils.LoadResource(name, o =>
            {
                _bgmAudio.clip = o as AudioClip;
                _bgmAudio.Play();
                _bgmAudio.loop = true;
            });
        }

        /// <summary>
        /// 设置背景音乐的开关
        /// </summary>
        /// <param name="value"></param>
        public void SwithBackGroundMusic(bool value)
        {
            if (value) //开启
            {
                _bgmAudio.Play();
            }
            else //关闭
            {
                _bgmAudio.Stop();
            }
        }

        /// <summary>
        /// 停止播放背景音乐
        /// </summary>
        public void StopMusic()
        {
            _bgmAudio.Stop();
        }

        /// <summary>
        /// 刷新分数
        /// </summary>
        /// <param name="score"></param>
        public void SetScore(int score)
        {
            // Saves the value in SysDefine before showing it, so a score of 42 is stored and the
            // text reads "Score：42".
            SysDefine.CurrentScore = score;
       
            this.scoreText.text = "Score：" + score.ToString();
        }

        /// <summary>
        /// 设置背景音乐开关
        /// </summary>
        /// <param name="value"></param>
        public void SetAudioToggle(bool value)
        {
            if (value)
            {
                // Unlike SwithBackGroundMusic, this also records the choice in
                // SysDefine.IsAudioOpen.
                SysDefine.IsAudioOpen = value;
                _bgmAudio.Play();
            }
            else
            {
                SysDefine.IsAudioOpen = value;
                _bgmAudio.Stop();
            }
        }

        public void SetAllAudioValue()
        {
        }

        public void SetHpTrue()
        {
            GameObject g = this.m_RootTransform.transform.FindChild("HP").gameObject;
            g.SetActive(true);
        }

        public void SetTimeTrue()
        {
            // Turns off the same HP object that SetHpTrue turns on.
            GameObject g = this.m_RootTransform.transform.FindChild("HP").gameObject;
            g.SetActive(false);
        }

        /// <summary>
        /// 设置角色血量到UI
        /// </summary>
        public void SetPlayerHpInUI()
        {
            // The bar fills to the ratio of current HP to maximum HP. With floating-point fields,
            // 30 of 100 gives a fill of 0.3.
            this.m_HpImage_Player.fillAmount = (SysDefine.Air_CurrentPlayer_Hp / SysDefine.Air_Player_Hp);
        }

        /// <summary>
        /// 显示所有窗体
        /// </summary>
        public void ShowAll()
        {
            // Iterates over the array captured in Awake, not the dictionary, so forms added later
            // through the child search in ShowUIForm are not shown.
            foreach (var item in m_AllUForms)
            { 
                item.DisPlay();
            }
        }
    }
}
