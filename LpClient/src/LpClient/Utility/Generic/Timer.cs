using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Utility.Generic
{
/// <summary>
/// Repeating timer: while on, fires OnTimerEvent each time the elapsed time reaches the
/// notification period, then restarts from zero.
/// </summary>
public class Timer : MonoBehaviour
{
    private float _timer;
    private bool _isOn;
    private  float _notificationTime;

    public delegate void TimerEvent();
    /// <summary>
    /// Starts with an empty handler so raising the event needs no null check.
    /// </summary>
    public event TimerEvent OnTimerEvent = delegate { };

    public float TimeStamp
    {
        get { return _timer; }
    }

 
    // Use this for initialization
    void Start()
    {
        _timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (_isOn)
        {
            _timer = (_timer + Time.deltaTime);

            // A period of zero disables the notification; the timer still counts up.
            if( _timer >= _notificationTime && _notificationTime != 0)
            {
                OnTimerEvent();
                // The overshoot is dropped, so periods drift by up to one frame each cycle.
                _timer = 0f;
            }
        }
    }
    /// <summary>
    /// start the timer
    /// </summary>
    public void StartTimer()
    {
        _timer = 0f;
        _isOn = true;
    }
    /// <summary>
    /// stop the timer
    /// </summary>
    public void StopTimer()
    {
        _isOn = false;
    }
    /// <summary>
    /// Calls the OnTimerEvent after a set period of time
    /// </summary>
    /// <param name="notificationTime"></param>
    public void RegisterNotification(float notificationTime)
    {
        _notificationTime = notificationTime;
    }
}
}
