/*
 * Pairs a getter and a setter for each of eight IT administrator settings of a monitor, addressed
 * by serial number. Every one except the speaker presence check reports a VCPErrorCode rather than
 * a bool, so callers can tell why a read or write failed. Reads return the setting as a
 * VCPSubFunction through an out parameter.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// The IT administrator settings of a monitor (ITAdminHandler).
    /// </summary>
    public interface IITAdminHandler
    {
        VCPErrorCode GetITAdminAudioMenuStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminDeviceBridgeFileTransferStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminEthernetPortStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminMicrophoneStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminPresenceDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminSpeakerStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminUSBHubMenuStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetITAdminWebCamStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Unlike the other members this returns a plain bool, so a failed check gives no error
        /// code.
        /// </summary>
        bool IsITAdminSpeakerPresent(string serialNumber);
        /// <summary>
        /// Setters take the wanted state as a VCPSubFunction and match the getters above one for
        /// one, in the same order.
        /// </summary>
        VCPErrorCode SetITAdminAudioMenuStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminDeviceBridgeFileTransferStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminEthernetPortStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminMicrophoneStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminPresenceDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminSpeakerStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminUSBHubMenuStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetITAdminWebCamStatus(string serialNumber, VCPSubFunction vcpSubFunction);
    }
}
