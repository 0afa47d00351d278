/*
 * Animates this RectTransform between a small and a big size. The toggle methods flip isExpanded
 * and call SetSize, which replaces any running resize coroutine with one that lerps sizeDelta
 * toward the target.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class MinimapViewToggle : MonoBehaviour
{
    [SerializeField] private Vector2 smallSize = new Vector2(200, 200);
    [SerializeField] private Vector2 bigSize = new Vector2(500, 500);
    [SerializeField] private float transitionSpeed = 5f;

    private RectTransform minimapRect;
    private bool isExpanded = false;
    private Vector2 targetSize;
    private Coroutine resizeRoutine;

    void Awake()
    {
        minimapRect = GetComponent<RectTransform>();
    }

    void Start()
    {
        // The small size is taken from the rect at start, replacing the serialized value.
        smallSize = minimapRect.sizeDelta;
    }

    public void ToggleMinimap()
    {
        isExpanded = !isExpanded;
        Vector2 newSize = isExpanded ? bigSize : smallSize;
        SetSize(newSize);
    }

    public void BigSize()
    {
        if (!isExpanded)
        {
            isExpanded = !isExpanded;
            SetSize(bigSize);
        }
    }

    public void SmallSize()
    {
        if (isExpanded)
        {
            isExpanded = !isExpanded;
            SetSize(smallSize);
        }
    }

    private void SetSize(Vector2 targetSize)
    {
        // Stopping the old coroutine lets the new one start from the current, partly resized size.
        if (resizeRoutine != null)
            StopCoroutine(resizeRoutine);

        resizeRoutine = StartCoroutine(SmoothResize(targetSize));
    }

    private IEnumerator SmoothResize(Vector2 targetSize)
    {
        Vector2 initialSize = minimapRect.sizeDelta;
        float t = 0f;
        while (t < 1f)
        {
            // t reaches 1 after about 1/transitionSpeed seconds, which is 0.2 s at the default of
            // 5.
            t += Time.deltaTime * transitionSpeed;
            minimapRect.sizeDelta = Vector2.Lerp(initialSize, targetSize, t);
            yield return null;
        }
        minimapRect.sizeDelta = targetSize;
        resizeRoutine = null;
    }
}
