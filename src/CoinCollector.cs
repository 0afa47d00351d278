using UnityEngine;
using System.Collections;

public class CoinCollector : MonoBehaviour
{
    [Header("Required References")]
    public RectTransform coinFlyUIPrefab;
    public Canvas mainCanvas;
    public RectTransform coinTargetUI; // Where the UI coin should fly to

    [Header("Settings")]
    public float flyDuration = 1.5f;

    private void OnMouseDown()
    {
        Vector3 targetWorldPos = transform.position;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(targetWorldPos);

        // Spawn UI coin at original position
        RectTransform flyCoin = Instantiate(coinFlyUIPrefab, mainCanvas.transform).GetComponent<RectTransform>();
        flyCoin.position = screenPos;  // Spawn from original position

        // Move UI coin to the target position
        StartCoroutine(MoveCoin(flyCoin, coinTargetUI));
    }

    private IEnumerator MoveCoin(RectTransform flyCoin, RectTransform target)
    {
        // The target's screen point is taken once, so a target that moves during the flight is not
        // followed. On the screen-space canvas a UI position already is a screen point.
        Vector3 targetScreenPos = target.position;
        float time = 0f;
        Vector3 startPos = flyCoin.position;

        while (time < flyDuration)
        {
            flyCoin.position = Vector3.Lerp(startPos, targetScreenPos, time / flyDuration);
            time += Time.deltaTime;
            yield return null;
        }

        // The coin is snapped to the end point before it is destroyed, because the loop stops
        // short of t equal to 1.
        flyCoin.position = targetScreenPos;
        Destroy(flyCoin.gameObject);
    }
}
