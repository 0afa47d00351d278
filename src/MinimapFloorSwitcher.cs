/*
 * Detects which way the Player-tagged collider crosses this trigger and raises a floor change. The
 * side is remembered on entry and compared on exit. Entering on the entry side and leaving on the
 * other raises floorEntry, the reverse raises floorExit, and leaving on the same side raises
 * nothing.
 */
using System;
using UnityEngine;

public class MinimapFloorSwitcher : MonoBehaviour
{
    [Header("Floor Configuration")]
    [SerializeField] private FloorType floorEntry;
    [SerializeField] private FloorType floorExit;

    [Header("Direction Setup")]
    [Tooltip("Local forward direction considered as entry side (usually Z+).")]
    [SerializeField] private Vector3 entryDirection = Vector3.forward;

    [Header("Debugging")]
    [SerializeField] private bool debug;

    /// <summary>
    /// Written by OnTriggerEnter and read by OnTriggerExit.
    /// </summary>
    private bool lastEnteredFromEntrySide = false;

    public event Action<FloorType> OnTriggerFloorLevel;

    void OnTriggerEnter(Collider other)
    {
        if (!IsPlayer(other)) return;

        Vector3 playerPos = other.transform.position;
        bool fromEntrySide = IsFromEntrySide(playerPos);

        // Save entry side state at trigger entry
        lastEnteredFromEntrySide = fromEntrySide;

        if (debug)
            Debug.Log($"Entered from {(fromEntrySide ? "ENTRY" : "EXIT")} side");
    }

    void OnTriggerExit(Collider other)
    {
        if (!IsPlayer(other)) return;

        Vector3 playerPos = other.transform.position;
        bool fromEntrySide = IsFromEntrySide(playerPos);

        // Compare with the last entered side
        if (fromEntrySide != lastEnteredFromEntrySide)
        {
            TriggerFloorChange(lastEnteredFromEntrySide);
            if (debug) Debug.Log($"ChangeMiniMap to {(lastEnteredFromEntrySide ? floorEntry : floorExit)} floor");
        }
        if (debug)
            Debug.Log($"Entered from <color=green> {(lastEnteredFromEntrySide ? "ENTRY" : "EXIT")} side </color> : Exited from  <color=red> {(fromEntrySide ? "ENTRY" : "EXIT")} side</color> ");
    }

    private void TriggerFloorChange(bool fromEntry)
    {
        FloorType newFloor = fromEntry ? floorEntry : floorExit;
        OnTriggerFloorLevel?.Invoke(newFloor);
    }

    private bool IsFromEntrySide(Vector3 playerPos)
    {
        // The local entryDirection is turned into world space and compared with the direction from
        // this object's origin to the player. With Z+ as entry, a player ahead of the trigger
        // gives a positive dot product and counts as the entry side. A player exactly level with
        // the origin gives zero and counts as the exit side.
        Vector3 entryDir = transform.TransformDirection(entryDirection.normalized);
        Vector3 playerDir = (playerPos - transform.position).normalized;
        return Vector3.Dot(entryDir, playerDir) > 0;
    }

    private bool IsPlayer(Collider col)
    {
        return col.CompareTag("Player");
    }
}
