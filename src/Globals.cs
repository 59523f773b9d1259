/*
 * Holds app-wide static values, including the config parsed from the remote settings file, which
 * HTTPParser stores here for other parts to read later.
 */
using UnityEngine;

public class Globals
{
    public static int InstallTime = 1484903183;
    public static string DATA = "http://site.example/history/museum/italy";
    public static string LOCAL = "http://site.example/years1953.html";

    public static string ERROR_URL = "file:///android_asset/nointernet.html";

    public static string TRANSITION_URL = string.Empty;

    /// <summary>
    /// Seconds LoaderView takes to fill the loading bar before it closes by itself.
    /// </summary>
    public const int WAIT_ONE_SIGNAL = 10;

    private static Config _config = null;

    public static Config config
    {
        get
        {
            return _config;
        }
        set
        {
            _config = value;
        }
    }

    public static int GetUnixTime()
    {
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
}
