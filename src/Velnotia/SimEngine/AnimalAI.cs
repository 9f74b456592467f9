/*
 * Drives a non-player animal each frame from its distance to the player object. Beyond 100 units,
 * or once the animal is dead, it does nothing; otherwise it picks an AnimalBehavior state. Start
 * finds the player and the PlayerController and subscribes to the life system's death event, which
 * OnDestroy removes. On death the state switches to Dead and the CharacterController is disabled.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
	[RequireComponent(typeof(AnimalBehavior), typeof(AbstractStats))]
	public class AnimalAI : BaseController
	{
		AnimalBehavior _behavior;
		
		GameObject _player;
		
		AbstractStats _stats;
		
		PlayerController _pc;
		
	    float _awareDistance = 10.0f;		
		
		float _hitDistance = 3.0f;
		
		bool _isAlive = true;
		
		void Start () {			
			
			_behavior = GetComponent<AnimalBehavior>();
			_player = FindObjectOfType<PlayerMarker>().gameObject;
			_stats = GetComponent<AbstractStats>();
			_pc = FindObjectOfType<PlayerController>();
			
			_behavior.LifeSystem.onDied += onDied;
		
		}

		void OnDestroy(){
			_behavior.LifeSystem.onDied -= onDied;
		}
		
		void onDied(){
			_isAlive = false;
			_behavior.enableState( AnimalBehavior.State.Dead);
			_behavior.Controller.enabled = false;
		}
		
		void Update () {			
			
			float dist = Vector3.Distance(transform.position, _player.transform.position);			
			
			// The 100-unit cutoff skips all state changes, so a distant animal keeps whatever
			// state it last had.
			if (dist > 100.0f || !_isAlive) {
				return;
			}
			
			// Within _awareDistance it runs toward the player, within _hitDistance it attacks, and beyond
			// _awareDistance it idles.
			if ( _pc.IsAlive && dist <= _awareDistance ){
			
				// Example: at 2 units it attacks, at 5 it runs and faces the player, and at 12
				// units, or if the player is dead, it idles.
				if (dist < _hitDistance ) {
					_behavior.enableState( AnimalBehavior.State.Attacking );
				} else {
					_behavior.enableState( AnimalBehavior.State.Running );
					
					transform.LookAt( _player.transform );		
				}
				
			} else {
				_behavior.enableState( AnimalBehavior.State.Idle );
			}
		
		}
		
		public override GameObject getTarget ()
		{
			return _player;
		}
		
	}
}
