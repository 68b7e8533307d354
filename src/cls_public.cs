/*
 * Holds medal name strings, the score-server URLs and static helpers that call into the current
 * Android activity. URLs are built from prefix and score_id when the class is initialized. Static
 * initializers run in text order, so prefix must stay above the URL fields, or they would be built
 * from null. prefix is taken from the SCORE_SERVER_PREFIX environment variable when set, otherwise
 * from the default address. Each Android helper looks up UnityPlayer.currentActivity and calls a
 * method by name, so that method must exist on the activity. On any other platform the helpers do
 * nothing, and the getters return an empty string.
 */
using UnityEngine;

public class cls_public : MonoBehaviour
{
    string _top_one = "medal_one";
    string _top_two = "medal_two";
    string _top_three = "medal_three";

    public string Top_three
    {
        get { return _top_three; }
        set { _top_three = value; }
    }

    public string Top_two
    {
        get { return _top_two; }
        set { _top_two = value; }
    }

    public string Top_one
    {
        get { return _top_one; }
        set { _top_one = value; }
    }


    /*************************************************************/
    public static string score_id = "YOUR_SCORE_GAME_ID";
    /// <summary>
    /// SCORE_SERVER_PREFIX, where set, points the game at another server.
    /// </summary>
    public static string prefix = System.Environment.GetEnvironmentVariable("SCORE_SERVER_PREFIX") ?? "http://score.example:8089/sc/";
    public static string urlUpScore = prefix + "score.jsp?";
    public static string urlEditName = prefix + "editName.jsp";
    /// <summary>
    /// Ends in "&amp;page=", so callers append a page number; cls_hight_score appends _stt_load.
    /// </summary>
    public static string urlTopPlayer = prefix + "GetDC?game_id=" + score_id + "&page=";
    /// <summary>
    /// Ends in "&amp;mark=", so a mark value must be appended by the caller.
    /// </summary>
    public static string urlgetScore = prefix + "getDiem?game_id=" + score_id + "&mark=";

    /*************************************************************/
    public static void ExitGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The activity is looked up again on every call and nothing is cached.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showDialogGame");
        }
    }

    public static void ShowAdmobFull()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            print("abc");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showFullAdsNormal");
        }
    }

    /// <summary>
    /// Returns string.Empty unless running on Android.
    /// </summary>
    public static string getEmail()
    {
        string _mail = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            _mail = jo.Call<string>("getEmail");
        }
        return _mail;
    }

    public static string getName()
    {
        string _name = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            _name = jo.Call<string>("getName");
        }
        return _name;
    }

}
