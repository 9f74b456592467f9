/*
 * Downloads a JSON config from configUrl in a coroutine, then passes the text to
 * ServerDataController to save and reload. Instance reads and writes the Singleton base's shared
 * mInstance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DonwloadSingleton : Singleton<DonwloadSingleton> {
	bool _donwloaded;
	public string configUrl = "https://config.example/TestConfig.json?raw=1";
	public static DonwloadSingleton Instance
	{
        get { return Singleton<DonwloadSingleton>.mInstance; }
        set { Singleton<DonwloadSingleton>.mInstance = value; }
	}

	public void DownloadConfig() {
		// The flag is set as soon as the coroutine starts, so later calls do nothing even if that
		// download fails.
		if(!_donwloaded) {
		StartCoroutine(DownloadAppConfig(configUrl));
			_donwloaded = true;
		}
	}

    IEnumerator DownloadAppConfig(string url) {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("WWW error: " + www.error);
        }
		else
		{
			string json = www.text;
			Debug.Log("File donwloaded: ");
			Debug.Log(json);
            ServerDataController.SaveConfig(json);
            ServerDataController.LoadSavedConfig();
		}
    }
}
