/*
 * First-person mouse look using a PlayerControls input instance that this component creates
 * itself. Awake creates the controls and picks up the main camera, and OnEnable enables the Look
 * action; Unity calls Awake before OnEnable, so the controls exist in time. Each frame in which
 * the action triggered, the vertical movement pitches the camera and the horizontal movement turns
 * this object around its up axis.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MouseLook : MonoBehaviour
{
    [SerializeField] private float mouseSensitivity = 20f;
    [SerializeField] private float xRotation;
    private PlayerControls playerControls;

    private InputAction lookAction;
    [SerializeField] private Transform cameraTransform;

    private void Awake()
    {
        // Replaces any camera assigned in the Inspector with Camera.main.
        cameraTransform = Camera.main.transform;
        playerControls = new PlayerControls();
    }

    private void Update()
    {
        if (lookAction.triggered)
        {
            PlayerLook();
        }
    }

    private void PlayerLook()
    {
        Debug.Log("Looking");
        Vector2 mouseMovement = playerControls.Player.Look.ReadValue<Vector2>();
        float mouseX = mouseMovement.x * mouseSensitivity * Time.deltaTime;
        // Example: sensitivity 20, a vertical delta of 10 and a 0.02 s frame give mouseY = 4, so
        // xRotation drops by 4 degrees.
        float mouseY = mouseMovement.y * mouseSensitivity * Time.deltaTime;

        xRotation -= mouseY;
        // The clamp keeps the pitch between straight down and straight up, so the view cannot flip
        // over.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        cameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        transform.Rotate(Vector3.up * mouseX);
    }

    private void OnEnable()
    {
        lookAction = playerControls.Player.Look;
        lookAction.Enable();
    }

    private void OnDisable()
    {
        lookAction.Disable();
    }
}
