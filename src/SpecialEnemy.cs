using UnityEngine;

public class SpecialEnemy : BasicEnemy {
	public static int numSpecial;
	public static int numSpecialKilled;
	public static int lastKillToGoodies;
}
