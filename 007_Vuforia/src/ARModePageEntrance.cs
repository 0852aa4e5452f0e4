/*
 * Describes which page set to open: the page type, the column id used by column pages and the
 * starting page index. It is marked Serializable.
 */
using System;

[Serializable]
public class ARModePageEntrance {
    public PageType pageType;
    public string columnId;
    public int pageIndex;

    /// <summary>
    /// 需要加载页面入口参数
    /// </summary>
    /// <param name="pageType"></param>
    /// <param name="columnId"></param>
    /// <param name="pageIndex"></param>
    public ARModePageEntrance(PageType pageType, string columnId = "", int pageIndex = 0)
    {
        this.pageType = pageType;
        this.columnId = columnId;
        this.pageIndex = pageIndex;
    }
}
