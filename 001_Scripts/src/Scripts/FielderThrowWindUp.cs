/*
 * Throw preparation with the ball in hand: Begin shows the detailed model, plays the throw
 * animation and faces the target without flattening its height.
 */
using UnityEngine;

public class FielderThrowWindUp : IFielderAction
{
	public const float THROW_ANIMATION_WIND_UP = 0.5f;
	private Vector3 _to;

	public FielderThrowWindUp(Vector3 to, float startTime) : base(true)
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

	public override void Begin(FielderController fielder)
	{
		fielder.GoodModel.SetActiveRecursively(true);
		fielder.LowPolyModel.active = false;
		fielder.GoodAnimation.Play("throw");
		fielder.Transform.LookAt(_to);
	}
}
