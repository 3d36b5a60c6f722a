using BrataRen.Framework;
using BrataRen.Framework.Services;

/// <summary>
/// The game's services, created and started once when the game starts.
/// </summary>
public static class GameServices
{
	public static DBService DB { get; private set; }
	public static AudioService Audio { get; private set; }
	public static Analytics Analytics { get; private set; }
	public static GDPR GDPR { get; private set; }
	public static TutorialManager TutorialManager { get; private set; }

	public static void Start()
	{
		DB = new DBService();
		Audio = new AudioService();
		Analytics = new Analytics();
		GDPR = new GDPR();
		TutorialManager = new TutorialManager();

		IService[] services = { DB, Audio, TutorialManager };
		foreach (IService service in services)
			service.Awake();
		foreach (IService service in services)
			service.Start();
	}
}
