using System.Collections;
using UnityEngine;

/// <summary>
/// Answers requests locally. Each action is processed at once, and its response is held until
/// Listen sees that the request has arrived.
/// </summary>
public class VirtualServer : IServer
{
	
	private ArrayList _requests;
	
	private ShotManager _shotManager;
	private DeliveryManager _deliveryManager;
	private FieldSetupManager _fieldSetupManager;
	
	private System.Random _randomGen;
	private int _seed;
	
	// for testing (should be part of IGame)
	private BaseBowlType	_currentBowlType;
	private float			_batterRoll;
	private GameInfo		_gameInfo;
	
	public VirtualServer()
	{
		// The seed is kept so that "newgame" can return it. The cast keeps only the low 32 bits of
		// the tick count.
		_seed = (int)System.DateTime.Now.Ticks;
		_randomGen = new System.Random(_seed);
		
		_requests = new ArrayList();
		
		// Both managers share one generator, so the order of draws shapes every later value from
		// the seed.
		_shotManager = new ShotManager("shots", _randomGen);
		_deliveryManager = new DeliveryManager("deliveries", _randomGen);
		_fieldSetupManager = new FieldSetupManager("fieldSetups");
	}
	
	public RequestTracker RequestAction(string actionName, ArrayList actionArgs, ServerResponseHandler serverResponseHandler)
	{
		RequestTracker	requestTracker = new RequestTracker(RequestStatus.WAITING);
		// The action runs before the request is queued, so game state changes now even if the
		// callback fires later.
		object message = ProcessAction(actionName, actionArgs);
		IRequest request = new VirtualRequest(serverResponseHandler, message, requestTracker);
		_requests.Add(request);
		return requestTracker;
	}
	
	public void	Listen()
	{
		ArrayList	resolvedRequests = new ArrayList();
		// Iterate thorough all non resolved requests.
		foreach (IRequest request in _requests)
		{
			if (request.HasArrived())
			{
				// Call the request's associated callback.
				request.ServerResponseHandler(request.Message);
				resolvedRequests.Add(request);
			}
		}
		// Removal is a separate pass because changing an ArrayList while enumerating it throws.
		foreach (IRequest request in resolvedRequests)
		{
			_requests.Remove(request);
		}
	}
	
	/** this is where the real work happens! **/
	private object ProcessAction(string actionName, ArrayList actionArgs)
	{
		switch (actionName)
		{
			case "newgame":
				_gameInfo = new GameInfo();
				// The first argument must be a boxed int, or the unboxing cast throws.
				_gameInfo.OversPerInnings = (int)actionArgs[0];
				
				// prepare the return object (ArrayList with WHATEVER you want to send back, then destructured in Game upon return)
				ArrayList	args = new ArrayList();
				args.Add(_seed);
				args.Add(_gameInfo.BatterStats);
				args.Add(_gameInfo.BowlerStats);
				return args;
			
			case "delivery":
				
				// 1: determine bowl type from randomness, "helper" function (eventual goal: use scores to make intelligent choice)
				DeliveryParams deliveryParams = new DeliveryParams();
				// Bowl type, field setup and bowler stats are re-chosen only when BallNumber is 0.
				if (_gameInfo.BallNumber == 0)
				{
					if (_randomGen.NextDouble() < 0.5)
					{
						_gameInfo.CurrentBowlType = BaseBowlType.Pace;
					}
					else
					{
						_gameInfo.CurrentBowlType = BaseBowlType.Spin;
					}
					
					_gameInfo.FieldSetup = _fieldSetupManager.ChooseRandomSetup(_gameInfo.CurrentBowlType, _randomGen);
					
					_gameInfo.BowlerStats = new PlayerStats();
				}
				
				// 2: get delivery profile for that bowl type, "helper" function
				DeliveryProfile deliveryProfile = null;
				switch (_gameInfo.CurrentBowlType)
				{
					case BaseBowlType.Pace: deliveryProfile = _deliveryManager.GetRandomPaceProfile(); break;
					case BaseBowlType.Spin: deliveryProfile = _deliveryManager.GetRandomSpinProfile(); break;
				}
				
				// 3: apply simple randomness (average speed/spin and ideal target for type)
				float angle = 2 * Mathf.PI * (float)_randomGen.NextDouble();
				Vector2 randomDeltaTarget = deliveryProfile.BounceTargetVariation * (float)_randomGen.NextDouble() * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
				deliveryParams.Target = deliveryProfile.IdealBounceTarget + randomDeltaTarget;
				
				// Maps a draw in [0,1) to [-1,1), so speed stays within AverageSpeed ±
				// SpeedVariation. For example, 30 ± 2 gives 28 to 32.
				float randomDeltaSpeed = (2.0f * (float) _randomGen.NextDouble() - 1.0f) * deliveryProfile.SpeedVariation;
				deliveryParams.Speed = deliveryProfile.AverageSpeed + randomDeltaSpeed;
				
				float randomDeltaSpin = (2.0f * (float) _randomGen.NextDouble() - 1.0f) * deliveryProfile.SpinVariation;
				deliveryParams.Spin = deliveryProfile.IdealSpin + randomDeltaSpin;
				
				Delivery perceivedDelivery = _deliveryManager.CalculatePerceivedDelivery(_gameInfo.BatterStats, _gameInfo.BowlerStats, deliveryProfile, deliveryParams);
				
				_gameInfo.Delivery = _deliveryManager.CalculateDelivery(_gameInfo.BatterStats, _gameInfo.BowlerStats, deliveryProfile, deliveryParams);
				
				// 6: adjust game-wide parameters based on delivery here!
				_gameInfo.IncrementBallNumber();
				
				// 7: send back results (bowl type, final bounce target/speed/spin) (ArrayList)
				ArrayList	results = new ArrayList();
				results.Add(perceivedDelivery);
				results.Add(_gameInfo.Delivery);
				return results;
		}
		// Unknown action names send back null as the message.
		return null;
	}
}
