/// <summary>
/// Two floor kinds: the exterior and the first floor.
/// </summary>
public enum FloorType
{
    Exterior,
    FirstFloor
}
