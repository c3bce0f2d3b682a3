// WMI stand-in (System.Management): an instance of a repository class; its methods are answered by
// the providers that MethodProviders lists.
using IXVEVO.WmiStandIn;

namespace System.Management;

public class ManagementObject : ManagementBaseObject
{
    internal readonly string NamespacePath;
    internal readonly string ClassName;
    /// <summary>Position of the instance in its class in the repository; -1 for a class object.</summary>
    internal readonly int Index = -1;

    internal ManagementObject(string namespacePath, string className, int index, IDictionary<string, object> values)
        : base(values)
    {
        NamespacePath = namespacePath;
        ClassName = className;
        Index = index;
    }

    internal ManagementObject(string namespacePath, string className)
    {
        NamespacePath = namespacePath;
        ClassName = className;
    }

    public ManagementScope Scope => new(NamespacePath);

    /// <summary>\\machine\namespace:class, followed by the instance's keys where the repository gives __RELPATH.</summary>
    public ManagementPath Path =>
        new($@"\\{Environment.MachineName}\{NamespacePath}:{(Values.TryGetValue("__RELPATH", out var relativePath) ? relativePath : ClassName)}");

    public ManagementBaseObject GetMethodParameters(string methodName)
    {
        MethodProviders.Find(NamespacePath, ClassName, methodName);
        return new ManagementBaseObject();
    }

    public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
    {
        return MethodProviders.Find(NamespacePath, ClassName, methodName).Invoke(WmiRepository.Load(), this, inParameters);
    }
}
