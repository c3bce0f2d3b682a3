/*
 * Holds three optional MAC strings for a component; the attribute builder reads only the first
 * non-empty one.
 */
namespace IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

public class Address
{
    public Address(string? ethernetMac, string? wlanMac, string? bluetoothMac)
    {
        EthernetMac = ethernetMac;
        WlanMac = wlanMac;
        BluetoothMac = bluetoothMac;
    }

    public string? EthernetMac { get; }
    public string? WlanMac { get; }
    public string? BluetoothMac { get; }
}
