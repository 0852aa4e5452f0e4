/*
 * Runs every non-home page (column, local files, favourites, history) on top of the shared show
 * planes. Init cancels outstanding loads, publishes the page type, and reuses or creates a page
 * controller cached under a key of page type plus column id. It then asks the controller for the
 * current page, passing UpdateMediaUI as the callback. UpdateMediaUI sets the flip controls,
 * stores the page index and fills up to six planes, loading remote media details asynchronously.
 * Flip events from the page manager are attached in Start and detached in Escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AOT;
using System.IO;

public class ARModeSecondaryPage : MonoBehaviour
{
    public TextMesh columnTitle;

    public ARModePageManager pageManager;

    private ARModePageController pageController;

    public List<ARModeFunctionButton> functoinButtons = new List<ARModeFunctionButton>();

    /// <summary>
    /// Pending remote-detail loads for the visible page, disposed whenever the page is replaced.
    /// </summary>
    private List<IDisposable> detailDisposable = new List<IDisposable>();

    /// <summary>
    /// Order matters: cancel old loads first, then set pageType, whose subscriber hides all planes
    /// and stops cover loads. Then store the entrance so FlipPageUpdate reads its page index.
    /// </summary>
    public void Init(ARModePageEntrance pageEntrance)
    {
        DetailDisposable();
        ARModeSceneManager.Instance.pageType.Value = pageEntrance.pageType;
        PlayerManager.Instance.playedPageEntrance = pageEntrance;
        string key = GetPageControllerKey(pageEntrance);
        // Controllers are cached per key, so returning to a page type and column reuses the same
        // controller.
        if (pageControllers.ContainsKey(key))
        {
            pageController = pageControllers[key];
        }
        else
        {
            pageController = new ARModePageController(pageEntrance);
            pageControllers.Add(key, pageController);
        }
        // Non-home pages show the title, flip UI and function buttons; the home page shows the
        // flip UI only when it has more than six entries.
        if (pageEntrance.pageType != PageType.HomePage)
        {
            columnTitle.text = pageController.GetColumnName();
            columnTitle.gameObject.SetActive(true);
            pageManager.Visible(true);
            functoinButtons.ForEach(__ => __.Acitive(true));
        }
        else if (ARModeSceneManager.Instance.homePage.homePageInfos.Count > ARModeSceneManager.PAGE_CONTAINE_NUMBER)
        {
            pageManager.Visible(true);
        }
        // Both directions stay disabled until UpdateMediaUI sets them from the loaded content;
        // offset 0 reloads the entrance's stored page.
        pageManager.FlipPageButtonInteractable(ARModePageManager.FlipType.PrePage, false);
        pageManager.FlipPageButtonInteractable(ARModePageManager.FlipType.NextPage, false);
        FlipPageUpdate(0);
    }

    public void HomePage()
    {
        columnTitle.gameObject.SetActive(false);
        pageManager.Visible(false);
        functoinButtons.ForEach(__ => __.Acitive(false));
        ARModeSceneManager.Instance.homePage.Display();
    }

    /// <summary>
    /// Returns every local media item from pageIndex × 6 to the end, not just six; with 10 files,
    /// page 1 yields items 6 to 9.
    /// </summary>
    public List<WebUtils.MediaColumnDetail> GetLocalPageMedias(int pageIndex)
    {
        UpdateLocalFile();
        List<WebUtils.MediaColumnDetail> medias = new List<WebUtils.MediaColumnDetail>();
        List<WebUtils.MediaColumnDetail> localDatas = localMedias.Values.ToList();
        int filterStartIndex = pageIndex * ARModeSceneManager.PAGE_CONTAINE_NUMBER;
        for (int i = filterStartIndex; i < localDatas.Count; i++)
        {
            medias.Add(localDatas[i]);
        }
        return medias;
    }


    /// <summary>
    /// Keyed by file path, so a file found again by UpdateLocalFile is not added twice.
    /// </summary>
    private Dictionary<string, WebUtils.MediaColumnDetail> localMedias = new Dictionary<string, WebUtils.MediaColumnDetail>();

    public void LocalFile()
    {
        Init(new ARModePageEntrance(PageType.LocalFile, string.Empty, 0));
    }

    public void Favorite()
    {
        Init(new ARModePageEntrance(PageType.Favorite, string.Empty, 0));
    }

    public void History()
    {
        Init(new ARModePageEntrance(PageType.History, string.Empty, 0));
    }

    /// <summary>
    /// Detaches the flip handlers attached in Start and cancels all pending loads.
    /// </summary>
    public void Escape()
    {
        pageManager.flipPre -= FlipPre;

        pageManager.flipNext -= FlipNext;

        DetailDisposable();
    }

    public void ClickEnabled(bool enabled)
    {
        pageManager.ClickEnabled(enabled);
        functoinButtons.ForEach(__ => __.ClickEnabled(enabled));
    }

    void Start()
    {
        pageManager.flipPre += FlipPre;

        pageManager.flipNext += FlipNext;

    }

    /// <summary>
    /// The target page is the stored index plus the offset: on page 2, FlipPre requests page 1. The
    /// stored index changes only when UpdateMediaUI runs.
    /// </summary>
    private void FlipPageUpdate(int filpNum)
    {
        pageController.LoadPage(PlayerManager.Instance.playedPageEntrance.pageIndex + filpNum, UpdateMediaUI);
    }

    private void FlipPre()
    {
        PlayerManager.Instance.connectManager.ClearFileUpdateCallback();
        FlipPageUpdate(-1);
    }

    private void FlipNext()
    {
        PlayerManager.Instance.connectManager.ClearFileUpdateCallback();
        FlipPageUpdate(1);
    }

    /// <summary>
    /// The previous flip is disabled only on page 0, and the next flip follows hasNextPage. Covers
    /// and detail loads from the old page are cancelled, and all planes are hidden before
    /// refilling.
    /// </summary>
    private void UpdateMediaUI(ARModePageContent pageContent)
    {
        pageManager.FlipPageButtonInteractable(ARModePageManager.FlipType.PrePage, pageContent.pageIndex != 0);
        pageManager.FlipPageButtonInteractable(ARModePageManager.FlipType.NextPage, pageContent.hasNextPage);
        PlayerManager.Instance.playedPageEntrance.pageIndex = pageContent.pageIndex;
        ARModeSceneManager.Instance.LoadCoverPictureDisposable();
        detailDisposable.ForEach(__ => __.Dispose());
        detailDisposable.Clear();
        ARModeSceneManager.Instance.showPlanes.ForEach(__ => __.Visible(false));
        int index = 0;
        int completeIndex = 0;
        // Runs exactly six times; slots beyond the media count are skipped, and completeIndex
        // advances once per media item so planes fill in order.
        do
        {
            if (pageContent.medias.Count > index)
            {
                WebUtils.MediaColumnDetail data = pageContent.medias[index];
                // Local files and column entries are shown at once: a local file uses its path as
                // id, and a column uses creatorId.
                if (data.fileId == ConstData.LOCAL_FILE_ID)
                {
                    EntranceInfo info = new EntranceInfo();
                    info.id = data.ossUrl;
                    info.title = data.name;
                    info.titleE = data.name;
                    info.backgroundURL = data.coverUrl;
                    ARModeSceneManager.Instance.showPlanes[completeIndex++].Display(info);
                }
                else if (data.fileId == ConstData.CLOUMN_ID)
                {
                    EntranceInfo info = new EntranceInfo();
                    info.title = data.name;
                    info.titleE = data.name;
                    info.id = data.creatorId;
                    info.backgroundURL = data.coverUrl;
                    ARModeSceneManager.Instance.showPlanes[completeIndex++].Display(info);
                }
                else
                {
                    // The plane slot is reserved before the async detail load, so a late callback
                    // still fills the correct tile.
                    int planeIndex = completeIndex++;
                    detailDisposable.Add(PlayerManager.Instance.webDataManager.LoadMediaDetail(data.fileId, detail =>
                    {
                        EntranceInfo info = new EntranceInfo();
                        info.title = detail.name;
                        info.titleE = detail.nameE;
                        info.id = detail.fileId.ToString();
                        info.backgroundURL = detail.coverUrl;
                        ARModeSceneManager.Instance.showPlanes[planeIndex].Display(info);
                    }));
                }
            }
        } while (++index < ARModeSceneManager.PAGE_CONTAINE_NUMBER);
    }

    /// <summary>
    /// Tolerates having no controller yet and null entries in the pending list.
    /// </summary>
    private void DetailDisposable()
    {
        if (pageController != null)
        {
            pageController.InteruptAll();
        }
        foreach (var item in detailDisposable)
        {
            if (item != null)
            {
                item.Dispose();
            }
        }
        detailDisposable.Clear();
    }

    private Dictionary<string, ARModePageController> pageControllers = new Dictionary<string, ARModePageController>();

    /// <summary>
    /// Each GetLocalFilePath result is a ';'-separated path list; empty segments are skipped, so
    /// "a.mp4;b.mp4;" adds two items, named by file name without extension, with the cover
    /// "Default".
    /// </summary>
    private void UpdateLocalFile()
    {
        List<string> files = new List<string>();
        string videoFiles = PlayerManager.Instance.connectManager.GetLocalFilePath(0);
        string modelFiles = PlayerManager.Instance.connectManager.GetLocalFilePath(1);
        if (!string.IsNullOrEmpty(videoFiles))
        {
            files.AddRange(videoFiles.Split(';'));
        }
        if (!string.IsNullOrEmpty(modelFiles))
        {
            files.AddRange(modelFiles.Split(';'));
        }
        foreach (var file in files)
        {
            if (string.IsNullOrEmpty(file))
            {
                continue;
            }
            WebUtils.MediaColumnDetail mcd = new WebUtils.MediaColumnDetail();
            mcd.fileId = ConstData.LOCAL_FILE_ID;
            mcd.coverUrl = "Default";
            mcd.name = Path.GetFileNameWithoutExtension(file);
            mcd.ossUrl = file;
            if (!localMedias.ContainsKey(file))
            {
                localMedias.Add(file, mcd);
            }
        }
    }

    /// <summary>
    /// Joins the enum name and the column id, for example "Favorite" for an empty id or
    /// "SecondaryPage12" for column "12".
    /// </summary>
    private string GetPageControllerKey(ARModePageEntrance pageEntrance)
    {
        return string.Format("{0}{1}", pageEntrance.pageType, pageEntrance.columnId);
    }
}
