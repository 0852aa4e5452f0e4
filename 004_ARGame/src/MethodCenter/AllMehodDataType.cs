/*
 * Carries data for the string-keyed method dispatch: a key with its bound delegate, the arguments
 * passed to handlers, and a response that pairs those arguments with a handler's return value.
 */
using System;
using UnityEngine;

namespace MethodCenter
{
    internal class MenthodDisEvent
    {
        public string key;

        public Delegate action;
    }

    /// <summary>
    /// 所有方法的参数表
    /// </summary>
    public partial class AllMehodRequestList
    {
        //小鱼给玩法的参数表
        public object[] paramsList;
    }

    /// <summary>
    /// 所有方法的响应表
    /// </summary>
    public class FuncResponeSave
    {
        //小鱼给玩法的参数表
        internal object[] paramList = null;
        //玩法给小鱼的返回响应
        internal object respone;

        public object this[int index]
        {
            get
            {
                // An out-of-range index or a missing argument array yields null, so with two
                // arguments, index 2 returns null.
                if (paramList != null && index >= 0 && index < paramList.Length)
                {
                    return paramList[index];
                }
                else
                {
                    return null;
                }
            }
        }

        public T GetRespone<T>()
        {
            if (respone != null)
            {
                // A primitive response is converted, so an int 3 read as float gives 3f. Any other
                // type is only cast when it is compatible, and otherwise default(T) is returned.
                if (respone.GetType().IsPrimitive)
                {
                    return (T)Convert.ChangeType(respone, typeof(T));
                }
                else if (respone is T)
                {
                    return (T)respone;
                }
            }

            return default(T);
        }
    }
}
