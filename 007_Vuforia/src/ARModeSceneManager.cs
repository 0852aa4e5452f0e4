/*
 * Scene manager for AR mode. It takes the home page, secondary page and cover loader from
 * components on its own GameObject. It publishes the current page type as a reactive property, and
 * every change cancels pending cover loads and hides all show planes. On Start it restores the
 * page stored in PlayerManager's playedPageEntrance, and it keeps the SWITCH_VIRTUAL setting
 * button only while the pad is not interactable. Escape cancels loads and disposes the
 * subscriptions made in Start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using UniRx;
using AOT;

/// <summary>
/// AR模式场景管理器
/// </summary>
public class ARModeSceneManager : BaseSceneManager
{
    private static ARModeSceneManager instance;
    /// <summary>
    /// Searches the scene only if Awake has not yet assigned the instance.
    /// </summary>
    public static ARModeSceneManager Instance
    {
        get
        {
            if (ARModeSceneManager.instance == null)
            {
                ARModeSceneManager.instance = FindObjectOfType<ARModeSceneManager>();
            }
            return ARModeSceneManager.instance;
        }
    }

    /// <summary>
    /// 首页面实例
    /// </summary>
    public ARModeHomePage homePage { get; private set; }
    /// <summary>
    /// 子页面实例
    /// </summary>
    public ARModeSecondaryPage secondaryPage { get; private set; }

    /// <summary>
    /// Tiles for one page; callers index up to PAGE_CONTAINE_NUMBER entries, so the list needs at
    /// least that many planes.
    /// </summary>
    public List<ARModeShowPlane> showPlanes;

    /// <summary>
    /// 当前显示的页面类型
    /// </summary>
    public ReactiveProperty<PageType> pageType = new ReactiveProperty<PageType>(PageType.NONE);

    /// <summary>
    /// 首页显示计划
    /// </summary>
    private IDisposable displayPlanes;

    private IDisposable switchPageType;

    private IDisposable padInteractableDisposable;

    /// <summary>
    /// Number of media slots per page; used for page offsets and for the show-plane loop.
    /// </summary>
    public const int PAGE_CONTAINE_NUMBER = 6;

    /// <summary>
    /// 是否允许旋转场景
    /// </summary>
    /// <returns></returns>
    public override bool RotateEnable()
    {
        return true;
    }

    protected override bool ARUseable()
    {
        // AR is offered only while the peripheral pad is not interactable.
        return true && !PlayerManager.Instance.peripheralManager.padInteractable.Value;
    }

    /// <summary>
    /// Cached state: ClickEnabled returns early when the value is unchanged, so repeated calls
    /// don't propagate again.
    /// </summary>
    private bool clickEnabled = true;

    /// <summary>
    /// 启动协程加载UI图片
    /// </summary>
    /// <param name="id">资源ID</param>
    /// <param name="url">网络资源URL</param>
    /// <param name="complete">加载完成的回调</param>
    public void LoadCoverPicture(string id, string url, Action<Texture2D> complete)
    {
        // The subscription is not kept; these loads are cancelled through
        // coverManager.InteruptLoad in LoadCoverPictureDisposable.
        Observable.FromMicroCoroutine(() =>
        {
            return coverManager.LoadCoverPicture(id, url, complete);
        }).Subscribe();
    }

    /// <summary>
    /// 取消未执行完成的封面图片加载任务
    /// </summary>
    public void LoadCoverPictureDisposable()
    {
        coverManager.InteruptLoad();
        PlayerManager.Instance.loadingUIManager.Loading(false);
    }

    private ARModeCoverManager coverManager;

    /// <summary>
    /// Cancels home-page work, detaches the secondary page, stops cover loads and the loading UI,
    /// then disposes the Start subscriptions; padInteractableDisposable is assigned in Start, so
    /// Escape expects Start to have run.
    /// </summary>
    public override void Escape()
    {
        base.Escape();
        homePage.Interupt();
        secondaryPage.Escape();
        LoadCoverPictureDisposable();
        if (displayPlanes != null)
        {
            displayPlanes.Dispose();
        }
        if (switchPageType != null)
        {
            switchPageType.Dispose();
        }
        padInteractableDisposable.Dispose();
    }

    /// <summary>
    /// Called before a media play request so that tiles and flip controls ignore input.
    /// </summary>
    public void PlayMedia()
    {
        ClickEnabled(false);
    }

    public void ClickEnabled(bool enabled)
    {
        if (clickEnabled == enabled)
        {
            return;
        }
        clickEnabled = enabled;
        secondaryPage.ClickEnabled(enabled);
        showPlanes.ForEach(_ => _.ClickEnabled(enabled));
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        homePage = GetComponent<ARModeHomePage>();
        secondaryPage = GetComponent<ARModeSecondaryPage>();
        coverManager = GetComponent<ARModeCoverManager>();
    }

    protected override void Start()
    {
        base.Start();
        PlayerManager.Instance.cursorManager.ActiveDefaultCursor();
        switchPageType = pageType.Subscribe(SwitchPageType);
        DisplayPlanes();
        // Adds or removes SWITCH_VIRTUAL to follow pad interactability; the Contains checks keep
        // it from being listed twice.
        padInteractableDisposable = PlayerManager.Instance.peripheralManager.padInteractable.Subscribe(interactable =>
        {
            if (interactable)
            {
                if (settingButtons.Contains(FunctionButtonType.SWITCH_VIRTUAL))
                {
                    settingButtons.Remove(FunctionButtonType.SWITCH_VIRTUAL);
                }
            }
            else if (!settingButtons.Contains(FunctionButtonType.SWITCH_VIRTUAL))
            {
                settingButtons.Add(FunctionButtonType.SWITCH_VIRTUAL);
            }
        });
    }

    protected override void FirePeripherButton(PeripheralButtonType buttonType)
    {
        switch (buttonType)
        {
            // Back and HomePage behave the same: close the peripheral-connect panel if it is
            // shown, otherwise return home when on another page and clicks are enabled.
            case PeripheralButtonType.Back:
                if (PlayerManager.Instance.peripheralConnectManager.display)
                {
                    PlayerManager.Instance.peripheralConnectManager.Close();
                }
                else if (pageType.Value != PageType.HomePage && clickEnabled)
                {
                    secondaryPage.HomePage();
                }
                break;
            case PeripheralButtonType.HomePage:
                if (PlayerManager.Instance.peripheralConnectManager.display)
                {
                    PlayerManager.Instance.peripheralConnectManager.Close();
                }
                else if (pageType.Value != PageType.HomePage && clickEnabled)
                {
                    secondaryPage.HomePage();
                }
                break;
        }
    }

    /// <summary>
    /// When the saved entrance is the home page, home tiles are shown once their data is ready;
    /// otherwise the secondary page is rebuilt from the saved entrance, including its page index.
    /// </summary>
    private void DisplayPlanes()
    {
        if (PlayerManager.Instance.playedPageEntrance.pageType == PageType.HomePage)
        {
            displayPlanes = Observable.FromMicroCoroutine(IDisplayPlanes).Subscribe();
        }
        else
        {
            secondaryPage.Init(PlayerManager.Instance.playedPageEntrance);
        }
    }

    private IEnumerator IDisplayPlanes()
    {
        // Polls once per frame until the home page reports its data loaded.
        while (!homePage.initDataComplete)
        {
            yield return null;
        }
        homePage.Display();
    }

    /// <summary>
    /// The new page type is not used; any change cancels cover loads and hides every tile before
    /// the next page fills them.
    /// </summary>
    private void SwitchPageType(PageType pageType)
    {
        LoadCoverPictureDisposable();
        showPlanes.ForEach(__ => __.Visible(false));
    }
}
