/*
 * Declares awaitable notifications for startup and for an item's upload, download or save, each
 * given its item type and pin.
 */
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
  public interface INotificationManager
  {
    Task NotifyStartup();
    Task NotifyUpload(DataObjects.SyncronizationItemType itemType, string pin);
    Task NotifyDownload(DataObjects.SyncronizationItemType itemType, string pin);
    Task NotifySaved(DataObjects.SyncronizationItemType itemType, string pin);
  }
}
