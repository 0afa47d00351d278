/*
 * Each frame, places a marker on a minimap by mapping the player's world X and Z between two world
 * corner objects onto the rect between two minimap corner rects. It then turns the marker to match
 * the player's heading, and clamping keeps the marker inside the corners when the player leaves
 * that area.
 */
using UnityEngine;

namespace DemoScripts
{
    /// <summary>
    /// This will rotate the marker icon on the mini-map based on the player's Y-axis orientation in the game world.
    /// </summary>
    public class Minimap : MonoBehaviour
    {
        public Transform worldMinCube;
        public Transform worldMaxCube;
        public RectTransform minimapMinCube;
        public RectTransform minimapMaxCube;
        public Transform player;
        public RectTransform marker;

        void Update()
        {
            Vector2 worldMin = new Vector2(worldMinCube.position.x, worldMinCube.position.z);
            Vector2 worldMax = new Vector2(worldMaxCube.position.x, worldMaxCube.position.z);

            Vector2 minimapMin = minimapMinCube.anchoredPosition;
            Vector2 minimapMax = minimapMaxCube.anchoredPosition;

            Vector2 playerPosition = new Vector2(player.position.x, player.position.z);

            // Clamp player position within world bounds
            playerPosition.x = Mathf.Clamp(playerPosition.x, worldMin.x, worldMax.x);
            playerPosition.y = Mathf.Clamp(playerPosition.y, worldMin.y, worldMax.y);

            // Calculate normalized position
            float normalizedX = Mathf.InverseLerp(worldMin.x, worldMax.x, playerPosition.x);
            // Each axis becomes 0..1 between the corners. For example, world X from -50 to 50 with
            // the player at 25 gives 0.75, which with minimap X from 0 to 200 puts the marker at
            // 150.
            float normalizedZ = Mathf.InverseLerp(worldMin.y, worldMax.y, playerPosition.y);

            // Map to minimap
            float minimapX = Mathf.Lerp(minimapMin.x, minimapMax.x, normalizedX);
            float minimapZ = Mathf.Lerp(minimapMin.y, minimapMax.y, normalizedZ);

            marker.gameObject.SetActive(true);
            marker.anchoredPosition = new Vector2(minimapX, minimapZ);
            if (marker != null)
            {
                // World yaw turns clockwise seen from above, while a UI Z rotation turns
                // counter-clockwise on screen, hence the negated angle.
                marker.localEulerAngles = new Vector3(0, 0, -player.eulerAngles.y);
            }
        }
    }
}
