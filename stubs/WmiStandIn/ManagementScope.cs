// WMI stand-in (System.Management): a namespace of the repository, and paths to its classes.
namespace System.Management;

/// <summary>A WMI namespace on this machine, e.g. root\CIMV2, \\.\root\WMI or root/IXVEVO/….</summary>
public class ManagementScope
{
    internal const string DefaultNamespace = @"root\cimv2";
    internal readonly string NamespacePath;

    public ManagementScope(string path)
    {
        NamespacePath = ManagementPath.ToNamespace(path);
    }
}

/// <summary>[\\server\]namespace:class[.keys], or a class name alone.</summary>
public class ManagementPath
{
    private readonly string _path;
    internal readonly string NamespacePath;
    internal readonly string ClassName;

    public ManagementPath(string path)
    {
        _path = path;
        var colon = path.IndexOf(':');
        if (colon >= 0)
            NamespacePath = ToNamespace(path[..colon]);
        var className = path[(colon + 1)..];
        var dot = className.IndexOf('.');
        ClassName = dot >= 0 ? className[..dot] : className;
    }

    public override string ToString() => _path;

    /// <summary>Drops a leading \\server (this machine is the only one) and writes / as \.</summary>
    internal static string ToNamespace(string path)
    {
        var namespacePath = path.Replace('/', '\\');
        if (!namespacePath.StartsWith(@"\\", StringComparison.Ordinal))
            return namespacePath;
        var end = namespacePath.IndexOf('\\', 2);
        return end < 0 ? string.Empty : namespacePath[(end + 1)..];
    }
}
