/*
 * Lists four floors, First through Fourth, as enum values.
 */
namespace DemoScripts
{
    public enum FloorEnums
    {
        First,
        Second,
        Third,
        Fourth
    }
}
