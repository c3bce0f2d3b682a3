// WMI stand-in (System.Management): runs a WQL SELECT on the repository.
using System.Collections;
using IXVEVO.WmiStandIn;

namespace System.Management;

public class ManagementObjectSearcher : IDisposable
{
    private readonly string _namespacePath;
    private readonly string _query;

    /// <summary>A query on root\cimv2.</summary>
    public ManagementObjectSearcher(string queryString)
        : this(ManagementScope.DefaultNamespace, queryString)
    {
    }

    public ManagementObjectSearcher(string scope, string queryString)
        : this(new ManagementScope(scope), new ObjectQuery(queryString))
    {
    }

    public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
    {
        _namespacePath = scope.NamespacePath;
        _query = query.Text;
    }

    public ManagementObjectCollection Get()
    {
        return new ManagementObjectCollection(WqlQuery.Parse(_query).Run(WmiRepository.Load(), _namespacePath));
    }

    public void Dispose()
    {
    }
}

public class ObjectQuery
{
    internal readonly string Text;

    public ObjectQuery(string query) => Text = query;
}

/// <summary>The objects that a query or GetInstances returned.</summary>
public class ManagementObjectCollection : IEnumerable, IDisposable
{
    private readonly List<ManagementBaseObject> _objects;

    internal ManagementObjectCollection(IEnumerable<ManagementBaseObject> objects) => _objects = objects.ToList();

    public int Count => _objects.Count;

    public IEnumerator<ManagementBaseObject> GetEnumerator() => _objects.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
    }
}

/// <summary>Passed as null by the callers: defaults.</summary>
public class ObjectGetOptions
{
}

/// <summary>Passed as null by the callers: defaults.</summary>
public class InvokeMethodOptions
{
}
