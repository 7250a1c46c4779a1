// Stand-in for Unity's Sample Assets car scripts: the car's physics is not rebuilt, so
// CarController keeps its top speed and the last inputs it was asked to drive with, and
// CarAIControl holds the AI's driving settings.
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car {
	public class CarController : MonoBehaviour {
		public float MaxSpeed { get; set; } = 100;
		public float CurrentSteering { get; private set; }
		public float AccelInput { get; private set; }
		public float BrakeInput { get; private set; }
		public float HandbrakeInput { get; private set; }

		public void Move (float steering, float accel, float footbrake, float handbrake) {
			CurrentSteering = steering;
			AccelInput = accel;
			BrakeInput = footbrake;
			HandbrakeInput = handbrake;
		}
	}

	[RequireComponent(typeof(CarController))]
	public class CarAIControl : MonoBehaviour {
		public bool driving;
		public float cautiousSpeedFactor, cautiousMaxDistance, accelSensitivity, brakeSensitivity,
			lateralWanderDistance, lateralWanderSpeed;
	}
}
