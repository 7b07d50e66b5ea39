using UnityEngine;

/// <summary>
/// Used on all fielders at the start of a session; the fielder will
/// look at the balls at the very least.
/// </summary>
public class FielderIdle : IFielderAction
{
    private Transform _ballTransform;

	public FielderIdle(float startTime, bool hasBall): base(hasBall)
	{
		_startTime = startTime;
        _ballTransform = Objects.Ball.transform;
	}

	public override void Begin(FielderController fielder)
	{
		fielder.GoodModel.SetActiveRecursively(false);
		fielder.LowPolyModel.active = true;
	}

	/// <summary>
	/// A fielder holding the ball keeps its facing. Otherwise it turns toward the ball.
	/// </summary>
	public override void PerformOn (FielderController fielder)
	{
        if (!HasBall)
        {
            Vector3 position = _ballTransform.position;
            // The target's height is set to the fielder's own so LookAt turns only about the
            // vertical axis.
            position[1] = fielder.Transform.position[1];
            fielder.Transform.LookAt(position, Vector3.up);
        }
	}
}
