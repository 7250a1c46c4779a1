/*
 * Links gamepad input to the game state and to the player character. Start picks an icon set from
 * the device name, and Update turns Start and Select presses into Paused requests.
 * FindInputControllers caches the scene's character controller, character input and EventSystem.
 * ChangeInputState then switches between menu navigation and player control for each game state.
 */
using UnityEngine;
using PrineVia;

namespace PrineVia {
public class TBInputManager : MonoBehaviour {

	private string controllerType;
	private GameObject _EventSystem;
	private TBManagers _tb;
	private TBThirdPersonCharacterController _TBThirdPersonCharacterController;
	private TBThirdPersonCharacterInput _TBThirdPersonCharacterInput;
	private TBGameStateManager _TBGameStateManager;
	private GameObject jakeStretchy;

	void Awake () {
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		jakeStretchy = GameObject.Find("JakeStretchyBody");
	}
	
	void Start () {
		// TBManagers registers TBGameStateManager before this manager, so this callback normally
		// runs at once.
		_tb.Get<TBGameStateManager>((obj) => {
			_TBGameStateManager = obj as TBGameStateManager;
		});
		TBGamepad.InitializeSpecialButtons();
		DetermineControllerType();
	}
	
	void Update () {
		// Start and Select both request Paused; they differ only in the second argument passed to
		// ChangeState.
		if(TBGamepad.ButtonWasPressed(TBInputType.Start)) {
			_TBGameStateManager.ChangeState(TBGameStateManager.GameState.Paused, false);
		}
		if(TBGamepad.ButtonWasPressed(TBInputType.Select)) {
			_TBGameStateManager.ChangeState(TBGameStateManager.GameState.Paused, true);
		}
	}

	private void CheckKeyboardInput() {

	}

	private void DetermineControllerType() {
		// Xbox icons are the fallback for any device name not matched below.
		controllerType = "Xbox";
		switch(TBGamepad.deviceName) {
			case "NYKO PLAYPAD PRO":
			case "MOGA Pro Controller":
			case "NVIDIA Shield Controller":
				controllerType = "Android";
				break;
			case "PlayStation 3 Controller":
			case "PlayStation 4 Controller":
				controllerType = "PlayStation";
				break;
			case "XBox 360 Controller":
			case "XBox One Controller":
				controllerType = "Xbox";
				break;
			case "Samgsung Game Pad EI-GP20":
				controllerType = "Samsung";
				break;
			default:
				break;
		}
	}

	public Sprite GetButtonIcon(int actionNum) {
		// The controller type gives both the folder and the file prefix. For example, PlayStation
		// with action 2 loads "PlayStation/PlayStationAction2". A missing sprite logs a warning
		// and returns null.
		Sprite spriteToCheck = Resources.Load<Sprite>(controllerType + "/" + controllerType + "Action" + actionNum);
		if(spriteToCheck != null) {
			return spriteToCheck;
		}
		else {
			Debug.LogWarning("No sprite of name Action" + actionNum + " found for controller " + controllerType);
			return null;
		}
	}

	/*
	* Runs every time a new scene is loaded and forces components to re-find
	* their input controllers.
	*/
	public void FindInputControllers() {
		_TBThirdPersonCharacterController = FindObjectOfType(typeof(TBThirdPersonCharacterController)) as TBThirdPersonCharacterController;
		_TBThirdPersonCharacterInput = FindObjectOfType(typeof(TBThirdPersonCharacterInput)) as TBThirdPersonCharacterInput;
		GameObject getEventSys = GameObject.Find("EventSystem");
		if(getEventSys != null) {
			_EventSystem = getEventSys;
			// When a player character exists, UI navigation is turned off so the pad drives the
			// character.
			if(_TBThirdPersonCharacterController != null) {
				_EventSystem.SetActive(false);
			}
		} 
		else {
			Debug.Log("No EventSystem found!");
		}
	}

	public void ChangeInputState(TBGameStateManager.GameState state) {
		switch(state) {
			case TBGameStateManager.GameState.MenuScene:
			case TBGameStateManager.GameState.MainMenu:
			case TBGameStateManager.GameState.Paused:
				// Only the controller is null-checked; the character input is expected to exist
				// alongside it.
				if(_TBThirdPersonCharacterController != null) {
					_TBThirdPersonCharacterController.enabled = false;
					_TBThirdPersonCharacterInput.enabled = false;	
				}
				
				if(_EventSystem != null) {
					_EventSystem.SetActive(true);
				}		
				break;
			case TBGameStateManager.GameState.InGame:
				// Player input is restored after a 0.03 second delay rather than immediately.
				Invoke("RestorePlayerInput", 0.03f);
				
				// Scenes without a player character keep the EventSystem on so their menus stay
				// usable.
				if(_TBThirdPersonCharacterController == null) {
					if(_EventSystem != null) {
						_EventSystem.SetActive(true);
					}
				}
				else if(_EventSystem != null) {
					_EventSystem.SetActive(false);
				}
				break;
			case TBGameStateManager.GameState.Loading:
			case TBGameStateManager.GameState.RestartingScene:
				// During loads only character input is turned off; the controller component stays
				// enabled.
				if(_TBThirdPersonCharacterController != null) {
					_TBThirdPersonCharacterInput.enabled = false;
				}
				break;
		}
	}

	void RestorePlayerInput() {
		if(_TBThirdPersonCharacterController != null) {
			_TBThirdPersonCharacterInput.enabled = true;
			_TBThirdPersonCharacterController.enabled = true;
		}
	}
}
}
