/*
 * Holds the current GameState and applies transitions: ChangeState updates the input manager, time
 * scale, camera tracking and whichever menu is involved. Input, scene and camera managers come
 * from TBManagers in Start, while the pause and debug menus register themselves through the
 * setters. A pause request returns early, without logging, until its menu has registered. Paused
 * works as a toggle, and states with no case only log.
 */
using UnityEngine;

namespace PrineVia{
	public class TBGameStateManager : MonoBehaviour {
		
		private GameState _gameState;
		private TBManagers _tb;
		private TBInputManager _TBInputManager;
		private TBSceneManager _TBSceneManager;
		private TBPauseMenu _TBPauseMenu;
		private TBDebugMenu _TBDebugMenu;
		private TBCameraManager _TBCameraManager;
		private string _currentScene;
		
		public enum GameState{
			MenuScene	= 0,
			MainMenu,
			Loading,
			InGame,
			Paused,
			LevelEnd,
			Cutscene,
			GameOver,
			RestartingScene
		};
		
		void Awake () {
			// Starting as InGame lets the first pause request work without any earlier
			// ChangeState.
			_gameState = GameState.InGame;
			_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		}
		
		private void Start () {
			
			_tb.Get<TBInputManager>(delegate(MonoBehaviour obj){
				_TBInputManager = obj as TBInputManager;
			});
			
			_tb.Get<TBSceneManager>(delegate(MonoBehaviour obj){
				_TBSceneManager = obj as TBSceneManager;
			});
			
			_tb.Get<TBCameraManager>(delegate(MonoBehaviour obj){
				_TBCameraManager = obj as TBCameraManager;
			});
			
			_currentScene = Application.loadedLevelName;
			
			RefreshScriptsForNewScene();
		}
		
		public void ChangeState(GameState state, bool option=false){
			
			// A restart reloads the same scene name, so this check does not fire for a restart.
			if (_currentScene != Application.loadedLevelName) {
				RefreshScriptsForNewScene();
			}
			
			if (_TBInputManager == null) {
				_tb.Get<TBInputManager>(delegate(MonoBehaviour obj){
					_TBInputManager = obj as TBInputManager;
				});	
			}
			
			switch(state){
				case GameState.Loading:
				case GameState.RestartingScene:
					_gameState = state;
					_TBInputManager.ChangeInputState(_gameState);
					
					if (_gameState == GameState.RestartingScene) {
						_TBSceneManager.ChangeScene(Application.loadedLevelName,true);
					}
				break;
				
				case GameState.Paused:
					// False routes the toggle to the pause menu, true to the debug menu.
					if(option == false){
						if (_TBPauseMenu == null) {
							return;
						}
						if(_gameState == GameState.Paused){
							// The recursive InGame call must run while the state is still Paused,
							// since that is what restores timeScale to 1.
							_TBPauseMenu.Unpause();
							ChangeState(GameState.InGame);
							_TBCameraManager.ToggleCameraTracking(true);
						}else if(_gameState == GameState.InGame){
							
							// Only an InGame state can be paused; from Loading or other states a
							// pause request changes nothing but the log.
							Time.timeScale = 0;
							_TBPauseMenu.ShowPauseMenu(_gameState);
							_gameState = GameState.Paused;
							_TBInputManager.ChangeInputState(_gameState);
							_TBCameraManager.ToggleCameraTracking(false);
						}
					}else{
						if (_TBDebugMenu == null) {
							return;
						}
						if(_gameState == GameState.Paused){
							_TBDebugMenu.Unpause();
							ChangeState(GameState.InGame);
							_TBCameraManager.ToggleCameraTracking(true);
						}else if(_gameState == GameState.InGame){
							Time.timeScale = 0;
							_TBDebugMenu.ShowDebugMenu(_gameState);
							_gameState = GameState.Paused;
							_TBInputManager.ChangeInputState(_gameState);
							_TBCameraManager.ToggleCameraTracking(false);
						}
					}
				break;
				
				case GameState.InGame:
					if(_gameState == GameState.Paused){
						Time.timeScale = 1;
					}
					_TBInputManager.ChangeInputState(state);
					_gameState = GameState.InGame;
				break;
			}
				
			Debug.Log("GameState Changed! " + _gameState);
		}
		
		public void SetInputManager(TBInputManager manager){
			_TBInputManager = manager;
		}
		
		public void SetPauseMenu(TBPauseMenu pauseMenu){
			_TBPauseMenu = pauseMenu;
		}
		
		public void SetDebugMenu(TBDebugMenu debugMenu){
			_TBDebugMenu = debugMenu;
		}
		
		public void RefreshScriptsForNewScene(){
			// The input manager must already be set, as it is used here without a null check.
			_TBInputManager.FindInputControllers();
			
			_currentScene = Application.loadedLevelName;
		}
	}
}
