/*
 * Models a normal distribution with mean Mew and standard deviation Sigma. Generate draws samples
 * by Box–Muller, and GetValue evaluates the density.
 */
using UnityEngine;

public class NormalDist {
	private float _mew;
	private float _sigma;
	
	public NormalDist(float mew, float sigma) {
		_mew = mew;
		_sigma = sigma;
	}
	
	public float Mew {
		get { return _mew; }
	}
	public float Sigma {
		get { return _sigma; }
	}
	
	public float Generate() {
		// Normal distribution approximation
		// Using Box Muller method
		
		float u1 = Random.Range(float.Epsilon, 1.0f);
		float u2 = Random.Range(0, 1.0f);
		
		// First of pair
		float nd1 = Mathf.Sqrt(-2 * Mathf.Log(u1)) * Mathf.Cos(2 * Mathf.PI * u2);
		
		// Keeping u1 at least float.Epsilon keeps Log finite. A standard value of 1 with sigma 2
		// and mew 5 gives 7.
		return (nd1 * _sigma + _mew);
	}
	
	public float GetValue(float x) {
		// At x = mew with sigma 1, this gives 1 / sqrt(2π), about 0.399.
		return 1f / (_sigma * Mathf.Sqrt(2 * Mathf.PI)) * Mathf.Exp(-(x - _mew)*(x - _mew) / (2 * _sigma * _sigma));
	}
	
}
