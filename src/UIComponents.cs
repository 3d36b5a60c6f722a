using Entitas;
using Entitas.CodeGeneration.Attributes;

[UI, Unique]
public class GameMenuComponent : IComponent
{
}

[UI, Unique]
public class MainMenuComponent : IComponent
{
}

[UI]
public class RestartButtonClickComponent : IComponent
{
}
