// Stand-in for NGUI's EventDelegate: a callback in a list; Execute runs every valid delegate of a list.
// As NGUI's, a delegate on a component's method keeps its target and method's name, so a copy made by
// Instantiate calls the copied component.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCachedCallback;
    MonoBehaviour mTarget;
    string mMethodName;
    public bool oneShot;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        if (call != null && call.Target is MonoBehaviour target)
        {
            mTarget = target;
            mMethodName = call.Method.Name;
        }
    }

    // Points the delegate at a parameterless method of target, found by name as NGUI does.
    public void Set(MonoBehaviour target, string methodName)
    {
        mCachedCallback = null;
        mTarget = target;
        mMethodName = methodName;
        if (target == null || string.IsNullOrEmpty(methodName))
            return;
        MethodInfo method = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method != null)
            mCachedCallback = (Callback)method.CreateDelegate(typeof(Callback), target);
    }

    public bool isValid
    {
        get { return mCachedCallback != null || mTarget != null; }
    }

    public bool Execute()
    {
        if (mCachedCallback == null && mTarget != null)
            Set(mTarget, mMethodName);
        if (mCachedCallback == null)
            return false;
        mCachedCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return !isValid;
        if (obj is Callback callback)
            return callback.Equals(mCachedCallback);
        if (obj is EventDelegate del)
            return Equals(mCachedCallback, del.mCachedCallback);
        return false;
    }

    public override int GetHashCode()
    {
        return mCachedCallback != null ? mCachedCallback.GetHashCode() : 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                    break;
                if (list[i] != del)
                    continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }
}
