/*
 * Callback shape for drive test progress; it matches IEventsSubscriber.ReportDriveTestProgress.
 */
namespace Gartelix.Dashboard.Remote.Domain_Model
{
    public delegate void DriveTestProgresEventHandler(int percent, int status);
}
