/*
 * Rotates the player with the mouse only while the right button is held. The right-click action's
 * performed and canceled callbacks set and clear a flag. Each look event with the flag set scales
 * the delta by sensitivity and frame time, adds the horizontal part to this object's yaw and the
 * vertical part to a clamped camera pitch. The pitch is kept in its own field, cameraEuler.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MouseMovement : MonoBehaviour
{
    public InputActionReference mouseLookInput;
    public InputActionReference mouseRightClickInput;
    public Transform cameraTransform;

    /// <summary>
    /// Has no default, so it starts at zero and the look input produces no rotation until it is set
    /// in the Inspector.
    /// </summary>
    public Vector2 sensitivity;
    /// <summary>
    /// Minimum and maximum camera pitch in degrees, held as x and y.
    /// </summary>
    public Vector2 cameraVerticalLimit = new Vector2(-80f, 80f);

    private Vector2 mouse;
    private Vector3 cameraEuler;
    private bool isMouseRightClicked;

    /// <summary>
    /// Handlers are added in Start and removed in OnDestroy, so a destroyed instance does not stay
    /// attached to shared actions.
    /// </summary>
    void Start()
    {
        mouseLookInput.action.performed += OnMouseLookInput;
        mouseLookInput.action.Enable();

        mouseRightClickInput.action.performed += OnMouseRightClickDown;
        mouseRightClickInput.action.canceled += OnMouseRightClickUp;
        mouseRightClickInput.action.Enable();
    }

    void OnDestroy()
    {
        mouseLookInput.action.performed -= OnMouseLookInput;

        mouseRightClickInput.action.performed -= OnMouseRightClickDown;
        mouseRightClickInput.action.canceled -= OnMouseRightClickUp;
    }

    private void OnMouseRightClickDown(InputAction.CallbackContext context)
    {
        isMouseRightClicked = true;
    }

    private void OnMouseRightClickUp(InputAction.CallbackContext context)
    {
        isMouseRightClicked = false;
    }

    private void OnMouseLookInput(InputAction.CallbackContext context)
    {
        // Look input is thrown away while the right button is up, so plain mouse movement does not
        // turn the view.
        if (isMouseRightClicked == false)
        {
            return;
        }
        UpdateMouse(context);
        RotateBody();
        RotateCamera();
    }

    /// <summary>
    /// Pitch accumulates in cameraEuler rather than being read back from localEulerAngles, which
    /// Unity reports in the 0 to 360 range. Reading it back would turn a pitch of -10 into 350 and
    /// break the clamp. Example: with limits -80 and 80, a stored 78 plus a delta of 5 stays at 80.
    /// </summary>
    private void RotateCamera()
    {
        cameraEuler.x = Mathf.Clamp(cameraEuler.x + mouse.y, cameraVerticalLimit.x, cameraVerticalLimit.y);
        cameraEuler.y = 0f;
        cameraEuler.z = 0f;
        cameraTransform.localEulerAngles = cameraEuler;
    }

    /// <summary>
    /// Yaw is not clamped, so reading and adding to the current angle is enough here.
    /// </summary>
    private void RotateBody()
    {
        Vector3 playerEuler = transform.localEulerAngles;
        playerEuler.y += mouse.x;
        transform.localEulerAngles = playerEuler;
    }

    private void UpdateMouse(InputAction.CallbackContext context)
    {
        Vector2 input = context.ReadValue<Vector2>();
        mouse.x = input.x * sensitivity.x * Time.deltaTime;
        mouse.y = input.y * sensitivity.y * Time.deltaTime;
    }


}
