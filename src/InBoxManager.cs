/*
 * A lazily created singleton that keeps local copies of the current user's Kii "InBox" bucket,
 * split into system messages and all other messages, and acts on them. Each of the two Check
 * methods clears its list, queries the bucket and refills the list in the callback. A flag guards
 * each one, so a second call made while a query is in flight returns at once. HandleMessage parses
 * a message's Type and either passes a friend request on to FriendsManager or deletes the server
 * object. In both cases it removes the message from the local list straight away, without waiting
 * for the server reply.
 */
using UnityEngine;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using System;
using JsonOrg;

public class InBoxManager
{
    private static InBoxManager instance;
    /// <summary>
    /// True while a system-message query is in flight; set by CheckSystemMessage and cleared in its
    /// callback on success or on error.
    /// </summary>
    public bool IsCheckingSystemMessage;
    public bool IsCheckingFriendsMessage;

    /// <summary>
    /// Filled only by the query callbacks; HandleMessage removes handled entries.
    /// </summary>
    public List<KiiObject> SystemMessages = new List<KiiObject>();
    public List<KiiObject> FriendsMessages = new List<KiiObject>();

    private InBoxManager()
    {

    }


    public static InBoxManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new InBoxManager();
            }

            return instance;
        }
    }


    //点击Inbox中的按钮调用
    public void HandleMessage(KiiObject message, Action callBack)
    {
        // Enum.Parse throws if the stored Type string is not a GameMessageType member name, so
        // every message needs a valid Type field.
        GameMessageType type = (GameMessageType)Enum.Parse(typeof(GameMessageType), message.GetString("Type"));

        switch (type)
        {
            case GameMessageType.FriendRequest:
                string username = message.GetString("Username");
                FriendsManager.SharedInstance.CustomPassFriendRequest(username, message.Uri.ToString(), callBack);
                FriendsMessages.Remove(message);
                break;

            case GameMessageType.System:
                DeleteMessage(message.Uri, callBack);
                SystemMessages.Remove(message);
                break;

            case GameMessageType.HeroLend:
                DeleteMessage(message.Uri, callBack);
                FriendsMessages.Remove(message);
                break;


            // Only after the delete succeeds does the wrapper grant 2 medals, count one received
            // life and then run the caller's callback; on failure none of these run.
            case GameMessageType.MedalSend:
                Action medalsuccessCallBack = () =>
                    {
                        User.Me.AddMedal(2, true);
                        TaskManager.SharedInstance.ReceiveLifeOnce();
                        callBack.Invoke();
                    };
                DeleteMessage(message.Uri, medalsuccessCallBack);
                FriendsMessages.Remove(message);
                break;

            // Unhandled types do nothing, run no callback and leave the message in its list.
            default:
                break;
        }

    }




    public void CheckSystemMessage(Action finishAction)
    {
        // Re-entry guard: a call made while a query is running returns without ever calling its
        // finishAction.
        if (IsCheckingSystemMessage == false)
        {
            IsCheckingSystemMessage = true;
        }
        else
        {
            return;
        }

        KiiBucket inboxBucket = KiiUser.CurrentUser.Bucket("InBox");

        // Cleared before the query is sent, so the list stays empty until the callback fills it,
        // and stays empty if the query fails.
        SystemMessages.Clear();

        KiiQuery qur = new KiiQuery(KiiClause.Equals("Type", "System"));

        inboxBucket.Query(qur, new KiiQueryCallback<KiiObject>((KiiQueryResult<KiiObject> result, Exception e) =>
        {
            if (e != null)
            {
                IsCheckingSystemMessage = false;

                ServerManager.SharedInstance.CancelWaitingForResponce();

                Debuger.Log("check inbox error: " + e.ToString());

                return;
            }

            IsCheckingSystemMessage = false;

            ServerManager.SharedInstance.CancelWaitingForResponce();

            foreach (KiiObject obj in result)
            {
                SystemMessages.Add(obj);
            }

            // A supplied finishAction replaces the UI refresh; only when it is null does an
            // existing InBox object get refreshed.
            if (finishAction != null)
            {
                finishAction.Invoke();
                return;
            }
            
            if (GameObject.Find("InBox") != null)
            {
                GameObject.Find("InBox").GetComponent<InBoxUI>().RefreshSystemMessage();
            }

        }));
    }

    public void CheckIfNewMessage(Action callBack)
    {
        KiiBucket inboxBucket = KiiUser.CurrentUser.Bucket("InBox");

        // Counts every object in the bucket, of any Type; callBack runs only on success with a
        // count above 1, so a count of 1 runs nothing.
        inboxBucket.Count((KiiBucket inBucket, KiiQuery q, int count, Exception e) =>
        {
            string result = null;

            if (e != null)
            {
                result = "Execution failed : " + e.ToString();
                Debuger.Log(result);
                return;
            }
            result = String.Format("Number of objects in Inbox : {0}", count);
            Debuger.Log(result);

            //没有加过好友时也有一条系统消息
            if (count > 1)
            {
                callBack.Invoke();
            }

        });
    }


    //检查inbox中的好友和英雄借贷信息
    public void CheckFriendsMessage(Action finishAction)
    {
        if (IsCheckingFriendsMessage == false)
        {
            IsCheckingFriendsMessage = true;
        }
        else
        {
            return;
        }

        KiiBucket inboxBucket = KiiUser.CurrentUser.Bucket("InBox");

        FriendsMessages.Clear();

        // NotEquals selects every message whose Type is not System, the complement of
        // CheckSystemMessage's query.
        KiiQuery qur = new KiiQuery(KiiClause.NotEquals("Type", "System"));

        inboxBucket.Query(qur, new KiiQueryCallback<KiiObject>((KiiQueryResult<KiiObject> result, Exception e) =>
        {
            if (e != null)
            {
                IsCheckingFriendsMessage = false;

                ServerManager.SharedInstance.CancelWaitingForResponce();

                Debuger.Log("check inbox error: " + e.ToString());

                return;
            }

            IsCheckingFriendsMessage = false;

            ServerManager.SharedInstance.CancelWaitingForResponce();

            foreach (KiiObject obj in result)
            {
                FriendsMessages.Add(obj);
            }

            if (finishAction != null)
            {
                finishAction.Invoke();
                return;
            }

            if (GameObject.Find("InBox") != null)
            {
                GameObject.Find("InBox").GetComponent<InBoxUI>().RefreshFriendMessage();
            }

        }));
    }


    //检查活动是否到期
    public void CheckActivity()
    {
        Debuger.Log("检查活动");

        KiiServerCodeEntry entry = Kii.ServerCodeEntry("checkActivity");
        JsonObject argumentJson = new JsonObject();
        argumentJson.Put("username", KiiUser.CurrentUser.Username);

        KiiServerCodeEntryArgument arg = KiiServerCodeEntryArgument.NewArgument(argumentJson);

        // Only an error is acted on, by logging it; the server code's result is not read here.
        entry.Execute(arg, (KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args, KiiServerCodeExecResult result, Exception e) =>
        {
            if (e != null)
            {
                Debuger.Log(e.ToString());
                return;
            }
        });
    }


    /// <summary>
    /// Shows ServerManager's waiting indicator until the delete returns; successCallBack runs only
    /// on success and must not be null then.
    /// </summary>
    public void DeleteMessage(Uri uri, Action successCallBack)
    {
        ServerManager.SharedInstance.WaitingForServerResponce();
        KiiObject msg = KiiObject.CreateByUri(uri);

        msg.Delete((KiiObject deletedObj, Exception e) =>
        {
            if (e != null)
            {
                ServerManager.SharedInstance.CancelWaitingForResponce();

                Debuger.Log("message delete error");
                return;
            }

            ServerManager.SharedInstance.CancelWaitingForResponce();

            Debuger.Log("message delete successfully");


            successCallBack.Invoke();
        });

    }


    /// <summary>
    /// Deletes without the waiting indicator or a callback; the outcome is only logged.
    /// </summary>
    public void DeleteMessage(Uri uri)
    {
        KiiObject msg = KiiObject.CreateByUri(uri);

        msg.Delete((KiiObject deletedObj, Exception e) =>
        {
            if (e != null)
            {
                Debuger.Log("message delete error");
            }
            Debuger.Log("message delete successfully");

        });

    }


}
