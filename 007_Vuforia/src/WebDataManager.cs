/*
 * Thin wrappers over WebUtils requests that return the request's IDisposable so the caller can
 * cancel it. The column list logs each column before handing the list on. The detail, favourite
 * and history requests are paged, and media detail is looked up by fileId. Each callback receives
 * result.array, or result.data for media detail.
 */
using UnityEngine;
using System;

public class WebDataManager :MonoBehaviour {
    public IDisposable LoadColumns(Action<System.Collections.Generic.List<WebUtils.MediaColumn>> loadComplete) {
        IDisposable col = WebUtils.QuestArray<WebUtils.MediaColumn>(WebUtils.QuestArrayType.Column, null, (result) => {
            // Each column is logged before the callback receives the whole list.
            foreach (WebUtils.MediaColumn column in result.array)
            {
                Debug.Log(column.ToString());
            }

            if (loadComplete!=null)
            {
                loadComplete(result.array);
            }
        });
        return col;
    }
    public IDisposable LoadColumnDetail(string columnID,int pageIndex, Action<System.Collections.Generic.List<WebUtils.MediaColumnDetail>> loadComplete) {
        // int.Parse throws FormatException for a non-numeric columnID. Each page asks for 7 rows
        // starting at pageIndex*6, so page 1 covers offsets 6–12 and page 2 starts at 12.
        WebUtils.WebParams webParams = new WebUtils.WebParams(new WebUtils.WebParam("tags", int.Parse(columnID)), new WebUtils.WebParam("rows", 7), new WebUtils.WebParam("offset", pageIndex * 6));
        IDisposable col = WebUtils.QuestArray<WebUtils.MediaColumnDetail>(WebUtils.QuestArrayType.ColumnDetail, webParams, (result) => {
            if (loadComplete != null) {
                loadComplete(result.array);
            }
        });
        return col;
    }
    public IDisposable LoadFavoriteAction(int pageIndex, Action<System.Collections.Generic.List<WebUtils.MediaColumnDetail>> loadComplete) {
        // The current user's ID from connectManager is sent as "sysuserId", paged the same way as
        // column details.
        WebUtils.WebParams webParams = new WebUtils.WebParams(new WebUtils.WebParam("sysuserId",PlayerManager.Instance.connectManager.GetUserID()), new WebUtils.WebParam("rows", 7), new WebUtils.WebParam("offset", pageIndex * 6));
        IDisposable col = WebUtils.QuestArray<WebUtils.MediaColumnDetail>(WebUtils.QuestArrayType.Favorite, webParams, (result) =>
        {
            if (loadComplete != null)
            {
                loadComplete(result.array);
            }
        });
        return col;
    }
    public IDisposable LoadHistoryAction(int pageIndex, Action<System.Collections.Generic.List<WebUtils.MediaColumnDetail>> loadComplete) {
        // History uses the same user ID, sent as "creatorId", with the same 7-row, 6-step paging.
        WebUtils.WebParams webParams = new WebUtils.WebParams(new WebUtils.WebParam("creatorId", PlayerManager.Instance.connectManager.GetUserID()), new WebUtils.WebParam("rows", 7), new WebUtils.WebParam("offset", pageIndex * 6));
        IDisposable col = WebUtils.QuestArray<WebUtils.MediaColumnDetail>(WebUtils.QuestArrayType.Histroy, webParams, (result) => {
            if (loadComplete != null) {
                loadComplete(result.array);
            }
        });
        return col;
    }
    public IDisposable LoadMediaDetail(int fileId,Action<WebUtils.MediaDetail> loadMediaComplete) {
        IDisposable col = WebUtils.QuestData<WebUtils.MediaDetail>(WebUtils.QuestDataType.MediaDetail, new WebUtils.WebParams(new WebUtils.WebParam("fileId", fileId)), (result) => {
            // Unlike the other loaders, this callback is called without a null check, so
            // loadMediaComplete must not be null.
            loadMediaComplete(result.data);
        });
        return col;
    }
}
