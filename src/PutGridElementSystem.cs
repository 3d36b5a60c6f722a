using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class PutGridElementSystem : ReactiveSystem<InputEntity>
{
    readonly GameContext context;
    readonly GridService gridService = GridService.Singleton;

    public PutGridElementSystem(Contexts contexts) : base(contexts.input)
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
        foreach (var entity in context.GetGroup(GameMatcher.ChunkPicked).GetEntities())
        {
            // The cell under the centre of the block at data[0,0]; the others follow from it.
            var position = entity.view.gameObject.transform.position;
            int x = (int)System.Math.Floor(position.x / gridService.TileSize.x + 0.5f);
            int y = (int)System.Math.Floor(position.y / gridService.TileSize.y + 0.5f);
            if (!gridService.Fits(entity.chunk.data, x, y))
                continue;

            int score = context.score.value + gridService.Put(entity.chunk.data, x, y);
            ChunkTray.Remove(entity);
            context.ReplaceScore(score);

            if (score > context.highscore.value)
            {
                context.ReplaceHighscore(score);
                GameServices.DB.SetInt("highscore", score, true);
            }
        }
    }
}
