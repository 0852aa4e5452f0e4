/*
 * Caches ARModePageContent objects for one page entrance, keyed by page type, column id and page
 * index. LoadPage answers at once from a cached page that loaded or reached the first page. A
 * cached page still in NONE or at ReachEnd is loaded again, so a later call can find data that was
 * missing before. A new index gets a fresh content object, which is stored before it starts
 * loading.
 */
using System;
using System.Linq;
using System.Collections.Generic;
public class ARModePageController {

    #region public variable
    public Dictionary<string, ARModePageContent> pageContents;

    public ARModePageEntrance pageEntrance { get; private set; }

    #endregion

    #region public method
    public ARModePageController(ARModePageEntrance pageEntrance)
    {
        this.pageEntrance = pageEntrance;
        pageContents = new Dictionary<string, ARModePageContent>();
    }

    public void LoadPage(int pageIndex, Action<ARModePageContent> loadComplete)
    {
        string key = GetPageContentKey(pageIndex);
        if(ContainPage(pageIndex))
        {
            switch (pageContents[key].pageMessage)
            {
                case ARModePageContent.PageMessage.ReachFirst:
                case ARModePageContent.PageMessage.LoadComplete:
                    loadComplete(pageContents[key]);
                    break;
                // NONE also covers a page whose web load has not answered yet, so asking again
                // starts another load on the same object with the newer callback.
                case ARModePageContent.PageMessage.NONE:
                case ARModePageContent.PageMessage.ReachEnd:
                    pageContents[key].LoadPage(loadComplete);
                    break;
            }
        }
        else
        {
            ARModePageContent pageContent = new ARModePageContent(pageEntrance, pageIndex);
            pageContents.Add(key, pageContent);
            pageContent.LoadPage(loadComplete);
        }
    }

    /// <summary>
    /// Returns null for an index that was never requested.
    /// </summary>
    public ARModePageContent this[int index]
    {
        get
        {
            if(ContainPage(index))
            {
                return pageContents[GetPageContentKey(index)];
            }
            return null;
        }
    }

    public bool ContainPage(int index)
    {
        return pageContents.ContainsKey(GetPageContentKey(index));
    }

    public void Interupt(int index)
    {
        if (ContainPage(index))
        {
            pageContents[GetPageContentKey(index)].InteruptDownload();
        }
    }

    public void InteruptAll()
    {
        pageContents.Values.ToList().ForEach(__ => {
            __.InteruptDownload();
        });
    }

    /// <summary>
    /// Localized title for the column. The HomePage type matches no case and gets an empty string.
    /// </summary>
    public string GetColumnName()
    {
        string title = string.Empty;
        switch (pageEntrance.pageType)
        {
            case PageType.SecondaryPage:
                title = Localization.GetText(string.Format("栏目_{0}",pageEntrance.columnId));
                break;
            case PageType.History:
                title = Localization.GetText("历史");
                break;
            case PageType.Favorite:
                title = Localization.GetText("收藏");
                break;
            case PageType.LocalFile:
                title = Localization.GetText("本地");
                break;
        }
        return title;
    }
    #endregion

    #region private method

    private string GetPageContentKey(int pageIndex)
    {
        // For example SecondaryPage with column 7 and page 2 gives SecondaryPage7_2. A negative
        // index gives a key such as SecondaryPage7_-1.
        return string.Format("{0}{1}_{2}",pageEntrance.pageType, pageEntrance.columnId, pageIndex);
    }
    #endregion
}
