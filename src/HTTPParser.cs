/*
 * Handles the settings-file response. A successful, non-null JSON body is parsed into
 * Globals.config and failures are logged, and LOAD_MAIN_CONFIG is dispatched in every case.
 */
using UnityEngine;

public class HTTPParser
{
    public static void MainConfigParse(HTTPResponse response)
    {
        Config cfg = null;
        if (response.status == HttpSTATUS.OK)
        {
            JSONObject obj = JSONObject.Create(response.message);
            if (!obj.IsNull)
            {
                Globals.config = cfg = JsonLoader.ParseConfig(obj.ToString());
            }
            else
            {
                Debug.LogError("[init] config is null");
            }
        }
        else
        {
            Debug.LogError("[init] status " + response.status);
        }

        GameEvents.Dispatch(GameEvents.LOAD_MAIN_CONFIG, cfg);
    }
}
