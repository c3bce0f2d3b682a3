/*
 * Runs WMI queries or class lookups and returns the resulting objects. The methods that take a
 * scope use root\CIMV2 when none is given.
 */
using System.Management;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

public interface IWmiManagementObjectService
{
    ICollection<ManagementBaseObject> GetManagementBaseObjects(string query);

    ICollection<ManagementBaseObject> GetManagementBaseObjectsWithScope(string className,
        string scope = "root\\CIMV2");

    ManagementObjectCollection GetManagementObjectCollection(string className, string scope = "root\\CIMV2");
}
