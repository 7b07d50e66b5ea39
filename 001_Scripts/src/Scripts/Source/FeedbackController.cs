/*
 * Builds a one-line message about how the last shot was played and draws it as a label near the
 * bottom of the screen. DetermineFeedbackText rebuilds the text from scratch, reading the wide
 * flag, shot feedback, client shot and delivery from GameStateController. OnGUI draws the text
 * whenever it is non-empty.
 */
using UnityEngine;

public class FeedbackController : MonoBehaviour{
	
	
	public GUISkin Skin;
	private Rect _feedbackRect = new Rect(0, 445, 320, 35);
	private string _feedback = string.Empty;
	
	public void OnGUI()
	{
		useGUILayout = false;

		// assign the skin
		if(Skin != null)
		{
			GUI.skin = Skin;
		}
		if(_feedback.Length > 0)
		{
			GUI.Label(_feedbackRect, _feedback, GUI.skin.GetStyle("titlebar"));
		}
	}
	
	public void DetermineFeedbackText()
	{
		GameStateController gsc = GameStateController.Instance;
		
		_feedback = string.Empty;
		
		// A wide only adds a prefix. With no shot feedback the wide text stands alone, and "The
		// ball is left" appears only when the delivery was not wide.
		if(gsc.IsWide)
		{
			_feedback +="The delivery is wide. ";
		}
		
		if(gsc.ShotFeedback == null)
		{	
			if(_feedback.Length == 0)
			{
				_feedback = "The ball is left";
			}
			return;
		}
		
		// With no delivery set, only the wide prefix (if any) remains.
		if (gsc.Delivery != null) {
			Vector3 deviation = gsc.ShotFeedback.Deviation;
			string shotName = gsc.ShotFeedback.Name.ToLower();
			string deliveryType = gsc.Delivery.Name.ToLower();
			float randomness = gsc.ShotFeedback.Randomness;
			
			if(gsc.ClientShot.IsMiss)
			{
				// On a miss, height is tested before timing: a deviation.y of -2 reports "too
				// high" even if z is also off. If y lies within ±1 and z is exactly 0, nothing is
				// added.
				if(deviation.y < -1)
				{
					_feedback += "The " + shotName + " is too high for a " + deliveryType;
				}
				else if(deviation.y > 1)
				{
					_feedback += "The " + shotName + " is too low for a " + deliveryType;
				}
				else if(deviation.z < 0)
				{
					_feedback += "The " + shotName + " is too early";
				}
				else if(deviation.z > 0)
				{
					_feedback += "The " + shotName + " is too late";
				}
			}
			else
			{
				// On a hit, timing earlier than -15 wins. Otherwise randomness picks the wording:
				// 0.6 is "wild", 0.4 "connects!", and 0.3 or below "perfectly timed".
				if(deviation.z < -15)
				{
					_feedback += "The " + shotName + " was a little early. ";
				}
				else if(randomness > 0.5f)
				{
					_feedback += "The " + shotName + " is wild. ";
				}
				else if (randomness > 0.3f)
				{
					_feedback += "The " + shotName + " connects! ";
				}
				else
				{
					_feedback += "The " + shotName + " is perfectly timed!! ";
				}
			}
		}
	}
	
	public string Feedback {
		get { return _feedback; }
		set { _feedback = value; }
	}
	
	//The window shows the current feedback message if provided
	private void WindowFunction (int windowID)
	{
		if(_feedback.Length > 0)
		{
			GUI.Label(_feedbackRect, _feedback, GUI.skin.GetStyle("titlebar"));
		}
	}
}
