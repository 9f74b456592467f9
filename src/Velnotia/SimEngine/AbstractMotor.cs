/*
 * Declares the movement calls a motor supports: walking forward, walking back, running and turning
 * by axis input.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
	public abstract class AbstractMotor: MonoBehaviour
	{	
		public abstract void Walk();
		public abstract void WalkBack();
		public abstract void Run();
		public abstract void Turn( float axisInput );
	}
}
