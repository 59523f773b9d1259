using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class LocalData : ScriptableObject {

	private const string SettingsAssetName = "LocalData";
	private const string SettingsPath			 = "Resources";
	private const string SettingsAssetExtension= ".asset";
	
	private static LocalData instance;

	#region Settings

	[SerializeField]
	private string _OneSignalKey = string.Empty;
	[SerializeField]
	private string _OneSignalProject = string.Empty;
	[SerializeField]
    private string _YandexMetrics = string.Empty;
	#endregion

	#region Public Properties
	
	public static LocalData Instance 
	{
		get 
		{
			if(instance == null)
			{	
				instance = Resources.Load(SettingsAssetName) as LocalData;
				if (instance == null)
				{
#if UNITY_EDITOR
					if (!AssetDatabase.IsValidFolder("Assets/Resources"))
					{
						AssetDatabase.CreateFolder("Assets", "Resources");
						AssetDatabase.Refresh();
					}
					instance = CreateLocalData();
#else
					instance = CreateInstance<LocalData>();
#endif

				}				
			}
			return instance;
		}
	}


	public string OneSignalKey
	{
		get
		{
			return _OneSignalKey.Trim();
		}
	}

	public string OneSignalProject
	{
		get
		{
			return _OneSignalProject.Trim();
		}
	}

    public string YandexMetrics
    {
        get
        {
            return _YandexMetrics.Trim();
        }
    }

    #endregion

#if UNITY_EDITOR

	private static LocalData CreateLocalData()
	{
		LocalData asset = ScriptableObject.CreateInstance<LocalData> ();
		string path = "Assets/" + SettingsPath + "/" + SettingsAssetName + SettingsAssetExtension;
		AssetDatabase.CreateAsset (asset, path);
		AssetDatabase.SaveAssets ();
		AssetDatabase.Refresh();


		return asset;
	}
	
#endif
	
	private static void DirtyEditor()
	{
#if UNITY_EDITOR
		EditorUtility.SetDirty(Instance);
#endif	
	}
}
