namespace DinoRunner
{
	/// <summary>
	/// Names of the sounds held by the "Audio/Sounds" prefab (one Sound component per clip).
	/// </summary>
	public enum SoundNames
	{
		BtnClickSound,
		BtnClickDisable,
		CaveMusic_1,
		ClawSound_1,
		DinoJump,
		DinoLand,
		DinoRoar,
		DinoS1Roar_1,
		DinoStep,
		DinoSwampStep_1,
		DinoSwampStep_2,
		Fanfar,
		GeiserFire,
		GeiserFlush,
		JawSnap,
		PoofSparle,
		PteroStart,
		VSEnter_1,
		VSLoss,
		VSMusic_1,
		VSSignEnter,
		VSwin,
		menuMusic_1,
		runnerSceneMusic_1,
		toughSkin,
		vsDinoDead,
		StoneRoll,
		StoneImpact,
		ImmortalityLoop
	}
}
