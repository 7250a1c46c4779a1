/*
 * Simulates a computer driver that texts while racing by retuning the CarAIControl on the same
 * object. Awake derives default driving parameters from drivingSkillLevel and distracted ones from
 * textingSkillLevel, each jittered at random. Start launches a loop that raises a message five
 * seconds in and then every 10 to 15 seconds. Each raised message, from that loop or from
 * ReceiveTextMessage, restarts RespondToMessage, which switches the car between the two parameter
 * sets and then scores the message. Driving stays off until SetCanDrive(true) turns it on after a
 * skill-based delay.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UnitySampleAssets.Vehicles.Car.CarAIControl))]
public class DriverAI : MonoBehaviour {
	/// <summary>
	/// Zero to one; interpolates each driving range and sets the start delay in SetCanDriveRoutine.
	/// </summary>
	[Range(0, 1)]
	public float drivingSkillLevel;
	/// <summary>
	/// Zero to one; sets the distracted parameters, response time and chance of a successful
	/// message.
	/// </summary>
	[Range(0, 1)]
	public float textingSkillLevel;

	// References
	private RaceManager _raceManager;
	private UnitySampleAssets.Vehicles.Car.CarAIControl _carAIControl;

	/// <summary>
	/// Road-watching parameters, computed once in Awake and restored after each glance at the
	/// phone.
	/// </summary>
	private float _defaultCautiousSpeedFactor;
	private float _defaultCautiousMaxDistance;
	private float _defaultAccelSensitivity;
	private float _defaultBrakeSensitivity;
	private float _defaultLateralWanderDistance;
	private float _defaultLateralWanderSpeed;

	/// <summary>
	/// Phone-watching parameters; the speed factor and wander values scale the defaults above.
	/// </summary>
	private float _textingCautiousSpeedFactor;
	private float _textingCautiousMaxDistance;
	private float _textingLateralWanderDistance;
	private float _textingLateralWanderSpeed;
	
	// Main Values
	private Vector2 _cautiousSpeedFactorMinMax 	= new Vector2(0.75f, 1f);
	private Vector2 _cautiousMaxDistanceMinMax 	= new Vector2(10f, 	 20f);
	private Vector2 _accelSensitivityMinMax 	= new Vector2(0.75f, 1f);
	private Vector2 _brakeSensitivityMinMax 	= new Vector2(0.75f, 1f);
	private Vector2 _lateralWanderDistanceMinMax = new Vector2(3f, 6f);
	private Vector2 _lateralWanderSpeedMinMax 	= new Vector2(0.2f, 0.5f);

	// Texting Values
	private Vector2 _cautiousSpeedFactorTextingMultiplierMinMax = new Vector2(0.75f, 	1f);
	/// <summary>
	/// An absolute distance, while the neighbouring texting ranges are multipliers.
	/// </summary>
	private Vector2 _cautiousMaxDistanceTextingMinMax 			= new Vector2(5f, 		10f);
	private Vector2 _lateralWanderDistanceTextingMultiplierMinMax = new Vector2(1.5f, 	2.5f);
	private Vector2 _lateralWanderSpeedTextingMultiplierMinMax = new Vector2(1f, 3f);

	// Text-related
	private bool _hasMessage;
	private Vector2 _messageResponseTimeMinMax = new Vector2(5f, 10f);
	/// <summary>
	/// Share of each response spent on the phone; the rest is spent watching the road.
	/// </summary>
	private float _percentOfTimeTexting = 0.75f;
	/// <summary>
	/// Random jitter as a fraction of each range's width, and the stretch on response time for low
	/// texting skill.
	/// </summary>
	private Vector2 _percentDeviationMinMax = new Vector2(0f, 0.2f);
	private float _minTimeUntilNextMessage = 10f;
	private float _maxTimeUntilNextMessage = 15f;
	private int _minTimesToLookAtPhone = 3;
	private int _maxTimesToLookAtPhone = 5;

	// Score-related
	private int _totalMessagesReceived;
	private int _successfulMessages;
	private int _failedMessages;

	// Runtime-GameObject references
	public GameObject messageIndicatorBubble;

	void Awake() {			
		_raceManager = FindObjectOfType(typeof(RaceManager)) as RaceManager;
		_carAIControl = GetComponent<UnitySampleAssets.Vehicles.Car.CarAIControl>();
		// The car stays parked until SetCanDrive(true).
		_carAIControl.driving = false;

		// Driving stats must come first, since the texting values multiply the defaults they set.
		InitializeDrivingSkillStats();
		InitializeTextingSkillStats();
	}

	void Start () {
		StartCoroutine(SendMessage());
	}

	#region MESSAGE
	// Receive 1st message 5 seconds in
	IEnumerator SendMessage() {
		// First 5 seconds of the race, show driver message
		yield return new WaitForSeconds(5f);
		SetHasMessage(true);

		// Every X seconds, show driver message
		while (true) {			
			// Float Random.Range, so any gap from 10 to 15 seconds; a new message restarts a
			// response already running.
			float i = Random.Range(_minTimeUntilNextMessage, _maxTimeUntilNextMessage);
			yield return new WaitForSeconds(i);
			SetHasMessage(true);
		}
	}
	
	IEnumerator RespondToMessage() {
		// Lerp from 0.2 down to 0, so texting skill 0 gives 1.2 and skill 1 gives 1.0.
		float deviation = 1 + Mathf.Lerp(_percentDeviationMinMax.y, _percentDeviationMinMax.x, textingSkillLevel);
		
		// Skill 0.5 gives deviation 1.1 and a response time between 5.5 and 11 seconds.
		float messageResponseTime = Random.Range(_messageResponseTimeMinMax.x * deviation, _messageResponseTimeMinMax.y * deviation);
		
		float timeTexting = messageResponseTime * _percentOfTimeTexting;
		float timeLookingAtRoad = messageResponseTime - timeTexting;
		
		// Integer Random.Range excludes its upper bound, hence the +1, giving 3 to 5 glances.
		int timesToLookAtPhone = Random.Range(_minTimesToLookAtPhone, _maxTimesToLookAtPhone + 1);

		// Each pass applies texting parameters for an equal slice of timeTexting, then defaults;
		// an 8 second response with 4 glances gives 1.5 seconds on the phone and 2/3 second on the
		// road per pass.
		for (int i = 0; i < timesToLookAtPhone; i++) {
			SetCarControlVals(true);
			yield return new WaitForSeconds(timeTexting / timesToLookAtPhone);

			SetCarControlVals(false);
			yield return new WaitForSeconds(timeLookingAtRoad / (timesToLookAtPhone - 1));	
		}

		//success/fail rate based on texting skill
		if (Random.value < textingSkillLevel) _successfulMessages+=1;
		else _failedMessages+=1;	

		// Clearing the flag hides the bubble without counting or starting a response.
		SetHasMessage(false);		
	}
	#endregion


	#region SKILLLEVEL

	/// <summary>
	/// Each value is its range interpolated by drivingSkillLevel plus a random sign times 0 to 20
	/// percent of the range width; Mathf.Sign gives 1 for zero, so the sign is always plus or minus
	/// one. Speed factor and wander fall as skill rises, the others grow. Skill 0.5 gives a speed
	/// factor of 0.875, shifted by up to 0.05.
	/// </summary>
	void InitializeDrivingSkillStats() {
		_defaultCautiousSpeedFactor = Mathf.Lerp(_cautiousSpeedFactorMinMax.y, _cautiousSpeedFactorMinMax.x, drivingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * (Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_cautiousSpeedFactorMinMax.y - _cautiousSpeedFactorMinMax.x));
		_defaultCautiousMaxDistance = Mathf.Lerp(_cautiousMaxDistanceMinMax.x, _cautiousMaxDistanceMinMax.y, drivingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * (Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_cautiousMaxDistanceMinMax.y - _cautiousMaxDistanceMinMax.x));
		_defaultAccelSensitivity = Mathf.Lerp(_accelSensitivityMinMax.x, _accelSensitivityMinMax.y, drivingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * (Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_accelSensitivityMinMax.y - _accelSensitivityMinMax.x));
		_defaultBrakeSensitivity = Mathf.Lerp(_brakeSensitivityMinMax.x, _brakeSensitivityMinMax.y, drivingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * (Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_brakeSensitivityMinMax.y - _brakeSensitivityMinMax.x));
		_defaultLateralWanderDistance = Mathf.Lerp(_lateralWanderDistanceMinMax.y, _lateralWanderDistanceMinMax.x, drivingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * (Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_lateralWanderDistanceMinMax.y - _lateralWanderDistanceMinMax.x));
		_defaultLateralWanderSpeed = Mathf.Lerp(_lateralWanderSpeedMinMax.y, _lateralWanderSpeedMinMax.x, drivingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * (Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_lateralWanderSpeedMinMax.y - _lateralWanderSpeedMinMax.x));

		_carAIControl.cautiousSpeedFactor = _defaultCautiousSpeedFactor;
		_carAIControl.cautiousMaxDistance = _defaultCautiousMaxDistance;
		_carAIControl.accelSensitivity = _defaultAccelSensitivity;
		_carAIControl.brakeSensitivity = _defaultBrakeSensitivity;
		_carAIControl.lateralWanderDistance = _defaultLateralWanderDistance;
		_carAIControl.lateralWanderSpeed = _defaultLateralWanderSpeed;
	}
	/// <summary>
	/// At texting skill 0 the speed factor keeps about the default, wander distance grows about 3.5
	/// times and wander speed about 4 times, each jittered. Cautious max distance is set outright,
	/// 5 at skill 0 to 10 at skill 1.
	/// </summary>
	void InitializeTextingSkillStats() {
		_textingCautiousSpeedFactor =
				_defaultCautiousSpeedFactor * (Mathf.Lerp(_cautiousSpeedFactorTextingMultiplierMinMax.y, _cautiousSpeedFactorTextingMultiplierMinMax.x, textingSkillLevel) +
											   Mathf.Sign(Random.Range (-1f, 1f)) * Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_cautiousSpeedFactorTextingMultiplierMinMax.y - _cautiousSpeedFactorTextingMultiplierMinMax.x));
		_textingCautiousMaxDistance = Mathf.Lerp(_cautiousMaxDistanceTextingMinMax.x, _cautiousMaxDistanceTextingMinMax.y, textingSkillLevel) +
										Mathf.Sign(Random.Range (-1f, 1f)) * Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_cautiousMaxDistanceTextingMinMax.y - _cautiousMaxDistanceTextingMinMax.x);
		_textingLateralWanderDistance = _defaultLateralWanderDistance * (1 + (Mathf.Lerp (_lateralWanderDistanceTextingMultiplierMinMax.y, _lateralWanderDistanceTextingMultiplierMinMax.x, textingSkillLevel) +
						 							Mathf.Sign(Random.Range (-1f, 1f)) * Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_lateralWanderDistanceTextingMultiplierMinMax.y - _lateralWanderDistanceTextingMultiplierMinMax.x)));
		_textingLateralWanderSpeed = _defaultLateralWanderSpeed * (1 + (Mathf.Lerp (_lateralWanderSpeedTextingMultiplierMinMax.y, _lateralWanderSpeedTextingMultiplierMinMax.x, textingSkillLevel) +
						 							Mathf.Sign(Random.Range (-1f, 1f)) * Random.Range(_percentDeviationMinMax.x, _percentDeviationMinMax.y) * (_lateralWanderSpeedTextingMultiplierMinMax.y - _lateralWanderSpeedTextingMultiplierMinMax.x)));
	}

	/// <summary>
	/// Only four parameters switch; accel and brake sensitivity keep their defaults in both modes.
	/// </summary>
	void SetCarControlVals(bool isTexting) {
		if (isTexting) {
			_carAIControl.cautiousSpeedFactor = _textingCautiousSpeedFactor;
			_carAIControl.cautiousMaxDistance = _textingCautiousMaxDistance;
			_carAIControl.lateralWanderDistance = _textingLateralWanderDistance;
			_carAIControl.lateralWanderSpeed = _textingLateralWanderSpeed;
		}
		else {
			_carAIControl.cautiousSpeedFactor = _defaultCautiousSpeedFactor;
			_carAIControl.cautiousMaxDistance = _defaultCautiousMaxDistance;
			_carAIControl.lateralWanderDistance = _defaultLateralWanderDistance;
			_carAIControl.lateralWanderSpeed = _defaultLateralWanderSpeed;
		}
	}
	#endregion

	public void ReceiveTextMessage() {
		SetHasMessage(true);
	}
	
	public bool GetHasMessage() {
		return _hasMessage;
	}
	
	public void SetHasMessage(bool val) {
		_hasMessage = val;
		messageIndicatorBubble.SetActive(val);
		Debug.Log("Has Message: " + _hasMessage.ToString());
		// Each true counts a message and starts its response, in place of one still running.
		if (val) {
			_totalMessagesReceived+=1;
			// Stopping by name only ends coroutines started by name, so both calls use the string
			// form.
			StopCoroutine("RespondToMessage");
			StartCoroutine("RespondToMessage");			
		}
	}

	/// <summary>
	/// True makes the Rigidbody physics-driven at once and enables driving later; false only stops
	/// driving and leaves the body non-kinematic.
	/// </summary>
	public void SetCanDrive(bool val) {
		if (val) {
			GetComponent<Rigidbody>().isKinematic = false;
			StartCoroutine("SetCanDriveRoutine");
		}
		else 
			_carAIControl.driving = val;
	}

	IEnumerator SetCanDriveRoutine() {
		// Waits 1 - drivingSkillLevel seconds, so skill 0.25 waits 0.75 seconds and skill 1 waits
		// none.
		yield return new WaitForSeconds(1f - drivingSkillLevel);
		_carAIControl.driving = true;
	}
}
