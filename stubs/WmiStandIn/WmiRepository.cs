// WMI stand-in: the repository that the stand-in answers from, a JSON file that
// IXVEVO_WMI_REPOSITORY names (repository.json beside this file is the one PC of the runs and tests):
//   { "<namespace>": { "<class>": [ { "<property>": { "<CIM type>": <value> }, … }, … ] } }
// CIM types: boolean, uint8 … sint64, real32, real64, char16 (one-letter string), string, datetime,
// reference, and arrays of them ("uint16[]"); uint8[] is written as hex. A class with no instances
// is an empty list.
using System.Management;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace IXVEVO.WmiStandIn;

internal sealed class WmiRepository
{
    internal const string PathVariable = "IXVEVO_WMI_REPOSITORY";

    private readonly string _path;
    private readonly JsonObject _root;

    private WmiRepository(string path, JsonObject root)
    {
        _path = path;
        _root = root;
    }

    /// <summary>Reads the file again on each use, so what a provider saved is what the next query sees. Without the variable there is no namespace.</summary>
    internal static WmiRepository Load()
    {
        var path = Environment.GetEnvironmentVariable(PathVariable);
        return string.IsNullOrEmpty(path)
            ? new WmiRepository(null, new JsonObject())
            : new WmiRepository(path, JsonNode.Parse(File.ReadAllText(path))!.AsObject());
    }

    internal void Save()
    {
        File.WriteAllText(_path, _root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    /// <summary>The instances of a class, each with every property that the class's instances name (null where one has no value).</summary>
    internal List<ManagementObject> GetInstances(string namespacePath, string className)
    {
        var instances = Class(namespacePath, className).Select(instance => instance!.AsObject()).ToList();
        var properties = instances.SelectMany(instance => instance.Select(property => property.Key))
            .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        return instances.Select((instance, index) => new ManagementObject(namespacePath, className, index,
                properties.ToDictionary(name => name, name => ToValue(Find(instance, name)?.AsObject()))))
            .ToList();
    }

    /// <summary>Writes a value into the instance that target was read from, keeping the property's CIM type; Save keeps it.</summary>
    internal void SetValue(ManagementObject target, string propertyName, object value)
    {
        var typedValue = Find(Class(target.NamespacePath, target.ClassName)[target.Index]!.AsObject(), propertyName)!.AsObject();
        var cimType = typedValue.First().Key;
        typedValue[cimType] = value is byte[] bytes ? Convert.ToHexString(bytes) : JsonSerializer.SerializeToNode(value);
    }

    private JsonArray Class(string namespacePath, string className)
    {
        var classes = Find(_root, namespacePath) as JsonObject
            ?? throw new ManagementException(ManagementStatus.InvalidNamespace, $"Invalid namespace {namespacePath}");
        return Find(classes, className) as JsonArray
            ?? throw new ManagementException(ManagementStatus.InvalidClass, $"Invalid class {className} in {namespacePath}");
    }

    private static JsonNode Find(JsonObject names, string name)
    {
        return names.FirstOrDefault(entry => string.Equals(entry.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
    }

    private static readonly Dictionary<string, (Type Type, Func<JsonElement, object> Read)> CimTypes = new()
    {
        ["boolean"] = (typeof(bool), value => value.GetBoolean()),
        ["uint8"] = (typeof(byte), value => value.GetByte()),
        ["sint8"] = (typeof(sbyte), value => value.GetSByte()),
        ["uint16"] = (typeof(ushort), value => value.GetUInt16()),
        ["sint16"] = (typeof(short), value => value.GetInt16()),
        ["uint32"] = (typeof(uint), value => value.GetUInt32()),
        ["sint32"] = (typeof(int), value => value.GetInt32()),
        ["uint64"] = (typeof(ulong), value => value.GetUInt64()),
        ["sint64"] = (typeof(long), value => value.GetInt64()),
        ["real32"] = (typeof(float), value => value.GetSingle()),
        ["real64"] = (typeof(double), value => value.GetDouble()),
        ["char16"] = (typeof(char), value => value.GetString()![0]),
        ["string"] = (typeof(string), value => value.GetString()),
        ["datetime"] = (typeof(string), value => value.GetString()),
        ["reference"] = (typeof(string), value => value.GetString())
    };

    /// <summary>The .NET value of { "CIM type": value }, boxed as WMI boxes it (uint16 as ushort, uint16[] as ushort[] …).</summary>
    private static object ToValue(JsonObject typedValue)
    {
        if (typedValue == null)
            return null;
        var (cimType, node) = typedValue.First();
        var isArray = cimType.EndsWith("[]", StringComparison.Ordinal);
        if (!CimTypes.TryGetValue(isArray ? cimType[..^2] : cimType, out var type))
            throw new InvalidDataException($"Unknown CIM type {cimType} in the WMI repository");
        if (node == null)
            return null;
        if (!isArray)
            return type.Read(node.GetValue<JsonElement>());
        if (type.Type == typeof(byte))
            return Convert.FromHexString(string.Concat(node.GetValue<string>().Where(c => !char.IsWhiteSpace(c))));

        var items = node.AsArray();
        var array = Array.CreateInstance(type.Type, items.Count);
        for (var i = 0; i < items.Count; i++)
            array.SetValue(type.Read(items[i]!.GetValue<JsonElement>()), i);
        return array;
    }
}
