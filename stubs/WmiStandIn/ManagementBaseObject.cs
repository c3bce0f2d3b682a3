// WMI stand-in (System.Management): an object's property values, as read from the repository or
// set by the caller.
namespace System.Management;

/// <summary>
/// Property values by name; WMI names are case-insensitive. An object read from the repository
/// knows its properties and fails on others, as WMI does; a method parameter object takes any.
/// </summary>
public class ManagementBaseObject : IDisposable
{
    internal readonly Dictionary<string, object> Values = new(StringComparer.OrdinalIgnoreCase);
    private readonly bool _fixedProperties;

    internal ManagementBaseObject()
    {
    }

    internal ManagementBaseObject(IDictionary<string, object> values)
    {
        foreach (var value in values)
            Values[value.Key] = value.Value;
        _fixedProperties = true;
    }

    public object this[string propertyName]
    {
        get => GetPropertyValue(propertyName);
        set => SetPropertyValue(propertyName, value);
    }

    public PropertyDataCollection Properties => new(this);

    public object GetPropertyValue(string propertyName)
    {
        if (Values.TryGetValue(propertyName, out var value) || !_fixedProperties)
            return value;
        throw new ManagementException(ManagementStatus.NotFound, $"Not found: property {propertyName}");
    }

    public void SetPropertyValue(string propertyName, object propertyValue)
    {
        if (_fixedProperties && !Values.ContainsKey(propertyName))
            throw new ManagementException(ManagementStatus.NotFound, $"Not found: property {propertyName}");
        Values[propertyName] = propertyValue;
    }

    public void Dispose()
    {
    }
}

/// <summary>The properties of an object, by name.</summary>
public class PropertyDataCollection
{
    private readonly ManagementBaseObject _owner;

    internal PropertyDataCollection(ManagementBaseObject owner) => _owner = owner;

    public PropertyData this[string propertyName] => new(_owner.GetPropertyValue(propertyName));
}

/// <summary>One property's value.</summary>
public class PropertyData
{
    internal PropertyData(object value)
    {
        Value = value;
    }

    public object Value { get; }
}
