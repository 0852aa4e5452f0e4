/*
 * Holds one page of media for a page entrance and loads it on request. LoadPage picks the source
 * by page type. Home page and local file data are read at once from scene objects. Column, history
 * and favourite data come from the web data manager and arrive later through the same LoadComplete
 * handler. The result is cut to one page, pageMessage records success or reaching the first or
 * last page, and the stored callback is invoked.
 */
using System;
using System.Collections.Generic;

using UniRx;
using UnityEngine;

public class ARModePageContent
{
    #region enums
    public enum PageMessage
    {
        /// <summary>
        /// NONE
        /// </summary>
        NONE,

        /// <summary>
        /// 加载成功
        /// </summary>
        LoadComplete,

        /// <summary>
        /// 到达最后一页
        /// </summary>
        ReachEnd,

        /// <summary>
        /// 到达第一页
        /// </summary>
        ReachFirst,
    }
    #endregion

    #region public variable

    /// <summary>
    /// 页面信息
    /// </summary>
    public PageMessage pageMessage { get; private set; }

    /// <summary>
    /// 当前页面的页数
    /// </summary>
    public int pageIndex { get; private set; }

    /// <summary>
    /// 页面数据
    /// </summary>
    public List<WebUtils.MediaColumnDetail> medias { get; private set; }

    /// <summary>
    /// 是否有下一页
    /// </summary>
    public bool hasNextPage { get; private set; }
    #endregion

    #region public method

    public ARModePageContent(ARModePageEntrance pageEntrance,int pageIndex)
    {
        pageMessage = PageMessage.NONE;
        medias = new List<WebUtils.MediaColumnDetail>();
        this.pageEntrance = pageEntrance;
        this.pageIndex = pageIndex;
    }

    public void LoadPage(Action<ARModePageContent> loadComplete)
    {
        // Stored so that a web load answering later can still reach the caller.
        this.loadComplete = loadComplete;
        // 判断是否为第一页，是则返回
        if (pageIndex < 0)
        {
            pageMessage = PageMessage.ReachFirst;
            loadComplete(this);
        }
        else
        {
            // 加载数据
            switch (pageEntrance.pageType)
            {
                case PageType.HomePage:
                    LoadComplete(ARModeSceneManager.Instance.homePage.GetHomePageMedias(pageIndex));
                    break;
                case PageType.SecondaryPage:
                    // The disposable is kept so that InteruptDownload can cancel the web request.
                    loadDisposable = PlayerManager.Instance.webDataManager.LoadColumnDetail(pageEntrance.columnId, pageIndex, LoadComplete);
                    break;
                case PageType.History:
                    loadDisposable = PlayerManager.Instance.webDataManager.LoadHistoryAction(pageIndex, LoadComplete);
                    break;
                case PageType.Favorite:
                    loadDisposable = PlayerManager.Instance.webDataManager.LoadFavoriteAction(pageIndex, LoadComplete);
                    break;
                case PageType.LocalFile:
                    LoadComplete(ARModeSceneManager.Instance.secondaryPage.GetLocalPageMedias(pageIndex));
                    break;

            }
        }
    }
    public void InteruptDownload()
    {
        if (loadDisposable != null)
        {
            loadDisposable.Dispose();
        }
    }
    #endregion
    #region private method
    /// <summary>
    /// A null result and an empty result are treated the same way, as the end of the data.
    /// </summary>
    private void LoadComplete(List<WebUtils.MediaColumnDetail> result)
    {
        hasNextPage = false;
        medias.Clear();
        if (result == null)
        {
            pageMessage = PageMessage.ReachEnd;
        }
        else if (result.Count <= 0)
        {
            pageMessage = PageMessage.ReachEnd;
        }
        else
        {
            // With a page size of 8 and a result of 9 items, 8 are kept and hasNextPage is true.
            int count = Math.Min(result.Count, ARModeSceneManager.PAGE_CONTAINE_NUMBER);
            for (int i = 0; i < count; i++)
            {
                medias.Add(result[i]);
            }
            pageMessage = PageMessage.LoadComplete;

            // A source signals more data by returning more items than fit on one page.
            hasNextPage = result.Count > ARModeSceneManager.PAGE_CONTAINE_NUMBER;
        }
        loadComplete(this);
    }
    #endregion

    #region private variable
    IDisposable loadDisposable;

    Action<ARModePageContent> loadComplete;

    ARModePageEntrance pageEntrance;
    #endregion 
}
