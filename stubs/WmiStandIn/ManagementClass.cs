// WMI stand-in (System.Management): a class of the repository, for its instances and methods.
using IXVEVO.WmiStandIn;

namespace System.Management;

public class ManagementClass : ManagementObject
{
    /// <summary>A full path, e.g. \\machine\root\wmi:ClassName.</summary>
    public ManagementClass(string path)
        : this(new ManagementPath(path))
    {
    }

    public ManagementClass(string scope, string path, ObjectGetOptions options)
        : this(new ManagementScope(scope), new ManagementPath(path), options)
    {
    }

    /// <summary>
    /// options is ignored in this stub, whereas System.Management applies the ObjectGetOptions when
    /// it binds the class.
    /// </summary>
    public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        : base(path.NamespacePath ?? scope.NamespacePath, path.ClassName)
    {
    }

    private ManagementClass(ManagementPath path)
        : base(path.NamespacePath ?? ManagementScope.DefaultNamespace, path.ClassName)
    {
    }

    public ManagementObjectCollection GetInstances()
    {
        return new ManagementObjectCollection(WmiRepository.Load().GetInstances(NamespacePath, ClassName));
    }
}
