using UnityEngine;
using PrineVia;

/// <summary>
/// Drives the player's car from the gamepad while allowed: the left stick steers, the right bumper
/// accelerates and the left bumper brakes.
/// </summary>
[RequireComponent(typeof(UnitySampleAssets.Vehicles.Car.CarController))]
public class PlayerCarControls : MonoBehaviour {

	private UnitySampleAssets.Vehicles.Car.CarController _carController;
	// Allowed from the start; the kinematic body holds the car until the race starts.
	private bool _canControl = true;

	void Awake()
	{
		_carController = GetComponent<UnitySampleAssets.Vehicles.Car.CarController>();
	}

	void FixedUpdate()
	{
		if (!_canControl) return;

		float steering = TBGamepad.GetAxis(TBInputType.LeftStickX);
		// One pedal value as the car controller takes it: positive accelerates, negative brakes.
		float pedal = (TBGamepad.ButtonIsHeld(TBInputType.RightBumper) ? 1f : 0f) - (TBGamepad.ButtonIsHeld(TBInputType.LeftBumper) ? 1f : 0f);
		_carController.Move(steering, pedal, pedal, 0f);
	}

	public void SetCanControl(bool val)
	{
		_canControl = val;
		if (!val)
		{
			// Lets go of the wheel and pedals.
			_carController.Move(0f, 0f, 0f, 0f);
		}
	}
}
