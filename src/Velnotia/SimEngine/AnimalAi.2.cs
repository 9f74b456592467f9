/*
 * Runs a per-frame state machine for a computer animal, using AnimalBehaviorTest for animation and
 * AnimalMotor for movement. A single timer, _timeLeft, is shared: while wandering it times the
 * idle and walking spells, and while fleeing or chasing it counts seconds since the player was
 * last sensed. Wandering becomes fleeing or chasing once the living player is within
 * senseDistance. A chase that gets within hitDistance damages the player and starts a bite. The
 * bite's end callback returns the animal to chasing, or to wandering if the player has died.
 */
using System;
using UnityEngine;
using Velnotia.SimEngine;

namespace Velnotia.SimEngine
{
    /// <summary>
    /// Drives a computer animal: wander (alternating idle and walking), flee or chase the player,
    /// then bite. The player is always read from PlayerControllerTest.playerObject.
    /// </summary>
    [RequireComponent(typeof(AnimalBehaviorTest))]
    public class AnimalAi : MonoBehaviour
    {
        private enum AiState
        {
            STATE_WANDERING,
            STATE_RUNNUNG_AWAY,
            STATE_CHASING,
            STATE_ATTACKING
        }

        public enum WanderState
        {
            STATE_IDLE,
            STATE_WALKING
        }

        public bool isScared = false;
        public float runAwayTime = 5.0f;
        public float chaseTime = 5.0f;

        AnimalBehaviorTest _behavior = null;
        /// <summary>
        /// Zero means expired. Awake starts it at 3 or 4 seconds, because the integer overload of
        /// Random.Range excludes its upper bound.
        /// </summary>
        float _timeLeft = 0.0f;
        AnimalMotor _motor = null;
        Stats _stats;
        WanderState _state;

        Vector3 _runDir;
        Animator _animator;
        AiState _aiState;

        void Awake()
        {
            _behavior = GetComponent<AnimalBehaviorTest>();
            _timeLeft = UnityEngine.Random.Range(3, 5);
            _motor = GetComponent<AnimalMotor>();
            _stats = GetComponent<Stats>();
            _animator = GetComponent<Animator>();

            _behavior.OnAttackEnded += OnAttackEnded;
            _behavior.GetComponent<LiveSystem>().onDied += OnDied;
        }

        void OnDied()
        {
            BodyHider hider = gameObject.AddComponent<BodyHider>();
            hider.Activate();

            MapMarker marker = GetComponent<MapMarker>();
            Destroy(marker.MarkerImage.gameObject);
        }

        void OnAttackEnded()
        {
            // After a fatal bite the timer is zeroed, so the wander logic picks a new idle or
            // walking spell on the next frame.
            if (!PlayerControllerTest.playerObject.IsAlive)
            {
                _timeLeft = 0;
                _aiState = AiState.STATE_WANDERING;
            }
            else
                _aiState = AiState.STATE_CHASING;      
        }

        void OnAttack()
        {
            LiveSystem system = PlayerControllerTest.playerObject.GetComponent<LiveSystem>();
            // Called once on each entry into STATE_ATTACKING, so each bite deals its damage when
            // it starts, not when the animation lands.
            system.takeDamage(_stats.attack);
        }

        void UpdateTimer()
        {
            if (_timeLeft > 0.0f)
            {
                _timeLeft -= Time.deltaTime;
                // Clamped to exactly zero because the state machine compares _timeLeft with 0.0f
                // for equality.
                if (_timeLeft < 0.0f)
                    _timeLeft = 0.0f;
            }
        }

        void ChangeState()
        {
            // Flips the wander sub-state only when the timer has run out. Idle turns to a random
            // yaw of 0 to 359 degrees and walks for 4 to 9 seconds. Walking stops and idles for 4
            // to 7 seconds.
            if (_timeLeft == 0.0f)
            {
                if (_state == WanderState.STATE_IDLE)
                {
                    transform.Rotate(0.0f, UnityEngine.Random.Range(0, 360), 0.0f);

                    _timeLeft = UnityEngine.Random.Range(4, 10);
                    _state = WanderState.STATE_WALKING;
                }
                else if (_state == WanderState.STATE_WALKING)
                {
                    _timeLeft = UnityEngine.Random.Range(4, 8);
                    _state = WanderState.STATE_IDLE;
                }
            }
        }

        bool PlayerInRange()
        {
            return PlayerControllerTest.playerObject.IsAlive
                   && (Vector3.Distance(transform.position, PlayerControllerTest.playerObject.transform.position) <= _stats.senseDistance);
        }

        bool PlayerInAttackRange()
        {
            return PlayerControllerTest.playerObject.IsAlive
                   && (Vector3.Distance(transform.position, PlayerControllerTest.playerObject.transform.position) <= _stats.hitDistance);
        }


        void CheckWanderSubState()
        {
            switch (_state)
            {
                case WanderState.STATE_IDLE:
                    {
                        _behavior.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE);
                    }
                    break;
                case WanderState.STATE_WALKING:
                    {
                        _behavior.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING);
                        _motor.Walk();
                    }
                    break;
            }
        }

        void CheckWanderConditions()
        {
            if (PlayerInRange())
            {
                if (isScared)
                {
                    _aiState = AiState.STATE_RUNNUNG_AWAY;
                    _timeLeft = runAwayTime;
                    // Facing the same way as the player before running carries the animal in the
                    // direction the player looks.
                    transform.forward = PlayerControllerTest.playerObject.transform.forward;
                }
                else
                {
                    _aiState = AiState.STATE_CHASING;
                    _timeLeft = chaseTime;
                }
            }
        }

        void Update()
        {
            float dist = Vector3.Distance(transform.position, PlayerControllerTest.playerObject.transform.position);

            float renderDistance = 100.0f;

            // Animals more than 100 units from the player skip their timers and AI as well as
            // animation. They pause until the player comes back within range.
            if (dist > renderDistance)
            {
                _animator.enabled = false;
                return;
            }

            if (!_behavior.IsAlive)
            {
                // Dead animals keep the animator on so the death animation can play, but take no
                // AI steps.
                if (!_animator.enabled)
                    _animator.enabled = true;
                return;
            }

            if (!_animator.enabled)
                _animator.enabled = true;

            UpdateTimer();

            switch (_aiState)
            {
                case AiState.STATE_WANDERING:
                    {
                        ChangeState();
                        CheckWanderSubState();
                        CheckWanderConditions();
                    }
                    break;
                case AiState.STATE_RUNNUNG_AWAY:
                    {
                        // Fleeing lasts runAwayTime seconds after the player was last within
                        // senseDistance. For example, with a value of 5, the animal stops running
                        // 5 s after the player leaves that range.
                        if (PlayerInRange())
                            _timeLeft = runAwayTime;

                        _behavior.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
                        _motor.Run();
                        if (_timeLeft == 0.0f)
                            _aiState = AiState.STATE_WANDERING;
                    }
                    break;
                case AiState.STATE_CHASING:
                    {
                        if (PlayerInRange())
                            _timeLeft = chaseTime;

                        // Turns to face the player every frame before running.
                        transform.LookAt(PlayerControllerTest.playerObject.transform);
                        _behavior.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
                        _motor.Run();

                        // The attack check runs before the timeout check, so a player in bite
                        // range is attacked even on the frame the chase would have ended.
                        if (PlayerInAttackRange())
                        {
                            _aiState = AiState.STATE_ATTACKING;
                            OnAttack();
                        }
                        else if (_timeLeft == 0.0f || !PlayerControllerTest.playerObject.IsAlive)
                        {
                            _timeLeft = 0.0f;
                            _aiState = AiState.STATE_WANDERING;
                        }
                    }
                    break;
                case AiState.STATE_ATTACKING:
                    {
                        // Called every frame while in this state. Attack ignores calls while a
                        // bite is running, so only one bite starts, and leaving this state depends
                        // on OnAttackEnded.
                        _behavior.Attack();
                    }
                    break;
            }
        }
    }
}
