/*
 * One tile of the AR page grid. Display binds an EntranceInfo, shows the title in the configured
 * language and loads the icon; setting the icon makes the tile visible. It also works out the
 * media type: remotely via a detail lookup, which for models also sets an open, update or download
 * label from the file's version state, or locally from the file extension. OnClick then opens a
 * column, plays media, or checks a model's version and updates it, depending on the page type and
 * media type. The native bridge declares an internally linked PlayLocalFile entry with a static
 * callback that plays the returned path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ARModeShowPlane : MonoBehaviour
{
    public EntranceInfo info;

    public GameObject container;

    public GameObject highlight;

    public GameObject playIcon;

    public Text playIconLabel;

    public Text title;

    public Image icon;

    public Image button;

    public ARModeShowPlaneUIController uiController;

    private IDisposable padInteractable;

    private IDisposable detailLoad;

    [SerializeField]
    private FileUpdate.FileInformationTip fileVersionTip;

    [SerializeField]
    private MediaType mediaType;


    /// <summary>
    /// Resets the version tip, media type and UI state first, so a reused tile keeps nothing from
    /// its previous item.
    /// </summary>
    public void Display(EntranceInfo info)
    {
        this.info = info;
        fileVersionTip = FileUpdate.FileInformationTip.IsNew;
        mediaType = MediaType.NONE;
        uiController.ResetState();
        SetPlayIconMessage("打开");
        // All Chinese variants use title; English and every other language use titleE.
        switch (PlayerManager.Instance.configManager.languageType.Value)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                title.text = info.title;
                break;
            case SystemLanguage.English:
                title.text = info.titleE;
                break;
            default:
                title.text = info.titleE;
                break;
        }

        // Home tiles load a bundled texture from "AR Mode/" + backgroundURL; other pages load the
        // cover asynchronously through the scene manager.
        if (ARModeSceneManager.Instance.pageType.Value == PageType.HomePage)
        {
            SetICON(Helper.TextureLoader("AR Mode/" + info.backgroundURL));
        }
        else
        {
            ARModeSceneManager.Instance.LoadCoverPicture(info.id, info.backgroundURL, SetICON);
        }
        switch (ARModeSceneManager.Instance.pageType.Value)
        {
            case PageType.SecondaryPage:
            case PageType.History:
            case PageType.Favorite:
                // The previous detail load is disposed so an older callback cannot overwrite this
                // tile's media type.
                if (detailLoad != null)
                {
                    detailLoad.Dispose();
                }
                // info.id must parse as an integer here; int.Parse throws FormatException
                // otherwise.
                detailLoad = PlayerManager.Instance.webDataManager.LoadMediaDetail(int.Parse(info.id), (detail) =>
                {
                    mediaType = (MediaType)detail.type;
                    if (mediaType == MediaType.Model)
                    {
                        PlayerManager.Instance.connectManager.internal_FileInformation(detail.fileId, (fileId, state, message) =>
                        {
                            fileVersionTip = (FileUpdate.FileInformationTip)state;
                            switch (fileVersionTip)
                            {
                                case FileUpdate.FileInformationTip.IsNew:
                                    SetPlayIconMessage("打开");
                                    break;
                                case FileUpdate.FileInformationTip.ChooseUpdate:
                                case FileUpdate.FileInformationTip.ForcedUpdate:
                                    uiController.UpdateMarkVisible(true);
                                    SetPlayIconMessage("更新");
                                    break;
                                case FileUpdate.FileInformationTip.FileNotExist:
                                    uiController.UpdateMarkVisible(true);
                                    SetPlayIconMessage( "下载");
                                    break;
                                // A model already updating gets progress and completion callbacks
                                // so the tile shows its progress.
                                case FileUpdate.FileInformationTip.Updating:
                                    uiController.UpdateMarkVisible(true);
                                    PlayerManager.Instance.connectManager.internal_FileUpdate(int.Parse(info.id), (id, progress) =>
                                    {
                                        uiController.progress = progress;
                                    }, (id, filePath) =>
                                    {
                                        uiController.Complete();
                                    });
                                    break;
                                default:
                                    break;
                            }
                        });
                    }
                });
                break;
            case PageType.LocalFile:
                detailLoad?.Dispose();
                // The extension match is case-sensitive: "a.obj" is a Model, while "a.OBJ" or
                // "a.mp4" becomes Video.
                FileInfo fileInfo = new FileInfo(info.id);
                if (fileInfo.Extension == ".hrpackage" || fileInfo.Extension == ".obj" || fileInfo.Extension == ".fbx")
                {
                    mediaType = MediaType.Model;
                }
                else
                {
                    mediaType = MediaType.Video;
                }
                break;
            default:
                detailLoad?.Dispose();
                break;
        }
    }

    /// <summary>
    /// Clears the highlight and play icon before toggling visibility and the hit target.
    /// </summary>
    public void Visible(bool visible)
    {
        ResetState();
        uiController.Visible(visible);
        button.raycastTarget = visible;
        container.SetActive(visible);
    }

    /// <summary>
    /// Home opens the secondary page for this column at page 0. Remote video plays as "1;" + id,
    /// local media as "0;" + path, and remote models go through the version check. A tile whose
    /// media type is still NONE does nothing.
    /// </summary>
    public void OnClick()
    {
        switch (ARModeSceneManager.Instance.pageType.Value)
        {
            case PageType.HomePage:
                ARModeSceneManager.Instance.secondaryPage.Init(new ARModePageEntrance(PageType.SecondaryPage, info.id, 0));
                break;
            case PageType.SecondaryPage:
            case PageType.History:
            case PageType.Favorite:
                switch (mediaType)
                {
                    case MediaType.Video:
                        ARModeSceneManager.Instance.PlayMedia();
                        PlayerManager.Instance.connectManager.PlayMedia(string.Format("{0};{1}", 1, info.id));
                        break;
                    case MediaType.Model:
                        CheckModelVersion();
                        break;
                }
                break;
            case PageType.LocalFile:
                switch (mediaType)
                {
                    case MediaType.Video:
                        ARModeSceneManager.Instance.PlayMedia();
                        PlayerManager.Instance.connectManager.PlayMedia(string.Format("{0};{1}", 0, info.id));
                        break;
                    case MediaType.Model:
                        ARModeSceneManager.Instance.PlayMedia();
                        PlayerManager.Instance.connectManager.PlayMedia(string.Format("{0};{1}", 0, info.id));
                        break;
                }
                break;
            default:
                break;
        }
    }

    public void ClickEnabled(bool enabled)
    {
        button.raycastTarget = enabled;
    }

    /// <summary>
    /// Enter and Exit show or hide the play icon and highlight as the pointer enters or leaves the
    /// tile.
    /// </summary>
    public void Enter()
    {
        PlayIconActive(true);
        Highlight(true);
    }
    public void Exit()
    {
        PlayIconActive(false);
        Highlight(false);
    }

    void Start()
    {
        // Hides the play icon whenever the pad becomes interactable.
        padInteractable = PlayerManager.Instance.peripheralManager.padInteractable.Subscribe(__ =>
        {
            if (__)
            {
                PlayIconActive(false);
            }
        });
    }

    void OnDestroy()
    {
        padInteractable.Dispose();
        if (detailLoad != null)
        {
            detailLoad.Dispose();
        }
    }

    private void ResetState()
    {
        PlayIconActive(false);
        Highlight(false);
    }

    private void Highlight(bool isHighlight)
    {
        highlight.SetActive(isHighlight);
    }

    private void SetICON(Texture2D texture)
    {
        icon.sprite = Helper.CreateSprite(texture);
        Visible(true);
    }

    /// <summary>
    /// The icon appears only when requested, the pad is not interactable and the cursor is not
    /// tracking.
    /// </summary>
    private void PlayIconActive(bool active)
    {
        bool isPadInteractable = PlayerManager.Instance.peripheralManager.padInteractable.Value;
        bool isTracking = PlayerManager.Instance.cursorManager.isTracking.Value;
        playIcon.SetActive(!isPadInteractable && !isTracking && active);
    }

    private void SetPlayIconMessage(string key)
    {
        // The argument is a localisation key, not display text.
        playIconLabel.text = Localization.GetText(key);
    }

    /// <summary>
    /// If the model is current, it plays "0;" plus the message returned by the file-information
    /// callback. If it is outdated or absent, an update starts with the update label, and the label
    /// changes to open when the update completes.
    /// </summary>
    private void CheckModelVersion()
    {
        PlayerManager.Instance.connectManager.internal_FileInformation(int.Parse(info.id), (fileId, state, message) =>
        {
            fileVersionTip = (FileUpdate.FileInformationTip)state;
            switch (fileVersionTip)
            {
                case FileUpdate.FileInformationTip.IsNew:
                    ARModeSceneManager.Instance.PlayMedia();
                    PlayerManager.Instance.connectManager.PlayMedia(string.Format("{0};{1}", 0, message));
                    break;
                case FileUpdate.FileInformationTip.ChooseUpdate:
                case FileUpdate.FileInformationTip.ForcedUpdate:
                case FileUpdate.FileInformationTip.FileNotExist:
                    SetPlayIconMessage("更新");
                    PlayerManager.Instance.connectManager.internal_FileUpdate(int.Parse(info.id), (id, progress) =>
                    {
                        uiController.progress = progress;
                    }, (id, filePath) =>
                    {
                        SetPlayIconMessage("打开");
                        uiController.Complete();
                    });
                    break;
            }
        });
    }

    #region 桥

    /// <summary>
    /// "__Internal" binds to a natively linked plugin symbol; the callback must be static and
    /// marked MonoPInvokeCallback so AOT builds can marshal it.
    /// </summary>
    [DllImport("__Internal", CharSet = CharSet.Ansi)]
    private static extern void PlayLocalFile(string fileName, internal_PlayLocalFile loadedFileCallback);

    private delegate void internal_PlayLocalFile(string filePath);

    [MonoPInvokeCallback(typeof(internal_PlayLocalFile))]
    private static void CallbackString(string filePath)
    {
        Debug.Log("IOS Play Local File Path " + filePath);
        PlayerManager.Instance.connectManager.PlayMedia(string.Format("{0};{1}", 0, filePath));
    }

    #endregion
}

/// <summary>
/// Data bound to a tile by Display: id is a file path for local files, creatorId for column entries
/// and the file id for remote media.
/// </summary>
[System.Serializable]
public class EntranceInfo
{
    public string title;
    public string titleE;
    public string id;
    public string backgroundURL;
}
