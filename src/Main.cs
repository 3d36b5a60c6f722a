using BrataRen.MenuSystem;
using UnityEngine;

/// <summary>
/// Starts the game when the scene starts, and starts and ends each round.
/// </summary>
public class Main : MonoBehaviour
{
    public static Main Instance { get; private set; }

    [SerializeField] private MenuManager menuManager;

    private float startTime;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GameServices.Start();

        Contexts.sharedInstance.game.ReplaceScore(0);
        Contexts.sharedInstance.game.ReplaceHighscore(GameServices.DB.GetInt("highscore", 0));

        menuManager.Initialize();
    }

    public void Play()
    {
        GridService.Singleton.Clear();
        ChunkTray.Clear();
        Contexts.sharedInstance.game.ReplaceScore(0);

        // AnalyticsUtils sends the game index with every event.
        GameServices.DB.SetInt("game_index", GameServices.DB.GetInt("game_index", 0) + 1, true);
        AnalyticsUtils.SendStartEvent("play");
        startTime = Time.time;

        ChunkTray.Fill();
        SystemController.singleton._InputSystems.ActivateReactiveSystems();
    }

    /// <summary>
    /// isLeaving is true when the player leaves from the pause menu, false when no chunk fits.
    /// </summary>
    public void EndGame(bool isLeaving)
    {
        SystemController.singleton._InputSystems.DeactivateReactiveSystems();
        AnalyticsUtils.SendEndEvent(isLeaving ? "leave" : "gameover", Time.time - startTime);
        menuManager.Present<EndGameMenu>();
    }
}
