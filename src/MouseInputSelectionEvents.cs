/*
 * Forwards Unity's built-in mouse callbacks on this object to three Inspector-assigned events.
 * Enter and exit follow hovering, and onSelect fires on press. Unity sends these callbacks only to
 * objects with a collider, hence the RequireComponent.
 */
using HVAC.Task;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class MouseInputSelectionEvents : MonoBehaviour
{
    [SerializeField] private bool debug;
    [SerializeField] private UnityEvent onMouseEnter;
    [SerializeField] private UnityEvent onMouseExit;
    [SerializeField] private UnityEvent onSelect;

    private void OnMouseEnter()
    {
        onMouseEnter?.Invoke();
        // Passing gameObject as the log context lets the Console entry highlight the object that
        // raised it.
        if (debug)
            Debug.Log("OnMouseEnter " + gameObject.name, gameObject);
    }

    private void OnMouseExit()
    {
        onMouseExit?.Invoke();
        if (debug)
            Debug.Log("OnMouseExit " + gameObject.name, gameObject);
    }

    private void OnMouseDown()
    {
        onSelect?.Invoke();
        if (debug)
            Debug.Log("OnMouseDown " + gameObject.name, gameObject);
    }
}
