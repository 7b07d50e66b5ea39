/*
 * Shows one match-event notification image at a time through Unity's immediate-mode GUI until it
 * is dismissed. Display stores the notification kind and clears the finished flag. OnGUI then
 * redraws the matching texture on every GUI pass, with a shared background behind every kind
 * except Default. The image stays up until Remove is called or the player releases Fire1 inside
 * _rect, which sets Finished. Callers can poll Finished to wait for dismissal and can set
 * MakeTransparent to stop drawing without dropping the pending notification.
 */
using UnityEngine;

public class NotificationUI : MonoBehaviour
{
	public Texture Runs1;
	public Texture Runs2;
	public Texture Runs3;
	public Texture Runs4;
	public Texture Runs5;
	public Texture Runs6;
	public Texture Runs7;
	
	public Texture Bowled;
	public Texture Caught;
	public Texture Four;
	public Texture Six;
	public Texture Runs;
	public Texture Century;
	
	
	
	public Texture Background;
	public Texture Default;
	
	/// <summary>
	/// GUI-pixel rect, with y measured from the top. It positions the Default texture and is also
	/// the tap area that dismisses any notification kind.
	/// </summary>
	private Rect _rect = new Rect( 96f, 176f, 128f, 128f );
	private float _startTime;
	/// <summary>
	/// Starts true, so nothing is drawn before the first Display call.
	/// </summary>
	private bool _finished = true;
	private Notification _notification;
	
	/// <summary>
	/// While set, OnGUI draws nothing and skips the dismiss check. _finished is left alone, so the
	/// same notification shows again once this is cleared.
	/// </summary>
	private bool _makeTransparent;
	
	public bool Finished { get { return _finished; } set { _finished = value; } }
	
	public bool MakeTransparent { set { _makeTransparent = value; } }
	
	public void Remove()
	{
		_finished = true;
	}
	
	/// <summary>
	/// Replaces any notification still showing; the new one is drawn from the next OnGUI pass.
	/// </summary>
	public void Display( Notification notification )
	{
		_notification = notification;
		_startTime = Time.time;
		_finished = false;
	}
	
	public void OnGUI()
	{
		if( _makeTransparent )
		{
			return;
		}
		
		if( !_finished )
		{
			// The background is layered first so the event image drawn below sits on top of it.
			if (_notification != Notification.Default)
			{
				Rect Background_rect = new Rect( 67f, 160f, 256f, 256f );
				GUI.DrawTexture( Background_rect,  Background );
			}
			
			switch( _notification )
			{
					
			case Notification.Bowled:
				Rect bowled_rect = new Rect( 37f, 150f, 256f, 256f );
				GUI.DrawTexture( bowled_rect,  Bowled );
			break;
				
				case Notification.Caught:
				Rect caught_rect = new Rect( 31f, 150f, 256f, 256f );
				GUI.DrawTexture( caught_rect,  Caught );
			break;
			
			case Notification.Four:
				Rect fourRect = new Rect( 76f, 150f, 256f, 256f );
				GUI.DrawTexture( fourRect,  Four );
			break;
			
			case Notification.Runs1:
				Rect s1Run_rect = new Rect( 68f, 150f, 256f, 256f );
				GUI.DrawTexture( s1Run_rect,  Runs1 );
			break;
			
			// The two-to-seven-run cases draw the digit texture small (64x64 at x 50) with the
			// shared Runs caption at x 90 beside it. A single run instead uses its own full-size
			// Runs1 image.
			case Notification.Runs2:
				Rect w2Run_rect = new Rect( 50f, 150f, 64f, 64f );
				GUI.DrawTexture( w2Run_rect,  Runs2 );
				Rect wRun_rect = new Rect( 90f, 150f, 256f, 256f );
				GUI.DrawTexture( wRun_rect,  Runs );
			break;
			
			case Notification.Runs3:
				Rect w3Run_rect = new Rect( 50f, 150f, 64f, 64f );
				GUI.DrawTexture( w3Run_rect,  Runs3 );
				Rect w3_rect = new Rect( 90f, 150f, 256f, 256f );
				GUI.DrawTexture( w3_rect,  Runs );
			break;
			
			case Notification.Runs4:
				Rect w4Run_rect = new Rect( 50f, 150f, 64f, 64f );
				GUI.DrawTexture( w4Run_rect,  Runs4 );
				Rect w4_rect = new Rect( 90f, 150f, 256f, 256f );
				GUI.DrawTexture( w4_rect,  Runs );
			break;
			
			case Notification.Runs5:
				Rect w5Run_rect = new Rect( 50f, 150f, 64f, 64f );
				GUI.DrawTexture( w5Run_rect,  Runs5 );
				Rect w5_rect = new Rect( 90f, 150f, 256f, 256f );
				GUI.DrawTexture( w5_rect,  Runs );
			break;
			
			case Notification.Runs6:
				Rect w6Run_rect = new Rect( 50f, 150f, 64f, 64f );
				GUI.DrawTexture( w6Run_rect,  Runs6 );
				Rect w6_rect = new Rect( 90f, 150f, 256f, 256f );
				GUI.DrawTexture( w6_rect,  Runs );
			break;
			
			case Notification.Runs7:
				Rect w7Run_rect = new Rect( 50f, 150f, 64f, 64f );
				GUI.DrawTexture( w7Run_rect,  Runs7 );
				Rect w7_rect = new Rect( 90f, 150f, 256f, 256f );
				GUI.DrawTexture( w7_rect,  Runs );
			break;
			
			case Notification.Six:
				Rect six_rect = new Rect( 100f, 150f, 256f, 256f );
				GUI.DrawTexture( six_rect,  Six );
			break;
				
			case Notification.Century:
				// Century is drawn at 512x512, twice the size of the other event images.
				Rect century_rect = new Rect( 11f, 150f, 512f, 512f );
				GUI.DrawTexture( century_rect,  Century );
			break;
			
			case Notification.Default:
				GUI.DrawTexture( _rect,  Default );
			break;
				
			}
			
			// Only a release inside _rect dismisses; a release anywhere else leaves the
			// notification showing.
			if( Input.GetButtonUp( "Fire1" ) ) // Remove
			{
				float mouseX = Input.mousePosition.x;
				// Input.mousePosition measures y from the bottom of the screen while GUI rects
				// measure from the top, so y is flipped. For example, on a 480-high screen a press
				// at y 300 becomes 180, which lies inside _rect's 176–304 band.
				float mouseY = Screen.height - Input.mousePosition.y;
				Vector2 mousePos = new Vector2( mouseX, mouseY );
				if( _rect.Contains( mousePos ) )
				{
					_finished = true;
				}
			}
		}
	}
}
