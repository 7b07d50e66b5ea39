using UnityEngine;
using System.Collections;

/// <summary>
/// A script that runs on the camera
/// </summary>
public class SpinningMessageManager : MonoBehaviour
{
	public const string SPINNING_TEXT_NAME = "*SPinning T3xt*";
	
	private ArrayList _messageQueue;

    public GameObject _template;	// this is text object created
	
	public SpinningMessageManager() {}

	private void Start()
	{
		_messageQueue = new ArrayList();
	}

	/// <summary>
	/// Shows one message at a time, first in, first out. The next one spawns only when no object
	/// carries the shared name.
	/// </summary>
	private void Update()
	{
			if (_messageQueue.Count > 0)
			{
				GameObject go = GameObject.Find(SPINNING_TEXT_NAME);

				// did not find the message in the scene thus we can render a new message
				if (go == null)
				{
                    go = Instantiate(_template, new Vector3(0.0f, 0.0f, -20.0f), Quaternion.identity) as GameObject;				
					// The lookup in Update depends on this exact name.
					go.name = SPINNING_TEXT_NAME;
					
					SpinningMessage sm = go.GetComponent(typeof(SpinningMessage)) as SpinningMessage;
					
					sm.SetMessage(_messageQueue[0].ToString());
					_messageQueue.RemoveAt(0);
				}
			}
	}

	/// <summary>
	/// Only valid after Start has created the queue.
	/// </summary>
	public void QueueMessage(string message)
	{
		_messageQueue.Add(message);
	}
}
