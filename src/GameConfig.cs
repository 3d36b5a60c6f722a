using UnityEngine;

/// <summary>
/// The game's settings, loaded on first use from the Resources asset "GameConfig".
/// </summary>
[CreateAssetMenu]
public class GameConfig : ScriptableObject
{
    private static GameConfig instance;

    /// <summary>
    /// The splash screen's logo grows to this scale.
    /// </summary>
    public float scale = 1f;

    public float splashScreenDuration = 1f;

    public static GameConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<GameConfig>("GameConfig");
            }

            return instance;
        }
    }
}
