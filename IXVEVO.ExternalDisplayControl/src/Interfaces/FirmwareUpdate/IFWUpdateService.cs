/*
 * Declares firmware update work: the recipe check and the package version read are asynchronous
 * and cancellable, while listing flashing modes and downloading firmware run synchronously and
 * report through a bool or a FirmwareFlashStatus.
 */
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXVEVO.ExternalDisplayControl.Interfaces.FirmwareUpdate
{
    /// <summary>
    /// Monitor firmware download and flashing (FWUpdateService).
    /// </summary>
    public interface IFWUpdateService
    {
        Task<FirmwareUpdateError> CheckRecipeXml(CancellationToken token);
        FirmwareFlashStatus DownloadFirmware(FlashingModes mode, string[] arguments = null);
        bool GetFlashingModes(out List<FlashingModes> flashingModes);
        Task<string> GetRecipePackageVersion(CancellationToken token);
    }
}
