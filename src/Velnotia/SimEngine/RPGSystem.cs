/*
 * Keeps the player's level, XP, points and stat upgrades in memory and writes every change
 * straight through DataHandler, loading all of it when built with an XP-per-level function. incXp
 * adds XP, and once the total reaches maxXP, incLevel advances one level, carries the surplus over
 * and raises levelUpEvent. The parameterless constructor sets neither the handler nor the
 * function, so load, incXp and the add methods need the other constructor.
 */
namespace Velnotia.SimEngine {
    using UnityEngine;
    using UnityEngine.UI;

    public class RPGSystem {
		private int points;
		private int progressLevel;
		private int attackLevel;
		private int healthLevel;
		private int speedLevel;
		private int familyMembersLevel;

		private int maxHealth;
		private int damage;
		private float walkSpeed;
		private float runSpeed;
		private float jumpDistance;

		private int currentXp;

		private bool refundLifeAfterLevelUp = true;

		private float maxXP;

		private DataHandler dataHandler;
		private DataPerLevel xpPerLevelFunc;
		private DataPerLevel currentLevelHealth;

		public int CurrentLevel { get { return progressLevel; } }

		public delegate float DataPerLevel(int level);
		public delegate void LevelUpCallback(int level);

		public event LevelUpCallback levelUpEvent;

		public RPGSystem() {}

		public RPGSystem (DataPerLevel xpFunc) {
			xpPerLevelFunc = xpFunc;
			dataHandler = new DataHandler ();
			load ();
		}

		public void load() {
			points = dataHandler.getPlayerPoints();
			progressLevel = dataHandler.getPlayerProgressLevel();
			attackLevel = dataHandler.getPlayerAttackLevel ();
			healthLevel = dataHandler.getPlayerHealthLevel ();
			speedLevel = dataHandler.getPlayerSpeedLevel();
			familyMembersLevel = dataHandler.getPlayerFamilyMembersLevel();

			// Stats
			maxHealth = dataHandler.getPlayerHealth();
			damage = dataHandler.getPlayerDamage();

			// XP
			currentXp = dataHandler.getPlayerXP();
			walkSpeed = dataHandler.getPlayerWalkSpeed();
			runSpeed = dataHandler.getPlayerRunSpeed();
			jumpDistance = dataHandler.getPlayerJumpDistance();

			// maxXP is the XP needed to finish the current level. On a fresh save, level 0 gives
			// PlayerController.xpPerLevel(0) = 0.
			maxXP = xpPerLevelFunc(progressLevel);		
		}

		public void print() {
			Debug.Log ("Welvoria: RPG System (Level: " + progressLevel + ", xp: " + currentXp +", max xp: " + maxXP + ")");	
		}

		public void addPoints (int amount) {
			points += amount;
			dataHandler.setPlayerPoints(points);
		}

		public void addAttackLevel(int amount) {
			attackLevel += amount;
			dataHandler.setPlayerAttackLevel (attackLevel);
		}

		public void addHealthLevel(int amount) {
			healthLevel += amount;
			dataHandler.setPlayerHealthLevel (healthLevel);
		}

		public void addSpeedLevel (int amount) {
			speedLevel += amount;
			dataHandler.setPlayerSpeedLevel(speedLevel);
		}

		public void addFamilyMember () {
			// Capped so the count stops at 3; at 3 the call does nothing.
			if (familyMembersLevel + 1 < 4) {
					familyMembersLevel += 1;
					dataHandler.setPlayerFamilyMembersLevel(familyMembersLevel);
			}
		}

		public void addMaxHealth (int amountDelta) {
			maxHealth += amountDelta;
			dataHandler.setPlayerHealth(maxHealth);
		}

		public void addDamage (int amount) {
			damage += amount;
			dataHandler.setPlayerDamage(damage);
		}

		public void addWalkSpeed (float amount) {
			walkSpeed += amount;
			dataHandler.setPlayerWalkSpeed(walkSpeed);
		}

		public void addRunSpeed (float amount) {
			runSpeed += amount;
			dataHandler.setPlayerRunSpeed(runSpeed);
		}

		public void addProgressLevel (int amount) {
			progressLevel += amount;
			dataHandler.setPlayerProgressLevel(progressLevel);
		}

		public void addJumpDistance (float amount) {
			jumpDistance += amount;
			dataHandler.setPlayerJumpDistance(jumpDistance);
		}

		public int getAttack () {
			return damage;
		}

		/// <summary>
		/// With level 2 in progress (maxXP 400) and 450 XP, the next max is 600: the level becomes
		/// 3 and 50 XP carries over. Only one level is gained per call, even if the surplus is
		/// larger than the new max. When the function returns 0 for the next level, the level stays
		/// the same and XP is pinned at maxXP.
		/// </summary>
		void incLevel () {
			float nextMaxXP = xpPerLevelFunc(progressLevel+1);
			if(nextMaxXP!=0) {
				addProgressLevel(1);
				currentXp -= (int)maxXP;
				maxXP = nextMaxXP;
				if(levelUpEvent!=null) {
					levelUpEvent(progressLevel);
				}
			}
			else {
				currentXp = (int)maxXP;
			}
		}

		public float getXpLevel () {
			// A maxXP of 0 (a fresh save at level 0) shows no progress.
			if (maxXP == 0) {
				return 0f;
			}
			// Float division, e.g. 300 of 600 gives 0.5; at the cap, XP equals maxXP, so this
			// reads 1.
			return currentXp / maxXP;
		}

		public void incXp (float value) {
			if (value < 0) {
				Debug.LogError("XP amount must be a positive number");
				return; 
			}
			
			// The cast drops any fraction, e.g. 2.9 adds 2. The total is saved after any level-up,
			// so the carried-over value is what persists.
			currentXp += (int)value;
			// On a fresh save maxXP is 0, so the first call of any size moves to level 1 and keeps
			// the full amount, e.g. 50 XP gives level 1 at 50 of 200.
			if (currentXp >= maxXP) {
				incLevel();
			}

			dataHandler.setPlayerXP(currentXp);
		}
	}	
}
