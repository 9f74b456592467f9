/*
 * Each frame, turns touch (CnControls) or Unity axis and button input into AnimalBehavior states
 * and finds the nearest living animal on the Animals layer within sense range. A death reported by
 * LiveSystem stops all input handling. Start builds the RPGSystem that incXp, getRpgSys and updUi
 * use, so those calls need Start to have run.
 */
namespace Velnotia.SimEngine {
	using UnityEngine;
	using UnityEngine.UI;
	using CnControls;
	
	[RequireComponent (typeof (AnimalBehavior), typeof (LiveSystem), typeof (PlayerStats))]

	public class PlayerController : BaseController {

		private AnimalBehavior _behavior;

		private RPGSystem _rpgSys;
		private DataHandler _dataHandler;
		
	    private PlayerStats _stats;

		private LiveSystem _ls;

		private bool _isAlive = true;

		/// <summary>
		/// Gives the XP needed to finish a level: level n needs n * 200, e.g. level 3 needs 600.
		/// Level 0 gives 0, and any level above 20 returns 0, which RPGSystem treats as the cap.
		/// </summary>
		private static RPGSystem.DataPerLevel xpPerLevel = (lvl) => {
			if(lvl > 20) {
				return 0f;
			}
			return lvl * 200;
		};

		public bool IsAlive { get { return _isAlive; } }

		[SerializeField]
		private UnityEngine.UI.Text _DebugLabel;
		[SerializeField]
		private UnityEngine.UI.Text _DebugLabel2;
		[SerializeField]
		private UnityEngine.UI.Text _DebugLabel3;
	
		void Start () {
			_behavior = GetComponent<AnimalBehavior> ();

		    _stats = GetComponent<PlayerStats> ();
		    _ls = GetComponent<LiveSystem>();
		    _ls.onDied += onDie;

		    _rpgSys = new RPGSystem(xpPerLevel);
			_dataHandler = new DataHandler();

			_rpgSys.levelUpEvent += levelUp;

			updUi();

			_rpgSys.print();
		}

		void onDie() {
			_isAlive = false;
			_behavior.enableState(AnimalBehavior.State.Dead);	
		}

		public void setTarget(GameObject o) {

		}

		void OnDestroy() {
			_rpgSys.levelUpEvent -= levelUp;
			_ls.onDied -= onDie;
		}

	    void Update () {
			if (!_isAlive) {
				return;				
			}
			handleInput();
			checkTargets ();
	    }

	    void handleInput () {
			float horizontal = getHorizontalAxis();
			float vertical = getVerticalAxis();

	    	// A 0.1 dead zone on either axis decides between movement states and Idle.
	    	bool notZero = Mathf.Abs(horizontal) > 0.1 || Mathf.Abs(vertical) > 0.1;

			_behavior.setVerticalAxis(vertical);
			_behavior.setHorizontalAxis(horizontal);

			if (notZero) {
				// Checked in order: above 0.3 runs, below -0.1 walks back, and from 0.1 up to 0.3
				// walks. A vertical value within ±0.1 while steering leaves the state as it was.
				if(vertical > 0.3f) {
					_behavior.enableState (AnimalBehavior.State.Running);
				}
				else if(vertical < -0.1f) {
					_behavior.enableState (AnimalBehavior.State.WalkingBack);
				}
				else if(vertical > 0.1f) {
					_behavior.enableState (AnimalBehavior.State.Walking);
				}
			}
			else {
				_behavior.enableState (AnimalBehavior.State.Idle);
			}
		
			// Steering is ignored while attacking or jumping; turning from Idle requests Walking.
			if (Mathf.Abs(horizontal) > 0.1 && !_behavior.isAttacking () && !_behavior.isJumping()) {
				_behavior.turn(horizontal);
				if(_behavior.isIdle()) {
					_behavior.enableState(AnimalBehavior.State.Walking);
				}
			}

			// GetKey is true while the key is held, so Attacking is requested every frame the
			// button stays down.
			if (hitBtn () && !_behavior.isJumping()) {
				_behavior.enableState (AnimalBehavior.State.Attacking);
			}

			if (jumpBtn ()) {
				jump ();
			}
	    }

		void checkTargets() {
			GameObject target = getNearestObject (_stats.getSenseDistance ());

			if(target!=null) {
					float hitDistance = _stats.getHitDistance();
					float hitAngle = _stats.getHitAngle();
					
					Utils.CombatData combatData = Utils.getCombatData(gameObject, target, hitDistance, hitAngle);
					
					if(combatData.CanAttack) {
					}
			}
			else {
			}
		}

		GameObject getNearestObject (float radius) {
			LayerMask mask = LayerMask.GetMask ("Animals");
			Collider[] hits = Physics.OverlapSphere (transform.position, radius, mask);

			Collider nearest = null;
			
			// Found through AnimalBehavior.Controller, so the player's own collider can be skipped
			// in the overlap results.
			Collider collider = _behavior.Controller.GetComponent<Collider>();

			foreach (Collider hit in hits)
			{
				// Don't evaluate self
				if(hit == collider) {
					continue;
				}
				AnimalBehavior behavior = hit.gameObject.GetComponent<AnimalBehavior>();
				// Objects without AnimalBehavior, and dead animals, are not candidates.
				if(behavior == null || behavior.LifeSystem.isDead()) {
					continue;
				}

				// If we have not found anything yet, take this one.
				if (nearest == null) {
					// The first candidate is then compared with itself and kept. Because the test
					// uses <=, a later hit at equal distance replaces the earlier one.
					nearest = hit;
				}

				// Otherwise, do the math to compare which one is closest.
				if (Vector3.Distance (transform.position, hit.transform.position) <= Vector3.Distance (transform.position, nearest.transform.position)) {
					nearest = hit;
				}
			}
			// Something was found
			if (nearest!=null) {
				return nearest.gameObject;
			}
			else {
				return null;
			}
		}

		void jump() {
			float force = 4;

			if(_behavior.isCurrentState(AnimalBehavior.State.Running)) {
				force += 2f;
			}

			_behavior.enableState (AnimalBehavior.State.Jumping);	
		}

		float getVerticalAxis () {
			var cnvertical = CnInputManager.GetAxis ("Vertical");
			var unityVertical = Input.GetAxis ("Vertical");
			// The on-screen control wins whenever it reports any non-zero value; otherwise the
			// Unity input axis is used.
			if (cnvertical != 0) {
				return cnvertical;
			}
			return unityVertical;
		}

		float getHorizontalAxis () {
			var cnhorizontal = CnInputManager.GetAxis ("Horizontal");
			var unityHorizontal = Input.GetAxis ("Horizontal");
			if (cnhorizontal != 0) {
				return cnhorizontal;
			}
			return unityHorizontal;
		}

		bool hitBtn () {
			return  Input.GetKey ("joystick 1 button 0") || Input.GetKey (KeyCode.Space);
		}

		bool jumpBtn () {
			return Input.GetKey ("joystick 1 button 1");
		}

		public override GameObject getTarget () {
			return getNearestObject (_stats.getSenseDistance ());
		}

		void levelUp(int level) {			
			Debug.Log ("Level up");
		    int currentHp = _behavior.LifeSystem.CurrentHealth;
		}

		/// <summary>
		/// Needs a UIController in the scene; FindObjectOfType searches for it on every call.
		/// </summary>
		void updUi() {
			float currentXP = _rpgSys.getXpLevel ();
			UIController ui =  GameObject.FindObjectOfType<UIController>();
			ui.updatePlayerProgress(currentXP, _rpgSys.CurrentLevel);
		}

		public RPGSystem getRpgSys() {
			return _rpgSys;
		}

		/// <summary>
		/// Passes the XP to RPGSystem, which may level up, then refreshes the UI with the new
		/// fraction and level.
		/// </summary>
		public void incXp(float val) {
			_rpgSys.incXp(val);
			_rpgSys.print();
			updUi();
		}
	}
}
