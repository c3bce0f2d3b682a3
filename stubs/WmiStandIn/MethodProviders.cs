// WMI stand-in: the methods that InvokeMethod answers. Each provider is one file under Providers/
// and is listed once in MethodProviders.All below.
using System.Management;

namespace IXVEVO.WmiStandIn;

/// <summary>Answers one method of one class, doing its work on the repository.</summary>
internal interface IMethodProvider
{
    /// <summary>For example root\WMI.</summary>
    string Namespace { get; }

    string ClassName { get; }

    string MethodName { get; }

    /// <summary>Returns the method's out parameters (new ManagementBaseObject(values)); target is the instance invoked, as read from the repository.</summary>
    ManagementBaseObject Invoke(WmiRepository repository, ManagementObject target, ManagementBaseObject inParameters);
}

internal static class MethodProviders
{
    private static readonly IMethodProvider[] All =
    [
        new Providers.HpDockAccessoryPut(),
        new Providers.HpqBIntMHpqBiosInt1024(),
    ];

    /// <summary>The provider of a method; none fails as WMI does for a method that the class lacks.</summary>
    internal static IMethodProvider Find(string namespacePath, string className, string methodName)
    {
        return All.FirstOrDefault(provider =>
                   string.Equals(provider.Namespace, namespacePath, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(provider.ClassName, className, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(provider.MethodName, methodName, StringComparison.OrdinalIgnoreCase))
               ?? throw new ManagementException(ManagementStatus.InvalidMethod, $"Invalid method {className}.{methodName} in {namespacePath}");
    }
}
