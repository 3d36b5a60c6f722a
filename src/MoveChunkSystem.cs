/*
 * While a chunk is picked, its view follows the cursor. Each left-mouse position update moves
 * every picked chunk to the cursor, shifted left by a quarter of its width and up three units.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class MoveChunkSystem : ReactiveSystem<InputEntity>
{
    readonly GameContext context;
    readonly GridService gridService = GridService.Singleton;

    public MoveChunkSystem(Contexts contexts) : base(contexts.input)
    {
        context = contexts.game;
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.AllOf(InputMatcher.LeftMouse, InputMatcher.MousePosition));
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasMouseDown;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        var chunkPicked = context.GetGroup(GameMatcher.ChunkPicked);
        // Only the single left-mouse entity can match this trigger.
        var input = entities.SingleEntity();

        foreach (var entity in chunkPicked.GetEntities())
        {
            entity.view.gameObject.transform.position = input.mousePosition.position + new Vector2(-FindXExtend(entity) / 4, 3);
        }
    }

    float FindXExtend(GameEntity entity)
    {
        // Width is the data's first dimension times the tile width. For example, 4 × 0.5 = 2, so
        // the chunk shifts 0.5 left.
        return entity.chunk.data.GetLength(0) * GridService.Singleton.TileSize.x;
    }
}
