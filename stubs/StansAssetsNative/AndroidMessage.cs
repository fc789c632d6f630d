// Stand-in for Android Native's AndroidMessage (a native one-button dialog): the dialog is written to the
// console; with no user to tap its button, OnComplete never fires.
using System;
using UnityEngine;

public class AndroidMessage
{
    public string Title;
    public string Message;
    public string Ok;

    public event Action OnComplete;

    public static AndroidMessage Create(string title, string message, string ok)
    {
        var msg = new AndroidMessage { Title = title, Message = message, Ok = ok };
        Debug.Log("[AndroidMessage] " + title + ": " + message + " [" + ok + "]");
        return msg;
    }
}
