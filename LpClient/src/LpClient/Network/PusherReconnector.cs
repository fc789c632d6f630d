/*
 * Runs a connect action once after a delay, using a coroutine on this component. Each call
 * overwrites the stored action and delay fields.
 */
using System;
using System.Collections;
using PusherClient;
using UnityEngine;

namespace LpClient.Network
{
public class PusherReconnector : MonoBehaviour, IReconnector
{
    private Action _connect;
    private float _delay;

    public void ConnectWithDelay(Action connect, TimeSpan delay)
    {
        _connect = connect;
        _delay = (float) delay.TotalSeconds;
        StartCoroutine(Connect());
    }

    private IEnumerator Connect()
    {
        yield return new WaitForSeconds(_delay);

        _connect();
    }
}
}
