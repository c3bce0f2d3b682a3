/*
 * Pairs a class registry string with a class value string; component matching elsewhere compares
 * only the value string.
 */
namespace IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

public class ComponentClass
{
    public ComponentClass(string componentClassRegistry, string componentClassValue)
    {
        ComponentClassRegistry = componentClassRegistry;
        ComponentClassValue = componentClassValue;
    }

    public string ComponentClassRegistry { get; }
    public string ComponentClassValue { get; }
}
