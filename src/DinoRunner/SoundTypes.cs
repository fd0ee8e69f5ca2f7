namespace DinoRunner
{
	public enum SoundTypes
	{
		Music,
		Effect
	}
}
