/*
 * Sets up the scene for a delivery whose details have arrived. The constructor resets the bowler
 * and starts the run-up, and shows the ball, the path and a bounce marker placed at the perceived
 * bounce target. It draws two guides for the perceived path: a tube through the air tinted by
 * distance from the batter, and a flat line of the path's samples just above the ground. It also
 * sets both wickets to their idle animation and clears the feedback text.
 */
using UnityEngine;

public class RunInState : GameState
{
	private const float _pathStartWidth = 1f;
	private Delivery   _perceivedDelivery;
	
	public RunInState()
	{
		GameStateController gameController = GameStateController.Instance;
		_perceivedDelivery = gameController.PerceivedDelivery;
		
		BowlerController bowler = BowlerController.Instance;
		bowler.Reset();
		bowler.StartRunup();
		
		Objects.Ball.renderer.enabled = true;
		Objects.BallPath.renderer.enabled = true;
		
		GameObject bounceMarker = Objects.BounceMarker;
		bounceMarker.renderer.enabled = true;
		Transform bounceMarkerTransform = bounceMarker.transform;
		// Only the target's x and z are used; the marker keeps its own height.
		Vector3 bouncePos = new Vector3( _perceivedDelivery.BounceTarget.x, bounceMarker.transform.position.y, _perceivedDelivery.BounceTarget.z );
		bounceMarkerTransform.position = bouncePos;

		// Ball path
		GameObject ballPath = Objects.EmptyBallPath;
		ballPath.renderer.enabled = true;
		const int segments = 8;
		BuildTubePath( ballPath, 0, _perceivedDelivery.Path.EndTime, segments );
		
		// Alter path colour for a dramatic 'shadow effect'
		TubeRenderer fpsTubeRenderer = ballPath.GetComponent( "TubeRenderer" ) as TubeRenderer;
		// Points are tinted by z relative to a reference 10 units before the batter. They are
		// white at 0.15 alpha until 3 metres short of that reference, blend to green over those 3
		// metres, fade to transparent over the next 4 metres, and are transparent beyond.
		for (int i=0; i<fpsTubeRenderer.Points.Length; i++)
		{
			Vector3 point = fpsTubeRenderer.Points[i];
			// Example: with batterZ 20 and UnitsPerMeter 10, a point at z 5 gets blend factor (5 −
			// (20 − 30)) / 30 = 0.5, halfway from white to green.
			float batterZ = Objects.Batter.transform.position.z-10;
			
			Color preColour = new Color(1.0f,1.0f,1.0f,0.15f);
			Color inColour = new Color(0.0f,1.0f,0.0f,0.15f);
			Color postColour = preColour;
			postColour.a = 0;
			
			if (point.z < batterZ-Physics.UnitsPerMeter*3)
				fpsTubeRenderer.SetColor(i, preColour);
			else if (point.z < batterZ)
				fpsTubeRenderer.SetColor(i, Color.Lerp(preColour, inColour, (point.z-(batterZ-Physics.UnitsPerMeter*3))/(Physics.UnitsPerMeter*3)) );
			else if (point.z < batterZ+Physics.UnitsPerMeter*4)
				fpsTubeRenderer.SetColor(i, Color.Lerp(inColour, postColour, (point.z - batterZ)/(Physics.UnitsPerMeter*4)));
			else 
				fpsTubeRenderer.SetColor( i, postColour);
			
		}

		SFLineRenderer ballPathLowPoly = ComponentFinder.Find( "BallPathShadow", "SFLineRenderer" ) as SFLineRenderer;
		Objects.BallPathShadow.renderer.enabled = true;
		
		// The shadow line gets one vertex per path sample, each flattened to y 0.2 so it lies just
		// above the ground under the real path.
		ballPathLowPoly.SetVertexCount( gameController.PerceivedDelivery.Path.Count );
		ballPathLowPoly.SetWidth( _pathStartWidth, _perceivedDelivery.PathEndWidth );
	    // Loop through delivery path elements
	    for( int i = 0; i < _perceivedDelivery.Path.Count; i++ )
	    {
	        Vector3 position = _perceivedDelivery.Path.GetSample( i ).Position;
	        ballPathLowPoly.SetPosition( i, new Vector3( position.x, 0.2f, position.z ) );
	    }
		
		Objects.BatterWicket.animation.Play( "idle" );
		Objects.BowlerWicket.animation.Play( "idle" );
		FeedbackController feedback = Objects.FeedbackManager.GetComponent( "FeedbackController" ) as FeedbackController;
		feedback.Feedback = string.Empty;
	}
	
	/// <summary>
	/// Samples the perceived path into 50 tube vertices between startTime and endTime and passes
	/// segments to the renderer's Segments; the constructor uses 8. Widths are scaled by each end's
	/// fraction of the whole path, so the constructor's call from 0 to the path end gives widths
	/// from 1 to PathEndWidth.
	/// </summary>
	public void BuildTubePath( GameObject ballPath, float startTime, float endTime, int segments )
	{
		TubeRenderer fpsTubeRenderer = ballPath.GetComponent( "TubeRenderer" ) as TubeRenderer;
		float totalTime = _perceivedDelivery.Path.EndTime;
		float lowIndex = startTime / totalTime;
		float highIndex = endTime / totalTime;
		float endWidthDelta  = _perceivedDelivery.PathEndWidth - _pathStartWidth;
		
		int vertexCount = 50;
		fpsTubeRenderer.SetVertexCount( vertexCount );


		fpsTubeRenderer.SetWidth( _pathStartWidth + endWidthDelta * lowIndex, _pathStartWidth + endWidthDelta * highIndex );
		fpsTubeRenderer.Segments = segments;
		fpsTubeRenderer.enabled = true;
		
		// Dividing by 49 places sample 0 exactly on startTime and sample 49 exactly on endTime.
		float interval = ( endTime - startTime ) / ( vertexCount - 1 );
		int positionIndex = 0;
		for( int i = 0; i < vertexCount; i++ )
		{
			fpsTubeRenderer.SetPosition( i, _perceivedDelivery.Path.GetLerpedPosition( startTime + i * interval, positionIndex, out positionIndex ) );
		}
	}
	
	
	#region Old functions
    /// <summary>
    /// Uses the same sampling and width scaling as BuildTubePath, but writes to a LineRenderer and
    /// sets no segment count.
    /// </summary>
    public void BuildPath( GameObject ballPath, float startTime, float endTime )
    {
        LineRenderer ballPathLine = ballPath.GetComponent( "LineRenderer" ) as LineRenderer;
        float totalTime = _perceivedDelivery.Path.EndTime;
        float lowIndex = startTime / totalTime;
        float highIndex = endTime / totalTime;

        float endWidthDelta = _perceivedDelivery.PathEndWidth - _pathStartWidth;

        int vertexCount = 50;
        ballPathLine.SetVertexCount( vertexCount );

        ballPathLine.SetWidth( _pathStartWidth + endWidthDelta * lowIndex, _pathStartWidth + endWidthDelta * highIndex );
        ballPathLine.enabled = true;

        float interval = ( endTime - startTime ) / ( vertexCount - 1 );
        int positionIndex = 0;
        for( int i = 0; i < vertexCount; i++ )
        {
            ballPathLine.SetPosition( i, _perceivedDelivery.Path.GetLerpedPosition( startTime + i * interval, positionIndex, out positionIndex ) );
        }
    }
	#endregion
}
