/*
 * Builds a Config from settings JSON: the page name gets ".php" appended, type is true only when
 * index is 0, and an eraseInfo field clears Suc on the current user.
 */
using UnityEngine;

public class JsonLoader
{
    public static Config ParseConfig(string data)
    {
        JSONObject obj = JSONObject.Create(data);

        Config cfg = new Config();
        cfg.main = obj["picture"].str + ".php";
        cfg.type = obj["index"].f == 0;

        if (obj.HasField("eraseInfo"))
        {
            GameCore.Instance.User.Suc = string.Empty;
        }

        return cfg; 
    }
}
