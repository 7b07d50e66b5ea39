/*
 * Describes one kind of delivery read from a DataNode: its bowling type, target, speed and spin
 * with their variations, and the two player stats that measure a bowler's skill at it. Speeds and
 * spins are converted to distances per step, to match the step rule in BallPathCalculator.
 */
using UnityEngine;

public class DeliveryProfile
{
	/// <summary>
	/// The constructor overwrites all of these starting values.
	/// </summary>
	private string _name = "Unnamed delivery";
	private Vector2 _idealBounceTarget;
	private float _bounceTargetVariation = 0.0f;
	private float _averageSpeed = 200.0f;
	private float _speedVariation = 20.0f;
	private float _idealSpin = 0.0f;
	private float _spinVariation = 0.1f;
	private string _skillStat;
	private string _abilityStat;
	
	private BaseBowlType _baseBowlType;
	
	public DeliveryProfile(DataNode node)
	{
		_name = node.GetString("name");
		string baseType = node.GetString("base_type");
		
		// Only "pace" and "spin" are recognised. Any other value calls Application.Quit, and the
		// constructor still goes on to read the remaining fields.
		if(baseType == "pace")
			_baseBowlType = BaseBowlType.Pace;
		else if(baseType == "spin")
			_baseBowlType = BaseBowlType.Spin;
		else
			Application.Quit();
		
		_idealBounceTarget = node.GetVector2("ideal_bounce_target") * Physics.UnitsPerMeter;
		_bounceTargetVariation = node.GetFloat("bounce_variation") * Physics.UnitsPerMeter;
		// Multiplying by Physics.UnitsPerMeter and Time.fixedDeltaTime turns a per-second figure
		// into a distance per simulation step, using the step length in effect when the profile is
		// built.
		_averageSpeed = node.GetFloat("average_speed") * Physics.UnitsPerMeter * Time.fixedDeltaTime;
		_speedVariation = node.GetFloat("speed_variation") * Physics.UnitsPerMeter * Time.fixedDeltaTime;

		_idealSpin = node.GetFloat("ideal_spin") * Physics.UnitsPerMeter * Time.fixedDeltaTime;
		_spinVariation = node.GetFloat("spin_variation") * Physics.UnitsPerMeter * Time.fixedDeltaTime;
		_skillStat = node.GetString("skill_stat");
		_abilityStat = node.GetString("ability_stat");
	}
	
	public string Name
	{
		get { return _name; }
	}
	
	public Vector2 IdealBounceTarget
	{
		get { return _idealBounceTarget; }
	}
	
	public float BounceTargetVariation
	{
		get { return _bounceTargetVariation; }
	}
	
	public float AverageSpeed
	{
		get { return _averageSpeed; }
	}
	
	public float SpeedVariation
	{
		get { return _speedVariation; }
	}
	
	public float IdealSpin
	{
		get { return _idealSpin; }
	}
	
	public float SpinVariation
	{
		get { return _spinVariation; }
	}
	
	public string SkillStat
	{
		get { return _skillStat; }
	}
	
	public string AbilityStat
	{
		get { return _abilityStat; }
	}
	
	public BaseBowlType BaseBowlType
	{
		get { return _baseBowlType; }
	}
	
	/// <summary>
	/// Adds one skill stat and one ability stat, chosen by name; an unknown or null name adds 0.
	/// Example: skill "pace" with ability "precision" gives PaceBowling + Precision.
	/// </summary>
	public float GetPlayerSkill(PlayerStats stats)
	{
		float result = 0.0f;
		
		switch(_skillStat)
		{
		case "pace":
			result += stats.PaceBowling;
			break;
		case "swing":
			result += stats.SwingBowling;
			break;
		case "seam":
			result += stats.SeamBowling;
			break;
		case "wrist":
			result += stats.WristSpin;
			break;
		case "finger":
			result += stats.FingerSpin;
			break;
		case "iverson":
			result += stats.IversonSpin;
			break;
        default:
            break;
		}
		
		switch(_abilityStat)
		{
		case "strength":
			result += stats.Strength;
			break;
		case "reflexes":
			result += stats.Reflexes;
			break;
		case "intuition":
			result += stats.Intuition;
			break;
		case "judgement":
			result += stats.Judgement;
			break;
		case "awareness":
			result += stats.Awareness;
			break;
		case "precision":
			result += stats.Precision;
			break;
		case "speed":
			result += stats.Speed;
			break;
		case "stamina":
			result += stats.Stamina;
			break;
        default:
            break;
		}
		
		return result;
	}
}
