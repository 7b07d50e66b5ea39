/*
 * Base for a struck-ball result that holds the computed BallPath and a miss flag; Shot derives the
 * path from its stored velocity with BallPathCalculator.
 */
using UnityEngine;

public abstract class IShot
{
	protected BallPath _ballPath;
	private int _lastSample;
	protected bool _isMiss;
	
    public abstract string Name { get; }

	protected IShot() {}
	
	public BallPath Path
	{
		get { return _ballPath; }
	}
	
	public bool IsMiss
	{
		get { return _isMiss; }
	}
	
	public virtual BallPath CalculatePath(Vector3 startPos)
	{
		return null;
	}
}

public class Shot : IShot
{
	private Vector3 _velocity;
	
	public Shot(Vector3 velocity, bool isMiss) : base()
	{
		_velocity = velocity;
		_isMiss   = isMiss;
	}
	
    public override string Name
    {
        get { return "Generic Shot"; }
    }
	
	public override BallPath CalculatePath(Vector3 startPos)
	{
		BallPathCalculator calculator = new BallPathCalculator();
		
		calculator.IgnoreWickets(false);
		// The path is stored here so that Path returns it after this call; until then Path is
		// null.
		_ballPath = calculator.Calculate(startPos, _velocity, Vector3.zero);
		
		return _ballPath;
	}
}
