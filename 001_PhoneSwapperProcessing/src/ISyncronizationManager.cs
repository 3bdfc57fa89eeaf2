/*
 * Declares awaitable item synchronization: listing available descriptions, downloading, uploading,
 * applying an item to the device, and reading one from it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
  public interface ISyncronizationManager
  {
    Task<IEnumerable<DataObjects.SyncronizationItemDescription>> GetAvailableSyncronizationItems();
    /// <summary>
    /// A description found by listing is turned into a full item here.
    /// </summary>
    Task<DataObjects.SyncronizationItem> DownloadSyncronizationItem(DataObjects.SyncronizationItemDescription item);
    Task UploadSyncronizationItem(DataObjects.SyncronizationItem item);
    Task SyncronizeWithDevice(DataObjects.SyncronizationItem syncronizationItem);
    /// <summary>
    /// Reads the item of the given type from the device itself rather than from the available list.
    /// </summary>
    Task<DataObjects.SyncronizationItem> GetSyncronizationItemFromDevice(DataObjects.SyncronizationItemType itemType);
  }
}
