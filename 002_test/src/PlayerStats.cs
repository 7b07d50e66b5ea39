using UnityEngine;

/// <summary>
/// Each field has a pair of descriptions for its two extremes, and every field starts at 0.5.
/// Fields are grouped as temperament, mental skill, movement, fielding, then batting and bowling
/// technique.
/// </summary>
public class PlayerStats {
	public float Aggressiveness = 0.5f;		// Aggressive                       Defensive
	public float Creativity = 0.5f;			// Unpredictable                    Orthodox
	public float Flair = 0.5f;				// Inspired, Flashy                 Unimaginative
	public float Strength = 0.5f;			// Powerful shots/throws            Feeble
	
	/// <summary>
	/// Mental attributes: reaction, decision making and accuracy.
	/// </summary>
	public float Reflexes = 0.5f;			// Fast hand-eye coordination       Slow
	public float Intuition = 0.5f;			// Quick and accurate decisions     Slow decisions
	public float Judgement = 0.5f;			// Accurate decisions               Inaccurate
	public float Awareness = 0.5f;			// Observant                        Oblivious
	public float Precision = 0.5f;			// Consistently accurate            Erratic
	
	/// <summary>
	/// Movement and physical endurance.
	/// </summary>
	public float Speed = 0.5f;				// Quick runs                       Trudging
	public float Stamina = 0.5f;			// Tireless                         Always Tired
	public float Positioning = 0.5f;		// Agile                            Static
	public float Deception = 0.5f;			// Devilish in the lower-middle order    Telegraphed 
	
	/// <summary>
	/// Fielding skills.
	/// </summary>
	public float Throwing = 0.5f;			// Accurate throws                  Poor throwing accuracy 
	public float Diving = 0.5f;				// Skilled                          Inept
	public float Catching = 0.5f;			// Safe pair of hands               Clumsy
	
	/// <summary>
	/// Batting shot types, then bowling styles.
	/// </summary>
	public float DriveShots = 0.5f;			// Excellent courage                Cowardly
	public float SweepShots = 0.5f;			// Skilled                          Inept
	public float EdgeShots = 0.5f;			// Skilled                          Inept                 
	public float DefensiveShots = 0.5f;		// Skilled Defensive                Inept Defensive
	public float PaceBowling = 0.5f;		// Quick                            Slow
	public float SwingBowling = 0.5f;		// Skilled                          Inept
	public float SeamBowling = 0.5f;		// Skilled                          Inept
	public float WristSpin = 0.5f;			// Quick and skillful               Slow and Inept
	public float FingerSpin = 0.5f;			// Skillful                         Inept
	public float IversonSpin = 0.5f;		// Skillful                         Inept
}
