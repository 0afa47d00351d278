/*
 * Clicking the Button on the minimap toggles it between a small default rect and a large zoomed
 * rect, each with its own size and anchored position. On zoom-in the player icon's position is
 * rescaled from the small size to the large one. On zoom-out the icon returns to the position
 * recorded in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DemoScripts
{
    /// <summary>
    /// Toggles between zoomed-in and default views while keeping the player icon centered or mapped accurately.
    /// </summary>
    public class MinimapZoom : MonoBehaviour
    {
        public RectTransform minimap;
        public RectTransform playerIcon;

        public Vector2 zoomedInSize = new Vector2(1200, 1050);
        public Vector2 zoomedOutSize = new Vector2(300, 300); // Default size

        public Vector2 zoomedInPosition = new Vector2(0, 0);
        public Vector2 zoomedOutPosition = new Vector2(300, -150);

        private bool isZoomedIn = false;
        /// <summary>
        /// Icon position captured once in Start and restored on every zoom-out.
        /// </summary>
        private Vector2 originalPlayerPosition;

        void Start()
        {
            originalPlayerPosition = playerIcon.anchoredPosition;
            AddClickListeners();
        }

        void AddClickListeners()
        {
            minimap.GetComponent<Button>().onClick.AddListener(ToggleZoom);
        }

        void ToggleZoom()
        {
            if (isZoomedIn)
            {
                minimap.sizeDelta = zoomedOutSize;
                minimap.anchoredPosition = zoomedOutPosition;
                playerIcon.anchoredPosition = originalPlayerPosition;
            }
            else
            {
                minimap.sizeDelta = zoomedInSize;
                minimap.anchoredPosition = zoomedInPosition;
                // Example with the defaults: an icon at (150, -90) in the 300x300 map normalizes
                // to (0.5, -0.3) and lands at (600, -315) in the 1200x1050 map.
                Vector2 normalizedPosition = GetNormalizedPosition(playerIcon.anchoredPosition, zoomedOutSize);
                playerIcon.anchoredPosition = GetScaledPosition(normalizedPosition, zoomedInSize);
            }

            isZoomedIn = !isZoomedIn;
        }

        private Vector2 GetNormalizedPosition(Vector2 position, Vector2 size)
        {
            return new Vector2((position.x / size.x), (position.y / size.y));
        }

        private Vector2 GetScaledPosition(Vector2 normalizedPosition, Vector2 size)
        {
            return new Vector2(normalizedPosition.x * size.x, normalizedPosition.y * size.y);
        }
    }
}
