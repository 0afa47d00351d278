/*
 * Character controller for the player that combines ground movement, sprint and right-button mouse
 * look. Start attaches the input handlers and OnDestroy detaches them. The actions themselves are
 * switched on and off only by EnablePlayerInputs and DisablePlayerInputs, so the player responds
 * only after EnablePlayerInputs has run. Callback handlers set the sprint and right-click flags
 * and apply look rotation. Update reads the move value each frame and drives the
 * CharacterController with a velocity that keeps falling under gravity.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    [Header("Movement Controlls")]
    [SerializeField] private float moveSpeed = 5f;
    /// <summary>
    /// Extra speed added while sprinting, as a multiple of moveSpeed, not the total speed.
    /// </summary>
    [Range(0.5f, 3f)]
    [SerializeField] private float sprintSpeed = 1f;
    [SerializeField] private float jumpSpeed = 8f;
    [SerializeField] private float gravity = 20f;
    [SerializeField] private InputActionReference moveAction;
    [SerializeField] private InputActionReference sprintAction;
    private Vector3 moveDirection = Vector3.zero;
    private CharacterController controller;
    [Header("Rotation Controlls")]
    [SerializeField] private Vector2 sensitivity = new Vector2(20f, -20f);
    [SerializeField] private Vector2 cameraVerticalLimit = new Vector2(-80f, 80f);
    [SerializeField] private InputActionReference mouseLookInput;
    [SerializeField] private InputActionReference mouseRightClickInput;
    [SerializeField] private Transform cameraTransform;
    private Vector2 mouse;
    private Vector3 cameraEuler;
    /// <summary>
    /// Set and cleared by the right-click callbacks; look input is applied only while this is true.
    /// </summary>
    private bool isMouseRightClicked;
    /// <summary>
    /// Set and cleared by the sprint callbacks; it is read in PlayerMovements each frame.
    /// </summary>
    private bool isSprintClicked;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        // The actions are shared assets, so OnDestroy removes these handlers again.
        mouseLookInput.action.performed += OnMouseLookInput;

        mouseRightClickInput.action.performed += OnMouseRightClickDown;
        mouseRightClickInput.action.canceled += OnMouseRightClickUp;

        sprintAction.action.performed += OnLeftShiftClickDown;
        sprintAction.action.canceled += OnLeftShiftClickUp;
    }

    void OnDestroy()
    {
        mouseLookInput.action.performed -= OnMouseLookInput;

        mouseRightClickInput.action.performed -= OnMouseRightClickDown;
        mouseRightClickInput.action.canceled -= OnMouseRightClickUp;

        sprintAction.action.performed -= OnLeftShiftClickDown;
        sprintAction.action.canceled -= OnLeftShiftClickUp;
    }

    private void OnMouseRightClickDown(InputAction.CallbackContext context)
    {
        isMouseRightClicked = true;
    }

    private void OnMouseRightClickUp(InputAction.CallbackContext context)
    {
        isMouseRightClicked = false;
    }
    private void OnLeftShiftClickDown(InputAction.CallbackContext context)
    {
        isSprintClicked = true;
    }

    private void OnLeftShiftClickUp(InputAction.CallbackContext context)
    {
        isSprintClicked = false;
    }

    /// <summary>
    /// Public so that other objects, such as UnityEvents, can give the player control; each call
    /// logs a message.
    /// </summary>
    public void EnablePlayerInputs()
    {
        Debug.Log("EnablePlayerInputs");
        moveAction.action.Enable();
        mouseLookInput.action.Enable();
        mouseRightClickInput.action.Enable();
        sprintAction.action.Enable();
    }
    public void DisablePlayerInputs()
    {
        Debug.Log("DisablePlayerInputs");
        moveAction.action.Disable();
        mouseLookInput.action.Disable();
        mouseRightClickInput.action.Disable();
        sprintAction.action.Disable();
    }
    private void OnMouseLookInput(InputAction.CallbackContext context)
    {
        if (isMouseRightClicked == false)
        {
            return;
        }
        UpdateMouse(context);
        RotateBody();
        RotateCamera();
    }

    /// <summary>
    /// Pitch accumulates in cameraEuler, not in the transform's angles, which Unity reports in the
    /// 0 to 360 range and which would break the clamp for negative pitch. Example: limits -80 and
    /// 80, stored 79, delta 3, result 80.
    /// </summary>
    private void RotateCamera()
    {
        cameraEuler.x = Mathf.Clamp(cameraEuler.x + mouse.y, cameraVerticalLimit.x, cameraVerticalLimit.y);
        cameraEuler.y = 0f;
        cameraEuler.z = 0f;
        cameraTransform.localEulerAngles = cameraEuler;
    }

    private void RotateBody()
    {
        Vector3 playerEuler = transform.localEulerAngles;
        playerEuler.y += mouse.x;
        transform.localEulerAngles = playerEuler;
    }

    /// <summary>
    /// Example: a horizontal delta of 4, x sensitivity 20 and a 0.02 s frame give 1.6 degrees of
    /// yaw.
    /// </summary>
    private void UpdateMouse(InputAction.CallbackContext context)
    {
        Vector2 input = context.ReadValue<Vector2>();
        mouse.x = input.x * sensitivity.x * Time.deltaTime;
        mouse.y = input.y * sensitivity.y * Time.deltaTime;
    }

    void Update()
    {
        PlayerMovements();
    }

    /// <summary>
    /// Public and rewritten every frame, so a value set elsewhere lasts only until the next Update.
    /// </summary>
    public float speed;

    private void PlayerMovements()
    {

        speed = moveSpeed;

        if (isSprintClicked)
        {
            // Example: moveSpeed 5 and sprintSpeed 1 give 5 + 5 = 10; across the allowed range of
            // 0.5 to 3, sprint speed runs from 7.5 to 20.
            speed += moveSpeed * sprintSpeed;
        }

        // Move input is read only while the controller is grounded. In the air, the horizontal
        // velocity from the last grounded frame carries on unchanged.
        if (controller.isGrounded)
        {
            Vector2 moveValues = moveAction.action.ReadValue<Vector2>();
            moveDirection = new Vector3(moveValues.x, 0.0f, moveValues.y);
            // TransformDirection turns the input from local axes into world space, so forward
            // input follows the player's facing.
            moveDirection = transform.TransformDirection(moveDirection * speed);
        }
        // Gravity builds up frame by frame. With gravity 20 and a 0.02 s frame, the vertical speed
        // falls by 0.4 each frame, and it goes back to 0 on the next grounded frame.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }
}
