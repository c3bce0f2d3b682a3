/*
 * Name and value strings, turned one-to-one into encoded Properties entries.
 */
namespace IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

public class Property
{
    public Property(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }
    public string Value { get; }
}
