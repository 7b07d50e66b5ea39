using UnityEngine;

public class MenuCameraController: MonoBehaviour
{
	void Awake()
	{
		RenderSettings.ambientLight = new Color(1.0f, 1.0f, 1.0f);
	}
	
	// Use this for initialization
	void Start ()
	{
		if (GameObject.Find("GameManager") == null)
		{
			// No GameManager means this scene was opened directly, so Startup loads first.
			Application.LoadLevel("Startup");
			return;
		}

		// figure out if we need to go to the first run menu
		var gameManager = (GameManager) ComponentFinder.Find("GameManager", "GameManager");
		if (ProfileManager.Instance.Count == 0)
		{
			gameManager.GotoFirstRunMenu();
		}
		else
		{
			gameManager.GotoMainMenu();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		var time = Time.time;
		// At 0.2 rad/s the camera circles at radius 350 and height 150 about every 31 s.
		var angle = time * 0.2f;
		var target = GameObject.Find("Ground").transform;
		var myTransform = transform;
		myTransform.position = new Vector3(350 * Mathf.Cos(angle), 150, 350 * Mathf.Sin(angle));
		transform.LookAt(target);
	}
}
