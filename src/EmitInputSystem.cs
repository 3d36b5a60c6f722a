/*
 * Each frame, converts the mouse's screen position to world space and writes it as mouse-down,
 * held-position and mouse-up components on two input entities: left button at index 0 and right at
 * index 1. Initialize must run first. Setting the left and right unique flags creates those
 * entities, and Initialize caches them in the array that Execute indexes by button number.
 */
using UnityEngine;
using Entitas;

public class EmitInputSystem : IInitializeSystem, IExecuteSystem
{
    readonly InputContext _inputContext;
    readonly InputEntity[] _mouseEntities = new InputEntity[2];

    public EmitInputSystem(Contexts contexts)
    {
        _inputContext = contexts.input;
    }

    public void Execute()
    {
        var mousePosition = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // The index doubles as Unity's mouse button number, so an array length of 2 covers only
        // the left and right buttons.
        for (var i = 0; i < _mouseEntities.Length; i++)
        {
            if (Input.GetMouseButtonDown(i))
            {
                _mouseEntities[i].ReplaceMouseDown(mousePosition);
            }

            // This is also true on the press frame, so a press sets both MouseDown and
            // MousePosition.
            if (Input.GetMouseButton(i))
            {
                _mouseEntities[i].ReplaceMousePosition(mousePosition);
            }

            if (Input.GetMouseButtonUp(i))
            {
                _mouseEntities[i].ReplaceMouseUp(mousePosition);
            }
        }
    }

    public void Initialize()
    {
        _inputContext.isLeftMouse = true;
        _mouseEntities[0] = _inputContext.leftMouseEntity;

        _inputContext.isRightMouse = true;
        _mouseEntities[1] = _inputContext.rightMouseEntity;
    }
}
