/*
 * Drives the in-world HUD for a player-versus-dragon fight. Start looks up fixed child objects by
 * name and caches them, then moves the canvas under the player's center object. Gameplay scripts
 * push values in through the public methods. Health values arrive as fractions, energy as
 * increments, and ammo and laser-charge indices arrive as counts. Update runs the button fade, the
 * timed tutorial hints and the click-to-defend input each frame. The restart methods rewrite
 * shared state on the health and player-manager scripts directly. All per-frame work stops once
 * the escape event has fired.
 */
using HRKit.Player;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace DragonProject_Jalraren
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it refers to whichever instance woke last; other scripts reach the
        /// HUD through it.
        /// </summary>
        public static UIManager Instance;
        private GameObject Canvas_World;
        private GameObject DragonHpScrollbar_Dragon;//滚动条_龙
        private Scrollbar dragonHp_Scrollbar_Dragon;//滚动条_龙
        public Animation animDragon;
        public DragonHp DragonHp_Scr;
        public DragonAttack DragonAttack_Scr;
        private GameObject PlayerUIController_Player;//玩家UI控制器
        private GameObject PlayerHpScrollbar_Player;//滚动条_玩家
        private Scrollbar playerHp_Scrolllbar_Player;//滚动条_玩家
        private GameObject EnergyScrolllbar_Player;//精力条_玩家  
        private Scrollbar energy_Scrollbar_Player;//精力条_玩家

        /// <summary>
        /// One overlay per round of a 15-round clip; Start fills it from the first 15 children of
        /// the mask parent, so that parent needs at least that many children.
        /// </summary>
        private GameObject[] bulletImageMask_Player = new GameObject[15];//弹药容器 _玩家
        private GameObject BulletBg_Player;//弹药底图_玩家
        private GameObject BulletImageMaskParent_Player;//弹药容器_玩家
        private GameObject LeaserCount_Player;//激光数量显示父物体_玩家
        /// <summary>
        /// Five laser-charge icons, taken from the first five children of the charge-count object.
        /// </summary>
        private Image[] leaserImage_Player = new Image[5];
        /// <summary>
        /// Captured from the first icon at Start and used as the "empty" colour when any icon is
        /// reset.
        /// </summary>
        private Color laserImageStartColor;

        public GameObject LeaserBtn_Player;//激光按钮_玩家
        private Button leaser_Button_Player;//激光按钮（UI）按下控制机库执行激光射击） _玩家
        private CanvasGroup leaserBtn_CanvasGroup_Player;
        public GameObject ShootBulletBtn_Player;//子弹按钮 _玩家
        private Button shootBullet_Button_Player;//子弹按钮（UI） _玩家
        private CanvasGroup shootBulletBtn_CanvasGroup_Player;

        public PlayerHp PlayerHp_Scr;
        public PlayerManager PlayerManager_Scr;
        public F3DBeam F3DBeam_Scr;

        public GameObject PlayerDeadImage;
        private Button RestartBtn_Button;

        public GameObject DragonDeadImage;
        private Button NextRestartBtn_Button;


        /// <summary>
        /// Tutorial hint panels, taken in child order from the newbie panel.
        /// </summary>
        private GameObject[] Course_GameObj = new GameObject[6];//左到右由1至XX建立GameObject变量。
        private GameObject CAPION_GameObject;//CAPTION父物体GameObject
        /// <summary>
        /// Step flags for the tutorial. Flags 0 to 3 chain the timed intro in GameHint. Flags 4 and
        /// 5 arm one-shot hints that fire on the first dragon hit and the first full energy bar.
        /// </summary>
        private bool[] isUIHint = new bool[7];
        /// <summary>
        /// Grows by 0.1 per second, so a threshold of 0.05 is half a second and 0.5 is five
        /// seconds.
        /// </summary>
        private float UIHintTimer = 0;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Every lookup below uses hard-coded child names, so renaming a child in the hierarchy
            // breaks Start with a null reference.
            Canvas_World = transform.FindChild("Canvas_World").gameObject;

            DragonHpScrollbar_Dragon = Canvas_World.transform.FindChild("DragonHPScrollbar").gameObject;
            dragonHp_Scrollbar_Dragon = DragonHpScrollbar_Dragon.transform.GetComponent<Scrollbar>();
            // The bars use size as the fill fraction; value 0 keeps the filled part anchored at
            // the start edge.
            dragonHp_Scrollbar_Dragon.value = 0;
            dragonHp_Scrollbar_Dragon.size = 1;

            PlayerUIController_Player = Canvas_World.transform.FindChild("PlayerUIController").gameObject;

            PlayerHpScrollbar_Player = PlayerUIController_Player.transform.FindChild("PlayerHPScrollbar").gameObject;
            playerHp_Scrolllbar_Player = PlayerHpScrollbar_Player.transform.GetComponent<Scrollbar>();
            playerHp_Scrolllbar_Player.value = 0;
            playerHp_Scrolllbar_Player.size = 1;

            EnergyScrolllbar_Player = PlayerUIController_Player.transform.FindChild("EnergyScrollbar").gameObject;
            energy_Scrollbar_Player = EnergyScrolllbar_Player.transform.GetComponent<Scrollbar>();
            energy_Scrollbar_Player.value = 0;
            // Energy starts empty and fills through PlayerEnergyChange.
            energy_Scrollbar_Player.size = 0;

            BulletBg_Player = PlayerUIController_Player.transform.FindChild("BulletBg").gameObject;
            BulletImageMaskParent_Player = BulletBg_Player.transform.FindChild("ShelterImageCor").gameObject;
            for (int i = 0; i < bulletImageMask_Player.Length; i++)
            {
                bulletImageMask_Player[i] = BulletImageMaskParent_Player.transform.GetChild(i).gameObject;
            }

            LeaserCount_Player = PlayerUIController_Player.transform.FindChild("LeaserCount").gameObject;
            for (int i = 0; i < leaserImage_Player.Length; i++)
            {
                leaserImage_Player[i] = LeaserCount_Player.transform.GetChild(i).gameObject.transform.GetComponent<Image>();
            }
            laserImageStartColor = leaserImage_Player[0].color;

            LeaserBtn_Player = Canvas_World.transform.FindChild("LeaserBtn").gameObject;
            leaser_Button_Player = LeaserBtn_Player.transform.GetComponent<Button>();
            leaserBtn_CanvasGroup_Player = LeaserBtn_Player.transform.GetComponent<CanvasGroup>();

            ShootBulletBtn_Player = Canvas_World.transform.FindChild("ShootBulletBtn").gameObject;
            shootBullet_Button_Player = ShootBulletBtn_Player.transform.GetComponent<Button>();
            shootBulletBtn_CanvasGroup_Player = ShootBulletBtn_Player.transform.GetComponent<CanvasGroup>();

            PlayerDeadImage = Canvas_World.transform.FindChild("PlayerDeadImage").gameObject;
            RestartBtn_Button = PlayerDeadImage.transform.FindChild("RestartButton").transform.GetComponent<Button>();

            DragonDeadImage = Canvas_World.transform.FindChild("DragonDeadImage").gameObject;
            NextRestartBtn_Button = DragonDeadImage.transform.FindChild("NextRestartButton").transform.GetComponent<Button>();

            CAPION_GameObject = Canvas_World.transform.FindChild("NewbiePanel").gameObject;
            for (int i = 0; i < Course_GameObj.Length; i++)
            {
                Course_GameObj[i] = CAPION_GameObject.transform.GetChild(i).gameObject;
            }
            for (int i = 0; i < isUIHint.Length; i++)
            {
                isUIHint[i] = false;
            }
            // Only the first step is armed; GameHint advances the rest in order.
            isUIHint[0] = true;

            //设置为HRUI层
            PlayerUtils.SetAsHRUI(Canvas_World.gameObject, true);
            // The world canvas is reparented to the player's center object so it moves with the
            // player.
            Canvas_World.transform.SetParent(PlayerData.mediaPlayerData.centerObject.transform);

            //跳出系统监听
            PlayerUtils.playerEscape += PlayerManager_playerEscapeEvent;
        }

        //用户监听、结束游戏
        public bool IsEscapeEvnt = false;
        void PlayerManager_playerEscapeEvent()
        {
            // Once set, this flag is never cleared in this class, so Update stops driving the HUD
            // for the rest of the session.
            IsEscapeEvnt = true;
        }

        #region UI绑定函数
        /// <summary>
        /// Expects health as a fraction of maximum, e.g. 150 of 200 gives 0.75.
        /// </summary>
        public void PlayerHpUI_Update(float Hp_Player)
        {
            playerHp_Scrolllbar_Player.size = Hp_Player;
        }

        public void DragonHpUI_Update(float Hp_Dragon)
        {
            // Same fraction convention as the player bar.
            dragonHp_Scrollbar_Dragon.size = Hp_Dragon;

            // On the first hit after the intro hints finish, hint panel 3 is shown once and
            // auto-hidden after five seconds.
            if (isUIHint[4])
            {
                Course_GameObj[3].gameObject.SetActive(true);
                StartCoroutine(Hinde(3));
                isUIHint[4] = false;
            }
        }

        #region UI Btn按钮
        public void DenfendBtnClick()
        {
            // Defence is only raised while the player is alive; Update also calls this on a cursor
            // click.
            if (PlayerHp_Scr.PlayerHp_Player > 0)
            {
                PlayerHp_Scr.DefendMode_Player.SetActive(true);
            }
        }
        public void LeaserBtnClick()
        {
            // The exact alpha check means the button only works once LeaserBtnShowHide has fully
            // faded it in. Clicking then switches the player into laser mode and swaps in the
            // button that switches back.
            if (leaserBtn_CanvasGroup_Player.alpha == 1 && PlayerHp_Scr.PlayerHp_Player > 0)
            {
                ShootBulletBtn_Player.gameObject.SetActive(true);
                LeaserBtn_Player.gameObject.SetActive(false);
                PlayerManager_Scr.isLeaserBulet_Player = true;
                PlayerManager_Scr.isUILayer = false;
            }
        }
        public void ShootBulletBtnClick()
        {
            // Leaves laser mode and turns off the laser fire point, restoring the laser button.
            if (PlayerHp_Scr.PlayerHp_Player > 0)
            {
                ShootBulletBtn_Player.gameObject.SetActive(false);
                LeaserBtn_Player.gameObject.SetActive(true);
                PlayerManager_Scr.isLeaserBulet_Player = false;
                PlayerManager_Scr.Laser_RightFirePoint_Player.SetActive(false);
                PlayerManager_Scr.isUILayer = false;
            }
        }
        #endregion

        #region Leaser激光
        public void PlayerEnergyChange(float energy)
        {
            // Adds to the bar's fill; Unity clamps Scrollbar.size to the 0 to 1 range, so
            // overshoot is lost rather than carried over.
            energy_Scrollbar_Player.size += energy;
            LeaserCoutShow();
        }

        private void LeaserCoutShow()
        {
            // A full bar converts into one laser charge while fewer than five are held. At five
            // charges the bar stays full and nothing changes until a charge is spent.
            if (energy_Scrollbar_Player.size >= 1 && PlayerManager_Scr.leaserCount_Player < 5)
            {
                if (isUIHint[5])
                {
                    Course_GameObj[4].gameObject.SetActive(true);
                    StartCoroutine(Hinde(4));
                    isUIHint[5] = false;
                }
                // The current count doubles as the index of the next empty icon, so it must stay
                // between 0 and 4 here.
                leaserImage_Player[PlayerManager_Scr.leaserCount_Player].color = Color.blue;
                PlayerManager_Scr.leaserCount_Player += 1;
                energy_Scrollbar_Player.size = 0;
                // Each charge also heals 10. For example, 150 of 200 becomes 160 and the bar shows
                // 0.8. The bar is updated before the cap to maximum health below is applied.
                PlayerHp_Scr.PlayerHp_Player += 10;

                PlayerHpUI_Update(PlayerHp_Scr.PlayerHp_Player / PlayerHp_Scr.PlayerStartHp_Player);
                if (PlayerHp_Scr.PlayerHp_Player >= PlayerHp_Scr.PlayerStartHp_Player)
                {
                    PlayerHp_Scr.PlayerHp_Player = PlayerHp_Scr.PlayerStartHp_Player;
                }
            }
        }

        /// <summary>
        /// Restores one charge icon to its empty colour; callers pass the index of the charge just
        /// spent.
        /// </summary>
        public void LaserCountHide(int index)
        {
            leaserImage_Player[index].color = laserImageStartColor;
        }

        /// <summary>
        /// Fades the laser button in at 0.3 alpha per second (about 3.3 s) once a charge exists. It
        /// fades out at 0.5 per second once charges reach zero. The two flags keep the fade-in from
        /// restarting until a fade-out has completed.
        /// </summary>
        private void LeaserBtnShowHide()
        {
            if (PlayerManager_Scr.leaserCount_Player >= 1 && leaserBtn_CanvasGroup_Player.alpha < 1 && !isLeaserShow)
            {
                LeaserBtn_Player.gameObject.SetActive(true);
                leaserBtn_CanvasGroup_Player.alpha += Time.deltaTime * 0.3f;
                if (leaserBtn_CanvasGroup_Player.alpha >= 1)
                {
                    leaserBtn_CanvasGroup_Player.alpha = 1;
                    isLeaserHide = true;
                    isLeaserShow = true;
                }
            }
            if (PlayerManager_Scr.leaserCount_Player <= 0 && isLeaserHide)
            {
                leaserBtn_CanvasGroup_Player.alpha -= Time.deltaTime * 0.5f;
                // The fade-out snaps to zero near 0.05 and then leaves laser mode entirely. That
                // hides both mode buttons and switches off the beam and fire point.
                if (leaserBtn_CanvasGroup_Player.alpha <= 0.05f)
                {
                    leaserBtn_CanvasGroup_Player.alpha = 0;
                    isLeaserHide = false;
                    isLeaserShow = false;
                    LeaserBtn_Player.SetActive(false);
                    ShootBulletBtn_Player.SetActive(false);
                    PlayerManager_Scr.isLeaserBulet_Player = false;
                    PlayerManager_Scr.Laser_Beam_Red_Player.SetActive(false);
                    PlayerManager_Scr.Laser_RightFirePoint_Player.SetActive(false);
                    PlayerManager_Scr.isUILayer = false;
                }
            }
        }
        #endregion

        #region PlayerDead
        public void ShowPlayerDeadImage()
        {
            PlayerDeadImage.SetActive(true);
        }
        /// <summary>
        /// Full reset after player death: the dragon returns to 1500 health and the player to 200.
        /// Ammo, energy and laser charges are also reset, and both bars are refilled.
        /// </summary>
        public void PlayerRestartBtn()
        {
            DragonHp_Scr.dragonHp_Dragon = 1500;
            DragonHp_Scr.dragonStartHp_Dragon = DragonHp_Scr.dragonHp_Dragon;

            dragonHp_Scrollbar_Dragon.value = 0;

            dragonHp_Scrollbar_Dragon.size = 1;

            PlayerHp_Scr.PlayerHp_Player = 200;
            PlayerHp_Scr.PlayerStartHp_Player = PlayerHp_Scr.PlayerHp_Player;
            playerHp_Scrolllbar_Player.value = 0;
            playerHp_Scrolllbar_Player.size = 1;

            F3DBeam_Scr.EmpiricalValue = 0.01f;

            energy_Scrollbar_Player.size = 0;
            // Refills the clip to 15 rounds; NewClip clears every spent-round overlay to match,
            // and the mask index restarts at the first overlay.
            PlayerManager_Scr.bulletCount_Player = 15;
            NewClip();
            PlayerManager_Scr.bulletMaskIndex = 0;
            PlayerManager_Scr.leaserCount_Player = 0;

            for (int i = 0; i < leaserImage_Player.Length; i++)
            {
                leaserImage_Player[i].color = laserImageStartColor;
            }
            PlayerDeadImage.gameObject.SetActive(false);
            PlayerManager_Scr.isUILayer = false;
            PlayerManager_Scr.isLeaserBulet_Player = false;
        }
        #endregion

        #region Dragon Dead
        /// <summary>
        /// Hides the fight HUD and drops any held laser charges while the victory panel is shown.
        /// </summary>
        public void ShowDragonDeadImage()
        {
            DragonDeadImage.SetActive(true);
            DragonHpScrollbar_Dragon.gameObject.SetActive(false);
            PlayerUIController_Player.gameObject.SetActive(false);
            PlayerHpScrollbar_Player.gameObject.SetActive(false);

            PlayerManager_Scr.isLeaserBulet_Player = false;
            PlayerManager_Scr.leaserCount_Player = 0;
            LeaserBtn_Player.gameObject.SetActive(false);
            leaserBtn_CanvasGroup_Player.alpha = 0;
            ShootBulletBtn_Player.gameObject.SetActive(false);
        }
        /// <summary>
        /// Starts a harder round after a win by raising each maximum. Player health gains 100, e.g.
        /// 200 to 300, and the dragon gains 500, e.g. 1500 to 2000. Ammo, energy and charges reset
        /// as on a death restart.
        /// </summary>
        public void NextRestartBtn()
        {
            PlayerHp_Scr.PlayerHp_Player = PlayerHp_Scr.PlayerStartHp_Player + 100;
            PlayerHp_Scr.PlayerStartHp_Player = PlayerHp_Scr.PlayerHp_Player;
            playerHp_Scrolllbar_Player.value = 0;
            playerHp_Scrolllbar_Player.size = 1;

            energy_Scrollbar_Player.size = 0;
            PlayerManager_Scr.bulletCount_Player = 15;
            F3DBeam_Scr.EmpiricalValue = 0.01f;
            NewClip();
            PlayerManager_Scr.bulletMaskIndex = 0;
            PlayerManager_Scr.leaserCount_Player = 0;

            for (int i = 0; i < leaserImage_Player.Length; i++)
            {
                leaserImage_Player[i].color = laserImageStartColor;
            }

            DragonHp_Scr.dragonHp_Dragon = DragonHp_Scr.dragonStartHp_Dragon + 500;
            DragonHp_Scr.dragonStartHp_Dragon = DragonHp_Scr.dragonHp_Dragon;
            dragonHp_Scrollbar_Dragon.value = 0;

            dragonHp_Scrollbar_Dragon.size = 1;
            PlayerManager_Scr.isUILayer = false;
            PlayerManager_Scr.isLeaserBulet_Player = false;

            // The HUD pieces hidden in ShowDragonDeadImage are shown again.
            DragonDeadImage.gameObject.SetActive(false);
            DragonHpScrollbar_Dragon.gameObject.SetActive(true);
            PlayerHpScrollbar_Player.gameObject.SetActive(true);
            PlayerUIController_Player.gameObject.SetActive(true);
        }
        #endregion

        public void ChangeBulletMask(int index)
        {
            // Shows the overlay covering one spent round; the index must be within the 15
            // overlays.
            bulletImageMask_Player[index].SetActive(true);
        }

        public void NewClip()
        {
            for (int i = 0; i < bulletImageMask_Player.Length; i++)
            {
                bulletImageMask_Player[i].SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// Everything here is skipped after the escape event.
        /// </summary>
        private void Update()
        {
            if (!IsEscapeEvnt)
            {
                LeaserBtnShowHide();

                //引导
                GameHint();

                #region 下段鼠标点击会出发策划几个功能     
                // A held click raises the defence only once. The latch clears after a click, and
                // it is re-armed only when the click is released or the cursor is disabled. Clicks
                // are ignored while the dragon flies, while the UI-layer flag is set, or once the
                // dragon is dead.
                if (PlayerData.cursorData.cursorClick && isCursorClick && !animDragon.IsPlaying("fly") && !PlayerManager_Scr.isUILayer && DragonHp_Scr.dragonHp_Dragon > 0)
                {
                    DenfendBtnClick();
                    isCursorClick = false;
                }

                // The latch starts false, so the first click only counts after a frame without a
                // click.
                if (!PlayerData.cursorData.cursorClick || !PlayerData.cursorData.cursorEnabled)
                {
                    isCursorClick = true;
                }
                #endregion

                // Defence is forced off for as long as the fly animation plays.
                if (animDragon.IsPlaying("fly"))
                {
                    PlayerHp_Scr.DefendMode_Player.SetActive(false);
                }

                // With the dragon dead, the laser beam and its sound are kept off every frame.
                if (DragonHp_Scr.dragonHp_Dragon <= 0)
                {
                    PlayerManager_Scr.Laser_Beam_Red_Player.gameObject.SetActive(false);
                    PlayerManager_Scr.audio_Laser.Stop();
                }
            }
        }

        //游戏呢提示系统
        private void GameHint()
        {
            // Timed intro: the first hint appears after about half a second. Each later hint
            // replaces the previous one after about five seconds. After the third hint hides, the
            // event-driven hints are armed.
            UIHintTimer += Time.deltaTime * 0.1f;
            if (isUIHint[0] && UIHintTimer >= 0.05f)
            {
                Course_GameObj[0].gameObject.SetActive(true);
                UIHintTimer = 0;
                isUIHint[0] = false;
                isUIHint[1] = true;
            }
            // Each step resets the timer and passes to the next flag, so only one step fires per
            // interval.
            if (isUIHint[1] && UIHintTimer >= 0.5f)
            {
                Course_GameObj[0].gameObject.SetActive(false);
                Course_GameObj[1].gameObject.SetActive(true);
                UIHintTimer = 0;
                isUIHint[1] = false;
                isUIHint[2] = true;
            }
            if (isUIHint[2] && UIHintTimer >= 0.5f)
            {
                Course_GameObj[1].gameObject.SetActive(false);
                Course_GameObj[2].gameObject.SetActive(true);
                UIHintTimer = 0;
                isUIHint[2] = false;
                isUIHint[3] = true;
            }
            if (isUIHint[3] && UIHintTimer >= 0.5f)
            {
                Course_GameObj[2].gameObject.SetActive(false);
                UIHintTimer = 0;
                isUIHint[3] = false;
                isUIHint[4] = true;
                isUIHint[5] = true;
                isUIHint[6] = true;
            }
        }

        #region 引导消失协程
        /// <summary>
        /// Hides a hint panel after five seconds of scaled game time.
        /// </summary>
        IEnumerator Hinde(int index)
        {
            yield return new WaitForSeconds(5);
            Course_GameObj[index].gameObject.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Set when the laser button finishes fading in; blocks another fade-in until the fade-out
        /// resets it.
        /// </summary>
        private bool isLeaserShow = false;
        /// <summary>
        /// Allows the fade-out only after a completed fade-in.
        /// </summary>
        private bool isLeaserHide = false;
        /// <summary>
        /// Click latch for the defence trigger in Update.
        /// </summary>
        private bool isCursorClick = false;
    }
}
