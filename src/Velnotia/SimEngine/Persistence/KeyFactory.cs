/*
 * Builds every PlayerPrefs key that DataHandler uses by joining Constants pieces. Player values
 * get the PLAYER prefix, while the first-load and first-seen flags use IS_FIRST_TIME.
 */
namespace Velnotia.SimEngine.Persistence {
	public class KeyFactory {
		public static string getFirstTimeLoaded() { return Constants.IS_FIRST_TIME; }

		/// <summary>
		/// Appends the name as given, with no separator, so "RABBIT" yields "IS_FIRST_TIMERABBIT";
		/// a different letter case gives a different key.
		/// </summary>
		public static string getFirstTimeSeen(string who) { return Constants.IS_FIRST_TIME + who; }

		/// <summary>
		/// No separator here either: PLAYER plus POINTS gives "PLAYERPOINTS", while STAT_POINTS
		/// gives "PLAYERSTAT_POINTS", so the two keys stay distinct.
		/// </summary>
		public static string getPlayerPoints() { return Constants.PLAYER_PREFIX + Constants.POINTS; }
		public static string getPlayerXP() { return Constants.PLAYER_PREFIX + Constants.XP; }
		public static string getPlayerStatPoints() { return Constants.PLAYER_PREFIX + Constants.STAT_POINTS; }
		public static string getPlayerProgressLevel() { return Constants.PLAYER_PREFIX + Constants.PROGRESS_LEVEL; }

		public static string getPlayerAttackLevel() { return Constants.PLAYER_PREFIX + Constants.ATTACK_LEVEL; }
		public static string getPlayerHPLevel() { return Constants.PLAYER_PREFIX + Constants.HEALTH_LEVEL; }
		public static string getPlayerSpeedLevel() { return Constants.PLAYER_PREFIX + Constants.SPEED_LEVEL; }
		public static string getPlayerFamilyMembers() { return Constants.PLAYER_PREFIX + Constants.NUMBER_OF_FAMILY_MEMBERS; }
		
		/// <summary>
		/// HP and HP level are separate keys: "PLAYERHEALTH" here, and the level key built from
		/// Constants.HEALTH_LEVEL.
		/// </summary>
		public static string getPlayerHP() { return Constants.PLAYER_PREFIX + Constants.HEALTH; }
		public static string getPlayerDamage() { return Constants.PLAYER_PREFIX + Constants.DAMAGE; }
		public static string getPlayerWalkSpeed() { return Constants.PLAYER_PREFIX + Constants.WALK_SPEED; }
		public static string getPlayerRunSpeed() { return Constants.PLAYER_PREFIX + Constants.RUN_SPEED; }
		public static string getPlayerJumpDistance() { return Constants.PLAYER_PREFIX + Constants.JUMP_DISTANCE; }
	}
}
