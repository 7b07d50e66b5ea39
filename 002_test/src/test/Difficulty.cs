/// <summary>
/// Three difficulty levels, ordered from easy through medium to hard.
/// </summary>
public enum Difficulty
{
	Easy,
	Medium,
	Hard
}
