using System.Management;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Wrapper over WMI calls so they can be replaced in tests.
/// </summary>
public interface IWmiHelper
{
    /// <summary>
    /// Returns null in place of the property value when there is none.
    /// </summary>
    T? GetSafeValueOrNull<T>(ManagementObject managementObject, string qualifier);

    /// <summary>
    ///     Create a management class on local the server for a given class name and scope.
    /// </summary>
    /// <param name="scope">Management scope to instantiate a management class on (CIMV2, WMI)</param>
    /// <param name="className">Class name to instantiate a management class on</param>
    ManagementClass CreateManagementClass(ManagementScope scope, string className);

    void SetPropertyValue(ManagementClass managementClass, string propertyName, object value);

    ManagementBaseObject GetMethodParameters(ManagementObject managementObject, string methodName);

    ManagementBaseObject InvokeMethod(ManagementObject instance, string methodName,
        ManagementBaseObject methodParams);
}
