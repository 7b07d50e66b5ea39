/*
 * Base for game phases; each virtual hook does nothing unless overridden.
 */
using UnityEngine;

public class GameState {

	public GameState() {}
	
	public virtual void Start() {}
	
	public virtual void Stop() {}
	
	public virtual void Update() {}
	
	public virtual void FixedUpdate() {}
	
	public virtual void OnGUI() {}
};
