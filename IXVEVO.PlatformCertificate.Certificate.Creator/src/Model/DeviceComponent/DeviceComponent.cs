/*
 * Groups a platform with its component and property lists; FromDeviceComponent enumerates
 * Components and Properties, so both must be non-null.
 */
using System.Collections.Generic;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

public class DeviceComponent
{
    public DeviceComponent(Platform platform, List<Component> components, List<Property> properties)
    {
        Platform = platform;
        Components = components;
        Properties = properties;
    }

    public Platform Platform { get; }
    public List<Component> Components { get; }
    public List<Property> Properties { get; set; }
}
