/*
 * Loads cover textures for media items and keeps a disk cache of them, indexed by a JSON map from
 * file id to picture path in a folder under the connect manager's temp path. LoadCoverPicture
 * turns each request into a FindCoverMethod that points at a cached file, at a default or
 * extracted cover for local packages, or at a network URL, then appends it to a queue. One
 * ILoadPicture coroutine works through that queue in order. It fetches each entry with WWW, caches
 * network downloads through AddCover and passes the texture to the caller's callback. Start has to
 * run before any load so that the folder and map paths are set.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;
using UniRx;

public class ARModeCoverManager : MonoBehaviour
{
    #region public method

    /// <summary>
    /// Coroutine that the caller runs to completion. For a local package with no usable cache entry
    /// it waits for CopyCoverPicture, so the request reaches the queue only after the map has been
    /// updated and saved. Cache hits and network URLs are queued at once. The loading indicator is
    /// switched on here and switched off when ILoadPicture empties the queue.
    /// </summary>
    public IEnumerator LoadCoverPicture(string fileId, string url, Action<Texture2D> action)
    {
        PlayerManager.Instance.loadingUIManager.Loading(true);
        // The constructor may rewrite fileId for local files, so the cache lookup below uses that
        // rewritten key and not the fileId argument.
        FindCoverMethod method = new FindCoverMethod(fileId, url, action);
        // A cache hit counts only if the mapped file still exists on disk. The request then
        // becomes a local file read, even if the given URL was http.
        if (IsContain(method.fileId) && File.Exists(coverMap[method.fileId]))
        {
            method.fileURL = coverMap[method.fileId];
            method.isNet = false;
        }
        else if(!method.isNet)
        {
            // Local source with no usable cache entry: obtain a cover file (the shared default
            // image or one extracted from the package) and poll once per frame until the copy
            // callback fires.
            bool copyComplete = false;
            // Passes the original fileId, which for local files is the package path, not the
            // possibly rewritten method.fileId.
            method.CopyCoverPicture(fileId, () => { copyComplete = true; });
            while (!copyComplete)
            {
                yield return null;
            }
            // An existing key here points at a missing file, so it is overwritten through the
            // indexer. Dictionary.Add would throw on the duplicate key.
            if (IsContain(method.fileId))
            {
                coverMap[method.fileId] = method.fileURL;
            }
            else
            {
                coverMap.Add(method.fileId, method.fileURL);
            }
            // Persists the map so the new entry is still known after a restart.
            SaveMap();
        }
        findMap.Add(method);
        // Starts a drain only when none is fetching. A running drain picks up this entry on a
        // later pass. If two drains start before either sets isFinding, the wait at the top of
        // ILoadPicture makes them take turns.
        if (!isFinding)
        {
            loadPictureDisposable = Observable.FromCoroutine(ILoadPicture).Subscribe();
        }
    }

    /// <summary>
    /// Disposing the subscription stops the drain coroutine. Clearing the queue and the flag lets
    /// the next LoadCoverPicture start a new drain. Callbacks of the dropped requests are never
    /// invoked.
    /// </summary>
    public void InteruptLoad()
    {
        if (loadPictureDisposable != null)
        {
            loadPictureDisposable.Dispose();
        }

        findMap.Clear();
        isFinding = false;
    }

    #endregion

    #region Cover Picture

    /// <summary>
    /// Writes downloaded bytes to the cache only when there is no entry or the entry's file is
    /// gone. An existing file is kept and only an error is logged.
    /// </summary>
    private void AddCover(string fileId, byte[] textureBytes, string extension)
    {
        if (!IsContain(fileId))
        {
            string picturePath = PicturePath(fileId, extension);
            coverMap.Add(fileId, picturePath);
            SaveCoverPicture(picturePath, textureBytes);
        }
        else if(!File.Exists(coverMap[fileId]))
        {
            string picturePath = PicturePath(fileId, extension);
            coverMap[fileId] = picturePath;
            SaveCoverPicture(picturePath, textureBytes);
        }
        else
        {
            Debug.LogErrorFormat("封面\"{0}\"已存在", fileId);
        }
    }

    /// <summary>
    /// The map is saved after every picture write, so the JSON index keeps up with the files one
    /// entry at a time.
    /// </summary>
    private void SaveCoverPicture(string picturePath,byte[] textureBytes)
    {
        File.WriteAllBytes(picturePath, textureBytes);
        SaveMap();
    }
    #endregion

    #region unity logic

    private void Start()
    {
        // The folder path is static so that FindCoverMethod instances can build paths from it. It
        // must be set here before any request is made.
        pictureFolderPath = PlayerManager.Instance.connectManager.TempPath() + "ARCoverPicture/";
        coverMapPath = string.Format("{0}CoverPictureMap.json",pictureFolderPath);
        // The folder is created first so that LoadMap can write a new index file into it.
        if (!Directory.Exists(pictureFolderPath))
        {
            Directory.CreateDirectory(pictureFolderPath);
        }
        LoadMap();
    }
    
    /// <summary>
    /// 加载索引文件
    /// </summary>
    private void LoadMap()
    {
        // First run: an empty map is written so that the index file exists from then on.
        if (!File.Exists(coverMapPath))
        {
            SaveMap();
            return;
        }
        string json = File.ReadAllText(coverMapPath);
        Dictionary<string, string> savedMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
        // Add throws on a key that is already present, so this relies on coverMap being empty. It
        // is empty when Start calls LoadMap.
        foreach (var pair in savedMap)
        {
            coverMap.Add(pair.Key, pair.Value);
        }
    }
    /// <summary>
    /// 保存索引文件
    /// </summary>
    private void SaveMap()
    {
        string json = JsonConvert.SerializeObject(coverMap,Formatting.Indented);
        File.WriteAllText(coverMapPath, json);
    }

    private bool IsContain(string fileId)
    {
        return coverMap.ContainsKey(fileId);
    }
    #endregion

    #region Others

    /// <summary>
    /// 获取的Cover的路径
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="extension"></param>
    /// <returns></returns>
    private string PicturePath(string fileId, string extension)
    {
        // For example, fileId 42 with extension .jpg gives <pictureFolderPath>Cover_42.jpg.
        return string.Format("{0}Cover_{1}{2}", pictureFolderPath, fileId, extension);
    }
    #endregion

    #region Loading Picture

    private IEnumerator ILoadPicture()
    {
        // The head of the queue stays in findMap while it downloads, so new requests are appended
        // behind it and handled in arrival order.
        while (findMap.Count > 0)
        {
            while (isFinding)
            {
                yield return null;
            }
            isFinding = true;
            WWW www = new WWW(findMap[0].isNet ? findMap[0].fileURL: string.Format("file:///{0}", findMap[0].fileURL));
            // The wait ends when the request is done or as soon as an error is reported.
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return www;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                // The extension comes from the last '.' in the URL, for example .../covers/a.png
                // gives .png. It names the cached copy.
                string extension = findMap[0].fileURL.Substring(findMap[0].fileURL.LastIndexOf('.'));
                // Only downloads are written to the cache. Cached and locally copied covers are
                // already on disk.
                if (findMap[0].isNet)
                {
                    AddCover(findMap[0].fileId, www.bytes, extension);
                }

                // The callback runs before the entry is removed from the queue.
                findMap[0].action?.Invoke(www.texture);
                findMap.RemoveAt(0);
                isFinding = false;
            }
            else
            {
                // A failed request is dropped without calling its callback.
                Debug.LogError("Cover Pictrue Error " + www.error + "\n" + findMap[0].fileURL);
                findMap.RemoveAt(0);
                isFinding = false;
            }
            www.Dispose();
        }
        PlayerManager.Instance.loadingUIManager.Loading(false);
    }
    #endregion

    #region Private Variable

    private string coverMapPath;
    /// <summary>
    /// Static, so the nested FindCoverMethod can read it without an instance of the manager.
    /// </summary>
    private static string pictureFolderPath;
    /// <summary>
    /// Maps the request key (possibly rewritten for local files) to the cached picture path. It is
    /// mirrored to CoverPictureMap.json by SaveMap.
    /// </summary>
    private Dictionary<string, string> coverMap = new Dictionary<string, string>();
    /// <summary>
    /// Used as a first-in, first-out queue of pending requests. Only index 0 is ever read or
    /// removed.
    /// </summary>
    private List<FindCoverMethod> findMap = new List<FindCoverMethod>();
    /// <summary>
    /// True while a drain is fetching an entry. It also decides whether LoadCoverPicture starts a
    /// new drain.
    /// </summary>
    private bool isFinding = false;
    private IDisposable loadPictureDisposable;


    /// <summary>
    /// One queued cover request: where to read the picture from and which callback receives it. The
    /// constructor sets isNet and normalises fileId. For local packages, CopyCoverPicture fills in
    /// fileURL.
    /// </summary>
    class FindCoverMethod
    {
        /// <summary>
        /// 文件Key
        /// </summary>
        public string fileId;

        /// <summary>
        /// 文件URL
        /// </summary>
        public string fileURL;

        /// <summary>
        /// 是否需要下载文件
        /// </summary>
        public bool isNet;

        /// <summary>
        /// 回调函数
        /// </summary>
        public Action<Texture2D> action;

        private IDisposable loadModelDefaultCoverDisposable;

        public FindCoverMethod(string fileId, string fileURL, Action<Texture2D> action)
        {
            this.fileId = fileId;
            this.fileURL = fileURL;
            this.action = action;
            // Any URL that starts with http in any letter case, https included, counts as a
            // network source.
            isNet = fileURL.ToUpper().StartsWith("HTTP");
            // Only the LocalFile page type rewrites the key. All other types keep the fileId as
            // given.
            PageType type = ARModeSceneManager.Instance.pageType.Value;
            switch (type)
            {
                case PageType.SecondaryPage:
                case PageType.History:
                case PageType.Favorite:
                    break;
                case PageType.LocalFile:
                    switch (HRPackageUtils.MediaTypeByPath(fileURL))
                    {
                        case MediaType.Video:
                        case MediaType._360Video:
                            // A video's key is its file name without the extension, for example
                            // /movies/trip.mp4 gives trip.
                            this.fileId = Path.GetFileNameWithoutExtension(fileId);
                            break;
                        case MediaType.Model:
                            // A model's key is its package name, decoded from the package, with a
                            // Cover_ prefix.
                            this.fileId = string.Format("Cover_{0}",HRPackageUtils.DecodePackageComment(fileId).packageName);
                            break;
                        default:
                            // For an unrecognised media type the given fileId is kept as the key.
                            Debug.LogErrorFormat("读取文件: {0}错误!!!", fileURL);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared default cover file in the picture folder. Videos and some model packages use it.
        /// </summary>
        private string modelDefaultCoverPath
        {
            get
            {
                return string.Format("{0}/ModelDefaultCover.jpg", pictureFolderPath);
            }
        }

        public override string ToString()
        {
            string message = string.Empty;
            message += "fileId: " + fileId + "\n";
            message += "fileURL: " + fileURL + "\n";
            return message;
        }

        /// <summary>
        /// Points fileURL at a local cover and calls copyComplete once the file is ready. Videos,
        /// and models for which CompareVersion on the package's player version against 1.2.2
        /// returns true, use the shared default cover, which is copied from streaming assets on
        /// first use. Other models have their cover extracted into the picture folder. Unknown
        /// types call back at once with fileURL unchanged.
        /// </summary>
        public void CopyCoverPicture(string packagePath,Action copyComplete)
        {
            switch (HRPackageUtils.MediaTypeByPath(packagePath))
            {
                case MediaType.Video:
                case MediaType._360Video:
                    fileURL = modelDefaultCoverPath;
                    if (File.Exists(fileURL))
                    {
                        copyComplete?.Invoke();
                    }
                    else
                    {
                        // Any earlier default-cover load on this object is stopped before a new
                        // one is started.
                        if (loadModelDefaultCoverDisposable != null)
                        {
                            loadModelDefaultCoverDisposable.Dispose();
                        }

                        // FromMicroCoroutine emits when the coroutine ends, so copyComplete fires
                        // after LoadModelDefaultCover has finished, whether or not the write
                        // succeeded.
                        loadModelDefaultCoverDisposable = Observable.FromMicroCoroutine(LoadModelDefaultCover).Subscribe(__ => copyComplete?.Invoke() );
                    }
                    break;
                case MediaType.Model:

                    if(VersionUtils.CompareVersion(HRPackageUtils.DecodePackageComment(packagePath).playerVersion,"1.2.2"))
                    {
                        fileURL = modelDefaultCoverPath;
                        if (File.Exists(fileURL))
                        {
                            copyComplete?.Invoke();
                        }
                        else
                        {
                            if (loadModelDefaultCoverDisposable != null)
                            {
                                loadModelDefaultCoverDisposable.Dispose();
                            }

                            loadModelDefaultCoverDisposable = Observable.FromMicroCoroutine(LoadModelDefaultCover).Subscribe(__ => copyComplete?.Invoke());
                        }
                    }
                    else
                    {
                        // Extraction reports back through a callback. fileURL is set only when
                        // that callback supplies the extracted cover path.
                        HRPackageUtils.DecompressionCover(packagePath, pictureFolderPath, (coverPath) =>
                        {
                            fileURL = coverPath;
                            copyComplete?.Invoke();
                        });
                    }
                    break;
                default:
                    Debug.LogErrorFormat("读取文件: {0}错误!!!", packagePath);
                    copyComplete?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Copies the default cover from streaming assets into the picture folder. The File.Exists
        /// check skips the write when another request created the file while this one was loading.
        /// </summary>
        private IEnumerator LoadModelDefaultCover()
        {
            // Read through WWW because the streaming assets path is not a plain file path on every
            // platform.
            WWW www = new WWW(string.Format("{0}ModelDefaultCover.jpg", PathData.streamingAssetsPath));
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                if (!File.Exists(modelDefaultCoverPath))
                {
                    File.WriteAllBytes(modelDefaultCoverPath,www.bytes);
                }
            }
            else
            {
                Debug.LogErrorFormat("Load Model Default Cover Error: {0}!!!", www.error);
            }
            www.Dispose();
        }
    }
    #endregion
}
