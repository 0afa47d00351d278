using UnityEngine.InputSystem;

/// <summary>
/// The class the Input System generates from the player's input actions asset.
/// </summary>
public class PlayerControls
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move", InputActionType.Value, "<Gamepad>/leftStick");
        public InputAction Look { get; } = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
    }
}
