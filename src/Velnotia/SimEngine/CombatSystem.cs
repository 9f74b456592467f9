namespace Velnotia.SimEngine {
	using UnityEngine;

	/// <summary>
	/// Deals the attack damage to the controller's target once per loop of the attack animation.
	/// </summary>
	public class CombatSystem : MonoBehaviour {
		AnimalBehavior _behavior;
		AbstractStats _stats;
		BaseController _controller;

		// Whole loops of the attack state played so far.
		int _lastLoop;

		void Awake () {
			_behavior = GetComponent<AnimalBehavior>();
			_stats = GetComponent<AbstractStats>();
		}

		// AnimalBuilder adds the controller after this component, so it is looked up here.
		void Start () {
			_controller = GetComponent<BaseController>();
		}

		void Update () {
			// A dead animal keeps its last state, so it is checked too.
			if (!_behavior.isAttacking() || _behavior.LifeSystem.isDead()) {
				_lastLoop = 0;
				return;
			}

			// The hit lands each time normalizedTime passes a whole number, at the end of a bite.
			int loop = Mathf.FloorToInt(_behavior.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
			if (loop > _lastLoop) {
				hit();
			}
			_lastLoop = loop;
		}

		void hit () {
			GameObject target = _controller.getTarget();
			if (target != null && Utils.getCombatData(gameObject, target, _stats.getHitDistance(), _stats.getHitAngle()).CanAttack) {
				target.GetComponent<AnimalBehavior>().takeDamage(_stats.getAttack());
			}
		}
	}
}
