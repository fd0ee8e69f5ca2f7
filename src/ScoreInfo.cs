/// <summary>
/// Level result flags; IsAnyReward is true if any of the three flags is set.
/// </summary>
public class ScoreInfo
{
    public int progress;
    public bool completed;
    public bool perfect;

    public bool IsAnyReward()
    {
        return completed || perfect || bestScore;
    }

    public bool bestScore;
}
