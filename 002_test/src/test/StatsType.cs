/// <summary>
/// Kinds of statistic tracked, covering games, runs, outs, shots and innings.
/// </summary>
public enum StatsType
{
	GamesPlayed,
	Runs,
	Out,
	ShotsPlayed,
	ShotsHit,
	NoShotPlayed,
	InningsScore
}
