/*
 * Runs the harpoon-fishing round. Once the player starts, it mounts a muzzle object on the
 * player's centre object and turns each action-1 input into a pooled harpoon shot, which costs 10
 * points and is limited by a 20-frame cooldown held in t. The "抓鱼" action method handles a hit:
 * FishProbability decides from the fish type whether it is caught. A catch spawns a replacement
 * fish, shows a rising coin and fades the fish out; a miss sends the harpoon through a tumble
 * routine. Shared game state lives in SysDefine, and other components are reached by action name
 * through MethodDistribution, so each coroutine restores colour, rotation, parent or collider
 * before deactivating an object.
 */
using MethodCenter;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ARGame;
using HRKit.Player;
using DG.Tweening;


/// <summary>
/// 游戏逻辑控制脚本
/// </summary>
namespace FishGame
{
#pragma warning disable 612
    public class GameController :BaseMehod
    {

        /// <summary>
        /// Crosshair texture passed to the eye-aim call when the player starts.
        /// </summary>
        public Texture2D _zx;
        /// <summary>
        /// Coin textures indexed by SetCoinTexture (0 copper, 1 silver, 2 gold), so at least three
        /// entries are needed.
        /// </summary>
        public Texture[] _texture;
        public GameObject _gold;
        /// <summary>
        /// Harpoon prefab; its name also serves as the pool key in OnFire.
        /// </summary>
        public GameObject _harpoon;
        /// <summary>
        /// Muzzle prefab, instantiated on playerStart and used as the parent of every spawned
        /// harpoon.
        /// </summary>
        public GameObject ShotPrefab;//枪口动画
        /// <summary>
        /// 倒计时t
        /// </summary>
        private float t=0f;
        /// <summary>
        /// Cooldown length in frames and also the "ready" value: OnFire fires only while t equals
        /// it, and Awake starts t at this value so the first shot goes through.
        /// </summary>
        private float TimeChange = 20f;
        private AudioSource audioSource;
#pragma warning restore 612



        /// <summary>
        /// Besides binding methods, hooks player escape to GameManager.GameOver and player start to
        /// the muzzle setup.
        /// </summary>
        void Awake()
        {
            // 绑定事件
            BindObjectWithAllMethod();

            //计时器
            t = TimeChange;
            audioSource = GetComponent<AudioSource>();
            HRKit.Player.PlayerUtils.playerEscape += GameManager.M_Instance.GameOver;
            HRKit.Player.PlayerUtils.playerStart += Instance_playerStart;

        }
        private GameObject shot;



        /// <summary>
        /// Sets a blue 50x50 aim marker. The fire handler is hooked only after shot exists, since
        /// OnFire spawns harpoons under shot.transform.
        /// </summary>
        void Instance_playerStart()
        {
            HRKit.Player.PlayerUtils.SetEyesAim(new HRKit.Player.Internal.EyesAimData(_zx, Color.blue, new Vector2 (50,50)));
            shot = Instantiate(ShotPrefab);
            // Parents the muzzle to the player's centre object; the local pose set below places it
            // 0.7 units below that object's origin, facing the same way.
            shot.transform.SetParent(PlayerData.mediaPlayerData.centerObject.transform);
            HRKit.Player.PlayerControl.action1StateEvent += OnFireControl;
            shot.transform.localRotation = Quaternion.identity;
            shot.transform.localPosition = new Vector3(0, -0.7f, 0);
        }


        /// <summary>
        /// The state value is ignored, so every action-1 state event triggers OnFire.
        /// </summary>
        private void OnFireControl(int state)
        {
            OnFire();
        }

        public void OnFire()
        {
            // Cooldown gate: t is 0 right after a shot and TimeControl raises it by 1 per frame,
            // so the next shot is possible 20 frames later.
            if (t != TimeChange)
            {
                return;
            }

            if (SysDefine.IsPlayingGame && SysDefine.ShootSwitch)
            {
                // Takes a harpoon from the pool under the prefab's name, parented to the muzzle;
                // 8f is passed through to the pool.
                GameObject harpoon = GameProjectPool.GetInstance().CreateGameObjectFX(_harpoon.name, _harpoon, shot.transform, 8f);
                MethodDistribution.UseActionMethod("播放", shot.transform);

                // Speed is read from SysDefine on every shot, so a change to HarpoonSpeed applies
                // from the next harpoon on.
                harpoon.GetComponent<HarpoonMove>().HarpoonSpeed = SysDefine.HarpoonSpeed;
                Shoot(harpoon); //射出的子弹也需要改变速度

                // Each shot costs 10 points, clamped at 0: a score of 25 becomes 15, and a score
                // of 5 becomes 0, which ends the game just below.
                SysDefine.CurrentScore = Mathf.Max(SysDefine.CurrentScore - 10, 0);
                MethodDistribution.UseActionMethod("更新分数");
                if (SysDefine.CurrentScore<=0)
                {
                    SysDefine.CurrentScore = 0;
                    GameManager.M_Instance.GameOver();
                }

                // The cooldown starts only here, so input rejected by the
                // IsPlayingGame/ShootSwitch check starts no cooldown.
                t = 0;
                StartCoroutine(TimeControl());
            }
        }

        #region 获取倒计时
        /// <summary>
        /// 获取倒计时事件
        /// </summary>
        /// <returns></returns>
        private IEnumerator TimeControl()
        {
            // Counts one per frame; t only takes whole values from 0 to 20, so the float equality
            // test does reach its end.
            while (t != TimeChange)
            {
                t++;

                yield return null;
            }
        }
        #endregion

        /// <summary>
        /// 射击控制
        /// </summary>
        /// <param name="bullet"></param>
#pragma warning disable 612
        public void Shoot(GameObject bullet)
        {
            // Screen centre with z of 0, which ScreenToWorldPoint maps at zero distance from the
            // camera. The aim point is then 1000 units along the centre object's forward from
            // there, and LookAt turns the bullet toward it.
            Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2);
            Vector3 world = Camera.main.ScreenToWorldPoint(pos);
            world += PlayerData.mediaPlayerData.centerObject.transform.forward * 1000;
            bullet.transform.LookAt(world);
        }
#pragma warning restore 612


#pragma warning disable 612
        #region 抓住鱼进行一系列的游戏逻辑
        /// <summary>
        /// 抓住鱼进行一系列的游戏逻辑
        /// </summary>
        /// <param name="list"></param>
        [ActionMethod("抓鱼")]
        public void GrabFish(AllMehodRequestList list)
        {
            // Argument 0 is the fish that was hit and argument 1 the harpoon.
            Transform fish = list.GetIndex<Transform>(0);
            Transform harpoon = list.GetIndex<Transform>(1);
            // The fish type comes from the object name before the first '(': an instance named
            // "X(Clone)" parses as "X". A name that is not a FishType member makes Enum.Parse
            // throw.
            bool caught = FishProbability.GrabFishProbability((FishType)Enum.Parse(typeof(FishType), fish.name.Split('(')[0]));

            if (caught)
            {
                SysDefine.CurrentFishNumber--;
                Refreshfish();
                ShowGoldEffect(fish);
                // Sticks the harpoon onto the fish's HarpoonPosition child with a zeroed local
                // pose.
                harpoon.SetParent(UnityHelper.FinTheChildNode(fish.gameObject, "HarpoonPosition"));
                harpoon.localPosition = Vector3.zero;
                harpoon.localRotation = Quaternion.identity;
                // ResetHarpoon runs on this controller, not on the harpoon, so it still runs after
                // the harpoon is deactivated on the next line, and later detaches it from the
                // fish.
                StartCoroutine(ResetHarpoon(harpoon.gameObject));
                harpoon.gameObject.SetActive(false);
                FishCaught(fish);
                // This method does not change CurrentScore itself; it only asks the score display
                // to refresh.
                MethodDistribution.UseActionMethod("更新分数");
            }
            else
            {
                // A miss leaves the fish untouched and only animates the harpoon.
                StartCoroutine(HarpoonMiss(harpoon));
            }
        }
        #endregion
#pragma warning restore 612

        #region 分发鱼
        private void Refreshfish()
        {
            // Keeps the fish count topped up: a count of 27 or less after a catch requests one new
            // fish, and 28 or more requests none.
            if (SysDefine.CurrentFishNumber > 27)
            {
                return;
            }
            MethodDistribution.UseActionMethod("生成鱼", 1);
        }
        #endregion
        #region 分配金币
        /// <summary>
        /// 分配金币
        /// </summary>
        /// <param name="fish"></param>
        private void SetCoinTexture(Transform fish)
        {
            // Only Gold, Silver and Copper change the texture; any other value leaves the material
            // as it is.
            switch (SysDefine.FishCoinType)
            {
                case CoinType.Gold:
                    UnityHelper.FinTheChildNode(fish.gameObject, "Model").GetComponent<Renderer>().material.SetTexture("_MainTex", _texture[2]);
                    return;
                case CoinType.Silver:
                    UnityHelper.FinTheChildNode(fish.gameObject, "Model").GetComponent<Renderer>().material.SetTexture("_MainTex", _texture[1]);
                    return;
                case CoinType.Copper:
                    UnityHelper.FinTheChildNode(fish.gameObject, "Model").GetComponent<Renderer>().material.SetTexture("_MainTex", _texture[0]);
                    break;
            }
        }
        #endregion


        #region 金币增加的特效UGUI
        /// <summary>
        /// 金币增加的特效UGUI
        /// </summary>
        /// <param name="fish"></param>
        private void ShowGoldEffect(Transform fish)
        {
            // A reused coin still has the alpha that FadeGold took to 0, so an alpha at or below
            // 0.5 is first reset to opaque white.
            var gold = GameProjectPool.GetInstance().CreateGameObject("gold", _gold, this.transform);
            if (UnityHelper.FinTheChildNode(gold.gameObject, "Model").GetComponent<Renderer>().material.color.a <= 0.5f)
            {
                UnityHelper.FinTheChildNode(gold.gameObject, "Model").GetComponent<Renderer>().material.SetColor("_Color", Color.white);
            }
            SetCoinTexture(gold.transform);
            gold.transform.position = fish.transform.position;
            // The coin rises 2 units over 2 s from the fish's position while facing the camera;
            // its fade starts 0.3 s later, and SetFalse is given 4f.
            gold.transform.DOMoveY(fish.transform.position.y+2, 2);
            gold.transform.LookAt(Camera.main.transform.position);
            StartCoroutine(FadeGold(UnityHelper.FinTheChildNode(gold.gameObject, "Model").GetComponent<Renderer>()));
            GameProjectPool.GetInstance().SetFalse(gold, 4f);
        }

        #endregion
        #region 鱼被抓住后消失
        private void FishCaught(Transform fish)
        {
            // Disabling the collider stops the fish from being hit again, and movement stops while
            // it fades.
            fish.GetComponent<BoxCollider>().enabled = false;
            fish.GetComponent<FishMove>().isFishMove = false;
            var dir = PlayerData.mediaPlayerData.centerObject.transform.position - fish.position;
            // The sign of the cross product's y tells which side the centre object is on. With
            // fish forward (0,0,1) and direction (1,0,0), y is +1, giving a +60 degree roll around
            // z; otherwise the roll is -60.
            if (Vector3.Cross(fish.forward, dir.normalized).y > 0)
            {
                fish.rotation = Quaternion.Euler(fish.eulerAngles.x, fish.eulerAngles.y, fish.eulerAngles.z + 60);
            }
            else
            {
                fish.rotation = Quaternion.Euler(fish.eulerAngles.x, fish.eulerAngles.y, fish.eulerAngles.z - 60);
            }
            // This 0.5 s fade to Color.clear is what ends the loop in FishDisappear.
            UnityHelper.FinTheChildNode(fish.gameObject, "default").GetComponent<Renderer>().material.DOColor(Color.clear, 0.5f);
            StartCoroutine(FishDisappear(fish));
        }
        /// <summary>
        /// Floats the fish upward one unit per second until its material is clear. It then restores
        /// colour, rotation, movement, animation and collider before deactivating the fish, so a
        /// reactivated fish starts in its normal state.
        /// </summary>
        private IEnumerator FishDisappear(Transform hitTransform)
        {
            Renderer render = UnityHelper.FinTheChildNode(hitTransform.gameObject, "default").GetComponent<Renderer>();
            UnityHelper.FinTheChildNode(hitTransform.gameObject, "Model").GetComponent<Animation>().Stop();
            while (true)
            {
                hitTransform.Translate(Vector3.up * Time.deltaTime);
                if (render.material.color == Color.clear)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            render.material.color = Color.white;
            // Rotation is reset to identity, not to the rotation the fish had before the tilt.
            hitTransform.rotation = Quaternion.identity;

            hitTransform.GetComponent<FishMove>().isFishMove = true;

            UnityHelper.FinTheChildNode(hitTransform.gameObject, "Model").GetComponent<Animation>().Play();

            hitTransform.GetComponent<BoxCollider>().enabled = true;

            hitTransform.gameObject.SetActive(false);
        }
        #endregion
        #region 钩子射出
        /// <summary>
        /// 钩子射出
        /// </summary>
        /// <param name="harpoon"></param>
        private IEnumerator HarpoonMiss(Transform harpoon)
        {
            // Two passes of 1.5 s each, 3 s in all. Each pass sets IsRotate, points the harpoon
            // along normalised (1,-1,0), 45 degrees between +x and -y, sets speed 3, then clears
            // IsRotate and calls InitModel.
            int index = 0;
            while (index < 2)
            {
                harpoon.GetComponent<HarpoonMove>().IsRotate = true;
                harpoon.transform.forward = new Vector3(1, -1, 0).normalized;
                harpoon.GetComponent<HarpoonMove>().HarpoonSpeed = 3f;

                yield return new WaitForSeconds(1.5f);

                harpoon.GetComponent<HarpoonMove>().IsRotate = false;
                harpoon.GetComponent<HarpoonMove>().InitModel();
                index++;
            }
        }

        #endregion

        /// <summary>
        /// 钩子回收
        /// </summary>
        /// <param name="obj"></param>
        private IEnumerator ResetHarpoon(GameObject obj)
        {
            // After 1 s the harpoon is detached, moved to the world origin with identity rotation
            // and left inactive.
            yield return new WaitForSeconds(1);

            obj.transform.parent = null;
            obj.transform.position = Vector3.zero;
            obj.transform.rotation = Quaternion.identity;
            obj.SetActive(false);

        }

        #region Material的渲染模式
        /// <summary>
        /// Marked obsolete. It sets blend factors, depth write, keywords and render queue for four
        /// modes in the pattern of Unity's Standard shader; other modes leave the material
        /// unchanged.
        /// </summary>
        [System.Obsolete("这是一个弃用的定义材质类型方法")]
        public static void SetMaterialRenderingMode(Material material, RenderingMode renderingMode)
        {
            switch (renderingMode)
            {
                case RenderingMode.Opaque://不透明
                    material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                    material.SetInt("_ZWrite", 1);
                    material.DisableKeyword("_ALPHATEST_ON");
                    material.DisableKeyword("_ALPHABLEND_ON");
                    material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    // -1 makes the material use its shader's own queue; 2450 and 3000 below are
                    // the AlphaTest and Transparent queues.
                    material.renderQueue = -1;
                    break;
                case RenderingMode.Cutout://裁剪
                    material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                    material.SetInt("_ZWrite", 1);
                    material.EnableKeyword("_ALPHATEST_ON");
                    material.DisableKeyword("_ALPHABLEND_ON");
                    material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    material.renderQueue = 2450;
                    break;
                case RenderingMode.Fade://渐淡
                    material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                    material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    material.SetInt("_ZWrite", 0);
                    material.DisableKeyword("_ALPHATEST_ON");
                    material.EnableKeyword("_ALPHABLEND_ON");
                    material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    material.renderQueue = 3000;
                    break;
                // Premultiplied alpha: the source colour is added unscaled (One), whereas Fade
                // scales it by SrcAlpha.
                case RenderingMode.Transparent://渐隐
                    material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    material.SetInt("_ZWrite", 0);
                    material.DisableKeyword("_ALPHATEST_ON");
                    material.DisableKeyword("_ALPHABLEND_ON");
                    material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                    material.renderQueue = 3000;
                    break;
            }
        }
        #endregion

        #region 金币的协程
        
        /// <summary>
        /// 金币
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        private IEnumerator FadeGold(Renderer render)
        {
            // The coin stays fully opaque for 0.3 s before DOFade takes its alpha to 0 over 2 s.
            yield return new WaitForSeconds(0.3f);

            render.material.DOFade(0, 2);
        }
        #endregion

 #pragma warning restore 612
    }
}
