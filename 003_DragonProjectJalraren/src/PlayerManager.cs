/*
 * Reads player input and runs both weapons: a held red beam that works only while DragonMove
 * reports the dragon flying, and charged laser shots that fire on release. At Start it parents the
 * player under the HRKit centre object and subscribes the Bluetooth handlers. Each Update, while
 * the player and dragon are alive and no escape event is active, it polls mouse or Bluetooth input
 * by controller type. DragonMove writes isCanAttackDragon, UILayerController writes isUILayer, and
 * the flags below track press and release so each action happens once per press.
 */
using HRKit.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DragonProject_Jalraren
{
    public class PlayerManager : MonoBehaviour
    {
        
        //激光弹预置体
        public GameObject LaserBulletPrefab_Player;
        //子弹
        public int bulletCount_Player = 15;
        //激光炮剩余的个数
        public int leaserCount_Player = 0;
        //是否处于子弹模式
        public bool isLeaserBulet_Player = false;
        //玩家子弹转轮遮罩索引
        public int bulletMaskIndex = 0;
        //是否可以攻击
        public bool isCanAttackDragon = false;
        //枪轮控制
        private Animation animGun_Player;
        //子弹发射位置
        private Transform FireBullet_Player;
        private AudioSource audio_Player;
        //枪激光模式
        public GameObject Laser_Beam_Red_Player;
        public GameObject Laser_RightFirePoint_Player;
        private PlayerHp PlayerHp_Sr;
        //是否处于UI层
        public bool isUILayer = false;
        public AudioSource audio_Laser;
        public AudioClip[] audioClip;
        /// <summary>
        /// Mouse latch: set once the button is up or the cursor is disabled, and cleared when a
        /// press starts the beam or a charge, so one press gives one action.
        /// </summary>
        private bool isCursorClick = false;
        /// <summary>
        /// True from the start of a charge until the release that fires it.
        /// </summary>
        private bool isShootLaserBullet = false;
        private bool isPlayerAttack = false;
        /// <summary>
        /// Bluetooth Key1 state: "down" tracks the held button. "click" is set on each press and
        /// release and cleared when the beam turns on, so the beam starts only once per hold.
        /// </summary>
        private bool isBluetoothHandleDown = false;
        private bool isBluetoothHandleUp = false;
        private bool isBluetoothHandleClick = false;
        /// <summary>
        /// Counts Key1 events only so DenfendBtnClick runs on the very first one.
        /// </summary>
        private int GameCount = 0;
        /// <summary>
        /// Its parity picks which weapon button a Key2 press triggers.
        /// </summary>
        private int BluetoothClickCount = 0;

        private void Start()
        {
            FireBullet_Player = base.transform.FindChild("Gun/b_Root_Weapon/Fire").transform;
            Laser_RightFirePoint_Player = FireBullet_Player.transform.FindChild("Laser_RightFirePoint").gameObject;
            animGun_Player = base.transform.FindChild("Gun").GetComponent<Animation>();
            audio_Laser = base.transform.FindChild("Gun").GetComponent<AudioSource>();
            audio_Player = base.transform.GetComponent<AudioSource>();
            PlayerHp_Sr = base.transform.GetComponent<PlayerHp>();

            // Parenting to the HRKit centre object with zero local offset makes the player move
            // with that object.
            transform.SetParent(PlayerData.mediaPlayerData.centerObject.transform);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            // The handlers run whenever HRKit raises these events, even when Update's alive checks
            // skip polling.
            InputBluetoothHandle();
        }

        private void Update()
        {
            if (PlayerHp_Sr.PlayerHp_Player>0&& UIManager.Instance.IsEscapeEvnt==false && UIManager.Instance.DragonHp_Scr.dragonHp_Dragon > 0)
            {
                if (PlayerData.mediaPlayerData.controllerType == HRKit.Player.Internal.PlayerControllerType.Mouse)
                {
                    InputMouseApp();
                }
                if (PlayerData.mediaPlayerData.controllerType == HRKit.Player.Internal.PlayerControllerType.BluetoothHandle)
                {
                    PlayerBluetoothAttack();
                }
            }
        }

        private void InputMouseApp()
        {
            // Beam mode: a new press made over the scene turns the beam on only while the dragon
            // flies. A press made while the dragon hovers leaves the latch set, so if the button
            // is still held, the beam starts as soon as flight resumes.
            if (PlayerData.cursorData.cursorClick && isCursorClick && isCanAttackDragon && !isLeaserBulet_Player && !isUILayer)
            {
                isCursorClick = false;
                Laser_Beam_Red_Player.gameObject.SetActive(true);
                audio_Laser.PlayOneShot(audioClip[0], 1);
                audio_Laser.Play();
            }
            // Holding the button when an attack starts turns the beam off. Because the latch is
            // cleared, the beam stays off until the button is released and pressed again.
            if (PlayerData.cursorData.cursorClick && !isCursorClick && !isCanAttackDragon && !isLeaserBulet_Player && !isUILayer)
            {
                Laser_Beam_Red_Player.gameObject.SetActive(false);
                audio_Laser.Stop();
            }
            // Releasing the button or disabling the cursor always resets the latch and stops the
            // beam, in either weapon mode.
            if (PlayerData.cursorData.cursorClick == false || PlayerData.cursorData.cursorEnabled == false)
            {
                isCursorClick = true;
                Laser_Beam_Red_Player.gameObject.SetActive(false);
                audio_Laser.Stop();
            }
            // Laser shot mode: a new press starts charging. The shot fires on release or when the
            // cursor becomes disabled, handled below.
            if (PlayerData.cursorData.cursorClick && isLeaserBulet_Player && !isUILayer && isCursorClick && isShootLaserBullet == false)
            {
                if (leaserCount_Player > 0)
                {
                    PlayerLaserDown();
                    isCursorClick = false;
                    isShootLaserBullet = true;
                }
            }
            if (PlayerData.cursorData.cursorClick == false && isShootLaserBullet == true)
            {
                if (leaserCount_Player > 0)
                {
                    PlayerLaserUp();
                    isShootLaserBullet = false;
                }
            }
            if (PlayerData.cursorData.cursorEnabled == false && isShootLaserBullet == true)
            {
                if (leaserCount_Player > 0)
                {
                    PlayerLaserUp();
                    isShootLaserBullet = false;
                }
            }
        }
        /// <summary>
        /// 添加事件监听
        /// </summary>
        private void InputBluetoothHandle()
        {
            PlayerControl.action1StateEvent += BluetoothHandleKey1;
            PlayerControl.action2StateEvent += BluetoothHandleKey2;
        }
        /// <summary>
        /// 蓝牙手柄类型Key1
        /// </summary>
        /// <param name="obj"></param>
        private void BluetoothHandleKey1(int obj)
        {
            if (GameCount==0)
            {
                UIManager.Instance.DenfendBtnClick();
                GameCount++;
            }
            // A value of 0 is handled as a press and 1 as a release. A press also calls the
            // restart handlers when a win or lose image is showing.
            if (obj == 0)
            {
                isBluetoothHandleDown = true;
                isBluetoothHandleClick = true;
                UIEvent();
                if (isLeaserBulet_Player)
                {
                    PlayerLaserDown();
                }
            }
            if (obj == 1)
            {
                isBluetoothHandleDown = false;
                isBluetoothHandleClick = true;
                // Release turns the beam off only while the dragon flies. While it hovers,
                // PlayerBluetoothAttack turns the beam off during the hold.
                if (isCanAttackDragon && !isLeaserBulet_Player)
                {
                    Laser_Beam_Red_Player.gameObject.SetActive(false);
                    audio_Laser.Stop();
                }
                // In laser shot mode, a release fires while a shot is left, as on the mouse path.
                if (isLeaserBulet_Player && leaserCount_Player > 0)
                {
                    PlayerLaserUp();
                }
            }
        }
        /// <summary>
        /// 蓝牙手柄玩家攻击
        /// </summary>
        private void PlayerBluetoothAttack()
        {
            // Polled every frame while Key1 is held. isBluetoothHandleClick limits the beam start
            // to once per press.
            if (isBluetoothHandleDown)
            {
                if (isCanAttackDragon && !isLeaserBulet_Player && isBluetoothHandleClick)
                {
                    Laser_Beam_Red_Player.gameObject.SetActive(true);
                    audio_Laser.PlayOneShot(audioClip[0], 1);
                    audio_Laser.Play();
                    isBluetoothHandleClick = false;
                    Debug.Log("执行发射激光束");
                }
                if (!isCanAttackDragon && !isLeaserBulet_Player && Laser_Beam_Red_Player.activeSelf)
                {
                    Laser_Beam_Red_Player.gameObject.SetActive(false);
                    audio_Laser.Stop();
                }
            }
        }

        private void BluetoothHandleKey2(int obj)
        {
            if (obj == 0)
            {
                // The parity starts from the weapon mode, so a press the button ignored, a restart or
                // the laser button fading out leaves no press lost. Both branches also need the
                // button active and at least one laser shot left.
                BluetoothClickCount = isLeaserBulet_Player ? 1 : 0;
                if (leaserCount_Player>0&&UIManager.Instance.LeaserBtn_Player.gameObject.activeSelf && BluetoothClickCount % 2 == 0)
                {
                    UIManager.Instance.LeaserBtnClick();
                }
                if (leaserCount_Player > 0 && UIManager.Instance.ShootBulletBtn_Player.gameObject.activeSelf && BluetoothClickCount % 2 == 1)
                {
                    UIManager.Instance.ShootBulletBtnClick();
                    BluetoothClickCount = 0;
                }
                if (leaserCount_Player>0)
                {
                    BluetoothClickCount++;
                }
            }
            // This runs for every Key2 event value, not only 0, and calls DenfendBtnClick while
            // the dragon hovers and both sides are alive.
            if (isCanAttackDragon == false && PlayerHp_Sr.PlayerHp_Player > 0 && UIManager.Instance.DragonHp_Scr.dragonHp_Dragon > 0)
            {
                UIManager.Instance.DenfendBtnClick();
            }
        }

        /// <summary>
        /// UI事件
        /// </summary>
        private void UIEvent()
        {
            // A visible lose image calls PlayerRestartBtn, and a visible win image calls
            // NextRestartBtn.
            if (UIManager.Instance.PlayerDeadImage.gameObject.activeSelf)
            {
                UIManager.Instance.PlayerRestartBtn();
            }
            if (UIManager.Instance.DragonDeadImage.gameObject.activeSelf)
            {
                UIManager.Instance.NextRestartBtn();
            }
        }
        /// <summary>
        /// 更新子弹
        /// </summary>
        private void UpdateBullet()
        {
            // With 15 rounds, mask indexes 0 to 14 go to ChangeBulletMask before the reload resets
            // the count to 15 and the index to 0.
            bulletCount_Player--;
            UIManager.Instance.ChangeBulletMask(bulletMaskIndex);
            bulletMaskIndex++;
            if (bulletCount_Player <= 0)
            {
                //播放换弹的动画
                animGun_Player.Play("Reload");
                bulletCount_Player = 15;
                UIManager.Instance.NewClip();
                bulletMaskIndex = 0;
            }
        }
        /// <summary>
        /// 按下发射激光炮
        /// </summary>
        private void PlayerLaserDown()
        {
            // Charging shows the fire-point effect object; PlayerShootLaserBullet hides it again.
            Laser_RightFirePoint_Player.SetActive(true);
            animGun_Player.Play("SMG");
        }
        /// <summary>
        /// 抬起发射激光炮
        /// </summary>
        private void PlayerLaserUp()
        {
            audio_Player.Play();
            PlayerShootLaserBullet();
            // This receives the count after PlayerShootLaserBullet has lowered it, for example 2
            // when a shot is fired with 3 left.
            UIManager.Instance.LaserCountHide(leaserCount_Player);
        }
        /// <summary>
        /// 玩家发射激光弹
        /// </summary>
        private void PlayerShootLaserBullet()
        {
            Laser_RightFirePoint_Player.SetActive(false);
            leaserCount_Player--;
            animGun_Player.Play("Sniper");
            GameObject laserBullet = Instantiate(LaserBulletPrefab_Player);
            laserBullet.SetActive(true);
            laserBullet.transform.position = FireBullet_Player.transform.position;
            laserBullet.transform.rotation = FireBullet_Player.transform.rotation;
            Rigidbody laserBulletBody = laserBullet.transform.GetComponent<Rigidbody>();
            // One AddForce of 1000 along the fire point's forward axis launches the shot. The
            // shot's own script destroys it within 4 seconds.
            laserBulletBody.AddForce(FireBullet_Player.transform.forward * 1000);
        }
    }
}
