/*
 * Reads and writes the player's saved progress, levels, stats and first-seen flags through one
 * PlayerPrefs-backed store, with every key built by KeyFactory. Each getter and setter pair shares
 * one key, so a value set here is what the matching getter returns later, even from another
 * DataHandler instance. Nothing is cached, and each call goes straight to the store.
 */
namespace Velnotia.SimEngine {
    using UnityEngine;

    public class DataHandler {
		/// <summary>
		/// Static, so every DataHandler, including those made by RPGSystem and PlayerController,
		/// uses the same store. Keys that were never written read back as 0, 0f or false, because
		/// IOPlayerPrefs passes no default to PlayerPrefs.
		/// </summary>
		static Persistence.DataIoInterface prefs = new Persistence.IOPlayerPrefs();

		public bool getIsFirstTimeLoaded() {
			return prefs.GetBool(Persistence.KeyFactory.getFirstTimeLoaded());
		}

		public void setIsFirstTimeLoaded(bool val) {
			prefs.SetBool(Persistence.KeyFactory.getFirstTimeLoaded(), val);
		}

		public int getPlayerPoints() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerPoints());
		}

		public void setPlayerPoints(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerPoints(), val);
		}

		public int getPlayerProgressLevel() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerProgressLevel());
		}

		public void setPlayerProgressLevel(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerProgressLevel(), val);
		}

		public int getPlayerStatPoints() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerStatPoints());
		}

		public void setPlayerStatPoints(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerStatPoints(), val);
		}

		public int getPlayerAttackLevel() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerAttackLevel());
		}

		public void setPlayerAttackLevel(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerAttackLevel(), val);
		}

		/// <summary>
		/// Uses the HP-level key, whose text comes from Constants.HEALTH_LEVEL; changing that text
		/// leaves health levels already saved under the old key unread.
		/// </summary>
		public int getPlayerHealthLevel() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerHPLevel());
		}

		public void setPlayerHealthLevel(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerHPLevel(), val);
		}

		public int getPlayerSpeedLevel() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerSpeedLevel());
		}

		public void setPlayerSpeedLevel(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerSpeedLevel(), val);
		}

		public int getPlayerFamilyMembersLevel() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerFamilyMembers());
		}

		public void setPlayerFamilyMembersLevel(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerFamilyMembers(), val);
		}

		/// <summary>
		/// RPGSystem loads this value as its max health and saves it back from addMaxHealth.
		/// </summary>
		public int getPlayerHealth() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerHP());
		}

		public void setPlayerHealth(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerHP(), val);
		}

		public int getPlayerXP() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerXP());
		}

		public void setPlayerXP(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerXP(), val);
		}

		public int getPlayerDamage() {
			return prefs.GetInt(Persistence.KeyFactory.getPlayerDamage());
		}

		public void setPlayerDamage(int val) {
			prefs.SetInt(Persistence.KeyFactory.getPlayerDamage(), val);
		}

		public float getPlayerWalkSpeed() {
			return prefs.GetFloat(Persistence.KeyFactory.getPlayerWalkSpeed());
		}

		public void setPlayerWalkSpeed(float val) {
			prefs.SetFloat(Persistence.KeyFactory.getPlayerWalkSpeed(), val);
		}

		public float getPlayerRunSpeed() {
			return prefs.GetFloat(Persistence.KeyFactory.getPlayerRunSpeed());
		}

		public void setPlayerRunSpeed(float val) {
			prefs.SetFloat(Persistence.KeyFactory.getPlayerRunSpeed(), val);
		}

		public float getPlayerJumpDistance() {
			return prefs.GetFloat(Persistence.KeyFactory.getPlayerJumpDistance());
		}

		public void setPlayerJumpDistance(float val) {
			prefs.SetFloat(Persistence.KeyFactory.getPlayerJumpDistance(), val);
		}

		/// <summary>
		/// The key is the first-time prefix plus the victim name, e.g. "ZEBRA" gives
		/// "IS_FIRST_TIMEZEBRA"; a name never marked reads false.
		/// </summary>
		public bool getSeenVictim(string nameOfVictim) {
			return prefs.GetBool(Persistence.KeyFactory.getFirstTimeSeen(nameOfVictim));
		}

		/// <summary>
		/// Only ever stores true; nothing here clears the flag once it is set.
		/// </summary>
		public void setSeenVictim(string nameOfVictim) {
			prefs.SetBool(Persistence.KeyFactory.getFirstTimeSeen(nameOfVictim), true);
		}
	}
}
