/*
 * Runs WQL SELECT queries against a WMI namespace and returns the results. The two methods ending
 * in BaseObjects copy every result into a new Collection before returning, so callers get an
 * already enumerated list that may be empty but is never null. GetManagementObjectCollection
 * instead returns the searcher's ManagementObjectCollection itself. Null arguments throw
 * ArgumentNullException before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI
{
    /// <summary>
    /// Service class for management objects
    /// </summary>
    public class WmiManagementObjectService : IWmiManagementObjectService
    {
        ///<inheritdoc cref="IWmiManagementObjectService.GetManagementBaseObjects" />
        public ICollection<ManagementBaseObject> GetManagementBaseObjects(string query)
        {
            if (query is null)
            {
                throw new ArgumentNullException(nameof(query));
            }
            var models = new Collection<ManagementBaseObject>();
            // Without a scope, the searcher uses the default WMI namespace.
            var managementObjectSearcher = new ManagementObjectSearcher(query);
            foreach (var o in managementObjectSearcher.Get())
            {
                models.Add(o);
            }

            return models;
        }

        ///<inheritdoc cref="IWmiManagementObjectService.GetManagementBaseObjectsWithScope" />
        public ICollection<ManagementBaseObject> GetManagementBaseObjectsWithScope(string className,string scope="root\\CIMV2")
        {
            if (className is null)
            {
                throw new ArgumentNullException(nameof(className));
            }
            
            if (scope is null)
            {
                throw new ArgumentNullException(nameof(scope));
            }
            
            var models = new Collection<ManagementBaseObject>();
            // className is inserted unchanged, so it may carry a WHERE clause, as
            // Win32VideoControllerService's does; for example, Win32_BaseBoard becomes SELECT *
            // FROM Win32_BaseBoard.
            var query = "SELECT * FROM " + className;
            var managementObjectSearcher = new ManagementObjectSearcher(scope, query);
            foreach (var o in managementObjectSearcher.Get())
            {
                models.Add(o);
            }

            return models;
        }

        ///<inheritdoc cref="IWmiManagementObjectService.GetManagementObjectCollection(string,string)" />
        public ManagementObjectCollection GetManagementObjectCollection(string className,string scope="root\\CIMV2")
        {
            if (className is null)
            {
                throw new ArgumentNullException(nameof(className));
            }
            
            if (scope is null)
            {
                throw new ArgumentNullException(nameof(scope));
            }
            
            var query = "SELECT * FROM " + className;
            var managementObjectSearcher = new ManagementObjectSearcher(scope, query);
            var managementObjectCollection = managementObjectSearcher.Get();
            // Only the searcher is disposed here; the returned collection passes to the caller,
            // who enumerates it and owns its disposal.
            managementObjectSearcher.Dispose();
            return managementObjectCollection;
        }
    }
}
