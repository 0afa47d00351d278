/*
 * Raises Inspector events when a collider enters, stays in or leaves this object's trigger. If
 * checkName is empty, any collider counts; otherwise only a collider whose GameObject name matches
 * checkName exactly. Example: with checkName "Player", an object named "Player (1)" raises
 * nothing.
 */
using HVAC.Task;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class OntriggerEnterExit : MonoBehaviour
{
    public UnityEvent onTriggerEnter;
    public UnityEvent onTriggerExit;
    public UnityEvent onTriggerStay;
    public string checkName=string.Empty;

    private void OnTriggerEnter(Collider other)
    {
        // The test reduces to: checkName is empty, or it equals the other object's name.
        if ((checkName!=string.Empty && checkName==other.gameObject.name)  || checkName==string.Empty) 
        {
        onTriggerEnter?.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if((checkName!=string.Empty && checkName==other.gameObject.name)  || checkName==string.Empty) 
        {
        onTriggerExit?.Invoke();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if ((checkName != string.Empty && checkName == other.gameObject.name) || checkName == string.Empty)
        {
            onTriggerStay?.Invoke();
        }
    }
}
