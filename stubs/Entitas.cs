// Stand-in for Entitas, the entity component system framework: a small working replacement written
// from this project's calls. Entities hold components by index, contexts keep their groups up to
// date, collectors gather the entities that enter a group (a replaced component counts as entering
// again), and systems run them. Entitas.Unity links entities to GameObjects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public interface IComponent { }

    public interface IEntity
    {
        bool HasComponent(int index);
        void Destroy();
    }

    public interface IAERC { }

    public sealed class SafeAERC : IAERC
    {
        public SafeAERC(IEntity entity) { }
    }

    public sealed class ContextInfo
    {
        public readonly string name;
        public readonly string[] componentNames;
        public readonly Type[] componentTypes;

        public ContextInfo(string name, string[] componentNames, Type[] componentTypes)
        {
            this.name = name;
            this.componentNames = componentNames;
            this.componentTypes = componentTypes;
        }
    }

    public class Entity : IEntity
    {
        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        Action<Entity, int, bool> _onChanged;
        Action<Entity> _onDestroyed;

        internal void Initialize(int totalComponents, Stack<IComponent>[] componentPools, Action<Entity, int, bool> onChanged, Action<Entity> onDestroyed)
        {
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _onChanged = onChanged;
            _onDestroyed = onDestroyed;
        }

        public bool HasComponent(int index) => _components[index] != null;

        public IComponent GetComponent(int index) =>
            _components[index] ?? throw new InvalidOperationException("Entity has no component " + index);

        public Stack<IComponent> GetComponentPool(int index) => _componentPools[index] ?? (_componentPools[index] = new Stack<IComponent>());

        public IComponent CreateComponent(int index, Type type)
        {
            Stack<IComponent> pool = GetComponentPool(index);
            return pool.Count > 0 ? pool.Pop() : (IComponent)Activator.CreateInstance(type);
        }

        public void AddComponent(int index, IComponent component)
        {
            if (HasComponent(index)) throw new InvalidOperationException("Entity already has component " + index);
            ReplaceComponent(index, component);
        }

        public void RemoveComponent(int index)
        {
            if (!HasComponent(index)) throw new InvalidOperationException("Entity has no component " + index);
            ReplaceComponent(index, null);
        }

        public void ReplaceComponent(int index, IComponent component)
        {
            IComponent previous = _components[index];
            _components[index] = component;
            if (previous != null && previous != component) GetComponentPool(index).Push(previous);
            if (previous != null || component != null) _onChanged(this, index, previous != null && component != null);
        }

        public void Destroy()
        {
            for (int i = 0; i < _components.Length; i++)
                if (HasComponent(i)) RemoveComponent(i);
            _onDestroyed(this);
        }
    }

    public interface IMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface IAllOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity { }
    public interface IAnyOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity { }

    public sealed class Matcher<TEntity> : IAllOfMatcher<TEntity>, IAnyOfMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] _allOf = new int[0], _anyOf = new int[0];

        public string[] componentNames { get; set; }
        public int[] indices => _allOf.Union(_anyOf).ToArray();

        public bool Matches(TEntity entity) =>
            _allOf.All(entity.HasComponent) && (_anyOf.Length == 0 || _anyOf.Any(entity.HasComponent));

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) => new Matcher<TEntity> { _allOf = Sorted(indices) };
        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) => Merge(matchers, AllOf(Indices(matchers)));
        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) => new Matcher<TEntity> { _anyOf = Sorted(indices) };
        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) => Merge(matchers, AnyOf(Indices(matchers)));

        static int[] Sorted(int[] indices) => indices.Distinct().OrderBy(i => i).ToArray();
        static int[] Indices(IMatcher<TEntity>[] matchers) => matchers.SelectMany(m => m.indices).ToArray();

        static T Merge<T>(IMatcher<TEntity>[] matchers, T matcher)
        {
            ((Matcher<TEntity>)(object)matcher).componentNames = matchers.OfType<Matcher<TEntity>>().FirstOrDefault()?.componentNames;
            return matcher;
        }

        string Key => string.Join(",", _allOf) + "|" + string.Join(",", _anyOf);
        public override bool Equals(object obj) => obj is Matcher<TEntity> m && m.Key == Key;
        public override int GetHashCode() => Key.GetHashCode();
    }

    public interface IGroup<TEntity> where TEntity : class, IEntity
    {
        event Action<TEntity> OnEntityAdded;
        TEntity[] GetEntities();
        TEntity GetSingleEntity();
    }

    public sealed class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity
    {
        readonly List<TEntity> _entities = new List<TEntity>();
        internal readonly IMatcher<TEntity> matcher;

        public Group(IMatcher<TEntity> matcher) { this.matcher = matcher; }

        public event Action<TEntity> OnEntityAdded;
        public TEntity[] GetEntities() => _entities.ToArray();

        public TEntity GetSingleEntity()
        {
            if (_entities.Count > 1) throw new InvalidOperationException("Group has more than one entity");
            return _entities.FirstOrDefault();
        }

        internal void Handle(TEntity entity, bool replaced)
        {
            bool matches = matcher.Matches(entity), contains = _entities.Contains(entity);
            if (matches && !contains) _entities.Add(entity);
            else if (!matches && contains) _entities.Remove(entity);
            if (matches && (!contains || replaced)) OnEntityAdded?.Invoke(entity);
        }
    }

    public interface IContext<TEntity> where TEntity : class, IEntity
    {
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }

    public class Context<TEntity> : IContext<TEntity> where TEntity : Entity, new()
    {
        readonly int _totalComponents;
        readonly Stack<IComponent>[] _componentPools;
        readonly List<TEntity> _entities = new List<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory)
        {
            _totalComponents = totalComponents;
            _componentPools = new Stack<IComponent>[totalComponents];
        }

        public TEntity CreateEntity()
        {
            var entity = new TEntity();
            entity.Initialize(_totalComponents, _componentPools, OnComponentChanged, e => _entities.Remove((TEntity)e));
            _entities.Add(entity);
            return entity;
        }

        public TEntity[] GetEntities() => _entities.ToArray();

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            if (!_groups.TryGetValue(matcher, out Group<TEntity> group))
            {
                group = new Group<TEntity>(matcher);
                foreach (TEntity entity in _entities) group.Handle(entity, false);
                _groups.Add(matcher, group);
            }
            return group;
        }

        void OnComponentChanged(Entity entity, int index, bool replaced)
        {
            foreach (Group<TEntity> group in _groups.Values.ToList())
                if (group.matcher.indices.Contains(index)) group.Handle((TEntity)entity, replaced);
        }
    }

    public interface ICollector<TEntity> where TEntity : class, IEntity
    {
        IEnumerable<TEntity> collectedEntities { get; }
        void Activate();
        void Deactivate();
        void ClearCollectedEntities();
    }

    public sealed class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity
    {
        readonly IGroup<TEntity> _group;
        readonly List<TEntity> _collected = new List<TEntity>();

        public Collector(IGroup<TEntity> group)
        {
            _group = group;
            Activate();
        }

        public IEnumerable<TEntity> collectedEntities => _collected;

        public void Activate()
        {
            _group.OnEntityAdded -= Collect;
            _group.OnEntityAdded += Collect;
        }

        public void Deactivate()
        {
            _group.OnEntityAdded -= Collect;
            ClearCollectedEntities();
        }

        public void ClearCollectedEntities() => _collected.Clear();

        void Collect(TEntity entity)
        {
            if (!_collected.Contains(entity)) _collected.Add(entity);
        }
    }

    public static class CollectorContextExtension
    {
        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity =>
            new Collector<TEntity>(context.GetGroup(matcher));
    }

    public static class CollectionExtension
    {
        public static TEntity SingleEntity<TEntity>(this ICollection<TEntity> collection) where TEntity : IEntity
        {
            if (collection.Count != 1) throw new InvalidOperationException("Expected exactly one entity but found " + collection.Count);
            return collection.First();
        }
    }

    public interface ISystem { }
    public interface IInitializeSystem : ISystem { void Initialize(); }
    public interface IExecuteSystem : ISystem { void Execute(); }
    public interface ICleanupSystem : ISystem { void Cleanup(); }

    public interface IReactiveSystem : IExecuteSystem
    {
        void Activate();
        void Deactivate();
    }

    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity
    {
        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context)
        {
            _collector = GetTrigger(context);
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        public void Activate() => _collector.Activate();
        public void Deactivate() => _collector.Deactivate();

        public void Execute()
        {
            _buffer.AddRange(_collector.collectedEntities.Where(Filter));
            _collector.ClearCollectedEntities();
            try
            {
                if (_buffer.Count > 0) Execute(_buffer);
            }
            finally
            {
                _buffer.Clear();
            }
        }
    }

    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem
    {
        readonly List<ISystem> _systems = new List<ISystem>();

        public Systems Add(ISystem system)
        {
            _systems.Add(system);
            return this;
        }

        public void Initialize() { foreach (IInitializeSystem s in _systems.OfType<IInitializeSystem>()) s.Initialize(); }
        public void Execute() { foreach (IExecuteSystem s in _systems.OfType<IExecuteSystem>()) s.Execute(); }
        public void Cleanup() { foreach (ICleanupSystem s in _systems.OfType<ICleanupSystem>()) s.Cleanup(); }

        public void ActivateReactiveSystems()
        {
            foreach (ISystem s in _systems)
            {
                (s as IReactiveSystem)?.Activate();
                (s as Systems)?.ActivateReactiveSystems();
            }
        }

        public void DeactivateReactiveSystems()
        {
            foreach (ISystem s in _systems)
            {
                (s as IReactiveSystem)?.Deactivate();
                (s as Systems)?.DeactivateReactiveSystems();
            }
        }
    }

}

// In Entitas for Unity, Feature stands in the global namespace.
public class Feature : Entitas.Systems
{
    public Feature(string name) { }
}

namespace Entitas.CodeGeneration.Attributes
{
    public class ContextAttribute : Attribute
    {
        public ContextAttribute(string contextName) { }
    }

    public sealed class UniqueAttribute : Attribute { }
}

namespace Entitas.Unity
{
    using UnityEngine;

    public sealed class EntityLink : MonoBehaviour
    {
        public IEntity entity { get; private set; }
        public void Link(IEntity entity) => this.entity = entity;
        public void Unlink() => entity = null;
    }

    public static class GameObjectExtension
    {
        public static EntityLink Link(this GameObject gameObject, IEntity entity)
        {
            EntityLink link = gameObject.GetEntityLink() ?? gameObject.AddComponent<EntityLink>();
            link.Link(entity);
            return link;
        }

        public static void Unlink(this GameObject gameObject) => gameObject.GetEntityLink().Unlink();
        public static EntityLink GetEntityLink(this GameObject gameObject) => gameObject.GetComponent<EntityLink>();
    }
}

namespace Entitas.VisualDebugging.Unity
{
    // Visual debugging draws contexts in Unity's editor; here there is only this, so that its
    // namespace exists.
    public sealed class ContextObserverBehaviour : UnityEngine.MonoBehaviour { }
}
