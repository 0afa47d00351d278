/*
 * Marks a minimap object with its floor so MiniMapManager can show and hide it by floor.
 */
using UnityEngine;

public class MiniMapData : MonoBehaviour
{
    public FloorType floor;
    public Transform cameraGlobalPosition;
}
