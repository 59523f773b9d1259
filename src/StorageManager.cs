/*
 * Saves the user's Suc value in PlayerPrefs as a one-field JSON string under the "data" key, and
 * reads it back.
 */
using UnityEngine;


public class StorageManager
{
    static string SAVE_USER_FIELD = "data";

    public static void SaveUserInfo(UserInfo info)
    {
        JSONObject json = JSONObject.Create();
        json.AddField("suc", info.Suc);

        PlayerPrefs.SetString(SAVE_USER_FIELD, json.ToString());
        PlayerPrefs.Save();
    }

    public static UserInfo LoadUserInfo()
    {
        // A missing key or a missing suc field both give a UserInfo whose Suc is empty.
        if (PlayerPrefs.HasKey(SAVE_USER_FIELD))
        {
            JSONObject json = JSONObject.Create(PlayerPrefs.GetString(SAVE_USER_FIELD));

            UserInfo info = new UserInfo();
            if (json.HasField("suc")) info.Suc = json["suc"].str;
            return info;
        }

        return new UserInfo();
    }
}
