/// <summary>
/// Groups the input systems into one feature, added so that input is emitted before the grid and
/// chunk systems.
/// </summary>
public class InputSystems : Feature
{
    public InputSystems(Contexts contexts) : base("Input Systems")
    {
        Add(new EmitInputSystem(contexts));
        Add(new PutGridElementSystem(contexts));
        Add(new PickChunkSystem(contexts));
        Add(new MoveChunkSystem(contexts));
        Add(new PutChunkSystem(contexts));
    }
}
