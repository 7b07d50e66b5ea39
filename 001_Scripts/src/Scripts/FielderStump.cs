/*
 * Stump action with the ball in hand: Begin shows the detailed model with an idle animation and
 * turns the fielder toward the target, flattened to his own height.
 */
using UnityEngine;

public class FielderStump : IFielderAction
{
	public const float STUMP_ANIMATION_LENGTH = 0.4f;
	private Vector3 _to;

	public FielderStump(Vector3 to, float startTime) : base(true)
	{
		_to = to;
		_startTime = startTime;
	}

	public Vector3 To
	{
		get
		{
			return _to;
		}
	}

	public override void Begin (FielderController fielder)
	{
		fielder.GoodModel.SetActiveRecursively(true);
		fielder.LowPolyModel.active = false;
		fielder.GoodAnimation.Play("idle");
		_to[1] = fielder.Transform.position.y;
		fielder.Transform.LookAt(_to);
	}

	public override void Stop(FielderController fielder)
	{
		fielder.GoodAnimation.Stop();
	}
}
