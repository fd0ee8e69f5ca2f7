/// <summary>
/// One stage of the level map as the stage picker shows it.
/// </summary>
public class GameStage
{
	public StageStatus StageStatus;
}
