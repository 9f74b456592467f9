namespace Velnotia.SimEngine {
	using UnityEngine;

	/// <summary>
	/// Combat checks shared by the controllers.
	/// </summary>
	public class Utils {
		public class CombatData {
			public float Distance { get; set; }
			public float Angle { get; set; }
			public bool CanAttack { get; set; }
		}

		/// <summary>
		/// Angle is between main's facing and the direction to nearest, 0 to 180 degrees.
		/// </summary>
		public static CombatData getCombatData(GameObject main, GameObject nearest, float hitDistance, float hitAngle) {
			CombatData data = new CombatData();
			float dist = Vector3.Distance(main.transform.position, nearest.transform.position);
			float angle = Vector3.Angle(main.transform.forward, nearest.transform.position - main.transform.position);
			data.Distance = dist;
			data.Angle = angle;
			data.CanAttack = (dist <= hitDistance && angle <= hitAngle);
			return data;
		}
	}
}
