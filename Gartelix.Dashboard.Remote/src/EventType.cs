/*
 * Three notification kinds, numbered 0, 1 and 2 in declaration order.
 */
namespace Gartelix.Dashboard.Remote
{
    public enum EventType
    {
        DriveInserted = 0,
        DriveRemoved,
        PeriodicUpdate
    }
}
