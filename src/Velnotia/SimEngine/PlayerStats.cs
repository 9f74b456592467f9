/*
 * Extends Stats with a sense distance set in the inspector.
 */
namespace Velnotia.SimEngine {
	using UnityEngine;

	public class PlayerStats : Stats {
		[SerializeField]
		private float _senseDistance;

		public float getSenseDistance() {
			return _senseDistance;
		}
	}
}
