/*
 * Drives the text labels of a twelve-model scene: Start looks up twelve child Text components by
 * name, and All_Text_Controller picks which label is shown. For the chosen number (1 to 12) it
 * only switches that label on. For every other model it hides the label, sets that model's
 * isScaleDown flag, zeroes its click counter in ModelController_Scr and restores its greeting text
 * through the matching ChangeText method. Start must run before the other methods, and
 * ModelController_Scr must be set, since every non-chosen branch writes through it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animal_Jalraren
{
    /// <summary>
    /// Each of the twelve Text fields is paired with one ChangeText method, one click counter in
    /// ModelController_Scr and one slot of its ModelRotate_Scr array.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        /// <summary>
        /// 引用模型脚本持有者
        /// </summary>
        public ModelController ModelController_Scr;
        /// <summary>
        /// 显示模型信息的文本对象
        /// </summary>
        private Text Text_Gou, Text_LaoShu, Text_HouZi, Text_ji, Text_LaoHu, Text_Long, Text_Ma, Text_Niu, 
            Text_Zhu, Text_Yang, Text_TuZi, Text_She;
        // Use this for initialization
        void Start()
        {
            // FindChild searches only direct children by exact name. If a child is missing, the
            // chained .transform throws a NullReferenceException and the remaining labels stay
            // unassigned.
            Text_Gou = transform.FindChild("Text_Gou").transform.GetComponent<Text>();
            Text_LaoShu = transform.FindChild("Text_LaoShu").transform.GetComponent<Text>();
            Text_HouZi = transform.FindChild("Text_HouZi").transform.GetComponent<Text>();
            Text_ji = transform.FindChild("Text_ji").transform.GetComponent<Text>();
            Text_LaoHu = transform.FindChild("Text_LaoHu").transform.GetComponent<Text>();
            Text_Long = transform.FindChild("Text_Long").transform.GetComponent<Text>();
            Text_Ma = transform.FindChild("Text_Ma").transform.GetComponent<Text>();
            Text_Niu = transform.FindChild("Text_Niu").transform.GetComponent<Text>();
            Text_Zhu = transform.FindChild("Text_Zhu").transform.GetComponent<Text>();
            Text_Yang = transform.FindChild("Text_Yang").transform.GetComponent<Text>();
            Text_TuZi = transform.FindChild("Text_TuZi").transform.GetComponent<Text>();
            // Until Start has run, every Text field is null, so any ChangeText call or
            // All_Text_Controller call made before it will throw.
            Text_She = transform.FindChild("Text_She").transform.GetComponent<Text>();
        }
        /// <summary>
        /// 改变文本 ：狗
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Dog(string text)
        {
            // Each ChangeText method only replaces the label's string and leaves its active state
            // alone. All_Text_Controller uses them to put back the default greeting on hidden
            // labels, and other code can call them to change a visible label.
            Text_Gou.text = text;
        }
        /// <summary>
        /// 改变文本  ：老鼠
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Mouse(string text)
        {
            Text_LaoShu.text = text;
        }
        /// <summary>
        /// 改变文本  ：猴子
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Monkey(string text)
        {
            Text_HouZi.text = text;
        }
        /// <summary>
        /// 改变文本  ：鸡
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Chicken(string text)
        {
            Text_ji.text = text;
        }
        /// <summary>
        /// 改变文本  ：老虎
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Tiger(string text)
        {
            Text_LaoHu.text = text;
        }
        /// <summary>
        /// 改变文本  ：龙
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Dragon(string text)
        {
            Text_Long.text = text;
        }
        /// <summary>
        /// 改变文本  ：马
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Horse(string text)
        {
            Text_Ma.text = text;
        }
        /// <summary>
        /// 改变文本  ：牛
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Cow(string text)
        {
            Text_Niu.text = text;
        }
        /// <summary>
        /// 改变文本  ：蛇
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Snake(string text)
        {
            // The snake label is Text_She. All_Text_Controller pairs it with count 9 and array
            // slot 8, even though it is declared last among the fields.
            Text_She.text = text;
        }
        /// <summary>
        /// 改变文本  ：兔子
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Rabbit(string text)
        {
            Text_TuZi.text = text;
        }
        /// <summary>
        /// 改变文本  ：羊
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Sheep(string text)
        {
            Text_Yang.text = text;
        }
        /// <summary>
        /// 改变文本  ：猪
        /// </summary>
        /// <param name="text">单个模型文本信息</param>
        public void ChangeText_Pig(string text)
        {
            Text_Zhu.text = text;
        }
        /// <summary>
        /// 模块控制物体文本
        /// </summary>
        /// <param name="count">操作量（传参 ：十二个模型的操作量）</param>
        public void All_Text_Controller(int count)
        {
            /// <summary>
            /// 狗模型模块：结束缩小 + 显示文本 + 调用改变此狗的文本 + 点击归0
            /// </summary>
            if (count == 1)
            {
                // The chosen model's label is switched on, but its text, click counter and scale
                // flag are left as they were. Any text set for it through ChangeText stays
                // visible.
                Text_Gou.gameObject.SetActive(true);
            }
            else
            {
                // Every model not chosen goes through this reset. With count 3, the dog, mouse and
                // the nine models after the monkey are all hidden and reset, and only the monkey
                // label is shown. A count outside 1 to 12, such as 0, resets all twelve and shows
                // none.
                Text_Gou.gameObject.SetActive(false);
                // The model numbered n uses ModelRotate_Scr[n - 1], so the dog (1) is slot 0.
                // ModelRotate_Scr must hold at least twelve entries for the later branches.
                ModelController_Scr.ModelRotate_Scr[0].isScaleDown = true;
                // Zeroing the counter means the next time this model is chosen, its click handling
                // starts again from the first click.
                ModelController_Scr.Count_Click_Dog = 0;
                string Text_Dog = "你好，我是狗宝宝，爱我你就点点我！";
                // The greeting is written back while the label is hidden, so the label already
                // holds its default text the next time it is switched on.
                ChangeText_Dog(Text_Dog);
            }
            /// <summary>
            /// 老鼠模型模块：结束缩小 + 显示文本 + 调用改变此鼠的文本 + 点击归0
            /// </summary>
            if (count == 2)
            {
                // Same show-or-reset pattern as the dog, using number 2, array slot 1 and
                // Count_Click_Mouse.
                Text_LaoShu.gameObject.SetActive(true);
            }
            else
            {
                Text_LaoShu.gameObject.SetActive(false);
                ModelController_Scr.ModelRotate_Scr[1].isScaleDown = true;
                ModelController_Scr.Count_Click_Mouse = 0;
                string Text_Mouse = "你好，我是鼠宝宝，戳我一下，有惊喜！";
                ChangeText_Mouse(Text_Mouse);
            }
            /// <summary>
            /// 猴子模型模块
            /// </summary>
            if (count == 3)
            {
                Text_HouZi.gameObject.SetActive(true);
            }
            else
            {
                Text_HouZi.gameObject.SetActive(false);
                // The monkey, number 3, uses slot 2. Each branch is checked on its own rather than
                // with else-if, so all twelve run on every call.
                ModelController_Scr.ModelRotate_Scr[2].isScaleDown = true;
                ModelController_Scr.Count_Click_Monkey = 0;
                string Text_Monkey = "你好，我是猴宝宝，齐天大圣是我老大，你敢动我吗！";
                ChangeText_Monkey(Text_Monkey);
            }
            /// <summary>
            /// 鸡模型模块
            /// </summary>
            if (count == 4)
            {
                Text_ji.gameObject.SetActive(true);
            }
            else
            {
                Text_ji.gameObject.SetActive(false);
                ModelController_Scr.ModelRotate_Scr[3].isScaleDown = true;
                ModelController_Scr.Count_Click_Chicken = 0;
                string Text_Chicken = "你好，我是宝宝鸡，我可是会飞的哟！";
                ChangeText_Chicken(Text_Chicken);
            }
            /// <summary>
            /// 老虎模型模块
            /// </summary>
            if (count == 5)
            {
                Text_LaoHu.gameObject.SetActive(true);
            }
            else
            {
                Text_LaoHu.gameObject.SetActive(false);
                // The tiger, number 5, flags slot 4 and resets Count_Click_Tiger. The same offset
                // of one holds for every branch.
                ModelController_Scr.ModelRotate_Scr[4].isScaleDown = true;
                ModelController_Scr.Count_Click_Tiger = 0;
                string Text_Tiger = "你好，我是虎宝宝，你有什么要说的！";
                ChangeText_Tiger(Text_Tiger);
            }
            /// <summary>
            /// 龙模型模块
            /// </summary>
            if (count == 6)
            {
                Text_Long.gameObject.SetActive(true);
            }
            else
            {
                Text_Long.gameObject.SetActive(false);
                ModelController_Scr.ModelRotate_Scr[5].isScaleDown = true;
                ModelController_Scr.Count_Click_Dragon = 0;
                string Text_Dragon = "你好，我是飞龙，今天累了，宝宝飞不动了！";
                ChangeText_Dragon(Text_Dragon);
            }
            /// <summary>
            /// 马模型模块
            /// </summary>
            if (count == 7)
            {
                Text_Ma.gameObject.SetActive(true);
            }
            else
            {
                Text_Ma.gameObject.SetActive(false);
                // The horse, number 7, flags slot 6.
                ModelController_Scr.ModelRotate_Scr[6].isScaleDown = true;
                ModelController_Scr.Count_Click_Horse = 0;
                string Text_Horse = "你好，我是马宝宝，马脸很长，但宝宝的脸很可爱哟！";
                ChangeText_Horse(Text_Horse);
            }
            /// <summary>
            /// 牛模型模块
            /// </summary>
            if (count == 8)
            {
                Text_Niu.gameObject.SetActive(true);
            }
            else
            {
                Text_Niu.gameObject.SetActive(false);
                // The cow, number 8, flags slot 7 and resets Count_Click_Cow.
                ModelController_Scr.ModelRotate_Scr[7].isScaleDown = true;
                ModelController_Scr.Count_Click_Cow = 0;
                string Text_Cow = "你好，我是牛宝，二牛是俺的小名，多多指教！";
                ChangeText_Cow(Text_Cow);
            }
            /// <summary>
            /// 蛇模型模块
            /// </summary>
            if (count == 9)
            {
                Text_She.gameObject.SetActive(true);
            }
            else
            {
                Text_She.gameObject.SetActive(false);
                // The snake is number 9 and flags slot 8. The numbering here, not the order of the
                // field declarations, decides which slot each model uses.
                ModelController_Scr.ModelRotate_Scr[8].isScaleDown = true;
                ModelController_Scr.Count_Click_Snake = 0;
                string Text_Snake = "再看我，再看我，再看我，土包子，没见过萌宝啊";
                ChangeText_Snake(Text_Snake);
            }
            /// <summary>
            /// 兔子模型模块
            /// </summary>
            if (count == 10)
            {
                Text_TuZi.gameObject.SetActive(true);
            }
            else
            {
                Text_TuZi.gameObject.SetActive(false);
                // The rabbit, number 10, flags slot 9.
                ModelController_Scr.ModelRotate_Scr[9].isScaleDown = true;
                ModelController_Scr.Count_Click_Rabbit = 0;
                string Text_Rabbit = "快救救我，本宝宝，不想挨着旁边这条蛇！";
                ChangeText_Rabbit(Text_Rabbit);
            }
            /// <summary>
            /// 羊模型模块
            /// </summary>
            if (count == 11)
            {
                Text_Yang.gameObject.SetActive(true);
            }
            else
            {
                Text_Yang.gameObject.SetActive(false);
                // The sheep, number 11, flags slot 10 and resets Count_Click_Sheep.
                ModelController_Scr.ModelRotate_Scr[10].isScaleDown = true;
                ModelController_Scr.Count_Click_Sheep = 0;
                string Text_Sheep = "你好，我是羊宝宝，喜洋洋就是我，我就是喜洋洋！";
                ChangeText_Sheep(Text_Sheep);
            }
            /// <summary>
            /// 猪模型模块
            /// </summary>
            if (count == 12)
            {
                Text_Zhu.gameObject.SetActive(true);
            }
            else
            {
                Text_Zhu.gameObject.SetActive(false);
                // The pig, number 12, uses slot 11, the highest index this method touches.
                ModelController_Scr.ModelRotate_Scr[11].isScaleDown = true;
                ModelController_Scr.Count_Click_Pig = 0;
                string Text_Pig = "哈哈哈，俺老猪来也，猴哥就在我身边，看你们谁敢欺负俺！";
                // After this last branch, exactly one label is active when count is between 1 and
                // 12, and none otherwise.
                ChangeText_Pig(Text_Pig);
            }
        }
    }
}
