/*
 * Component that holds a TaskAction reference; its Start does nothing.
 */
using HVAC.Task;
using UnityEngine;

public class TestScript : MonoBehaviour
{
    public TaskAction taskAction;

    private void Start()
    {
    }
}
