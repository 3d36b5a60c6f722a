using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// A chunk's shape: data[x, y] is 1 where it has a block, with x across and y up.
/// </summary>
[Game]
public class ChunkComponent : IComponent
{
    public int[,] data;
}

/// <summary>
/// One block of a chunk; parent is the chunk's GameObject.
/// </summary>
[Game]
public class ChunkBlockComponent : IComponent
{
    public GameObject parent;
}

[Game]
public class ChunkPickedComponent : IComponent
{
}

[Game]
public class ViewComponent : IComponent
{
    public GameObject gameObject;
}

[Game, Unique]
public class ScoreComponent : IComponent
{
    public int value;
}

[Game, Unique]
public class HighscoreComponent : IComponent
{
    public int value;
}
