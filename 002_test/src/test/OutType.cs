/// <summary>
/// Dismissal kinds, numbered from 1 so that no member has the value 0.
/// </summary>
public enum OutType
{
	Bowled = 1,
	Caught
}
