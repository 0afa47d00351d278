/*
 * Turns this object around its local y axis so it points toward a target, like a compass needle.
 * The target is expressed in the parent's space, so the heading is relative to the parent's
 * forward axis and the object needs a parent.
 */
using UnityEngine;

public class PointCompass : MonoBehaviour
{
    public GameObject targetObject;
    public float rotationSpeed = 5f;

    // Update is called once per frame
    void Update()
    {
        if (targetObject == null)
        {
            return;
        }

        Vector3 targetPosition = targetObject.transform.position;
        Vector3 directionToLook = transform.parent.InverseTransformPoint(targetPosition);

        // Atan2(x, z) gives the heading from the parent's forward axis. Example: a local target at
        // (1, 0, 1) gives 45 degrees, and one straight behind gives 180.
        float angle = Mathf.Atan2(directionToLook.x, directionToLook.z) * Mathf.Rad2Deg;
        Quaternion targetRotation = Quaternion.Euler(0f,angle,0f);

        // Smoothly rotate long the y-axis towards the target
        transform.localRotation = Quaternion.Lerp(transform.localRotation,targetRotation,Time.deltaTime * rotationSpeed);
    }
}
