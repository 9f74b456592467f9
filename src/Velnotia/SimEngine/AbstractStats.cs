/*
 * Declares the values an animal's stats component must supply: attack, walk, run and turn speeds,
 * max health, and hit distance and angle.
 */
namespace Velnotia.SimEngine {
	using UnityEngine;

	public abstract class AbstractStats : MonoBehaviour {
		public abstract int getAttack ();
		public abstract float getWalkSpeed ();
		public abstract float getRunSpeed ();
		public abstract float getTurnSpeed ();
		public abstract int getMaxHealth ();
		public abstract float getHitDistance ();
		public abstract float getHitAngle ();
	}
}
