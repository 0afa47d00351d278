/*
 * Turns this object every frame to face a target, which defaults to the main camera, after scaling
 * the direction per axis.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    public Transform target;
    [Tooltip("Control which direction components to use. Set Y to 0 to ignore vertical, X/Z to -1 to invert.")]
    public Vector3 rotationMultiplier = new Vector3(1f, 0f, 1f);

    void Start()
    {
        if (target == null && Camera.main != null)
        {
            target = Camera.main.transform;
        }
    }

    void Update()
    {
        if (target == null)
            return;

        Vector3 direction = target.position - transform.position;
        // With the default (1,0,1) the vertical offset is zeroed, so the object turns only around
        // the y axis.
        direction = Vector3.Scale(direction, rotationMultiplier);

        if (direction.sqrMagnitude > 0.001f)
        {
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            transform.rotation = targetRotation;
        }
    }
}
