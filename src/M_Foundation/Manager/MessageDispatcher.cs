/*
 * Routes messages from posters to observers through two static tables keyed by RSMessageType, one
 * for handlers with no parameters and one for handlers that take an object. Observers are stored
 * as multicast delegates, so a post runs every registered handler in the order they were added. A
 * table entry exists only while it has at least one handler, and Clear empties both tables at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 消息调度器
/// </summary>
public class MessageDispatcher
{
    //注册消息时的委托方法
    static private readonly Dictionary<RSMessageType, Action>
    messages = new Dictionary<RSMessageType, Action>();

    //注册消息时的委托方法(带缺省参数)
    static private readonly Dictionary<RSMessageType, Action<object>>
    messagesWithParam = new Dictionary<RSMessageType, Action<object>>();

    #region 无参数的消息处理
    public static void AddObserver(Action observer, RSMessageType name)
    {
        // Adding the same delegate twice has no effect: the invocation list is checked with
        // Equals, which matches the same method on the same target, so each handler runs at most
        // once per post.
        if (!messages.ContainsKey(name))
        {
            messages[name] = observer;
        }
        else
        {
            if (messages[name] != null)
            {
                //返回一个此对象的引用列表，摸个事件的响应函数列表
                Delegate[] objList = messages[name].GetInvocationList();
                foreach (Delegate curObj in objList)
                {
                    //当前要添加的方法，已经存在了于列表中
                    if (curObj.Equals(observer))
                    {
                        return;
                    }
                }
            }

            //当前添加的方法是新方法
            messages[name] = (Action)Delegate.Combine(messages[name], observer);
        }
    }

    // Remove observer
    public static void RemoveObserver(Action observer, RSMessageType name)
    {
        if (messages.ContainsKey(name))
        {
            messages[name] = (Action)Delegate.Remove(messages[name], observer);
            // Delegate.Remove returns null once the last handler is removed; dropping the key then
            // keeps PostMessage from invoking a null delegate.
            if (messages[name] == null)
            {
                messages.Remove(name);
            }
        }
    }

    // Post message
    public static void PostMessage(RSMessageType name)
    {
        if (messages.ContainsKey(name))
        {
            // Posting a type with no observers does nothing; handlers run synchronously, and if
            // one throws, the rest of the list does not run.
            messages[name]();
        }
    }
    #endregion

    #region 带参数的消息处理
    public static void AddObserverWithParam(Action<object> observer, RSMessageType name)
    {
        if (!messagesWithParam.ContainsKey(name))
        {
            messagesWithParam[name] = observer;
        }
        else
        {
            if (messagesWithParam[name] != null)
            {
                //返回一个此对象的引用列表，摸个事件的响应函数列表
                Delegate[] objList = messagesWithParam[name].GetInvocationList();
                foreach (Delegate curObj in objList)
                {
                    //当前要添加的方法，已经存在了于列表中
                    if (curObj.Equals(observer))
                    {
                        return;
                    }
                }
            }

            //当前添加的方法是新方法
            messagesWithParam[name] = (Action<object>)Delegate.Combine(messagesWithParam[name], observer);
        }
    }

    public static void RemoveObserverWithParam(Action<object> observer, RSMessageType name)
    {
        if (messagesWithParam.ContainsKey(name))
        {
            messagesWithParam[name] = (Action<object>)Delegate.Remove(messagesWithParam[name], observer);
            if (messagesWithParam[name] == null)
            {
                messagesWithParam.Remove(name);
            }
        }
    }

    public static void PostMessageWithParam(RSMessageType name, object o)
    {
        if (messagesWithParam.ContainsKey(name))
        {
            // Every handler in the list gets the same object; a handler removed during this call
            // still runs, because the delegate was read before it was invoked.
            messagesWithParam[name](o);
        }
    }
    #endregion

    public static void Clear()
    {
        messages.Clear();
        messagesWithParam.Clear();
    }
}
