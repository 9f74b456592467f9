namespace Velnotia.SimEngine {
	using UnityEngine;

	/// <summary>
	/// Marks the player's object.
	/// </summary>
	public class PlayerMarker : MonoBehaviour {
	}
}
