using UnityEngine;

public class TestScenes : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Build indices are fixed: back always loads scene 2, next scene 3.
	/// </summary>
	public void back(){
		Application.LoadLevel (2);	
	}
	
		public void next(){
		Application.LoadLevel (3);	
	}

	public void testConfig(){
		Debug.Log("AdsAreOn? "+ServerDataController.AdsAreOn);
	}
}
