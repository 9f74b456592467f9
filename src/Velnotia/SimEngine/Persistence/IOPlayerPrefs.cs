/*
 * Implements DataIoInterface directly on Unity's PlayerPrefs and stores bools as ints.
 */
namespace Velnotia.SimEngine.Persistence {
	using UnityEngine;

	public class IOPlayerPrefs : DataIoInterface{
		public int GetInt(string key) {
			return PlayerPrefs.GetInt(key);
		}

		public void SetInt(string key, int val) {
			PlayerPrefs.SetInt(key, val);	
		}

		public float GetFloat(string key) {
			return PlayerPrefs.GetFloat(key);
		}

		public void SetFloat(string key, float val) {
			PlayerPrefs.SetFloat(key, val);	
		}

		/// <summary>
		/// Only a stored 1 reads true; a missing key reads 0 and so reads false.
		/// </summary>
		public bool GetBool(string key) {
			return PlayerPrefs.GetInt(key) == 1;
		}

		public void SetBool(string key, bool val) {
			PlayerPrefs.SetInt(key, val? 1 : 0); // 1 = true, 0 = false
		}

		public string GetString(string key) {
			return PlayerPrefs.GetString(key);
		}

		public void SetString(string key, string val) {
			PlayerPrefs.SetString(key, val);
		}

		/// <summary>
		/// Lets callers tell a stored 0 apart from a key that was never written.
		/// </summary>
		public bool hasKey(string key) {
			return PlayerPrefs.HasKey(key);
		}
	}
}
