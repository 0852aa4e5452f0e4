/*
 * Builds a name-to-panel table from every BaseUIForm in the scene and shows one panel at a time by
 * hiding all known panels before displaying the requested one. InitView must run before the table
 * is filled, because it creates allUIForms, locates ScoreView and caches the digit images and
 * number sprites. Whenever the tagged UpdateScore handler is invoked, it redraws
 * SysDefine.CurrentScore as four digits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HRKit.Player;
using MethodCenter;

namespace ARGame
{
    /// <summary>
    /// Derives from BaseMehod so its ActionMethod-tagged methods are bound in Awake and unbound by
    /// the inherited OnDestroy.
    /// </summary>
    public class UIManager : BaseMehod
    {
        /// <summary>
        /// Filled lazily by GetInstance.
        /// </summary>
        private static UIManager _instance;

        private AudioSource audioSource;
        private Dictionary<string, BaseUIForm> allUIForms;
        private BaseUIForm[] allForms;
        /// <summary>
        /// Maps a digit value, parsed from the sprite's name, to its sprite; InitNumberSprites fills it and
        /// UpdateScore needs keys 0 to 9.
        /// </summary>
        private Dictionary<int, Sprite> allNum = new Dictionary<int, Sprite>();
        /// <summary>
        /// Keyed by child name under Score; UpdateScore reads the keys ones, tens, hundreds and
        /// thousands.
        /// </summary>
        private Dictionary<string, Image> childsImages = new Dictionary<string, Image>(); //我们用一个容器收集子节点身上的Image组件

        public Sprite[] _numberImages;

        //此窗体游戏结束显示的界面
        private GameObject m_ScoreView;

        /// <summary>
        /// Looks first at the cached field, then at any UIManager in the scene, then instantiates
        /// the Canvas prefab through PlayerUtils.LoadPrefab; if _instance is still null after that,
        /// it only prints a message and returns null.
        /// </summary>
        public static UIManager GetInstance()
        {
            if (_instance == null)
            {
                //在场景中查找该类对象
                _instance = FindObjectOfType<UIManager>();
                if (_instance == null)
                {
                    PlayerUtils.LoadPrefab("Canvas", objs => { var go = Instantiate(objs) as GameObject; _instance = go.GetComponent<UIManager>(); });
                }
                if (_instance == null)
                {
                    print("出现错误，请检查！");
                }
            }
            return _instance;

        }

        /// <summary>
        /// The order matters: InitView creates allUIForms and sets audioSource, so it must come
        /// before the loop and before the music starts.
        /// </summary>
        void Awake()
        {
            BindObjectWithAllMethod();
            InitView();
            //获取所有窗体，并初始化窗体容器
            this.allForms = FindObjectsOfType<BaseUIForm>();
            foreach (BaseUIForm baseUiForm in this.allForms)
            {
                // Keyed by GameObject name, so two forms sharing a name make Add throw.
                allUIForms.Add(baseUiForm.name, baseUiForm);
            }
            //初始化背景音乐
            TurnBackGroundMusicOnOrOff(true);
            // Leaves StartPanel as the only visible form.
            ShowUIForm(SysDefine.SYS_StartPanel);
            PlayerUtils.playerStart += OnPlayerStart;

        }

        /// <summary>
        /// Runs each time PlayerUtils raises playerStart: keeps this object with
        /// DontDestroyType.NotSameUI, shows the settings panel, registers ScoreView with SetAsHRUI
        /// and hides it until SetScoreViewValue turns it on.
        /// </summary>
        void OnPlayerStart()
        {
            PlayerUtils.MarkAsDontDestroy(gameObject, DontDestroyType.NotSameUI, true);
            PlayerUtils.SettingPanelVisible(true);
            PlayerUtils.SetAsHRUI(m_ScoreView, true);
            m_ScoreView.SetActive(false);
        }

        public void SetScoreViewValue(bool value)
        {
            m_ScoreView.SetActive(value);
        }

        void InitView()
        {
            // GameObject.Find skips inactive objects, so ScoreView must be active when InitView
            // runs or the loop below has nothing to search.
            m_ScoreView = GameObject.Find("ScoreView");
            allUIForms = new Dictionary<string, BaseUIForm>();

            //我们需要判断当前场景中，谁身上挂载了Image这个组件。将他们收集起来放到我的集合当中
            foreach (Transform item in m_ScoreView.FinTheChildNode("Score"))
            {
                // Each direct child of the node FinTheChildNode returns for "Score" is stored
                // under its own name; a repeated name makes Add throw.
                childsImages.Add(item.name, item.GetComponent<Image>());
            }
            InitNumberSprites();
            audioSource = GetComponent<AudioSource>();
        }

        void InitNumberSprites()
        {
            foreach (Sprite item in _numberImages)
            {
                // A sprite named "7" becomes key 7; a non-numeric name makes Convert.ToInt32 throw
                // and a repeated number makes Add throw.
                allNum.Add(System.Convert.ToInt32(item.name), item);
            }
        }

        [ActionMethod("更新分数")]
        private void UpdateScore(AllMehodRequestList request)
        {
            // For a score of 2573 this gives ones 3, tens 7, hundreds 5 and thousands 2; a score
            // of 12345 shows as 2345 because only four digits are kept.
            int ones = SysDefine.CurrentScore % 10;
            //得到十位
            int tens = SysDefine.CurrentScore / 10 % 10;
            //得到百位
            int hundreds = SysDefine.CurrentScore / 100 % 10;
            //得到千位
            int thousands = SysDefine.CurrentScore / 1000 % 10;
            childsImages["ones"].sprite = allNum[ones];
            childsImages["tens"].sprite = allNum[tens];
            childsImages["hundreds"].sprite = allNum[hundreds];
            childsImages["thousands"].sprite = allNum[thousands];
        }

        /// <summary>
        /// 显示指定UIForm窗体
        /// 功能1：把指定的UIForm,从allUIForms中引出来（没有则从子节点中查找并加入allUIForms）
        /// 功能2：隐藏其他窗体，只显示指定窗体
        /// </summary>
        /// <param name="name">指定的UIForm窗体名称</param>
        public void ShowUIForm(string name)
        {
            BaseUIForm baseUIForm =null;
            // A null or empty name leaves every form as it is.
            if (!string.IsNullOrEmpty(name))
            {
                if (!allUIForms.ContainsKey(name))
                {
                    // A name not yet in the table falls back to a direct child of this transform
                    // and is cached, so later calls hit the dictionary.
                    baseUIForm = transform.FindChild(name).GetComponent<BaseUIForm>();
                    allUIForms.Add(name, baseUIForm);
                }
                else
                {
                    baseUIForm = allUIForms[name];
                }
                //1,把所有窗体都隐藏了
                foreach (var item in allUIForms.Values)
                {
                    // Hides every known form, the target included, just before it is displayed.
                    item.Hiding();
                }
                //2,把指定的窗体显示出来
                baseUIForm.DisPlay();

            }

        }

        /// <summary>
        ///显示UIform窗体以及它可以选择是否显示其他窗体
        /// </summary>
        ///<param name="name">要显示窗体的名称</param>
        public void ShowUI(string name)
        {
            BaseUIForm baseUIForm = null;

            // Unlike ShowUIForm, this looks only in allUIForms and leaves the other forms visible;
            // an unknown name only prints a message.
            allUIForms.TryGetValue(name, out baseUIForm);
            if (baseUIForm != null)
            {
                baseUIForm.DisPlay();
            }
            else
            {
                print("找不到对象，请检查！ uiName：" + name);
            }

        }

        /// <summary>
        /// 关闭指定UIForm窗体
        /// 功能：把指定的UIForm,从allUIForms引出来并隐藏
        /// </summary>
        /// <param name="name">指定的UIForm窗体名称</param>
        public void CloseUIForm(string name)
        {
            BaseUIForm baseUIForm = null;
            //空或者空格
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            // Unknown names are not searched for among the children as ShowUIForm does; the call
            // only prints a message.
            if (!allUIForms.ContainsKey(name))
            {
                print("错误的窗口名字，请检查！");
                return;
            }
            //从我窗体容器中获取到了我想要调用的窗体
            baseUIForm = allUIForms[name];
            baseUIForm.Hiding();
        }

        public void TurnBackGroundMusicOnOrOff(bool value)
        {
            if (value)
            {
                // Needs the AudioSource that InitView fetched from this GameObject.
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }
        }

        public void StopMusic()
        {
            audioSource.Stop();
        }

    }

}
