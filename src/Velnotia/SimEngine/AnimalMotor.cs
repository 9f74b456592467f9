/*
 * Moves an animal along its facing with CharacterController.SimpleMove, taking its speeds from
 * Stats; WalkBack negates the walk speed.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
	[RequireComponent( typeof(CharacterController), typeof( Stats ))]
	public class AnimalMotor : AbstractMotor
	{	
		
		CharacterController _charController;
		
		Stats _stats;
		
		public void Awake(){
			_charController = GetComponent<CharacterController>();
			
			_stats = GetComponent<Stats>();
		}
		
		public override void Walk ()
		{
			// SimpleMove takes a speed per second and applies gravity itself, so it is called
			// every frame without deltaTime.
			_charController.SimpleMove(_charController.gameObject.transform.forward * _stats.walkSpeed );
		}
		
		public override void WalkBack ()
		{
			_charController.SimpleMove(_charController.gameObject.transform.forward * _stats.walkSpeed * -1.0f);
		}
		
		public override void Run ()
		{
			_charController.SimpleMove(_charController.gameObject.transform.forward * _stats.runSpeed);
		}		

		public override void Turn ( float axisInput ){
			
			// Rotation is not time-scaled: turnSpeed 2 and axis 0.5 turn the animal 1 degree per
			// call.
			_charController.gameObject.transform.Rotate( 0.0f, axisInput * _stats.turnSpeed, 0.0f);	
			
		}
		
	}
}
