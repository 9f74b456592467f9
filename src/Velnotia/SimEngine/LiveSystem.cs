/*
 * Tracks current health against a max read from the Stats component in Awake, with callbacks for
 * each hit and a one-time death.
 */
namespace Velnotia.SimEngine
{
	using UnityEngine;
	using UnityEngine.UI;
	using System;

	[RequireComponent (typeof (Stats))]

	public class LiveSystem : MonoBehaviour {
		 Stats _stats;
		 int currentHealth;
		 int maxHealth;
		 bool hasDied;
		 public Action onDied;
		 public Action onTakeDamage;
		 public int CurrentHealth { get { return currentHealth; } }
		 
		 public int MaxHealth { get { return maxHealth; } }

		 void Awake() {
			_stats = GetComponent<Stats> ();
			maxHealth = _stats.maxHealth;
			currentHealth = _stats.maxHealth;
		}
		
		/// <summary>
		/// Negative amounts are logged and ignored. Overkill clamps to 0, e.g. 10 health taking 25
		/// ends at 0. onDied fires only on the first drop to 0 and runs before onTakeDamage, which
		/// fires on every accepted call, including a zero amount.
		/// </summary>
		public void decHealth(int amount) {
			if (amount < 0) {
				Debug.LogError("Health amount must be a positive number");
				return; 
			}

			currentHealth -= amount;
			if (currentHealth <= 0) {
				currentHealth = 0;
				if(!hasDied) {
					hasDied = true;
					if(onDied != null) {
						onDied();
					}
				}
			} 
			if(onTakeDamage != null) {
				onTakeDamage();
			}
		}
		
		public void incHealth (int amount) {
			if (amount < 0) {
				Debug.LogError("Life amount must be a positive number");
				return;
			}
			
			currentHealth += amount;
			if (currentHealth > maxHealth) {
				currentHealth = maxHealth;
			}
		}
		
		public float getHealthLevel() {
			return (float)CurrentHealth / MaxHealth;
		}

		/// <summary>
		/// Only the cap moves; current health stays as it is until incHealth next clamps it.
		/// </summary>
		public void updateMaxHealth (int maxHealthDelta) {
			maxHealth += maxHealthDelta;
		}

		public bool isDead() {
			return currentHealth == 0;
		}
		
		public bool takeDamage(int amount) {
			decHealth (amount);
			return isDead ();
		}
	}
}
