/*
 * Turns presses on twelve animal models under this object into a staged reaction for each animal.
 * A press arrives either from a mouse press, which OnDown matches by object reference, or from the
 * controller's action1 button, which is matched by the name of the object under a main-camera
 * raycast. Both routes call the same per-animal ClickDown method. Each ClickDown method advances
 * that animal's counter only while its "scene" clip is idle, and the counter value picks a stage.
 * The first stage asks UIController_Scr for the animal's texts, plays its sound and sets the
 * matching ModelRotate entry to enlarge; later stages swap in a speech line or start a spin. The
 * ModelRotate_Scr indices and the All_Text_Controller numbers follow the same animal order, dog
 * first and pig last.
 */
using HRKit.Player;
using UnityEngine;

namespace Animal_Jalraren
{
    public class ModelController : MonoBehaviour
    {
        #region 成员

        /// <summary>
        /// Receives All_Text_Controller with the animal's number 1 to 12 at each first stage. Later
        /// stages call the animal's own ChangeText method.
        /// </summary>
        public UIController UIController_Scr; //UI控制脚本
        /// <summary>
        /// Must hold at least twelve entries in the order dog, mouse, monkey, chicken, tiger,
        /// dragon, horse, cow, snake, rabbit, sheep, pig. The ClickDown methods index it with the
        /// fixed positions 0 to 11, so a shorter array throws IndexOutOfRangeException when a later
        /// animal is pressed.
        /// </summary>
        public ModelRotate[] ModelRotate_Scr; //旋转放大脚本

        //点击次数统计
        public int Count_Click_Dog = 0;
        /// <summary>
        /// Like the dog counter above, these are public and settable in the Inspector. A starting
        /// value other than 0 shifts where the animal's stage cycle begins, for example a start of
        /// 1 makes the first press land on stage 2.
        /// </summary>
        public int Count_Click_Mouse = 0;
        public int Count_Click_Monkey = 0;
        public int Count_Click_Chicken = 0;
        public int Count_Click_Tiger = 0;
        public int Count_Click_Dragon = 0;
        public int Count_Click_Horse = 0;
        public int Count_Click_Cow = 0;
        public int Count_Click_Snake = 0;
        public int Count_Click_Rabbit = 0;
        public int Count_Click_Sheep = 0;
        public int Count_Click_Pig = 0;



        /// <summary>
        /// Each animal has three references, filled once in Start: the body object that receives
        /// presses, its Animation holding the "scene" clip, and its AudioSource.
        /// </summary>
        private GameObject Dog_Except;//小狗身体
        private Animation anim_Dog;
        private AudioSource audio_Dog;

        private GameObject Mouse_Except;//老鼠身体
        private Animation anim_Mouse;
        private AudioSource audio_Mouse;

        private GameObject Monkey_Except;//猴子身体
        private Animation anim_Monkey;
        private AudioSource audio_Monkey;
        
        private GameObject Chicken_Except;//公鸡身体
        private Animation anim_Chicken;
        private AudioSource audio_Chicken;

        private GameObject Tiger_Except;//小老虎身体
        private Animation anim_Tiger;
        private AudioSource audio_Tiger;

        private GameObject Dragon_Except;//小龙身体
        private Animation anim_Dragon;
        private AudioSource audio_Dragon;

        private GameObject Horse_Except;//小马身体
        private Animation anim_Horse;
        private AudioSource audio_Horse;

        private GameObject Cow_Except;//小牛身体
        private Animation anim_Cow;
        private AudioSource audio_Cow;

        private GameObject Snake_Except;//小蛇身体
        private Animation anim_Snake;
        private AudioSource audio_Snake;

        private GameObject Rabbit_Except;//小兔身体
        private Animation anim_Rabbit;
        private AudioSource audio_Rabbit;

        private GameObject Sheep_Except;//小羊身体
        private Animation anim_Sheep;
        private AudioSource audio_Sheep;

        private GameObject Pig_Except;//猪身体
        private Animation anim_Pig;
        private AudioSource audio_Pig;

        /// <summary>
        /// Reassigned on every Raycast call, so it only ever describes the most recent ray.
        /// </summary>
        RaycastHit raycastHit;//射线碰撞信息
        /// <summary>
        /// Only colliders on these layers can be hit by the controller ray; models on other layers
        /// never react to action1.
        /// </summary>
        public LayerMask layerMask;          //继续检测的物体的图层

        #endregion
        /// <summary>
        /// Finds each body by a fixed child path and caches its components. A path missing under
        /// this transform makes FindChild return null, and the following .gameObject throws, which
        /// ends Start before the listeners are added.
        /// </summary>
        void Start()
        {
            Dog_Except = transform.FindChild("Gou/Gou_Except").gameObject;
            anim_Dog = Dog_Except.transform.GetComponent<Animation>();
            audio_Dog = Dog_Except.transform.GetComponent<AudioSource>();
            Mouse_Except = transform.FindChild("LaoShu/LaoShu_Except").gameObject;
            anim_Mouse = Mouse_Except.transform.GetComponent<Animation>();
            audio_Mouse = Mouse_Except.transform.GetComponent<AudioSource>();
            Monkey_Except = transform.FindChild("HouZi/HouZi_Except").gameObject;
            anim_Monkey = Monkey_Except.transform.GetComponent<Animation>();
            audio_Monkey = Monkey_Except.transform.GetComponent<AudioSource>();
            Chicken_Except = transform.FindChild("Ji/Ji_Except").gameObject;
            anim_Chicken = Chicken_Except.transform.GetComponent<Animation>();
            audio_Chicken = Chicken_Except.transform.GetComponent<AudioSource>();
            Tiger_Except = transform.FindChild("LaoHu/LaoHu_Except").gameObject;
            anim_Tiger = Tiger_Except.transform.GetComponent<Animation>();
            audio_Tiger = Tiger_Except.transform.GetComponent<AudioSource>();
            Dragon_Except = transform.FindChild("Long/Long_Except").gameObject;
            anim_Dragon = Dragon_Except.transform.GetComponent<Animation>();
            audio_Dragon = Dragon_Except.transform.GetComponent<AudioSource>();
            Horse_Except = transform.FindChild("Ma/Ma_Except").gameObject;
            anim_Horse = Horse_Except.transform.GetComponent<Animation>();
            audio_Horse = Horse_Except.transform.GetComponent<AudioSource>();
            Cow_Except = transform.FindChild("Niu/Niu_Except").gameObject;
            anim_Cow = Cow_Except.transform.GetComponent<Animation>();
            audio_Cow = Cow_Except.transform.GetComponent<AudioSource>();
            Snake_Except = transform.FindChild("She/She_Except").gameObject;
            anim_Snake = Snake_Except.transform.GetComponent<Animation>();
            audio_Snake = Snake_Except.transform.GetComponent<AudioSource>();
            Rabbit_Except = transform.FindChild("TuZi/TuZi_Except").gameObject;
            anim_Rabbit = Rabbit_Except.transform.GetComponent<Animation>();
            audio_Rabbit = Rabbit_Except.transform.GetComponent<AudioSource>();
            Sheep_Except = transform.FindChild("Yang/Yang_Except").gameObject;
            anim_Sheep = Sheep_Except.transform.GetComponent<Animation>();
            audio_Sheep = Sheep_Except.transform.GetComponent<AudioSource>();
            Pig_Except = transform.FindChild("Zhu/Zhu_Except").gameObject;
            anim_Pig = Pig_Except.transform.GetComponent<Animation>();
            audio_Pig = Pig_Except.transform.GetComponent<AudioSource>();
            // Must run after all twelve lookups, because it reads every body field filled above.
            AddModeListener();

            // The controller hookup is deferred: action1 is subscribed only when PlayerUtils
            // raises playerStart, so button presses before that event never reach this script.
            PlayerUtils.playerStart += PlayerUtils_playerStart;
        }

        private void PlayerUtils_playerStart()
        {
            // Attaches the button handler once playerStart has been raised.
            PlayerControl.action1 += PlayerControl_action1;
        }

        private void OnDestroy()
        {
            // The host's reset clears the state events but not action1.
            PlayerControl.action1 -= PlayerControl_action1;
        }

        void Update()
        {
            Raycast();
        }
        #region   黑卡设备

        /// <summary>
        /// Resolves a button press to the name of whatever the camera is aimed at, then dispatches
        /// on that name.
        /// </summary>
        private void PlayerControl_action1() //手柄action1键
        {
            PlayerBluetoothHandleClick(Raycast());
        }
        /// <summary>
        /// Compares the name with the body object names from Start's paths; for example, a hit on
        /// "Gou_Except" calls ClickDown_Dog. A null name, from a ray that hit nothing, and any
        /// unlisted name match no branch and do nothing. The ifs are separate, but the names
        /// differ, so at most one runs. Renaming a body object requires changing both its Start
        /// path and its string here.
        /// </summary>
        private void PlayerBluetoothHandleClick(string name)
        {
            if (name == "Gou_Except")
            {
                ClickDown_Dog();
            }
            if (name == "LaoShu_Except")
            {
                ClickDown_Mouse();
            }
            if (name == "HouZi_Except")
            {
                ClickDown_Monkey();
            }
            if (name == "Ji_Except")
            {
                ClickDown_Chicken();
            }
            if (name == "LaoHu_Except")
            {
                ClickDown_Tiger();
            }
            if (name == "Long_Except")
            {
                ClickDown_Dragon();
            }
            if (name == "Ma_Except")
            {
                ClickDown_Horse();
            }
            if (name == "Niu_Except")
            {
                ClickDown_Cow();
            }
            if (name == "She_Except")
            {
                ClickDown_Snake();
            }
            if (name == "TuZi_Except")
            {
                ClickDwon_Rabbit();
            }
            if (name == "Yang_Except")
            {
                ClickDown_Sheep();
            }
            if (name == "Zhu_Except")
            {
                ClickDown_Pig();
            }
        }

        #endregion
        //射线检测碰撞
        string Raycast()
        {
            // Casts a ray from the main camera's position along its forward direction, up to 10
            // units and limited to layerMask. It returns the hit object's name, or null when
            // nothing on those layers is within range. Camera.main needs a camera tagged
            // MainCamera; without one, reading its transform throws.
            raycastHit = new RaycastHit();
            Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
            if (Physics.Raycast(ray, out raycastHit, 10.0f, layerMask))
            {
                return raycastHit.transform.gameObject.name;
            }
            return null;
        }

        /// <summary>
        /// Registers OnDown for each body's onDown, so pressing any model reports that model's
        /// GameObject to the same handler.
        /// </summary>
        void AddModeListener()  //鼠标点击事件
        {
            EventTriggerListener.Get(Dog_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Mouse_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Monkey_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Chicken_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Tiger_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Dragon_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Horse_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Cow_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Snake_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Rabbit_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Sheep_Except.gameObject).onDown += OnDown;
            EventTriggerListener.Get(Pig_Except.gameObject).onDown += OnDown;

        }
        /// <summary>
        /// Matches the pressed object by reference against the cached bodies, so this path does not
        /// depend on object names. A given object equals at most one body, so one ClickDown runs
        /// for a known model and none runs for anything else.
        /// </summary>
        void OnDown(GameObject go)
        {
            if (go == Dog_Except.gameObject)
            {
                ClickDown_Dog();
            }
            if (go == Mouse_Except.gameObject)
            {
                ClickDown_Mouse();
            }
            if (go == Chicken_Except.gameObject)
            {
                ClickDown_Chicken();
            }
            if (go == Monkey_Except.gameObject)
            {
                ClickDown_Monkey();
            }
            if (go == Tiger_Except.gameObject)
            {
                ClickDown_Tiger();
            }
            if (go == Dragon_Except.gameObject)
            {
                ClickDown_Dragon();
            }
            if (go == Horse_Except.gameObject)
            {
                ClickDown_Horse();
            }
            if (go == Cow_Except.gameObject)
            {
                ClickDown_Cow();
            }
            if (go == Snake_Except.gameObject)
            {
                ClickDown_Snake();
            }
            if (go == Rabbit_Except.gameObject)
            {
                ClickDwon_Rabbit();
            }
            if (go == Sheep_Except.gameObject)
            {
                ClickDown_Sheep();
            }
            if (go == Pig_Except.gameObject)
            {
                ClickDown_Pig();
            }
        }
        #region 逻辑处理
        //小狗模型被点击事件
        void ClickDown_Dog()
        {
            // Dog cycle, traced from a zero counter. An idle-clip press restarts the clip and
            // makes the count 1: text set 1, sound, and enlarging ModelRotate_Scr[0]. Count 2
            // swaps in the rank line, count 3 swaps a line and starts the spin, and count 4 swaps
            // a line and resets the count to 1. Later presses therefore cycle 2, 3, 4, and the
            // intro is not shown again. Every branch is skipped while the dog is spinning, though
            // the counter still advances whenever the clip is idle.
            if (!anim_Dog.IsPlaying("scene"))
            {
                anim_Dog.Play("scene");
                // Counting only when the clip is idle means a press during a running clip repeats
                // the current stage instead of advancing. At count 1 that repeats the text call,
                // restarts the sound and sets isScaleUp again.
                Count_Click_Dog++;
            }
            if (Count_Click_Dog == 1 && !ModelRotate_Scr[0].isRotate)
            {
                // Text set numbers run from 1 for the dog to 12 for the pig, always one more than
                // the ModelRotate_Scr index.
                UIController_Scr.All_Text_Controller(1); //调用UI控制脚本

                audio_Dog.Play();
                ModelRotate_Scr[0].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Dog == 2 && !ModelRotate_Scr[0].isRotate)
            {
                string para = "我在十二生肖中排11，又叫“戌狗”，别人都喜欢叫我旺旺";
                UIController_Scr.ChangeText_Dog(para);//传参修改第二条文本
            }
            else if (Count_Click_Dog == 3 && !ModelRotate_Scr[0].isRotate)
            {
                string para = "看我旋转，带你飞";
                UIController_Scr.ChangeText_Dog(para);
                // ModelRotate clears isRotate itself when the turn completes; only then do this
                // method's branches become reachable again.
                ModelRotate_Scr[0].isRotate = true; //调用模型旋转脚本
            }
            else if (Count_Click_Dog == 4 && !ModelRotate_Scr[0].isRotate)
            {
                string para = "我是人类最忠实的伙伴";
                UIController_Scr.ChangeText_Dog(para);
                // Resetting to 1 rather than 0 means the next counted press lands on stage 2.
                Count_Click_Dog = 1; //计数器归一
            }
        }
        //小老鼠模型被点击事件
        void ClickDown_Mouse()
        {
            // The mouse counts the same way but never checks isRotate and never spins. Count 1
            // shows text set 2, plays the sound and enlarges ModelRotate_Scr[1]; counts 2 to 4
            // swap in lines. Count 4 resets to 1, so the cycle continues 2, 3, 4.
            if (!anim_Mouse.IsPlaying("scene"))
            {
                anim_Mouse.Play("scene");
                Count_Click_Mouse++;
            }
            if (Count_Click_Mouse == 1)
            {
                UIController_Scr.All_Text_Controller(2); //调用UI控制脚本

                audio_Mouse.Play();
                ModelRotate_Scr[1].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Mouse == 2)
            {
                string para = "我在十二生肖中可是老大哟，又叫“子鼠”";
                UIController_Scr.ChangeText_Mouse(para);//传参修改第二条文本
            }
            else if (Count_Click_Mouse == 3)
            {
                string para = "不知道为什么，大家都不喜欢我";
                UIController_Scr.ChangeText_Mouse(para);
            }
            else if (Count_Click_Mouse == 4)
            {
                string para = "宝宝很伤心，后果很严重";
                UIController_Scr.ChangeText_Mouse(para);
                Count_Click_Mouse = 1; //计数器归一
            }
        }
        //小猴子模型被点击事件
        void ClickDown_Monkey()
        {
            // Monkey cycle: count 1 shows text set 3, enlarges ModelRotate_Scr[2] and plays the
            // sound, and counts 2 and 3 swap lines. Count 4 swaps the last line, starts the spin
            // and resets to 1. While that spin lasts, every branch is skipped.
            if (!anim_Monkey.IsPlaying("scene"))
            {
                anim_Monkey.Play("scene");
                Count_Click_Monkey++;
            }
            if (Count_Click_Monkey == 1 && !ModelRotate_Scr[2].isRotate)
            {
                UIController_Scr.All_Text_Controller(3); //调用UI控制脚本
                ModelRotate_Scr[2].isScaleUp = true; //调用模型旋转，放大脚本
                audio_Monkey.Play();
            }
            else if (Count_Click_Monkey == 2 && !ModelRotate_Scr[2].isRotate)
            {
                string para = "你真的敢动我，哼哼";
                UIController_Scr.ChangeText_Monkey(para);//传参修改第二条文本
            }
            else if (Count_Click_Monkey == 3 && !ModelRotate_Scr[2].isRotate)
            {
                string para = "我在十二生肖中排行老九，又叫“申猴”";
                UIController_Scr.ChangeText_Monkey(para);
            }
            else if (Count_Click_Monkey == 4 && !ModelRotate_Scr[2].isRotate)
            {
                string para = "哈哈哈，我活泼，机灵，聪明";
                UIController_Scr.ChangeText_Monkey(para);
                ModelRotate_Scr[2].isRotate = true; //调用模型旋转脚本
                Count_Click_Monkey = 1; //计数器归一
            }
        }
        //小公鸡模型被点击事件
        void ClickDown_Chicken()
        {
            // Chicken stages mirror the monkey's, with text set 4 and ModelRotate_Scr[3], except
            // that count 4 resets to 0. The next counted press returns to 1 and repeats the intro:
            // All_Text_Controller(4), the sound, and isScaleUp again.
            if (!anim_Chicken.IsPlaying("scene"))
            {
                anim_Chicken.Play("scene");
                Count_Click_Chicken++;
            }
            if (Count_Click_Chicken == 1 && !ModelRotate_Scr[3].isRotate)
            {
                UIController_Scr.All_Text_Controller(4); //调用UI控制脚本

                audio_Chicken.Play();
                ModelRotate_Scr[3].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Chicken == 2 && !ModelRotate_Scr[3].isRotate)
            {
                string para = "你看，我飞起来了吧";
                UIController_Scr.ChangeText_Chicken(para);//传参修改第二条文本
            }
            else if (Count_Click_Chicken == 3 && !ModelRotate_Scr[3].isRotate)
            {
                string para = "我在十二生肖中排行老十，又叫“酉鸡”";
                UIController_Scr.ChangeText_Chicken(para);
            }
            else if (Count_Click_Chicken == 4 && !ModelRotate_Scr[3].isRotate)
            {
                string para = "哈哈，我不光会飞，我还会下蛋呢，你是不是呆了";
                UIController_Scr.ChangeText_Chicken(para);
                ModelRotate_Scr[3].isRotate = true; //调用模型旋转脚本
                Count_Click_Chicken = 0; //计数器归零
            }
        }
        //小老虎模型被点击事件
        void ClickDown_Tiger()
        {
            // The tiger uses text set 5 and ModelRotate_Scr[4]. Like the chicken, count 4 starts
            // the spin and resets to 0, so the cycle restarts at the intro stage.
            if (!anim_Tiger.IsPlaying("scene"))
            {
                anim_Tiger.Play("scene");
                Count_Click_Tiger++;
            }
            if (Count_Click_Tiger == 1 && !ModelRotate_Scr[4].isRotate)
            {
                UIController_Scr.All_Text_Controller(5); //调用UI控制脚本

                audio_Tiger.Play();
                ModelRotate_Scr[4].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Tiger == 2 && !ModelRotate_Scr[4].isRotate)
            {
                string para = "吾乃百兽之王，不服来战！";
                UIController_Scr.ChangeText_Tiger(para);//传参修改第二条文本
            }
            else if (Count_Click_Tiger == 3 && !ModelRotate_Scr[4].isRotate)
            {
                string para = "我在十二生肖中排老三，又称“寅虎”";
                UIController_Scr.ChangeText_Tiger(para);
            }
            else if (Count_Click_Tiger == 4 && !ModelRotate_Scr[4].isRotate)
            {
                string para = "事实上，我很温和的，肉吃多了，改吃素了，哈哈哈";
                UIController_Scr.ChangeText_Tiger(para);
                ModelRotate_Scr[4].isRotate = true; //调用模型旋转脚本
                Count_Click_Tiger = 0; //计数器归零
            }
        }
        //小龙模型被点击事件
        void ClickDown_Dragon()
        {
            // The dragon uses text set 6 and ModelRotate_Scr[5]. Count 4 starts the spin and
            // resets to 1, so later cycles run 2, 3, 4.
            if (!anim_Dragon.IsPlaying("scene"))
            {
                anim_Dragon.Play("scene");
                Count_Click_Dragon++;
            }
            if (Count_Click_Dragon == 1 && !ModelRotate_Scr[5].isRotate)
            {
                UIController_Scr.All_Text_Controller(6); //调用UI控制脚本
                ModelRotate_Scr[5].isScaleUp = true; //调用模型旋转，放大脚本
                audio_Dragon.Play();
            }
            else if (Count_Click_Dragon == 2 && !ModelRotate_Scr[5].isRotate)
            {
                string para = "宝宝不能飞，宝宝心里苦，宝宝不说，打死也不说!";
                UIController_Scr.ChangeText_Dragon(para);//传参修改第二条文本
            }
            else if (Count_Click_Dragon == 3 && !ModelRotate_Scr[5].isRotate)
            {
                string para = "本宝宝，在十二生肖中排老五，“辰龙”，当然这不重要，你们人类太庸俗了！";
                UIController_Scr.ChangeText_Dragon(para);
            }
            else if (Count_Click_Dragon == 4 && !ModelRotate_Scr[5].isRotate)
            {
                string para = "你们人类有句古话：龙凤吉祥；宝宝要去找凤宝宝了！";
                UIController_Scr.ChangeText_Dragon(para);
                ModelRotate_Scr[5].isRotate = true; //调用模型旋转脚本
                Count_Click_Dragon = 1; //计数器归一
            }
        }
        //小马模型被点击事件
        void ClickDown_Horse()
        {
            // Same pattern as the dragon, with text set 7 and ModelRotate_Scr[6].
            if (!anim_Horse.IsPlaying("scene"))
            {
                anim_Horse.Play("scene");   
                Count_Click_Horse++;
            }
            if (Count_Click_Horse == 1 && !ModelRotate_Scr[6].isRotate)
            {
                UIController_Scr.All_Text_Controller(7); //调用UI控制脚本

                audio_Horse.Play();
                ModelRotate_Scr[6].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Horse == 2 && !ModelRotate_Scr[6].isRotate)
            {
                string para = "你说有某有，有某有，哈哈，吓到你了！";
                UIController_Scr.ChangeText_Horse(para);//传参修改第二条文本
            }
            else if (Count_Click_Horse == 3 && !ModelRotate_Scr[6].isRotate)
            {
                string para = "小马在十二生肖中排老七，“午马”，本宝宝可是六畜之首哟！";
                UIController_Scr.ChangeText_Horse(para);
            }
            else if (Count_Click_Horse == 4 && !ModelRotate_Scr[6].isRotate)
            {
                string para = "俗话说的好啊：千里马常有，而伯乐不常有；看到没，宝宝都进古文了！";
                UIController_Scr.ChangeText_Horse(para);
                ModelRotate_Scr[6].isRotate = true; //调用模型旋转脚本
                Count_Click_Horse = 1; 
            }
        }
        //小牛模型被点击事件
        void ClickDown_Cow()
        {
            // Same pattern as the dragon, with text set 8 and ModelRotate_Scr[7].
            if (!anim_Cow.IsPlaying("scene"))
            {
                anim_Cow.Play("scene");
                Count_Click_Cow++;
            }
            if (Count_Click_Cow == 1 && !ModelRotate_Scr[7].isRotate)
            {
                UIController_Scr.All_Text_Controller(8); //调用UI控制脚本

                audio_Cow.Play();
                ModelRotate_Scr[7].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Cow == 2 && !ModelRotate_Scr[7].isRotate)
            {
                string para = "别看我小，我可是最会干农活的，老百姓特喜欢俺！";
                UIController_Scr.ChangeText_Cow(para);//传参修改第二条文本
            }
            else if (Count_Click_Cow == 3 && !ModelRotate_Scr[7].isRotate)
            {
                string para = "俺二牛在十二生肖中排行老二，“丑牛”，哈哈，不懂了吧！";
                UIController_Scr.ChangeText_Cow(para);
            }
            else if (Count_Click_Cow == 4 && !ModelRotate_Scr[7].isRotate)
            {
                string para = "俯身甘为孺子牛，深思中.....";
                UIController_Scr.ChangeText_Cow(para);
                ModelRotate_Scr[7].isRotate = true; //调用模型旋转脚本
                Count_Click_Cow = 1; //计数器归一
            }
        }
        //小蛇模型被点击事件
        void ClickDown_Snake()
        {
            // Same pattern as the dragon, with text set 9 and ModelRotate_Scr[8].
            if (!anim_Snake.IsPlaying("scene"))
            {
                anim_Snake.Play("scene");
                Count_Click_Snake++;
            }
            if (Count_Click_Snake == 1 && !ModelRotate_Scr[8].isRotate)
            {
                UIController_Scr.All_Text_Controller(9); //调用UI控制脚本

                audio_Snake.Play();
                ModelRotate_Scr[8].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Snake == 2 && !ModelRotate_Scr[8].isRotate)
            {
                string para = "你好，我是蛇宝宝，刚才有没有吓到你，我都被自己吓到了！";
                UIController_Scr.ChangeText_Snake(para);//传参修改第二条文本
            }
            else if (Count_Click_Snake == 3 && !ModelRotate_Scr[8].isRotate)
            {
                string para = "蛇宝宝，在十二生肖中排老六，“巳蛇”，不要误会了，其实人家很善良的！";
                UIController_Scr.ChangeText_Snake(para);
            }
            else if (Count_Click_Snake == 4 && !ModelRotate_Scr[8].isRotate)
            {
                string para = "你们都说，宝宝是冷血动物，其实宝宝可热情了！";
                UIController_Scr.ChangeText_Snake(para);
                ModelRotate_Scr[8].isRotate = true; //调用模型旋转脚本
                Count_Click_Snake = 1; //计数器归一
            }
        }
        //小兔模型被点击事件
        void ClickDwon_Rabbit()
        {
            // Same pattern as the dragon, with text set 10 and ModelRotate_Scr[9]. Both
            // dispatchers call this method by its name as spelled here.
            if (!anim_Rabbit.IsPlaying("scene"))
            {
                anim_Rabbit.Play("scene");
                Count_Click_Rabbit++;
            }
            if (Count_Click_Rabbit == 1 && !ModelRotate_Scr[9].isRotate)
            {
                UIController_Scr.All_Text_Controller(10); //调用UI控制脚本

                audio_Rabbit.Play();
                ModelRotate_Scr[9].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Rabbit == 2 && !ModelRotate_Scr[9].isRotate)
            {
                string para = "你好，我是兔宝宝，旁边这条蛇好讨厌的，宝宝心里苦！";
                UIController_Scr.ChangeText_Rabbit(para);//传参修改第二条文本
            }
            else if (Count_Click_Rabbit == 3 && !ModelRotate_Scr[9].isRotate)
            {
                string para = "宝宝我在十二生肖中排老四，“卯兔”，宝宝喜欢吃红萝卜，哈哈，好吃";
                UIController_Scr.ChangeText_Rabbit(para);
            }
            else if (Count_Click_Rabbit == 4 && !ModelRotate_Scr[9].isRotate)
            {
                string para = "我要走了，去找我的嫦娥仙子去了";
                UIController_Scr.ChangeText_Rabbit(para);
                ModelRotate_Scr[9].isRotate = true; //调用模型旋转脚本
                Count_Click_Rabbit = 1; //计数器归一
            }
        }
        //小羊模型被点击事件
        void ClickDown_Sheep()
        {
            // The sheep has three stages. Count 1 gives the intro with text set 11 and
            // ModelRotate_Scr[10]. Count 2 passes para to ChangeText_Sheep. Count 3 starts the
            // spin with no text change and resets to 1, so later cycles run 2, 3.
            if (!anim_Sheep.IsPlaying("scene"))
            {
                anim_Sheep.Play("scene");
                Count_Click_Sheep++;
            }
            if (Count_Click_Sheep == 1 && !ModelRotate_Scr[10].isRotate)
            {
                UIController_Scr.All_Text_Controller(11); //调用UI控制脚本

                audio_Sheep.Play();
                ModelRotate_Scr[10].isScaleUp = true; //调用模型旋转，放大脚本
            }
            else if (Count_Click_Sheep == 2 && !ModelRotate_Scr[10].isRotate)
            {
                string para = "";
                UIController_Scr.ChangeText_Sheep(para);//传参修改第二条文本
            }
            else if (Count_Click_Sheep == 3 && !ModelRotate_Scr[10].isRotate)
            {
                ModelRotate_Scr[10].isRotate = true; //调用模型旋转脚本
                Count_Click_Sheep = 1; //计数器归一
            }
        }
        //猪模型被点击事件
        void ClickDown_Pig()
        {
            // The pig has three stages and, like the mouse, ignores isRotate and never spins. At
            // count 1 it stops the "scene" clip it has just started, so the intro shows text set
            // 12, enlarges ModelRotate_Scr[11] and plays the sound without the animation. Because
            // the clip is then idle, the very next press advances the count. Count 3 resets to 1,
            // so later cycles run 2, 3.
            if (!anim_Pig.IsPlaying("scene"))
            {
                anim_Pig.Play("scene");   
                Count_Click_Pig++;   
            }
            if (Count_Click_Pig == 1)
            {
                UIController_Scr.All_Text_Controller(12); //调用UI控制脚本
                anim_Pig.Stop();
                ModelRotate_Scr[11].isScaleUp = true; //调用模型旋转，放大脚本
                audio_Pig.Play();
            }
            else if (Count_Click_Pig == 2)
            {
                string para = "俺老猪在十二生肖排老末，“亥猪”";
                UIController_Scr.ChangeText_Pig(para);//传参修改第二条文本
            }
            else if (Count_Click_Pig == 3)
            {
                string para = "别看俺排老末，俺本事可大了去了，上得了天堂，下得了猪窝";
                UIController_Scr.ChangeText_Pig(para);
                Count_Click_Pig = 1; 
            }
        }
        #endregion
    }
}
