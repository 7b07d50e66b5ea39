/// <summary>
/// Four named colour choices: green, blue, red and yellow.
/// </summary>
public enum UniformColor
{
	Green,
	Blue,
	Red,
	Yellow
}
