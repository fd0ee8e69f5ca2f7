namespace DinoRunner
{
	/// <summary>
	/// Whether a Sound is music or an effect.
	/// </summary>
	public enum SoundTypes
	{
		Music,
		Effect
	}
}
