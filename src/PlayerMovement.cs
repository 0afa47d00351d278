/*
 * Moves this object on the ground through a CharacterController, using the Move action of a
 * PlayerControls instance that it creates in Awake. OnEnable and OnDisable switch the action on
 * and off. Each frame, grounded input sets a horizontal velocity, and gravity lowers the vertical
 * part before Move applies the velocity scaled by frame time. The controller is fetched in Start
 * and expects a CharacterController on the same object.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class PlayerMovement : MonoBehaviour
{
    private CharacterController controller;
    [SerializeField] private float speed = 10f;
    [SerializeField] private float jumpSpeed = 8f;
    /// <summary>
    /// Positive, because the code below subtracts it each frame to pull the player down.
    /// </summary>
    [SerializeField] private float gravity = 9.81f;
    private Vector3 moveDirection = Vector3.zero;
    private PlayerControls playerControls;
    private InputAction moveAction;

    private void Awake()
    {
        playerControls = new PlayerControls();
    }

    private void OnEnable()
    {
        // Runs after Awake, so playerControls already exists when the action is taken from it
        // here.
        moveAction = playerControls.Player.Move;
        moveAction.Enable();
    }

    private void OnDisable()
    {
        moveAction.Disable();
    }
    private void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        PlayerMovements();
    }

    private void PlayerMovements()
    {
        // Input is sampled only on the ground. While airborne, the previous horizontal velocity
        // keeps being used.
        if (controller.isGrounded)
        {
            Vector2 moveValues = moveAction.ReadValue<Vector2>();
            moveDirection = new Vector3(moveValues.x, 0.0f, moveValues.y);
            // Example: input (0, 1) with speed 10 gives 10 units per second along the player's
            // local forward axis.
            moveDirection = transform.TransformDirection(moveDirection * speed);
        }
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }
}
