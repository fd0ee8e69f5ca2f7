/// <summary>
/// Numbers of the running VS fight, read by GameVSController's damage, miss and end checks.
/// VSDifficultLevel sets both lives and the values that depend on the difficulty when a VS scene
/// starts; the others are the same in every fight.
/// </summary>
public static class VSModel
{
	public static float LIFE_HERO = 100f;
	public static float LIFE_ENEMY = 100f;

	// Both sides' damage is built from the hero's power; effectiveness above 1 favours the hero.
	public static float ATTACK_POWER_HERO = 10f;
	public static float ATTACK_EFFECTIVNESS_HERO = 1.2f;

	public static float DEF_HERO = 2f;
	public static float DEF_ENEMY = 3f;

	public static float CRITIC_CHANCE_HERO = 0.15f;
	public static float CRITIC_CHANCE_ENEMY = 0.125f;
	public static float CRITIC_POW_HERO = 0.5f;
	public static float CRITIC_POW_ENEMY = 0.5f;

	public static float MISS_CHANCE_HERO = 0.1f;
	public static float MISS_CHANCE_ENEMY = 0.16f;
}
