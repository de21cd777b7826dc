/*
 * Static bridge from the game to its Android activity through Unity's Java interop. Each public
 * call fetches the current activity from the UnityPlayer class and invokes a named Java method.
 * Exceptions are logged and swallowed, and on other platforms no Java call is made and a fixed
 * default is returned. The short wrappers at the end all go through ExecuteTask, which also
 * records an analytics event before the call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class TaoLu
{
    /// <summary>
    /// Created on first use and reused after that.
    /// </summary>
    static AndroidJavaClass _unityPlayerClass;
    static AndroidJavaClass _unityPlayerActivityClass;

    static AndroidJavaClass unityPlayerClass
    {
        get
        {
            if (_unityPlayerClass == null)
            {
                _unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            return _unityPlayerClass;
        }
    }

    static AndroidJavaClass unityPlayerActivityClass
    {
        get
        {
            if (_unityPlayerActivityClass == null)
            {
                _unityPlayerActivityClass = new AndroidJavaClass(Application.bundleIdentifier + ".UnityPlayerActivity");
            }
            return _unityPlayerActivityClass;
        }
    }

    /// <summary>
    /// Logs an analytics event labelled with the task name, or "List" when the name is empty. It
    /// then passes name and callback unchanged to the activity's executeTask. Failures, including
    /// one from the analytics call, only reach the log.
    /// </summary>
    public static void ExecuteTask(string name = "", string callback = "")
    {
        try
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Task", string.IsNullOrEmpty(name) ? "List" : name, 0);
            if (Application.platform == RuntimePlatform.Android)
            {
                // The using block releases the Java reference to the activity after the call.
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("executeTask", name, callback);
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
    
    /// <summary>
    /// Returns false off Android and when the Java call throws; otherwise returns the activity's
    /// answer.
    /// </summary>
    public static bool IsEnabled()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return playerActivity.Call<bool>("isTaoLuEnabled");
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return false;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        return false;
    }

    public static void ShowVersion()
    {
        try
        {
            Debug.Log("Show Version");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("showVersion");
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public static string GetChannel()
    {
        // Returned when not running on Android or when the Java call throws.
        string channel = "zalrimex";
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    channel = playerActivity.Call<string>("getChannel");
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        return channel;
    }

    /// <summary>
    /// Logs a click event before asking the activity to load the rank.
    /// </summary>
    public static void Rank()
    {

        try
        {
            GoogleAnalyticsV4.instance.LogEvent("Rank", "click", string.Empty, 0);
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("onLoadRank");
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Unlike ExecuteTask, this logs no analytics event.
    /// </summary>
    public static void UpdateName(string name)
    {
        try
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("onUpdateName", name);
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public static void UpdateRank(string id, int score)
    {
        try
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("onUpdateRank", id, score);
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Defaults to true, so the caller proceeds off Android; an Android exception also leaves it
    /// true.
    /// </summary>
    public static bool CheckMicrophone()
    {
        bool check = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    check = playerActivity.Call<bool>("checkMicrophone");
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        return check;
    }

    public static void NativeShare(string score)
    {
        try
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("nativeShare", score);
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// The defaults differ by platform: an Android failure gives false, while other platforms get
    /// true.
    /// </summary>
    public static bool IsVideoAdLoaded()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaObject playerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return playerActivity.Call<bool>("isVideoAdLoaded");
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return false;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        return true;
    }

    /// <summary>
    /// Passes an empty task name, so ExecuteTask labels the event "List".
    /// </summary>
    public static void Earn()
    {
        ExecuteTask(string.Empty, "OnRewarded");
    }

    public static void Reward()
    {
        ExecuteTask("reward", "OnRewarded");
    }

    public static void Gain()
    {
        ExecuteTask("gain", "OnGained");
    }

    /// <summary>
    /// BackHome and GameOver pass no callback, which leaves the empty default.
    /// </summary>
    public static void BackHome()
    {
        ExecuteTask("backHome");
    }

    /// <summary>
    /// Used by RevivePanel outside the editor; the callback name goes to the activity along with
    /// the task.
    /// </summary>
    public static void Relive()
    {
        ExecuteTask("rewardvideo", "OnRelived");
    }

    public static void Share()
    {
        ExecuteTask("share", "OnShared");
    }

    public static void Rate()
    {
        ExecuteTask("rate", "OnRated");
    }

    public static void GameOver()
    {
        ExecuteTask("gameOver");
    }

    public static void ShowInterstitial()
    {
        ExecuteTask("intersititial", "OnInterstitial");
    }
}
