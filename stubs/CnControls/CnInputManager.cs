// Stand-in for the on-screen joystick asset (CnControls): the host's touch stick sets the axes.
using System.Collections.Generic;

namespace CnControls
{
	public static class CnInputManager
	{
		static Dictionary<string, float> _axes = new Dictionary<string, float>();

		/// <summary>What the touch stick set on this axis, else 0.</summary>
		public static float GetAxis(string axisName) { float v; return _axes.TryGetValue(axisName, out v) ? v : 0f; }

		public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
	}
}
