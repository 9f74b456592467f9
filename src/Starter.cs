using UnityEngine;

public class Starter : MonoBehaviour {
	// Use this for initialization
	void Start () {
	    // Fetches the remote settings once, when this component first starts.
	    DonwloadSingleton.Instance.DownloadConfig();
	}
}
