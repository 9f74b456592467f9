using UnityEngine;

/// <summary>
/// Keeps the downloaded config in PlayerPrefs and applies it; the only place the ads are started.
/// </summary>
public static class ServerDataController
{
	private const string _kConfigKey = "ServerConfig";

	public static bool AdsAreOn;

	[System.Serializable]
	private class Config
	{
		public bool adsAreOn;
	}

	public static void SaveConfig(string json)
	{
		PlayerPrefs.SetString(_kConfigKey, json);
	}

	public static void LoadSavedConfig()
	{
		Config config = JsonUtility.FromJson<Config>(PlayerPrefs.GetString(_kConfigKey));
		AdsAreOn = config.adsAreOn;
		if (AdsAreOn)
		{
			AdsManager.init();
			AdsManager.fetch();
		}
	}
}
