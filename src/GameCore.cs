/*
 * The object the engine starts with the scene. When it wakes it becomes the shared instance, loads
 * the stored user, asks for the settings file, and stores the user again once the settings have
 * loaded, so that a Suc cleared by an eraseInfo field stays cleared.
 */
using UnityEngine;

public class GameCore : MonoBehaviour
{
    public static GameCore Instance;

    public UserInfo User;

    void Awake()
    {
        Instance = this;
        User = StorageManager.LoadUserInfo();
        GameEvents.addListener(GameEvents.LOAD_MAIN_CONFIG, SaveUser);
        HTTPRequest.CreateRequest().Get(Globals.DATA, HTTPParser.MainConfigParse);
    }

    void SaveUser(object data)
    {
        StorageManager.SaveUserInfo(User);
    }
}
