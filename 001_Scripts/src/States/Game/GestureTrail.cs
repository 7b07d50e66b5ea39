/*
 * Draws the player's finger gesture as a thin line with a sprite at its tail and another at its
 * head. Setting Points passes in a list of screen points in the 0–1 range. They are thinned,
 * converted to world space at depth 3 in front of the current camera and written to the line
 * renderer, and the end sprites are moved, turned and scaled to match. Enabled switches the line
 * and both sprite meshes together, and Instance returns the component that last ran Awake.
 */
using UnityEngine;
using System.Collections;

public class GestureTrail : MonoBehaviour
{
	private static GestureTrail _instance;
	public  SFLineRenderer _lineRenderer;
	private ArrayList _points;
	private int _lastVertexCount = 0;
	/// <summary>
	/// Depth from the camera at which every screen point is placed in world space.
	/// </summary>
	private const float z = 3f;
	private int _profilerTrail = 0;
	
	private GameObject _tailSprite;
	private GameObject _headSprite;

	public static GestureTrail Instance { get { return _instance; } }
	public ArrayList Points { set { UpdateLineRenderer( value ); } }
	public bool Enabled { 
		set 
		{ 
			_lineRenderer.renderer.enabled = value;
			
			( _headSprite.GetComponent( "MeshRenderer" ) as MeshRenderer ).enabled = value;
			( _tailSprite.GetComponent( "MeshRenderer" ) as MeshRenderer ).enabled = value;
		} 
	}

	private void Awake()
	{
		_instance = this;
		
		_tailSprite = transform.FindChild("TailSprite").gameObject;
		_headSprite = transform.FindChild("HeadSprite").gameObject;
		_tailSprite.transform.localScale = new Vector3(.5f, .5f, .5f);
		_headSprite.transform.localScale = new Vector3(.5f, .5f, .5f);
	}
	
	void Start()
	{
		( _tailSprite.GetComponent( "SpriteRenderer" ) as SpriteRenderer ).Camera =  GameStateController.Instance.currentCamera;
		( _headSprite.GetComponent( "SpriteRenderer" ) as SpriteRenderer ).Camera =  GameStateController.Instance.currentCamera;
	}
	
	private void UpdateLineRenderer( ArrayList points )
	{
		_points = points;
		
		// The points are still stored when the line renderer is disabled; only the drawing is
		// skipped.
		if( !_lineRenderer.enabled )
		{
			return;
		}
		
		// oldPoint starts at float.MaxValue so the first point always passes the spacing test.
		Vector3 oldPoint = new Vector3( float.MaxValue, float.MaxValue, z );
		Camera cam = GameStateController.Instance.currentCamera;

		ArrayList usSpace = new ArrayList();
		
		for( int i = 0; i < points.Count; i++ )
		{
			Vector3 point = (Vector3)points[i];
			// A point is kept only if it differs by more than 0.002 of the screen in x or y from
			// the last kept point.
			if( Mathf.Abs( point.x - oldPoint.x ) > 0.002f || Mathf.Abs( point.y - oldPoint.y ) > 0.002f )
			{
				Vector3 usPoint = cam.ScreenToWorldPoint( new Vector3( point.x * Screen.width, point.y * Screen.height, z ) );
				usSpace.Add( usPoint );
				oldPoint = point;
			}
		}
		
		// The line is rebuilt only when the kept-point count changes. A new list with the same
		// count but different points leaves the old vertices in place.
		if( _lastVertexCount != usSpace.Count )
		{
			_lineRenderer.SetVertexCount( usSpace.Count );
			
			int vertexCount = 0;
			foreach( Vector3 point in usSpace )
			{
				_lineRenderer.SetPosition( vertexCount++, point );
			}
			
			_lineRenderer.SetWidth( 0.05f, 0.05f );
			
			_lastVertexCount = usSpace.Count;
		}
		
		// For an empty list this clamps to 0, hiding both sprites; for any non-empty list the
		// scale is replaced below.
		float scale = usSpace.Count*0.1f-0.3f;
		if (scale<0) scale = 0;
		if (scale>0.5f) scale = 0.5f;
		
		_tailSprite.transform.localScale = Vector3.one*scale;
		_headSprite.transform.localScale = Vector3.one*scale;
		
		if (usSpace.Count>0)
		{
			
			Vector3 start = (Vector3)usSpace[0];
			_tailSprite.transform.position = start;
			int next = 5;
			// The tail's direction is taken toward the point up to five ahead, and the head's from
			// the point up to five back, using fewer on short trails. Both angles are offset by a
			// quarter turn.
			if (next>usSpace.Count-1) next = usSpace.Count-1;
			Vector3 startDirVec = (Vector3)usSpace[next];
			float startDir = Mathf.Atan2(startDirVec.y-start.y,startDirVec.x-start.x)-Mathf.PI/2;
			(_tailSprite.GetComponent( "SpriteRenderer" ) as SpriteRenderer).Roll = startDir;
			
			
			Vector3 end = (Vector3)usSpace[usSpace.Count-1];
			_headSprite.transform.position = end;
			int prev = usSpace.Count-5;
			if (prev<0) prev = 0;
			Vector3 endDirVec = (Vector3)usSpace[prev];
			float endDir = Mathf.Atan2(end.y-endDirVec.y,end.x-endDirVec.x)-Mathf.PI/2;
			(_headSprite.GetComponent( "SpriteRenderer" ) as SpriteRenderer).Roll = endDir;
			
			// For example, 2 points give 0.3, and 3 or more reach the 0.5 cap.
			float spriteScale = usSpace.Count*0.2f-0.1f;
			if (spriteScale<0) spriteScale = 0;
			if (spriteScale>0.5f) spriteScale = 0.5f;
			
			_tailSprite.transform.localScale = Vector3.one*spriteScale;
			_headSprite.transform.localScale = Vector3.one*spriteScale;
		}
	}
}
