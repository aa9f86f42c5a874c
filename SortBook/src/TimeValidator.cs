/*
 * Keeps a single persistent component that fetches a timestamp from each server in turn, compares
 * it with the device's UTC clock, and records the difference. Init creates the object, Awake
 * publishes it through Instance, and Start launches the check coroutine. Until a check finishes,
 * TimeBasedAction holds callers' work in a shared delegate, and the coroutine runs and clears that
 * delegate when the check ends. GetRealTime then corrects local time by the stored offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Time validation tool
/// </summary>

public class TimeValidator : MonoBehaviour
{
    /// <summary>
    /// Name of the GameObject that Init creates and keeps across scene loads.
    /// </summary>
    const string ObJ_NAME = "TimeValidator_UNDESTROY_GAMEOBJECT";
    /// <summary>
    /// Set in Awake, so it is null until the component has woken; if several instances exist, the
    /// last one to wake wins.
    /// </summary>
    static TimeValidator _instance;

    public static TimeValidator Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Call this at most once: a second call finds the existing component and throws.
    /// </summary>
    public static void Init()
    {
        CreateDelegateObj();
    }

    static void CreateDelegateObj()
    {
        // Any TimeValidator found in the loaded scenes makes this throw, including one added by
        // hand rather than by Init.
        if (FindObjectOfType<TimeValidator>() == null)
        {
            GameObject game = new GameObject(ObJ_NAME);
            game.AddComponent<TimeValidator>();
            // Without this, the object and any pending check would be destroyed on the next scene
            // change.
            DontDestroyOnLoad(game);
        }
        else
        {
            throw new Exception("Already have RemoteSettings Gameobject");
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Access the internet server for a timestamp and store the results
    // leading up to load of main menu
    void Start()
    {
        // Starts a check with no callbacks, so only queued actions see its result.
        CheckTime();
    }

    /// <summary>
    /// Value representing the server protocol for time checking. 
    /// More information: https://tf.nist.gov/tf-cgi/servers.cgi
    /// </summary>
    static string[] Servers =
        new string[] {
            "http://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp" //No ssl, but Chinese Alibaba
    };

    /// <summary>
    /// True if validated
    /// </summary>
    public bool IsValidated
    {
        get
        {
            return validated;
        }
    }

    /// <summary>
    /// How far off the client time is in seconds
    /// </summary>
    public double TimeOffset
    {
        get
        {
            return offsetSeconds;
        }
    }

    /// <summary>
    /// Do the check on the server and log it
    /// </summary>
    public void CheckTime(Action _successAction = null, Action _failAction = null)
    {
        // Returns before the result is known; each call starts its own coroutine, and overlapping
        // checks share validated, offsetSeconds and QueuedEvent.
        StartCoroutine(ValidateTime(_successAction, _failAction));
    }

    /// <summary>
    /// Run a time based function only after validation of time stamp
    /// </summary>
    /// <param name="_function"></param>
    /// <param name="shouldShowBlocker"></param>
    public void TimeBasedAction(Action _function, bool shouldShowBlocker = true)
    {
        // While unvalidated, actions are appended to the delegate and later run in the order they
        // were added.
        if (IsValidated)
        {
            _function();
        }
        else
        {
            QueuedEvent += _function;
        }
    }

    /// <summary>
    /// Get the time after the offset
    /// </summary>
    /// <returns></returns>
    public DateTime GetRealTime()
    {
        // Example: with offsetSeconds 10 and a local time of 12:00:10, this returns 12:00:00; with
        // an offset of 0 the local time is returned unchanged.
        return DateTime.Now.AddSeconds(-TimeOffset);
    }

    /// <summary>
    /// How many seconds off the client time is vs the server time
    /// </summary>
    const double cheatingOffset = 5;
    /// <summary>
    /// Average absolute difference from servers that disagreed by more than cheatingOffset;
    /// otherwise 0.
    /// </summary>
    double offsetSeconds = 0;

    /// <summary>
    /// Variable for holding if algorithm has been validated
    /// </summary>
    private bool validated = false;

    /// <summary>
    /// Alert over time cheating
    /// </summary>
    private bool popupActivated = false;

    /// <summary>
    /// Time based events that are triggered only after the validation is complete
    /// </summary>
    Action QueuedEvent;

    /// <summary>
    /// Log on to the internet to check the servers for the time
    /// </summary>
    /// <returns></returns>
    IEnumerator ValidateTime(Action _successAction, Action _failAction)
    {
        bool connectionSuccess = false;
        float timer = 0;
        int successfulConnections = 0;
        double additiveOffsetSeconds = 0;
        // Cleared at the start, so TimeBasedAction queues work while the check runs.
        validated = false;

        for (int i = 0; i < Servers.Length; i++)
        {
            // Each server gets its own one-second budget, summed from Time.deltaTime frame by
            // frame.
            timer = 0;
            WWW respone = new WWW(Servers[i]);
            bool failed = false;
            while (!respone.isDone)
            {
                validated = false;
                timer += Time.deltaTime;
                // After more than one second, the request is disposed and this server counts as
                // failed.
                if (timer > 1)
                {
                    respone.Dispose();
                    failed = true;
                    break;
                }
                yield return null;
            }

            // Timeouts and request errors are only logged, and the loop moves on to the next
            // server.
            if (failed || respone == null || !string.IsNullOrEmpty(respone.error))
            {
                respone.Dispose();
                Debug.Log("Failed to connect to " + Servers[i]);
            }
            else
            {
                DateTime serverTime = DateTime.Now;
                // The Unix epoch in local time; adding the reply's milliseconds gives a local
                // time, which ToUniversalTime below converts back to UTC.
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

                try
                {
                    // Reads the millisecond count at data.t, e.g. "1000" gives the epoch plus one
                    // second; a reply that fails to parse throws out of the coroutine, so no
                    // callback or queued action runs.
                    string dateString = JsonMapper.ToObject(respone.text)["data"]["t"].ToString();
                    respone.Dispose();
                    serverTime = startTime.AddMilliseconds(Convert.ToDouble(dateString));
                }
                catch (Exception)
                {
                    throw;
                }
                // Converting server time to universal time zone
                serverTime = serverTime.ToUniversalTime();

                DateTime clientTime = DateTime.UtcNow;
                // Absolute difference, so running ahead or behind counts alike: a client at
                // 12:00:10 and a server at 12:00:00 give 10.
                double serverClientOffsetSeconds = Mathf.Abs((float)(clientTime - serverTime).TotalSeconds);

                // The first server within cheatingOffset ends the whole check at once, without
                // trying the remaining servers.
                if (serverClientOffsetSeconds <= cheatingOffset)
                {
                    Debug.Log(clientTime);
                    Debug.Log(serverTime);

                    // In the case where the time is close we're good
                    // If they exist run them whenever time is validated.
                    if (_successAction != null)
                    {
                        // Runs before validated is set, so a TimeBasedAction call made inside it
                        // is queued and then run just below.
                        _successAction();
                    }
                    offsetSeconds = 0;
                    validated = true;

                    // Execute queued events
                    if (QueuedEvent != null)
                    {
                        QueuedEvent();
                        // Cleared after running, so a later check does not repeat these actions.
                        QueuedEvent = null;
                    }

                    if (popupActivated)
                    {
                        popupActivated = false;
                    }
                    yield break;
                }
                else
                {
                    // Otherwise we keep going till we get the average offset
                    additiveOffsetSeconds += serverClientOffsetSeconds;
                    // Example: differences of 10 and 20 from two servers sum to 30 and average to
                    // 15 below.
                    successfulConnections++;
                    connectionSuccess = true;
                }

            }
        }

        // Complete the validation with an offset calculated by the average of the connections
        if (connectionSuccess)
        {
            // Reached when at least one server replied and none was within cheatingOffset; the
            // fail callback runs before validated is set.
            if (_failAction != null)
            {
                _failAction();
            }

            // successfulConnections is at least 1 here, because connectionSuccess is set only
            // alongside the increment.
            offsetSeconds = additiveOffsetSeconds / successfulConnections;

            validated = true;
            // If everything is closed and validated
            if (QueuedEvent != null)
            {
                QueuedEvent();
                QueuedEvent = null;
            }

            if (popupActivated)
            {
                popupActivated = false;
            }

            Debug.Log("Time Offset = " + offsetSeconds);
        }
        else
        {
            // A failed validation probably means no internet connection
            // So just continue and pretend nothing happened
            if (_successAction != null)
            {
                // When no server could be reached, the success callback still runs, the offset
                // stays 0 and the time counts as validated.
                _successAction();
            }

            offsetSeconds = 0;
            validated = true;
            // Execute queued events
            if (QueuedEvent != null)
            {
                QueuedEvent();
                QueuedEvent = null;
            }

            if (popupActivated)
            {
                popupActivated = false;
            }
        }

        // Execute queued events
        if (QueuedEvent != null)
        {
            // Runs anything still left in the queue once either branch has finished.
            QueuedEvent();
            QueuedEvent = null;
        }

        if (popupActivated)
        {
            popupActivated = false;
        }
    }

}
