/*
 * Carries the target scene, game mode and music playlist name from one scene into the next,
 * surviving the load through DontDestroyOnLoad. Awake keeps a single copy, because a newly created
 * instance destroys itself when another already exists.
 */
using UnityEngine;

public class SceneLoadParameters : MonoBehaviour {
    private TargetScene targetScene;
    private GameMode gameMode;
    private string playlist;

    /// <summary>
    /// The playlist follows the scene, but Tutorial mode overrides it. The scene name goes to
    /// TBSceneManager right away, so one must exist in the current scene.
    /// </summary>
    public void SetNewParams (TargetScene scene, GameMode mode)
    {
        targetScene = scene;
        gameMode = mode;
        switch(targetScene)
        {
            case TargetScene.MainMenu:
                playlist = "MainMenuMusic";
                break;
            case TargetScene.Track01:
                playlist = "Track01Music";
                break;
            case TargetScene.Track02:
                playlist = "Track02Music";
                break;
        }

        if (gameMode == GameMode.Tutorial)
        {
            playlist = "TutorialMusic";
        }

        DontDestroyOnLoad(this.gameObject);
        FindObjectOfType<PrineVia.TBSceneManager>().sceneToLoad = GetTargetScene();
    }

    void Awake()
    {
        SceneLoadParameters[] objs = FindObjectsOfType<SceneLoadParameters>();

        // The newcomer removes itself, so the copy already present survives.
        if (objs.Length > 1)
        {
            DestroyImmediate(this.gameObject);
        }
    }

    /// <summary>
    /// Maps the enum to scene names; an unrecognised value logs a warning and falls back to
    /// "MainMenu".
    /// </summary>
    public string GetTargetScene()
    {
        switch (targetScene)
        {
            case TargetScene.MainMenu:
                return "MainMenu";
            case TargetScene.Track01:
                return "track_01";
            case TargetScene.Track02:
                return "track_02";
            default:
                Debug.LogWarning("Target scene not recognized");
                return "MainMenu";
        }
    }

    public GameMode GetGameMode()
    {
        return gameMode;
    }

    public string GetPlaylist()
    {
        return playlist;
    }

}
