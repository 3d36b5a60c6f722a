/*
 * On a left-mouse press, a point raycast at the cursor looks for a collider whose linked entity is
 * a chunk block. The block's parent chunk entity is then marked picked, its view is enlarged and a
 * hit sound plays. From then on, MoveChunkSystem moves the picked chunk.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class PickChunkSystem : ReactiveSystem<InputEntity>
{
    readonly GameContext context;
    readonly GridService gridService = GridService.Singleton;

    public PickChunkSystem(Contexts contexts) : base(contexts.input)
    {
        context = contexts.game;
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.AllOf(InputMatcher.LeftMouse, InputMatcher.MouseDown));
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasMouseDown;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        // The press frame also sets MousePosition, so the position used below is current.
        var mouse = entities.SingleEntity();
        var entity = PickChunkEntity(mouse);

        if (entity != null)
        {
            // Blocks are child objects of their chunk, so the parent's entity link resolves to the
            // chunk entity.
            var chunkEntity = (GameEntity)entity.chunkBlock.parent.GetEntityLink().entity;
            chunkEntity.isChunkPicked = true;
            // Dividing by ChunkTray.TrayScale, 0.7, enlarges the lifted chunk about 1.43 times.
            chunkEntity.view.gameObject.transform.localScale = chunkEntity.view.gameObject.transform.localScale / ChunkTray.TrayScale;

            GameServices.Audio.PlayEffect("blockhit", 1, 1, false);
        }
    }

    GameEntity PickChunkEntity(InputEntity entity)
    {
        // With a zero direction and distance, the ray only tests the cursor point. A miss converts
        // to false.
        var raycast = Physics2D.Raycast(entity.mousePosition.position, Vector2.zero, 0);
        if (!raycast)
            return null;

        // A collider without an entity link, or one that is not a chunk block, is not pickable.
        var gameEntity = (GameEntity)raycast.transform.gameObject.GetEntityLink().entity;
        if (!gameEntity.hasChunkBlock)
            return null;

        return gameEntity;
    }
}
