using UnityEngine;

/// <summary>
/// Creates the input systems and the game's event systems on Contexts.sharedInstance, initializes
/// them at start, and executes and cleans them up every frame.
/// </summary>
public class SystemController : MonoBehaviour
{
    public static SystemController singleton;

    public InputSystems _InputSystems;
    private GameEventSystems _EventSystems;

    private void Awake()
    {
        singleton = this;
        _InputSystems = new InputSystems(Contexts.sharedInstance);
        _EventSystems = new GameEventSystems(Contexts.sharedInstance);
    }

    private void Start()
    {
        _InputSystems.Initialize();
        _EventSystems.Initialize();
    }

    private void Update()
    {
        _InputSystems.Execute();
        _EventSystems.Execute();
        _InputSystems.Cleanup();
        _EventSystems.Cleanup();
    }
}
