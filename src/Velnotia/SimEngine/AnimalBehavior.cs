/*
 * Links an animal's Animator to its motor. Callers request a State, which becomes a set of
 * Animator bools. Each frame the Animator's current layer-0 state is read back into _currentState
 * and turned into motor movement. Damage goes through the life system, and death disables the
 * CharacterController.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
	[RequireComponent(typeof(Animator), typeof(CharacterController), typeof(LiveSystem) )]
	public class AnimalBehavior : MonoBehaviour
	{	
		const string _kIdleTransition 			= "IsIdle";
		const string _kWalkingTransition 		= "IsWalking";
		const string _kRunningTransition		= "IsRunning";
		const string _kAttackTransition			= "IsAttacking";
		const string _kWalkingBackTransition	= "IsWalkingBack";
		const string _kJumpingTransition		= "IsJumping";
		
		const string _kVerticalAxis				= "VerticalAxis";
		const string _kHorizontalAxis			= "HorizontalAxis";	
		const string _kMoveBlend				= "MoveBlend";
		
		const string _kAnimatorDeadKey			= "IsDead";
		
		/// <summary>
		/// Enum names double as Animator state names: updateStateBehavior matches them with
		/// ToString, so renaming either side breaks the match.
		/// </summary>
		public enum State { Idle, Walking, Running, Attacking, WalkingBack, Jumping, Dead };
		
		State _currentState;
		
		Animator _animator;
		
		AbstractMotor _motor;
		
		CharacterController _controller;
		
		LiveSystem _lifeSystem;
		
		AbstractStats _stats;
				
		/// <summary>
		/// Set only in takeDamage; once it is true, enableState ignores every request.
		/// </summary>
		bool _isDead;
		
		DataHandler _dataHandler = new DataHandler();
		
		public Animator Animator{
			get{
				return _animator;
			}
		}
		
		public CharacterController Controller {
			get{
				return _controller;
			}
		}
		
		public LiveSystem LifeSystem{			
			get{
				return _lifeSystem;
			}
		}
		
		void Awake(){
			
			_animator = GetComponent<Animator>();
			
			_controller = GetComponent<CharacterController>();
			
			_motor = GetComponent<AbstractMotor>();
			
			_stats = GetComponent<AbstractStats>();
			
			_lifeSystem = GetComponent<LiveSystem>();
			
			Debug.Log("LifeSystem found: " + (_lifeSystem != null) + ", obj: " + name);
		}
		
		
		void Update () {		
						
			updateStateBehavior();
		}
		
		public void enableState( State s ){
			
			if (_isDead) {
				return;
			}
			
			// Writes every state's bool, true for s and false for the rest, so at most one flag
			// stays on; requesting a live state also writes IsDead false.
			foreach ( var value in System.Enum.GetValues(typeof(State)) )
			{
				if (s == (State)value)
				{
					_animator.SetBool( getTransitionKeyForState( (State)value ), true );
				}
				else
				{
					_animator.SetBool( getTransitionKeyForState( (State)value ), false );
				}
			}
		}
		
		public void setVerticalAxis( float val )
		{
			_animator.SetFloat( _kVerticalAxis, val );
		}
		
		public void setHorizontalAxis ( float val )
		{
			_animator.SetFloat( _kHorizontalAxis, val );
		}
		
		public void setMoveBlend( float val )
		{
			_animator.SetFloat ( _kMoveBlend, val );
		}

		public bool isAttacking ()
		{
			return _currentState == State.Attacking;
		}

		public bool isJumping ()
		{
			return _currentState == State.Jumping;
		}

		public bool isIdle ()
		{
			return _currentState == State.Idle;
		}
		
		/// <summary>
		/// Reads the Animator's state instead of the last request, because the Animator decides
		/// when a transition finishes. States not listed here, such as Dead, leave _currentState at
		/// its last value.
		/// </summary>
		void updateStateBehavior(){
			
			AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
			
			if (stateInfo.IsName(State.Idle.ToString())) {
				_currentState = State.Idle;
			}
			
			if (stateInfo.IsName(State.Attacking.ToString())) {
				_currentState = State.Attacking;
			}
			
			if (stateInfo.IsName(State.Walking.ToString())) {
				_currentState = State.Walking;
				// Motion waits until the transition ends, so the animal moves only once the walk
				// animation is fully active.
				if (!_animator.IsInTransition(0)){
					_motor.Walk();
				}
			}
			
			if (stateInfo.IsName(State.WalkingBack.ToString())) {
				_currentState = State.WalkingBack;
				if (!_animator.IsInTransition(0)){
					_motor.WalkBack();
				}				
			}
			
			if (stateInfo.IsName(State.Running.ToString())) {
				_currentState = State.Running;
				if (!_animator.IsInTransition(0)){
					_motor.Run();
				}				
			}

			// Jumping moves the animal at running speed.
			if (stateInfo.IsName(State.Jumping.ToString())) {
				_currentState = State.Jumping;
				if (!_animator.IsInTransition(0)){
					_motor.Run();
				}
			}
			
		}
		
		string getTransitionKeyForState( State s ){
			
			string res = string.Empty;
			
			switch(s){
				case State.Idle:
					res = _kIdleTransition;
				break;
				
				case State.Walking:
					res = _kWalkingTransition;
				break;
				
				case State.Running:
					res = _kRunningTransition;
				break;
				
				case State.Attacking:
					res = _kAttackTransition;
				break;
					
				case State.Jumping:
					res = _kJumpingTransition;
				break;
				
				case State.WalkingBack:
					res = _kWalkingBackTransition;
				break;
				
				case State.Dead:
					res = _kAnimatorDeadKey;
				break;
				
				default:
					Debug.LogError("AnimalBehavior: no key for state: " + s.ToString());
					break;
			}
			
			return res;
		}
		
		public bool isCurrentState( State s )
		{
			return _currentState == s;
		}			
		
		/// <summary>
		/// Turning goes straight to the motor, bypassing the Animator, so it works in any state.
		/// </summary>
		public void turn ( float axisInput ){
			
			_motor.Turn( axisInput );
			
		}
		
		void die(){			
			
			Controller.enabled = false;
		}
		
		/// <summary>
		/// Damage is always forwarded. die runs only on the first call that finds the life system
		/// dead, while the Dead bool is set again on every later damaging call.
		/// </summary>
		public void takeDamage( int damage ){
			
			_lifeSystem.takeDamage (damage);
			
			if (_lifeSystem.isDead()) {
				
				if (!_isDead) {
					_isDead = true;
					
					die();
				}
				
				_animator.SetBool( getTransitionKeyForState( State.Dead ), true );
			}
		}
		
	}
}
