/*
 * Creates the scene's fielder objects and relays simulator timelines to them. Start builds ten
 * fielders from a template and appends the bowler as index 10, so index 0 is the first spawned
 * fielder, which TeleportWicketKeeper treats as the keeper. ApplyFieldSetup places them,
 * SetFieldingSimulator hands each controller its action list by matching index, and TimedUpdateAll
 * drives them. Awake publishes the single instance through Instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class FielderManager : MonoBehaviour
{
	/// <summary>
	/// Counts the bowler too: Start spawns nFielders - 1 fielders and appends the bowler as the
	/// eleventh entry.
	/// </summary>
	public const int nFielders = 11;
	/// <summary>
	/// Seconds into the path before TeleportWicketKeeper will place the keeper at a ball sample.
	/// </summary>
	private const float WICKET_KEEPER_CATCH_TIME = 0.2f;
	public Material[] _goodMaterials;
	public Material[] _lodMaterials;
	private static FielderManager _instance;
	public GameObject _fielderTemplate;
	private ArrayList _fielders;
	private int _profilerFielderUpdate;
    private bool _fieldersHaveBall;

	public static FielderManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public ArrayList Fielders
	{
		get
		{
			return _fielders;
		}
	}

    public bool FieldersHaveBall
    {
        get
        {
            return _fieldersHaveBall;
        }
        set
        {
            _fieldersHaveBall = value;
        }
    }

	void Awake()
	{
		_instance = this;
	}

	public void	 Start()
	{
		// Without a GameManager no fielders are built and _fielders stays null.
		if (GameManager.Instance == null)
		{
			return;
		}
		_fielders = new ArrayList();
		for (int i = 0; i < nFielders - 1; i++)
		{
			GameObject fielderObject = (GameObject)GameObject.Instantiate(_fielderTemplate, Vector3.zero, Quaternion.identity);
			fielderObject.name = string.Format("Fielder{0}", i);
			FielderController fielderController = fielderObject.GetComponent("FielderController") as FielderController;
			_fielders.Add(fielderController);
		}
		GameObject bowlerObject = Objects.Bowler;
		FielderController bowlerController = bowlerObject.GetComponent("FielderController") as FielderController;
		_fielders.Add(bowlerController);
		foreach (FielderController fielder in _fielders)
		{
			Renderer renderer = fielder.GoodModel.GetComponentInChildren(typeof(Renderer)) as Renderer;
			// The uniform color is cast to an index into both material arrays, so each array needs
			// an entry for every color value.
			renderer.material = _goodMaterials[(int)GameManager.Instance.FielderUniformColor];
			fielder.GoodModel.SetActiveRecursively(false);
			fielder.LowPolyModel.active = false;
			fielder.LowPolyModel.renderer.material = _lodMaterials[(int)GameManager.Instance.FielderUniformColor];
		}
	}

	public void ApplyFieldSetup(FieldSetup fieldSetup)
	{
		Console.Instance.AddMessage(fieldSetup.Name);
		// Only the spawned fielders are positioned; the bowler at index 10 keeps its own
		// placement, and Positions needs at least ten entries.
		for (int i = 0; i < nFielders - 1; i++)
		{
			FielderController fielderController = _fielders[i] as FielderController;
			fielderController.Transform.position = (Vector3)fieldSetup.Positions[i];
            Vector3 position = Objects.Batter.transform.position;
            position[1] = fielderController.Transform.position[1];
            fielderController.Transform.LookAt(position);
			fielderController.FielderStats.StartPosition = (Vector3)fieldSetup.Positions[i];
			fielderController.GoodModel.SetActiveRecursively(false);
			fielderController.LowPolyModel.active = true;
		}
	}

	public void TimedUpdateAll(float time)
	{
        // Cleared before any controller updates, so a true value after this call was set during
        // this pass.
        _fieldersHaveBall = false;
		foreach (FielderController fielderController in _fielders)
		{
			fielderController.TimedUpdate(time);
		}
	}

	public void SetFieldingSimulator(FieldingSimulator fSim)
	{   
		int i = 0;
		foreach (FielderController fielder in _fielders)
		{
			// Lists are matched by order, so the simulator's fielders must be in the same order as
			// _fielders, keeper first and bowler last.
			fielder.Actions = fSim.FielderActions[i];
		    i++;
		}
	}

	public Vector3[] GetPositions()
	{
		Vector3[] positions = new Vector3[FielderManager.nFielders];
		int index = 0;
		foreach (FielderController fielderController in _fielders)
		{
			positions[index++] = fielderController.Transform.position;
		}
		return positions;
	}

	public void TeleportWicketKeeper(BallPath path)
	{
		FielderController fielderController = (FielderController)_fielders[0];
        // Finds the first sample after WICKET_KEEPER_CATCH_TIME below catch height and moves the
        // keeper there at his own height; if none qualifies he stays where he is.
        for (int i = 0; i < path.Count; i++)
		{
			Vector3 position;
            BallPathSample sample = path.GetSample(i);
			position = sample.Position;
			if (position.y < FieldingSimulator.MAX_CATCH_HEIGHT && path.GetSample(i).Timestamp > WICKET_KEEPER_CATCH_TIME)
			{
				position[1] = fielderController.Transform.position.y;
				fielderController.Transform.position = position;
				break;
			}
		}
	}

	public void SetAllIdle()
	{
		foreach (FielderController fielderController in _fielders)
		{
			fielderController.GoodModel.SetActiveRecursively(false);
			fielderController.LowPolyModel.active = true;
		}
	}
}
