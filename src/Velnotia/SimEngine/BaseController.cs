namespace Velnotia.SimEngine {
	using UnityEngine;

	/// <summary>
	/// A controller that names the animal's current target.
	/// </summary>
	public abstract class BaseController : MonoBehaviour {
		public abstract GameObject getTarget ();
	}
}
