/*
 * Exposes public fields, filled in code by Levels.SetStats, through the AbstractStats getters.
 * Each getter returns its field unchanged at call time, so a field changed later takes effect on
 * the next read.
 */
namespace Velnotia.SimEngine {
	using UnityEngine;

	/// <summary>
	/// Stats set in the inspector.
	/// </summary>
	public class Stats : AbstractStats {
		public int attack;
		public int maxHealth;
		public float walkSpeed;
		public float runSpeed;
		public float turnSpeed;
		public float senseDistance;
		public float hitDistance;
		public float hitAngle;

		public override int getAttack () {
			return attack;
		}

		public override float getWalkSpeed () {
			return walkSpeed;
		}

		public override float getRunSpeed () {
			return runSpeed;
		}

		public override float getTurnSpeed () {
			return turnSpeed;
		}

		public override int getMaxHealth () {
			return maxHealth;
		}

		public override float getHitDistance () {
			return hitDistance;
		}

		public override float getHitAngle () {
			return hitAngle;
		}
	}
}
