/*
 * Supplies the entries shown on the AR home page. On Awake it downloads an entrance list as JSON
 * when the network can be used. It falls back to a built-in list of six categories when the
 * network is unavailable, the download fails or the JSON cannot be parsed. initDataComplete
 * becomes true once either list is in place. Display converts the entries into media column
 * details named for the configured language and opens the secondary page as the home page. Pages
 * of that type then read from GetHomePageMedias.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

public class ARModeHomePage : MonoBehaviour
{
    #region public variable

    public List<EntranceInfo> homePageInfos = new List<EntranceInfo>();
    /// <summary>
    /// Set only after a downloaded or default list is ready. Display depends on that list.
    /// </summary>
    public bool initDataComplete
    {
        private set;
        get;
    }
    #endregion

    #region public method 
    public void Display()
    {
        PlayerManager.Instance.loadingUIManager.Loading(false);
        // Rebuilt from homePageInfos on every call, so it reflects whichever list was loaded.
        detailList = new List<WebUtils.MediaColumnDetail>();
        homePageInfos.ForEach(__ => {
            WebUtils.MediaColumnDetail item = new WebUtils.MediaColumnDetail();
            item.creatorId = __.id;
            // Every entry gets the same column file id constant. The entry's own id is stored in
            // creatorId.
            item.fileId = ConstData.CLOUMN_ID;
            item.coverUrl = __.backgroundURL;
            // Any Chinese variant uses title. Every other language, English included, uses titleE.
            switch (PlayerManager.Instance.configManager.languageType.Value)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    item.name = __.title;
                    break;
                case SystemLanguage.English:
                    item.name = __.titleE;
                    break;
                default:
                    item.name = __.titleE;
                    break;
            }
            detailList.Add(item);
        });
        ARModeSceneManager.Instance.secondaryPage.Init(new ARModePageEntrance(PageType.HomePage,string.Empty, 0));
    }
    /// <summary>
    /// Stops the download coroutine and releases the request if one was made.
    /// </summary>
    public void Interupt()
    {
        if (downloadDisposable != null)
        {
            downloadDisposable.Dispose();
        }
        if (www != null)
        {
            www.Dispose();
        }
    }

    /// <summary>
    /// Returns everything from pageIndex * PAGE_CONTAINE_NUMBER to the end, not just one page.
    /// ARModePageContent keeps one page and uses the surplus to set hasNextPage. For example, with
    /// a page size of 4 and 6 entries, page 0 returns 6 and page 1 returns 2.
    /// </summary>
    public List<WebUtils.MediaColumnDetail> GetHomePageMedias(int pageIndex)
    {
        List<WebUtils.MediaColumnDetail> medias = new List<WebUtils.MediaColumnDetail>();
        int startIndex = pageIndex * ARModeSceneManager.PAGE_CONTAINE_NUMBER;
        for (int i = startIndex; i < detailList.Count; i++)
        {
            medias.Add(detailList[i]);
        }
        return medias;
    }
    #endregion

    #region private method

    private void Awake()
    {
        if (PlayerManager.Instance.CanUsingNet())
        {
            DownloadEntranceFile();
        }
        else
        {
            LoadDefaultEntrace();
        }
    }
    private void DownloadEntranceFile()
    {
        downloadDisposable = Observable.FromMicroCoroutine(IDownload).Subscribe();
    }

    private IEnumerator IDownload()
    {
        // The HRPLAYER_SERVER environment variable, when set, replaces the default server base
        // address.
        www = new WWW((Environment.GetEnvironmentVariable("HRPLAYER_SERVER") ?? "http://files.example") + "/Important_Files/EntranceFile.json");
        while (!www.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error)) DeserializeJson(www.text); else LoadDefaultEntrace();
        www.Dispose();
    }

    private void DeserializeJson(string json)
    {
        Debug.Log("Entrance File\n" + json);
        // A parse error and a JSON null both lead to the fallback. The list is reset first because
        // LoadDefaultEntrace appends to it.
        try { homePageInfos = JsonConvert.DeserializeObject<List<EntranceInfo>>(json); } catch (JsonException) { homePageInfos = null; }
        if (homePageInfos == null) { homePageInfos = new List<EntranceInfo>(); LoadDefaultEntrace(); return; }
        initDataComplete = true;
    }

    /// <summary>
    /// Appends six fixed entries to homePageInfos and marks the data ready.
    /// </summary>
    private void LoadDefaultEntrace()
    {
        EntranceInfo info3DDisplay = new EntranceInfo();
        info3DDisplay.id = "9";
        info3DDisplay.title = "3D展示";
        info3DDisplay.titleE = "3D Display";
        // backgroundURL holds a short name here, not a web address. It is passed on as the item's
        // coverUrl.
        info3DDisplay.backgroundURL = "3Dshow";

        EntranceInfo infoBeauty = new EntranceInfo();
        infoBeauty.id = "7";
        infoBeauty.title = "美女";
        infoBeauty.titleE = "Hot Girl";
        infoBeauty.backgroundURL = "Beauty";

        EntranceInfo infoEducation = new EntranceInfo();
        infoEducation.id = "12";
        infoEducation.title = "教育";
        infoEducation.titleE = "Education";
        infoEducation.backgroundURL = "education";

        EntranceInfo infoCreative = new EntranceInfo();
        infoCreative.id = "8";
        infoCreative.title = "创意";
        infoCreative.titleE = "Creative";
        infoCreative.backgroundURL = "Originality";

        EntranceInfo infoOther = new EntranceInfo();
        infoOther.id = "11";
        infoOther.title = "其他";
        infoOther.titleE = "Other";
        infoOther.backgroundURL = "other";

        EntranceInfo infoApp = new EntranceInfo();
        infoApp.id = "16";
        infoApp.title = "AR应用";
        infoApp.titleE = "AR Application";
        infoApp.backgroundURL = "arapplications";
        homePageInfos.Add(info3DDisplay);
        homePageInfos.Add(infoBeauty);
        homePageInfos.Add(infoEducation);
        homePageInfos.Add(infoCreative);
        homePageInfos.Add(infoOther);
        homePageInfos.Add(infoApp);

        initDataComplete = true;
    }
    #endregion

    #region private variable

    private List<WebUtils.MediaColumnDetail> detailList;
    private IDisposable downloadDisposable;
    private WWW www;
    #endregion
}
