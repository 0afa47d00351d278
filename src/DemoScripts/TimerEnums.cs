/*
 * Two timer scopes, local and global, as enum values.
 */
namespace DemoScripts
{
    public enum TimerEnums
    {
        local,
        global
    }
}
