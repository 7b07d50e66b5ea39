/*
 * Base for timed fielder actions: holds a start time that subclasses set and whether the fielder
 * has the ball, with empty Begin, PerformOn and Stop hooks.
 */
using UnityEngine;

public abstract class IFielderAction
{
	protected float _startTime;
	private bool _hasBall;

	protected IFielderAction(bool hasBall)
	{
		_hasBall = hasBall;
	}

	public float StartTime
	{
		get
		{
			return _startTime;
		}
	}

    public bool HasBall
    {
        get
        {
            return _hasBall;
        }
    }

	public virtual void PerformOn(FielderController fielder)
	{
	}
	
	public virtual void Begin(FielderController fielder)
	{
	}

	public virtual void Stop(FielderController fielder)
	{
	}
}
