/*
 * Binds methods on a script to string keys by reflection, so other code can call them by key
 * without a reference to the target. SetActionAndFunc scans a script's instance methods for
 * ActionMethodAttribute and FuncMethodAttribute, turns each into a delegate and stores it in one
 * of two static dictionaries shared by all callers. UseActionMethod and UseFuncMethod wrap the
 * arguments in an AllMehodRequestList and invoke the stored delegate; functions return a
 * FuncResponeSave holding the arguments and the result. A script must be registered before its
 * keys are called, and Remove, RemoveFunc, RemoveKey and ClearEvent undo bindings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// “方法中心”，通过跟方法绑定的秘钥执行方法
/// 跨层级通信可以通过绑定的秘钥来对方进行通信
/// </summary>
namespace MethodCenter
{
    /// <summary>
    /// Marks a method to be bound as a function that returns a value; name overrides the key, which
    /// is otherwise the method name.
    /// </summary>
    public class FuncMethodAttribute : Attribute
    {
        public string name;

        public FuncMethodAttribute()
        {

        }

        public FuncMethodAttribute(string n)
        {
            name = n;
        }
    }

    /// <summary>
    /// 跨层级方法中心
    /// 可通过字符串事件实现消息传递
    /// </summary>
    public class MethodDistribution : MonoBehaviour
    {
        /// <summary>
        /// 跨层级方法事件
        /// </summary>
        static private Dictionary<string, Action<AllMehodRequestList>> ActionDic;

        /// <summary>
        /// 跨层级方法事件
        /// </summary>
        static private Dictionary<string, Func<AllMehodRequestList, object>> FuncDic;

        /// <summary>
        /// 通用响应类
        /// </summary>
        static private FuncResponeSave funcResponeSave;

        /// <summary>
        /// Creating the dictionaries in the static constructor makes them exist before the first
        /// registration or call from any script.
        /// </summary>
        static MethodDistribution()
        {
            ActionDic = new Dictionary<string, Action<AllMehodRequestList>>();
            FuncDic = new Dictionary<string, Func<AllMehodRequestList, object>>();
            funcResponeSave = new FuncResponeSave();
        }

        /// <summary>
        /// Several actions may share a key: a second method is appended to the multicast delegate,
        /// so one call runs both in binding order.
        /// </summary>
        static private void AddAction(object key, Action<AllMehodRequestList> method)
        {
            if (ActionDic.ContainsKey((string)key))
            {
                ActionDic[((string)key)] += method;
            }
            else
            {
                ActionDic.Add(((string)key), method);
            }
        }

        /// <summary>
        /// Function keys are unique: a second binding under a key already in use is only logged,
        /// and the first method stays bound.
        /// </summary>
        static private void AddFunc(object key, Func<AllMehodRequestList, object> method)
        {
            if (FuncDic.ContainsKey((string)key))
            {
                Debug.LogError("重复绑定" + (string)key + "方法");
            }
            else
            {
                FuncDic.Add(((string)key), method);
            }
        }

        /// <summary>
        /// 收集该类的所有标记了ActionMethodAttribute和FuncMethodAttribute的方法
        /// </summary>
        static internal List<MenthodDisEvent> SetActionAndFunc(object script)
        {
            // Records every key and delegate bound in this call, so the caller can later undo
            // exactly these bindings through Remove or RemoveFunc.
            List<MenthodDisEvent> methods = new List<MenthodDisEvent>();

            // 获取所有方法
            MethodInfo[] methodInfos = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            // 遍历查找方法的特性
            foreach (MethodInfo method in methodInfos)
            {
                object[] attrs = method.GetCustomAttributes(typeof(ActionMethodAttribute), true);
                foreach (object obj in attrs)
                {
                    ActionMethodAttribute attr = obj as ActionMethodAttribute;

                    if (attr != null)
                    {
                        // With throwOnBindFailure set to true, CreateDelegate throws if the
                        // signature does not match, so a marked method must take one
                        // AllMehodRequestList and return void.
                        Action<AllMehodRequestList> action = (Action<AllMehodRequestList>)Delegate.CreateDelegate(typeof(Action<AllMehodRequestList>), script, method, true);
                        // An attribute without a name falls back to the method name; for example,
                        // a method Fire with no name is bound under the key Fire.
                        if (string.IsNullOrEmpty(attr.name))
                        {
                            methods.Add(new MenthodDisEvent() { action = action, key = method.Name });
                            AddAction(method.Name, action);
                        }
                        else
                        {
                            methods.Add(new MenthodDisEvent() { action = action, key = attr.name });
                            AddAction(attr.name, action);
                        }
                    }
                }

                // A method that carries both attributes is bound once in each dictionary, under
                // its own key in each.
                attrs = method.GetCustomAttributes(typeof(FuncMethodAttribute), true);
                foreach (object obj in attrs)
                {
                    FuncMethodAttribute attr = obj as FuncMethodAttribute;

                    if (attr != null)
                    {
                        Func<AllMehodRequestList, object> func = (Func<AllMehodRequestList, object>)Delegate.CreateDelegate(typeof(Func<AllMehodRequestList, object>), script, method, true);
                        if (string.IsNullOrEmpty(attr.name))
                        {
                            methods.Add(new MenthodDisEvent() { action = func, key = method.Name });
                            AddFunc(method.Name, func);
                        }
                        else
                        {
                            methods.Add(new MenthodDisEvent() { action = func, key = attr.name });
                            AddFunc(attr.name, func);
                        }
                    }
                }
            }

            return methods;
        }

        /// <summary>
        /// 移除某个方法，必须是实例对象
        /// </summary>
        static public void Remove(string name, Action<AllMehodRequestList> method)
        {
            if (ActionDic.ContainsKey(name))
            {
                // Subtracting removes only a matching delegate; when the last one goes, the entry
                // becomes null and is deleted, so the key then counts as absent.
                ActionDic[name] -= method;

                if (ActionDic[name] == null)
                {
                    ActionDic.Remove(name);
                }
            }
        }

        static public void RemoveFunc(string name, Func<AllMehodRequestList, object> method)
        {
            if (FuncDic.ContainsKey(name))
            {
                FuncDic[name] -= method;

                if (FuncDic[name] == null)
                {
                    FuncDic.Remove(name);
                }
            }
        }

        /// <summary>
        /// 移除某个键绑定的所有方法
        /// </summary>
        static public void RemoveKey(string name)
        {
            // Removes the key from both dictionaries at once, dropping every action and the
            // function bound under it.
            ActionDic.Remove(name);
            FuncDic.Remove(name);
        }

        /// <summary>
        /// 移除方法的所有方法事件
        /// </summary>
        static public void ClearEvent()
        {
            ActionDic.Clear();
            FuncDic.Clear();
        }

        /// <summary>
        /// 使用Action方法
        /// </summary>
        static public void UseActionMethod(string name, params System.Object[] paramsList)
        {
            RunActionMethod(name, new AllMehodRequestList() { paramsList = paramsList });
        }

        static private void RunActionMethod(object key, object paramsList)
        {
            // A missing key is logged and the call is skipped rather than throwing.
            if (!ActionDic.ContainsKey((string)key))
            {
                Debug.LogError((string)key + "方法不存在，请检查！");
                return;
            }

            ActionDic[((string)key)]((AllMehodRequestList)paramsList);
        }

        /// <summary>
        /// 使用Func方法
        /// </summary>
        static public FuncResponeSave UseFuncMethod(string name, params System.Object[] paramsList)
        {
            return GetAndUseFuncMethod(name, new AllMehodRequestList() { paramsList = paramsList });
        }

        /// <summary>
        /// 使用并获取Func方法的响应
        /// </summary>
        static public FuncResponeSave GetAndUseFuncMethod(string name, AllMehodRequestList dre)
        {
            // A missing key returns the shared response, whose arguments and result are null, so
            // GetRespone gives default values, for example 0 for int.
            if (!FuncDic.ContainsKey(name))
            {
                Debug.LogError(name + "不存在，请检查！");

                return funcResponeSave;
                //获取默认对应的返回给小鱼的错误响应
            }

            // Each successful call gets a new response object that pairs the caller's arguments
            // with the function's return value.
            return new FuncResponeSave()
            {
                paramList = dre.paramsList,

                respone = FuncDic[name](dre)
            };
        }

        /// <summary>
        /// 打印所有Action方法
        /// </summary>
        static public void GetActionMethod()
        {
            // Logs each key with its delegate, for inspecting what is registered.
            foreach (var item in ActionDic)
            {
                Debug.Log("Key:" + item.Key + " Value:" + item.Value);
            }
        }

        /// <summary>
        /// 打印所有Func方法
        /// </summary>
        static public void GetFunMethod()
        {
            foreach (var item in FuncDic)
            {
                Debug.Log("Key:" + item.Key + " Value:" + item.Value);
            }
        }
    }
}
