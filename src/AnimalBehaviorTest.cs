/*
 * Plays an animal's animations from a small set of states and runs its bite. EnableState maps each
 * state to an Animator trigger and ignores calls while a bite is running or after death. Attack
 * forces the attack trigger and starts a coroutine that watches the Animator until the clip
 * finishes, then clears the flag and fires OnAttackEnded. Die is subscribed to the LiveSystem
 * death event; it turns off the collider and map marker and starts the death animation.
 */
using Velnotia.SimEngine;
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(LiveSystem))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AbstractMotor))]
public class AnimalBehaviorTest : MonoBehaviour {
	
	public enum AnimalState {
		ANIMAL_IDLE,
		ANIMAL_WALKING,
		ANIMAL_RUNNING,
		ANIMAL_WALKING_BACK,
		ANIMAL_ATTACKING,
		ANIMAL_DEAD
	}
	
	Animator _animator;
	
	bool _isAttacking = false;
	bool _isAlive = true;
	AnimalState _state;
	
	void Awake()
	{
		_animator = GetComponent<Animator>();
		LiveSystem system = GetComponent<LiveSystem>();
		system.onDied += Die;
	}
	
	public Action OnAttackEnded {
		get;
		set;
	}
	
	public bool IsAttacking {
		get { return _isAttacking; }
	}
	
	public bool IsAlive {
		get { return _isAlive; }
	}
	
	public void Attack()
	{
		if (!_isAttacking)
		{
			// Must run before _isAttacking is set, because EnableState returns early while
			// attacking. force makes the trigger fire even when _state still holds
			// ANIMAL_ATTACKING from the last bite.
			EnableState(AnimalState.ANIMAL_ATTACKING, true);
			StartCoroutine(WaitForAttackToEnd());
            _isAttacking = true;
		}
	}
	
	public void Die()
	{
		_isAlive = false;
		GetComponent<Collider>().enabled = false;
		
		MapMarker marker = GetComponent<MapMarker>();
		if (marker != null)
			marker.enabled = false;
		
		// Set directly rather than through EnableState, so death is applied even in the middle of
		// a bite.
		_state = AnimalState.ANIMAL_DEAD;
		_animator.SetTrigger("StartDead");
	}
	
	void Update()
	{
		if (!_isAlive && _state != AnimalState.ANIMAL_DEAD)
			EnableState(AnimalState.ANIMAL_DEAD);
	}
	
	
	public void EnableState(AnimalState s, bool force = false)
	{
        if (_isAttacking || _state == AnimalState.ANIMAL_DEAD)
            return;

		if (force || _state != s)
		{
		    switch(s)
		    {
		        case AnimalState.ANIMAL_IDLE:
		        {
		            _animator.SetTrigger("StartIdle");
		        }
		        break;
		        case AnimalState.ANIMAL_WALKING:
		        {
					_animator.SetTrigger("StartWalk");
		        }
		        break;
		        case AnimalState.ANIMAL_RUNNING:
		        {
					_animator.SetTrigger("StartRun");
		        }
		        break;
		        case AnimalState.ANIMAL_WALKING_BACK:
		        {
					_animator.SetTrigger("StartWalkBack");
		        }
		        break;
		        case AnimalState.ANIMAL_ATTACKING:
		        {
					_animator.SetTrigger("StartAttack");
		        }
		        break;
		        case AnimalState.ANIMAL_DEAD:
		        {
					_animator.SetTrigger("StartDead");
		        }
		        break;
		    }
		    _state = s;
		}
	}
	
	IEnumerator WaitForAttackToEnd()
	{
		// wait transition to attack state
		yield return new WaitForSeconds(0.3f);
		
		// Polls each frame while layer 0 is still transitioning, or while the Attack state has
		// played less than 99% of its clip.
		while(_animator.IsInTransition(0) || 
              (_animator.GetCurrentAnimatorStateInfo(0).IsName("Attack") && _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f))
			yield return null;
		
        _isAttacking = false;

        if (OnAttackEnded != null)
            OnAttackEnded();
	}
}
