/*
 * Follow-through after a throw, marked as no longer holding the ball; Begin is the base no-op and
 * Stop halts the animation.
 */
using UnityEngine;

public class FielderThrowWindDown : IFielderAction
{
	public const float THROW_ANIMATION_WIND_DOWN = 0.3f;
	private Vector3 _to;

	public FielderThrowWindDown(Vector3 to, float startTime) : base(false)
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

	public override void Stop(FielderController fielder)
	{
		fielder.GoodAnimation.Stop();
	}
}
