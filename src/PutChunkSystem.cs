using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class PutChunkSystem : ReactiveSystem<InputEntity>
{
    readonly GameContext context;

    public PutChunkSystem(Contexts contexts) : base(contexts.input)
    {
        context = contexts.game;
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.AllOf(InputMatcher.LeftMouse, InputMatcher.MouseUp));
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasMouseUp;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        // A chunk still picked was not put on the board: it goes back to the tray at tray size.
        foreach (var entity in context.GetGroup(GameMatcher.ChunkPicked).GetEntities())
        {
            entity.isChunkPicked = false;
            entity.view.gameObject.transform.localScale = entity.view.gameObject.transform.localScale * ChunkTray.TrayScale;
            ChunkTray.Return(entity);
        }

        if (ChunkTray.IsEmpty)
            ChunkTray.Fill();

        if (!ChunkTray.AnyFits())
            Main.Instance.EndGame(false);
    }
}
