/*
 * Run action that moves a fielder toward a target at a fixed per-second speed each frame, playing
 * a run loop on the detailed model while moving and switching to the low-poly model on arrival.
 */
using System;
using UnityEngine;

public class FielderRun : IFielderAction
{
	private Vector3 _to;
    private Transform _ballTransform;
	private float _speedModifier = 1.0f;

	public FielderRun(Vector3 to, float startTime, float speedModifier, bool hasBall) : base(hasBall)
	{
		_to = to;
		_startTime = startTime;
		_speedModifier = speedModifier;
		float width = 0.5f * FieldingSimulator.FIELD_WIDTH;
		float height = 0.5f * FieldingSimulator.FIELD_HEIGHT;
		// Clamps the target to the field ellipse: x and z are divided by the half width and height
		// (y unscaled), and a result outside the unit sphere is normalized and scaled back.
		// Example: x 1217.66 becomes 2, normalizes to 1, ends at 608.83.
		Vector3 dir = _to;
		dir[0] /= width;
		dir[2] /= height;
		if (dir.sqrMagnitude > 1.0f)
		{
			dir.Normalize();
			dir[0] *= width;
			dir[2] *= height;
			_to = dir;
		}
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
        _ballTransform = Objects.Ball.transform;
		fielder.GoodModel.SetActiveRecursively(true);
		fielder.LowPolyModel.active = false;
		fielder.GoodAnimation.Stop();
	}

	public override void PerformOn (FielderController fielder)
	{
		Vector3 position = fielder.Transform.position;
		Vector3 forward = _to - position;
		float step = fielder.FielderStats.RunningSpeed * _speedModifier * Time.deltaTime;
		// Arrives when the remaining distance is under one frame's step, snapping to the target
		// instead of overshooting and facing the ball on the level.
		if (forward.sqrMagnitude < step * step)
		{
			fielder.Transform.position = _to;
            Vector3 lookPos = _ballTransform.position;
            lookPos[1] = fielder.Transform.position[1];
            fielder.Transform.LookAt(lookPos);
			if (!fielder.LowPolyModel.active)
			{
				fielder.GoodModel.SetActiveRecursively(false);
				fielder.LowPolyModel.active = true;
			}
		}
		else
		{
			forward.Normalize();
			fielder.Transform.position += step * forward;
			fielder.Transform.LookAt(_to);
			if (!fielder.GoodAnimation.isPlaying)
			{
				fielder.GoodAnimation.Play("run");
			}
		}
	}

	public override void Stop(FielderController fielder)
	{
		fielder.GoodAnimation.Stop();
	}
}
