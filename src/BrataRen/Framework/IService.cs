namespace BrataRen.Framework {
    /// <summary>
    /// A game service. GameServices calls Awake on every service, then Start, when the game starts.
    /// </summary>
    public interface IService {
        void Awake();
        void Start();
        void Destroy();
    }

    /// <summary>
    /// Marks a service that provides the game with data.
    /// </summary>
    public interface IProvider {
    }
}
