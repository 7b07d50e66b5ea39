/*
 * Plain holder for a delivery's target on the pitch plane, its speed and its spin.
 */
using UnityEngine;

public class DeliveryParams
{
	private Vector2 _target;
	private float _speed;
	private float _spin;
	
	public Vector2 Target
	{
		get { return _target; }
		set { _target = value; }
	}
	
	public float Speed
	{
		get { return _speed; }
		set { _speed = value; }
	}
	
	public float Spin
	{
		get { return _spin; }
		set { _spin = value; }
	}
}
