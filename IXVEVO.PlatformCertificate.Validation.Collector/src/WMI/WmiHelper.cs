/*
 * Thin wrappers over single System.Management calls behind IWmiHelper, adding no error handling;
 * Win32VideoControllerService reads every property through GetSafeValueOrNull.
 */
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI
{
    /// <summary>
    ///     WMI helper
    /// </summary>
    public class WmiHelper : IWmiHelper
    {
        /// <inheritdoc cref="IWmiHelper.GetSafeValueOrNull{T}" />
        public T? GetSafeValueOrNull<T>(ManagementObject managementObject, string qualifier)
        {
            var value = managementObject[qualifier];
            // With T unconstrained, T? is T itself for value types, so a null WMI value gives 0 or
            // false rather than null. A non-null value is unboxed, so T must match its exact boxed
            // type; for example, a UInt32 property read as ulong throws InvalidCastException.
            return value != null ? (T) value : default;
        }

        /// <inheritdoc cref="IWmiHelper.CreateManagementClass" />
        public ManagementClass CreateManagementClass(ManagementScope scope, string className)
        {
            return new ManagementClass(scope, new ManagementPath(className), null);
        }

        /// <inheritdoc cref="IWmiHelper.SetPropertyValue" />
        public void SetPropertyValue(ManagementClass managementClass, string propertyName, object value)
        {
            managementClass[propertyName] = value;
        }

        /// <inheritdoc cref="IWmiHelper.GetMethodParameters" />
        public ManagementBaseObject GetMethodParameters(ManagementObject managementObject, string methodName)
        {
            return managementObject.GetMethodParameters(methodName);
        }

        /// <inheritdoc cref="IWmiHelper.InvokeMethod" />
        public ManagementBaseObject InvokeMethod(ManagementObject instance, string methodName, ManagementBaseObject methodParams)
        {
            return instance.InvokeMethod(methodName, methodParams, null);
        }
    }
}
