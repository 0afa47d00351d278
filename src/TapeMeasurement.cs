/*
 * Measures the distance between two clicked points in the world with a line and a text label. The
 * first left click raycasts from the mouse and stores the start point. The second click stores the
 * end point, shows the distance and completes the task action. A third click hides the line and
 * label and resets, so the next click begins a new measurement. Start initializes the component
 * with its own assigned TaskData.
 */
using HVAC.Task;
using TMPro;
using UnityEngine;

public class TapeMeasurement : TaskAction
{
    public LineRenderer lineRenderer;
    public TextMeshPro result;
    public float distance;

    private Vector3 startPoint;
    private Vector3 endPoint;
    private bool firstPointSet;
    private bool secondPointSet;
    public TaskData _taskData;

    [SerializeField] GameObject measureMentArea;

    private void Start()
    {
        Initialize(_taskData);
    }

    public override void Initialize(TaskData taskData)
    {
        _taskData = taskData;
        // The line renderer is taken from this object, replacing any reference assigned in the
        // Inspector.
        lineRenderer = GetComponent<LineRenderer>();

        lineRenderer.positionCount = 2;
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        lineRenderer.startColor = Color.red;
        lineRenderer.endColor = Color.red;
        // World-space positions let the raycast hit points be used directly as line ends.
        lineRenderer.useWorldSpace = true;
        lineRenderer.SetPosition(0, Vector3.zero);
        lineRenderer.SetPosition(1, Vector3.zero);
        lineRenderer.enabled = false;
        result.gameObject.SetActive(false);

        Debug.Log("Measurement task initialized.");
    }

    public override void TaskActionCompleted()
    {
        Debug.Log("Measurement task action completed.");
        OnThisTaskCompleted();
    }

    public void OnThisTaskCompleted()
    {
        IsCompleted = true;
    }

    void Update()
    {
        // The else-if chain makes each click advance exactly one step, and the reset click does
        // not also start a new measurement.
        if (Input.GetMouseButtonDown(0) && !firstPointSet)
        {
            startPoint = GetMouseWorldPosition();
            firstPointSet = true;
            lineRenderer.enabled = true;
            lineRenderer.SetPosition(0, startPoint);
            return;
        }
        else if (Input.GetMouseButtonDown(0) && firstPointSet && !secondPointSet)
        {
            endPoint = GetMouseWorldPosition();
            secondPointSet = true;
            lineRenderer.SetPosition(1, endPoint);
            
            
                // Example: start (0, 0, 0) and end (3, 0, 4) give 5, shown as "Distance: 5.00 m".
                distance = Vector3.Distance(startPoint, endPoint);
                result.text = $"Distance: {distance:F2} m";
                result.gameObject.SetActive(true);
                // Runs on every second click, so each completed measurement completes the action
                // again.
                TaskActionCompleted();

            return;
        }
        else if (Input.GetMouseButtonDown(0) && firstPointSet && secondPointSet)
        {
            ResetMeasurement();
        }
    }

    /// <summary>
    /// Returns the first collider point under the cursor. A click that hits nothing returns
    /// Vector3.zero, which then serves as that line end.
    /// </summary>
    Vector3 GetMouseWorldPosition()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
                return hit.point;
        }
        return Vector3.zero;
    }

    private void ResetMeasurement()
    {
        firstPointSet = false;
        secondPointSet = false;
        lineRenderer.enabled = false;
        result.gameObject.SetActive(false);
        lineRenderer.SetPosition(0, Vector3.zero);
        lineRenderer.SetPosition(1, Vector3.zero);
    }
}
