/*
 * Turns player input into movement, animation and bites for one AnimalBehaviorTest, and keeps the
 * health UI in step with it. AttachTarget must run first. It wires the target's events, camera,
 * minimap and the static playerObject that AnimalAi reads, and caches the motor and stats that
 * Update uses. Each Update reads the axes and looks up the nearest animal that can be bitten. It
 * starts a bite on a button press and then picks run, walk, walk back, idle or turn. When the
 * player dies, the game-over screen appears after a delay.
 */
using UnityEngine;
using System.Collections;
using Velnotia.SimEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PlayerControllerTest : MonoBehaviour 
{
	public AnimalBehaviorTest target;
	public SmoothFollow cameraFollow;
	public MapCanvasController miniMap;
	public Image PlayerHealthBar;
	public Text PlayerHealthLabel;
	public Text canAttackLabel;
    public GameObject playerControllerScreen;

    public static AnimalBehaviorTest playerObject;

    AbstractMotor _motor;
	GameObject _attackTarget;
	Stats _stats;
	bool _attackBtnPressed = false;
	
	class CombatData {
		public float Distance {
			get;
			set;
		}
		
		public float Angle {
			get;
			set;
		}
		
		public bool CanAttack {
			get;
			set;
		}
	}
	
	/// <summary>
	/// Distance is measured between positions. Angle is between the main object's forward and the
	/// direction to the other object, from 0 to 180 degrees. For example, with hitDistance 2 and
	/// hitAngle 45, an animal 1.5 away at 30° can be attacked and one at 60° cannot.
	/// </summary>
	CombatData GetCombatData(GameObject main, GameObject nearest, float hitDistance, float hitAngle)
	{
		CombatData data = new CombatData();
		float dist = Vector3.Distance(main.transform.position, nearest.transform.position);
		float angle = Vector3.Angle(main.transform.forward, nearest.transform.position - main.transform.position);
		data.Distance = dist;
		data.Angle = angle;
		data.CanAttack = (dist <= hitDistance && angle <= hitAngle);
		return data;
	}
	
	void Awake()
	{
		AttachTarget(target);

        AdsManager.showInterestial();
        StartCoroutine(StartShowAds());
	}

    IEnumerator StartShowAds()
    {
        while (true)
        {
            yield return new WaitForSeconds(80.0f);
            AdsManager.showInterestial();
        }
    }
	
	/// <summary>
	/// newTarget must not be null. From Awake both are the same object, so nothing is unsubscribed
	/// and the handlers are added once. For a different animal, the old one's handlers are removed
	/// first so it stops driving this UI.
	/// </summary>
	public void AttachTarget(AnimalBehaviorTest newTarget)
	{
		if (target != null && target != newTarget)
		{
			target.OnAttackEnded -= OnAttackEnded;
			target.GetComponent<LiveSystem>().onTakeDamage -= UpdateHealthData;
            target.GetComponent<LiveSystem>().onDied -= OnPlayerDied;
        }
        
		target = newTarget;
		target.OnAttackEnded += OnAttackEnded;
		cameraFollow.target = target.transform;
		miniMap.playerTransform = target.transform;
		_motor = target.GetComponent<AbstractMotor>();
		_stats = target.GetComponent<Stats>();
        playerObject = target;
        target.GetComponent<LiveSystem>().onTakeDamage += UpdateHealthData;
		target.GetComponent<LiveSystem>().onDied += OnPlayerDied;
        UpdateHealthData();
	}
	
	void OnPlayerDied()
	{
		StartCoroutine(ShowGameOverScreen());
	}

    IEnumerator ShowGameOverScreen()
    {
        yield return new WaitForSeconds(3.0f);
        playerControllerScreen.SetActive(true);
    }
	
    public void RestartGame()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    void OnAttackEnded()
    {
        Debug.Log("Attack ended");
    }

	void OnAttack()
	{
		// Uses _attackTarget as CanAttack left it earlier in the same Update, so it is only called
		// when that check returned true.
		LiveSystem system = _attackTarget.GetComponent<LiveSystem>();
		system.takeDamage(_stats.attack);
	}

    public void AttackBtnAction()
    {
        _attackBtnPressed = true;
    }
	
	void UpdateHealthData()
	{
		LiveSystem system = target.GetComponent<LiveSystem>();
		float level = system.getHealthLevel();
		
		PlayerHealthBar.rectTransform.localScale = new Vector3(level, 1.0f, 1.0f);
		PlayerHealthLabel.text = system.CurrentHealth + "/" + system.MaxHealth;
	}
	
	bool CanAttack()
	{
		// Kept in a field so OnAttack can reach the same animal later in this frame.
		_attackTarget = GetNearestObject(_stats.hitDistance);
		
		if(_attackTarget) {
			CombatData data = GetCombatData(target.gameObject, _attackTarget, _stats.hitDistance, _stats.hitAngle);
            return data.CanAttack;
		}
		return false;
	}
	
	GameObject GetNearestObject(float radius)
	{
		Collider[] objects = Physics.OverlapSphere(target.transform.position, radius);
        Collider myCollider = target.GetComponent<Collider>();
		Collider nearest = null;
		// Skips its own collider, non-animals and animals outside the bite's angle. Dead animals
		// disable their collider and OverlapSphere ignores disabled colliders, so corpses are never
		// chosen.
		foreach(Collider col in objects) {
			if (col == myCollider)
				continue;
            
            AnimalBehaviorTest test = col.GetComponent<AnimalBehaviorTest>();
            if (!test)
                continue;
            if (!GetCombatData(target.gameObject, col.gameObject, radius, _stats.hitAngle).CanAttack)
                continue;
			
			// The first candidate seeds nearest, and later ones replace it only when strictly
			// closer. Among equal distances, the earliest in the overlap array wins.
			if (!nearest)
				nearest = col;
			
			if (Vector3.Distance(target.transform.position, col.transform.position) < Vector3.Distance(target.transform.position, nearest.transform.position))
				nearest = col;
		}
		
		if (nearest)
			return nearest.gameObject;
		
		return null;
	}

    public void LoadMenu()
    {
        AdsManager.showInterestial();
        Application.LoadLevel(0);
    }
	
	void Update() 
	{ 
        // Once the player is dead, input is ignored and the attack prompt stays hidden.
        if (!target.IsAlive)
        {
            canAttackLabel.gameObject.SetActive(false);
            return;
        }

		float x = getHorizontalAxis();
		float y = getVerticalAxis();
		
		bool moveDir = (Mathf.Abs(x) > 0.1f || Mathf.Abs(y) > 0.1f);
		bool attack = CanAttack();
		
		if (attack)
		{
			canAttackLabel.gameObject.SetActive(true);
		}
		else
		{
			canAttackLabel.gameObject.SetActive(false);
		}
		
		// The bite animation starts on any press, but damage is dealt only if an animal was in
		// reach. The damage lands at the press, not when the clip ends.
		if (hitBtn() && !target.IsAttacking)
		{
			target.Attack();

            if (attack)
                OnAttack();
		}

        if (!target.IsAttacking)
        {
            if (moveDir)
            {
                // Vertical input picks the gait: above 0.3 runs, between 0.1 and 0.3 walks, and
                // below -0.1 walks back. For example, 0.2 walks. Between -0.1 and 0.1 no branch
                // applies, so only the turning step below can act.
                if (y > 0.3)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
                    _motor.Run();
                }
                else if (y < -0.1f)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING_BACK);
                    _motor.WalkBack();
                }
                else if (y > 0.1f)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING);
                    _motor.Walk();
                }
            }
            else
            {
                target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE);
            }

			if (Mathf.Abs(x) > 0.1f)
			{
				_motor.Turn(x);
				
				// Turning in place still plays the walk animation.
				if (Mathf.Abs(y) < 0.1f)
				{
					target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING);
				}
			}

		}

        // The on-screen button flag is cleared every frame, so one tap counts as one press.
        _attackBtnPressed = false;
	}
	
	float getVerticalAxis() 
	{
		float cnVertical = CnControls.CnInputManager.GetAxis ("Vertical");
        float unityVertical = Input.GetAxis("Vertical");

		// The virtual joystick wins whenever it reports a non-zero value. Otherwise the keyboard
		// or gamepad axis is used.
		if (cnVertical != 0.0f)
			return cnVertical;

        return unityVertical;
	}
	
	float getHorizontalAxis() 
	{ 
		float cnHorizontal = CnControls.CnInputManager.GetAxis ("Horizontal");
		float unityHorizontal = Input.GetAxis ("Horizontal");
		
		if (cnHorizontal != 0.0f)
			return cnHorizontal;

        return unityHorizontal;
	}
	
	bool hitBtn() 
	{
        return Input.GetKeyDown("joystick 1 button 0") || Input.GetKeyDown(KeyCode.Space) || _attackBtnPressed;
	}
}
