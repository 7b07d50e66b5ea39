/*
 * Catch action that switches a fielder to the detailed model and picks a catch animation from the
 * ball's height when it begins, stopping the animation when the action ends.
 */
using UnityEngine;

public class FielderCatch : IFielderAction
{
	public const float CATCH_ANIMATION_TIME = 0.8f;
	private float _height;

	public FielderCatch(float height, float startTime, bool hasBall) : base(hasBall)
	{
		_height = height;
		_startTime = startTime;
	}

	public float Height
	{
		get
		{
			return _height;
		}
	}

	public override void Begin(FielderController fielder)
	{
		fielder.GoodModel.SetActiveRecursively(true);
		fielder.LowPolyModel.active = false;
		
		Vector3 ballPos = Objects.Ball.transform.position;
		// Heights are in meters scaled to world units: under 0.5 m plays a pickup, over 1.8 m a
		// high catch, and anything between a normal catch.
		if (ballPos.y < 0.5f * Physics.UnitsPerMeter)
			fielder.GoodAnimation.Play("pickup");
		else if (Objects.Ball.transform.position.y > 1.8f * Physics.UnitsPerMeter)
			fielder.GoodAnimation.Play("high catch");
		else
			fielder.GoodAnimation.Play("catch");
	}

	public override void Stop(FielderController fielder)
	{
		fielder.GoodAnimation.Stop();
	}
}
