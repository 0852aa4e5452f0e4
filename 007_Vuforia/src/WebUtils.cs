/*
 * Sends encrypted POST requests to a backend and turns its JSON replies into typed models. A
 * caller picks a request kind from QuestArrayType or QuestDataType, which selects an endpoint URL.
 * The WebParams are rendered as a JSON object string, DES-encrypted with secretCode and
 * hex-encoded by Encode, then posted as a content form field through UniRx's ObservableWWW in
 * QuestResult. Json.NET deserializes the reply text into the WebArrayJson<T> or WebDataJson<T>
 * envelope and passes it to the caller's callback. Every endpoint URL is built from mainURL once,
 * when the class's static fields are initialized.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;

public class WebUtils
{
    /// <summary>
    /// One item of a list reply; Json.NET fills these public fields from reply keys of the same
    /// names, and ToString prints one name-value pair per line, ending in a dashed separator, for
    /// logging.
    /// </summary>
    [Serializable]
    public class MediaColumn
    {
        public int pageSize;
        public int pageNum;
        public int curindex;

        public bool more;
        public bool isNewRecord;

        public int tagId;
        public string name;
        public string spell;

        public override string ToString()
        {
            string data = string.Empty;
            data = "pageSize " + pageSize +
                "\npageNum " + pageNum +
                "\ncurindex " + curindex +
                "\nmore " + more +
                "\nisNewRecord " + isNewRecord +
                "\ntagId " + tagId +
                "\nname " + name +
                "\nspell " + spell + "\n-----------------------------";
            return data;
        }
    }

    /// <summary>
    /// Like the other models it carries the paging fields pageSize, pageNum, curindex and more
    /// beside its own fields; ctime and utime are long, so values beyond int range still
    /// deserialize.
    /// </summary>
    [Serializable]
    public class MediaColumnDetail
    {
        public int pageSize;
        public int pageNum;
        public int curindex;
        public bool more;
        public bool isNewRecord;

        public int fileId;
        public string creatorId;
        public int commentId;
        public string name;
        public string description;
        public long ctime;
        public long utime;
        public int duration;
        public string coverUrl;
        public int ptimes;
        public int dtimes;
        public int comtimes;
        public string ossUrl;
        public string source;
        public int status;
        public int tags;
        public string tagsFc;
        public int type;
        public int recommended;

        public override string ToString()
        {
            string data = string.Empty;
            data = "pageSize " + pageSize +
                "\npageNum " + pageNum +
                "\ncurindex " + curindex +
                "\nmore " + more +
                "\nisNewRecord " + isNewRecord +
                "\nfileId " + fileId +
                "\ncreatorId " + creatorId +
                "\ncommentId " + commentId +
                "\nname " + name +
                "\ndescription " + description +
                "\nctime " + ctime +
                "\nutime " + utime +
                "\nptimes " + ptimes +
                "\ndtimes " + dtimes +
                "\nossUrl " + ossUrl +
                "\nsource " + source +
                "\nstatus " + status +
                "\ntags " + tags +
                "\ntagsFc " + tagsFc +
                "\ntype " + type +
                "\nrecommended " + recommended +
                "\n-----------------------------";
            return data;
        }
    }

    /// <summary>
    /// Single-object model that keeps separate Android and iOS fields for the URL, the version and
    /// the update flag.
    /// </summary>
    [Serializable]
    public class MediaDetail
    {
        public int pageSize;
        public int pageNum;
        public int curindex;
        public bool more;
        public bool isNewRecord;

        public int fileId;
        public string creatorId;
        public string name;
        public string nameE;
        public string description;
        public string descriptionE;
        public long ctime;
        public long utime;
        public string coverUrl;
        public int ptimes;
        public int dtimes;
        public int comtimes;
        public string ossUrl;
        public string ossUrlIos;
        public string source;
        public int status;
        public int tags;
        public int type;
        public int recommended;
        public string packageName;
        public string modelName;
        public int orderby;
        public bool isFavor;
        public int versionAndroid;
        public int versionIos;
        public int needUpdateAndroid;
        public int needUpdateIos;

        public override string ToString()
        {
            string data = string.Empty;
            data = "pageSize " + pageSize +
                "\npageNum " + pageNum +
                "\ncurindex " + curindex +
                "\nmore " + more +
                "\nisNewRecord " + isNewRecord +
                "\nfileId " + fileId +
                "\ncreatorId " + creatorId +
                "\nname " + name +
                "\nnameE " + nameE +
                "\ndescription " + description +
                "\ndescriptionE " + descriptionE +
                "\nctime " + ctime +
                "\nutime " + utime +
                "\nptimes " + ptimes +
                "\ndtimes " + dtimes +
                "\nossUrl " + ossUrl +
                "\nossUrlIos " + ossUrlIos +
                "\nsource " + source +
                "\nstatus " + status +
                "\ntags " + tags +
                "\ntype " + type +
                "\nrecommended " + recommended +
                "\npackageName " + packageName +
                "\nmodelName " + modelName +
                "\norderby " + orderby +
                "\nisFavor " + isFavor +
                "\nversionAndroid " + versionAndroid +
                "\nversionIos " + versionIos +
                "\nneedUpdateAndroid " + needUpdateAndroid +
                "\nneedUpdateIos " + needUpdateIos +
                "\n-----------------------------";
            return data;
        }
    }

    [Serializable]
    public class MediaRecommend
    {

    }

    [Serializable]
    public class MediaFavorite
    {

    }

    [Serializable]
    public class Banner
    {
        public int pageSize;
        public int pageNum;
        public int curindex;
        public bool more;
        public bool isNewRecord;

        public int bannerId;
        public string creatorId;
        public int newsId;
        public string title;
        public string coverUrl;
        public int type;
        public long ctime;

        public override string ToString()
        {
            string data = string.Empty;
            data = "pageSize " + pageSize +
                "\npageNum " + pageNum +
                "\ncurindex " + curindex +
                "\nmore " + more +
                "\nisNewRecord " + isNewRecord +
                "\nbannerId " + bannerId +
                "\ncreatorId " + creatorId +
                "\nnewsId " + newsId +
                "\ntitle " + title +
                "\ncoverUrl " + coverUrl +
                "\ntype " + type +
                "\nctime " + ctime +
                "\n-----------------------------";
            return data;
        }
    }

    /// <summary>
    /// Selects the endpoint in QuestArray; each value maps to one list URL, and the reply is read
    /// as WebArrayJson&lt;T&gt;.
    /// </summary>
    public enum QuestArrayType
    {
        ColumnDetail,
        Banner,
        Column,
        Favorite,
        Histroy
    }

    /// <summary>
    /// Selects the endpoint in QuestData, whose reply is read as WebDataJson&lt;T&gt;.
    /// </summary>
    public enum QuestDataType
    {
        MediaDetail
    }

    /// <summary>
    /// One key-value pair of the request body; value must not be null, because GetParamJson calls
    /// value.GetType() on it.
    /// </summary>
    public class WebParam
    {
        public string key;
        public object value;

        public WebParam(string key, object value)
        {
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// Renders the pair as a JSON member without braces: key page with value 2 gives "page":2,
        /// and with value "abc" gives "page":"abc". Only an exact string type gets quotes; every
        /// other value is written as its ToString() text.
        /// </summary>
        public string GetParamJson()
        {
            string json = string.Empty;
            if(value.GetType() == typeof(string))
            {
                json = string.Format("{0}{1}{0}:{0}{2}{0}", "\"", key, value.ToString());
            }
            else
            {
                json = string.Format("{0}{1}{0}:{2}", "\"", key, value.ToString());
            }
            return json;
        }
    }

    public class WebParams
    {
        private List<WebParam> paramList;

        public WebParams()
        {
            paramList = new List<WebParam>();
        }

        /// <summary>
        /// Adds the given items as they are, without the duplicate check that AddParam makes.
        /// </summary>
        public WebParams(params WebParam[] paramList)
        {
            this.paramList = new List<WebParam>();
            this.paramList.AddRange(paramList);
        }

        /// <summary>
        /// WebParam does not override Equals, so Contains compares references: the same instance is
        /// added once, but two separate instances with the same key are both kept.
        /// </summary>
        public void AddParam(WebParam param)
        {
            if(!paramList.Contains(param))
                paramList.Add(param);
        }

        public void RemoveParam(WebParam param)
        {
            if(paramList.Contains(param))
                paramList.Remove(param);
        }

        public List<WebParam> GetParams()
        {
            return paramList;
        }

        /// <summary>
        /// Joins every member with commas inside braces and drops the last comma. Params page=2 and
        /// name="a" give {"page":2,"name":"a"}, and an empty list gives {}. This string is what
        /// EncodeWebParam encrypts.
        /// </summary>
        public string GetParamsJson()
        {
            string json = string.Empty;
            json += "{";
            foreach(WebParam param in paramList)
            {
                json += param.GetParamJson() + ",";
            }
            // Strip only when a member was written; with no members the last character is the
            // opening brace.
            if (paramList.Count > 0)
                json = json.Remove(json.Length - 1);
            json += "}";
            return json;
        }

        public string GetEncodeString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Reply envelope for list requests. Json.NET fills the status fields and the array of T; the
    /// array starts empty, so ToString can count it even when the reply has no array key.
    /// </summary>
    public class WebArrayJson<T>
    {
        public bool verification;
        public int state;
        public string msg;
        public int totalRecord;
        public List<T> array = new List<T>();

        public override string ToString()
        {
            string data = string.Empty;
            data = "verification " + verification.ToString() +
                "\nstate " + state.ToString() +
                "\narray Count " + array.Count +
                "\nmsg " + msg +
                "\ntotalRecord " + totalRecord + "\n-----------------------------\n";
            foreach (T item in array)
            {
                data += item.ToString() + "\n";
            }
            return data;
        }
    }

    /// <summary>
    /// Reply envelope for single-object requests; ToString appends data.ToString(), so it needs
    /// data to be non-null.
    /// </summary>
    public class WebDataJson<T>
    {
        public bool verification;
        public int state;
        public T data;
        public string msg;

        public override string ToString()
        {
            string jsonString = string.Empty;
            jsonString = "verification " + verification.ToString() +
                "\nstate " + state.ToString() +
                "\nmsg " + msg + "\n-----------------------------\n";
            jsonString += data.ToString();
            return jsonString;
        }
    }

    /// <summary>
    /// Serves as both the DES key and the IV in Encode; DES takes exactly 8 bytes, so the string
    /// must be 8 ASCII characters or setting Key throws.
    /// </summary>
    private const string secretCode = "CHANGEME";

    /// <summary>
    /// Base address for every endpoint. The server environment variable wins when it is set;
    /// otherwise PlayerManager.Instance.isTestProject picks the test host, and failing that the
    /// default host is used. Each result ends with the ar_holographic/ path.
    /// </summary>
    private static string mainURL
    {
        get
        {
            string server = Environment.GetEnvironmentVariable("HRPLAYER_SERVER");
            if (server != null)
            {
                return server + "/ar_holographic/";
            }
            if (PlayerManager.Instance.isTestProject)
            {
                return "http://203.0.113.38:8082/ar_holographic/";
            }
            return "http://203.0.113.38/ar_holographic/";
        }
    }

    /// <summary>
    /// These initializers read mainURL once, when the static fields are set up, so later changes to
    /// the environment variable or to isTestProject do not reach these URLs.
    /// </summary>
    private static string TagQuestURL = mainURL + "front/arfile/Mfile/getFileListWithTag";
    private static string DetailQuestURL = mainURL + "front/arfile/Mfile/getFileDetail";
    private static string RecommendQuestURL = mainURL + "front/arfile/Mfile/getRecommendedFiles";
    private static string FavoriteQuestURL = mainURL + "front/arfile/Mfile/getFavouriteFiles";
    private static string BannerQuestURL = mainURL + "front/banner/Mbanner/getBannerlist";
    private static string ColumnsQuestURL = mainURL + "front/tag/Mtag/getTaglist";
    private static string HistroyQuestURL = mainURL + "front/arfile/Mfile/getPrecordList";

    /// <summary>
    /// Posts the encrypted parameters to the list endpoint chosen by questType and calls complete
    /// with the reply parsed as WebArrayJson&lt;T&gt;. Disposing the returned subscription stops
    /// waiting for the reply and any further retries.
    /// </summary>
    public static IDisposable QuestArray<T>(QuestArrayType questType,WebParams webParams ,  Action<WebArrayJson<T>> complete)
    {
        string questURL = string.Empty;
        switch (questType)
        {
            case QuestArrayType.ColumnDetail:
                questURL = TagQuestURL;
                break;
            case QuestArrayType.Banner:
                questURL = BannerQuestURL;
                break;
            case QuestArrayType.Column:
                questURL = ColumnsQuestURL;
                break;
            case QuestArrayType.Favorite:
                questURL = FavoriteQuestURL;
                break;
            case QuestArrayType.Histroy:
                questURL = HistroyQuestURL;
                break;
            // An undefined enum value leaves the URL empty.
            default:
                break;
        }
        // With null webParams the code stays null and the body becomes just content=, since string
        // concatenation treats null as empty.
        string paramsCode = null;
        if(webParams != null)
        {
            paramsCode = EncodeWebParam(webParams);
        }
        return QuestResult(questURL, paramsCode, (result) => 
        {
            complete(JsonConvert.DeserializeObject<WebArrayJson<T>>(result));
        });
    }

    /// <summary>
    /// Same flow as QuestArray but for single-object endpoints; only MediaDetail is defined, and
    /// the reply is parsed as WebDataJson&lt;T&gt;.
    /// </summary>
    public static IDisposable QuestData<T>(QuestDataType questType ,WebParams webParams , Action<WebDataJson<T>> complete)
    {
        string questURL = string.Empty;
        switch (questType)
        {
            case QuestDataType.MediaDetail:
                questURL = DetailQuestURL;
                break;
            default:
                break;
        }
        string paramsCode = null;
        if (webParams != null)
        {
            paramsCode = EncodeWebParam(webParams);
        }
        return QuestResult(questURL, paramsCode, (result) => 
        {
            complete(JsonConvert.DeserializeObject<WebDataJson<T>>(result));
        });
    }

    /// <summary>
    /// Posts content=&lt;code&gt; as the raw body and hands the reply text to result. OnErrorRetry
    /// logs each failure and resubscribes after one second. This overload allows up to int.MaxValue
    /// retries, so an unreachable server keeps being retried until the returned subscription is
    /// disposed.
    /// </summary>
    private static IDisposable QuestResult(string url , string code , Action<string> result)
    {
        IDisposable errorResult = null;
        // The hex text holds only 0-9 and A-F, so it needs no URL escaping in the form body.
        errorResult = ObservableWWW.Post(url, Encoding.UTF8.GetBytes("content=" + code))
            .OnErrorRetry((Exception e) =>
            {
                Debug.LogError("访问服务器错误!!!\n" + e.Message);
            }, TimeSpan.FromSeconds(1)).Subscribe(result);
        return errorResult;
    }

    /// <summary>
    /// Posts a plain UTF-8 body once, without retry or encryption; it logs an error or completion
    /// and passes the reply text to complete.
    /// </summary>
    private static void HttpPost(string url , string paramsValue , Action<string> complete)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(paramsValue);
        ObservableWWW.Post(url, bytes).Subscribe
            (complete, (Exception e) => 
            {
                Debug.LogError("Post Eroor " + e.Message);
            }, () => 
            {
                Debug.Log("Post Complete");
            });
    }

    #region Encode

    private static string EncodeWebParam(WebParams param)
    {
        string code = Encode(param.GetParamsJson(), secretCode);
        return code;
    }

    /// <summary>
    /// DES-encrypts the ASCII bytes of pToEncrypt, using sKey as both key and IV with the
    /// provider's default CBC mode and PKCS7 padding. It returns the ciphertext as uppercase hex,
    /// two characters per byte.
    /// </summary>
    private static string Encode(string pToEncrypt, string sKey)
    {
        string result = null;
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);

        des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

        MemoryStream ms = new MemoryStream();

        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);


        // Encoding.ASCII replaces any non-ASCII character with '?', so such text in parameters is
        // not sent as written.
        byte[] inputByteArray = Encoding.ASCII.GetBytes(pToEncrypt);

        cs.Write(inputByteArray, 0, inputByteArray.Length);

        // FlushFinalBlock pads and writes the last block; without it the final partial block would
        // not reach the stream. Padding always adds 1 to 8 bytes, so a 2-byte input such as {}
        // yields 8 bytes, or 16 hex characters, and the output is never empty.
        cs.FlushFinalBlock();

        cs.Close();

        string str = null;

        foreach (byte b in ms.ToArray())
        {

            // Base-16 conversion drops the leading zero and uses lowercase: byte 10 gives "a",
            // which is padded below to "0a" and turned into "0A" by the final ToUpper.
            str = Convert.ToString(b, 16);

            if (str.Length < 2)
            {
                str = string.Format("0{0}", str);
            }

            result += str;

        }

        return result.ToUpper();
    }

    #endregion
}
