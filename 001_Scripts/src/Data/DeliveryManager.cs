/*
 * Loads delivery profiles from a data file and sorts them into pace and spin lists. It then builds
 * Delivery objects, either for the actual ball or for the batter's perceived version of it. Both
 * builders release the ball from the same fixed point and pass a modifier worked out from player
 * stats, which Delivery clamps to −1..1 and turns into scatter. The perceived delivery also
 * ignores wickets.
 */
using System.Collections;
using UnityEngine;

public class DeliveryManager
{
	private System.Random _randomGen;
	
	private ArrayList _deliveryProfiles;
	private ArrayList _paceDeliveryProfiles;
	private ArrayList _spinDeliveryProfiles;
	
	public DeliveryManager(string filename, System.Random randomGen)
	{
		_deliveryProfiles = new ArrayList();
		_paceDeliveryProfiles = new ArrayList();
		_spinDeliveryProfiles = new ArrayList();
		
		DataFileHelper file = new DataFileHelper(filename);
		
		DataNode node = file.GetNextNode();
		// Reads nodes until the helper returns null, making one profile per node in file order.
		while(node != null)
		{
			DeliveryProfile profile = new DeliveryProfile(node);
			_deliveryProfiles.Add(profile);
			
			node = file.GetNextNode();
		}
		BuildDeliveryTypeArrays();
		_randomGen = randomGen;
	}
	
	public ArrayList DeliveryProfiles
	{
		get { return _deliveryProfiles; }
	}
	
	/// <summary>
	/// A profile whose type is neither Pace nor Spin stays only in the full list.
	/// </summary>
	private void BuildDeliveryTypeArrays()
	{
		foreach(DeliveryProfile profile in _deliveryProfiles)
		{
			if(profile.BaseBowlType == BaseBowlType.Pace)
			{
				_paceDeliveryProfiles.Add(profile);
			}
			else if(profile.BaseBowlType == BaseBowlType.Spin)
			{
				_spinDeliveryProfiles.Add(profile);
			}
		}
	}

    public Delivery CalculateDelivery(PlayerStats batterStats, PlayerStats bowlerStats, DeliveryProfile deliveryProfile, DeliveryParams deliveryParams)
    {
        Vector2 target = deliveryParams.Target;
        float speed = deliveryParams.Speed;
        float spin = deliveryParams.Spin;
        
        // The release point is scaled by Physics.UnitsPerMeter, while the target's x and z and the
        // 0.2 height are used as given.
        Vector3 from = new Vector3(1.1f, 2.1f, -9.0f) * Physics.UnitsPerMeter;

        Vector3 to = new Vector3(target.x, 0.2f, target.y);

        float deliveryAccuracy = CalculateDeliveryAccuracy(bowlerStats);

        return new Delivery(deliveryProfile, from, to, speed, spin, deliveryAccuracy, true);
    }

    public Delivery CalculatePerceivedDelivery(PlayerStats batterStats, PlayerStats bowlerStats, DeliveryProfile deliveryProfile, DeliveryParams deliveryParams)
    {
        Vector2 target = deliveryParams.Target;
        float speed = deliveryParams.Speed;
        float spin = deliveryParams.Spin;

        Vector3 from = new Vector3(1.1f, 2.1f, -9.0f) * Physics.UnitsPerMeter;

        Vector3 to = new Vector3(target.x, 0.2f, target.y);

        float deliveryAccuracy = CalculatePerception(batterStats, bowlerStats);

        return new Delivery(deliveryProfile, from, to, speed, spin, deliveryAccuracy, false);
    }

    /// <summary>
    /// Each side adds three separate 0.2·[0,1] draws, so the randomness alone can move the result
    /// by up to ±0.6. Example: batter stats 0.5 and 0.3, bowler awareness 0.6 and every draw 0.5
    /// give 1.1−0.9 = 0.2, which Delivery turns into accuracy 0.4.
    /// </summary>
    private float CalculatePerception(PlayerStats batterStats, PlayerStats bowlerStats)
    {
        float batterPerception = batterStats.Awareness + batterStats.Positioning + 0.2f * Random.Range(0.0f, 1.0f) + 0.2f * Random.Range(0.0f, 1.0f) + 0.2f * Random.Range(0.0f, 1.0f);
        float bowlerPerception = bowlerStats.Awareness + 0.2f * Random.Range(0.0f, 1.0f) + 0.2f * Random.Range(0.0f, 1.0f) + 0.2f * Random.Range(0.0f, 1.0f);

        return batterPerception - bowlerPerception;
    }

    private float CalculateDeliveryAccuracy(PlayerStats bowlerStats)
    {
        // Example: Precision 0.7 and PaceBowling 0.5 give 1.0, the top of the range Delivery
        // clamps to, which means no scatter.
        return bowlerStats.Precision + bowlerStats.PaceBowling - 0.2f;
    }
	
	public DeliveryProfile GetRandomPaceProfile()
	{
		// Unity's float Random.Range can return its upper bound, so i may equal Count and is
		// pulled back to the last index. An empty list makes the index −1, and the lookup throws.
		int i = (int)Random.Range(0.0f, _paceDeliveryProfiles.Count);
		if(i >= _paceDeliveryProfiles.Count)
		{
			i = (_paceDeliveryProfiles.Count - 1);
		}
		return (DeliveryProfile)_paceDeliveryProfiles[i];
	}

	public DeliveryProfile GetRandomSpinProfile()
	{
		// Same selection as GetRandomPaceProfile, over the spin list.
		int i = (int)Random.Range(0.0f, _spinDeliveryProfiles.Count);
		if(i >= _spinDeliveryProfiles.Count)
		{
			i = (_spinDeliveryProfiles.Count - 1);
		}
		return (DeliveryProfile)_spinDeliveryProfiles[i];
	}
}
