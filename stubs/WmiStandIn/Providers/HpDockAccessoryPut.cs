// WMI stand-in provider: hp_dockaccessory.put (root\IXVEVO\InstrumentedServices\v1), the dock's
// SIAM settings call. It reads the <si:put> document in xmlDocument, checks Authenticate against
// the dock's AdminPassword where one is set, applies the values to the repository's dock and
// answers ReturnValue (Int32) and xmlResponse with one <si:put_response_value code="…"/> a value.
using System.Management;
using System.Security;
using System.Xml;
using System.Xml.Linq;

namespace IXVEVO.WmiStandIn.Providers;

internal sealed class HpDockAccessoryPut : IMethodProvider
{
    private const string Siam = "http://frameworks.hp.com/siam";
    private const int Ok = 0, NotAuthenticated = 1, InvalidValue = 2, InvalidDocument = 3;

    /// <summary>Each SIAM setting: the dock property it sets and the values it takes (null: any).</summary>
    private static readonly Dictionary<string, (string Property, string[] Allowed)> Settings = new()
    {
        ["WLAN Capability"] = ("WlanCapability", new[] { "Enable_All", "WiFi_Only", "Disable_All" }),
        ["Router SSID"] = ("RouterSSID", null),
        ["Router Password"] = ("RouterPassword", null),
        ["Bluetooth Enable"] = ("BluetoothEnable", new[] { "true", "false" }),
        ["InstaDock Enable"] = ("InstaDockEnable", new[] { "true", "false" }),
        ["InstaDock Distance"] = ("InstaDockDistance", new[] { "near", "far" }),
        ["LED Power Enable"] = ("LEDPowerEnable", new[] { "true", "false" }),
        ["LED Base Enable"] = ("LEDBaseEnable", new[] { "true", "false" })
    };

    /// <summary>Serial numbers of the docks authenticated in this process (a put with Authenticate), which then take settings marked "1, …".</summary>
    private static readonly HashSet<string> Authenticated = new();

    public string Namespace => @"root\IXVEVO\InstrumentedServices\v1";

    public string ClassName => "hp_dockaccessory";

    public string MethodName => "put";

    public ManagementBaseObject Invoke(WmiRepository repository, ManagementObject target, ManagementBaseObject inParameters)
    {
        var serialNumber = (string)target["SerialNumber"];
        var password = (string)target["AdminPassword"];
        var responses = new List<(string Name, int Code)>();
        var changed = false;
        try
        {
            var values = XElement.Parse((string)inParameters["xmlDocument"] ?? string.Empty)
                .Descendants(XName.Get("put_value", Siam))
                .Select(value => ((string)value.Attribute("name") ?? string.Empty, value.Value.Trim()));
            foreach (var (name, text) in values)
            {
                var code = Put(repository, target, serialNumber, ref password, name, text);
                changed |= code == Ok && name != "Authenticate";
                responses.Add((name, code));
            }
        }
        catch (XmlException)
        {
            responses.Add(("put", InvalidDocument));
        }

        if (changed)
            repository.Save();

        var xmlResponse = $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><si:put_response xmlns:si=\"{Siam}\">"
                          + string.Concat(responses.Select(r => $"<si:put_response_value name=\"{SecurityElement.Escape(r.Name)}\" code=\"{r.Code}\"/>"))
                          + "</si:put_response>";
        return new ManagementBaseObject(new Dictionary<string, object>
        {
            ["ReturnValue"] = responses.Any(r => r.Code == InvalidDocument) ? InvalidDocument : Ok,
            ["xmlResponse"] = xmlResponse
        });
    }

    private static int Put(WmiRepository repository, ManagementObject target, string serialNumber, ref string password, string name, string text)
    {
        var passwordSet = !string.IsNullOrEmpty(password);
        switch (name)
        {
            case "Authenticate":
                if (passwordSet && text != password)
                    return NotAuthenticated;
                Authenticated.Add(serialNumber);
                return Ok;
            case "SetCredentials":
                if (passwordSet || text.Length == 0)
                    return passwordSet ? NotAuthenticated : InvalidValue;
                password = text;
                repository.SetValue(target, "AdminPassword", password);
                return Ok;
            case "ChangeCredentials":
                var comma = text.IndexOf(',');
                if (comma < 0 || text[..comma] != (password ?? string.Empty))
                    return NotAuthenticated;
                password = text[(comma + 1)..];
                repository.SetValue(target, "AdminPassword", password);
                return Ok;
        }

        if (!Settings.TryGetValue(name, out var setting))
            return InvalidValue;
        // The value comes as "<1 when authenticated, else 0>, <value>".
        var separator = text.IndexOf(", ", StringComparison.Ordinal);
        var authenticated = separator >= 0 && text[..separator] == "1" && Authenticated.Contains(serialNumber);
        var value = separator >= 0 ? text[(separator + 2)..] : text;
        if (passwordSet && !authenticated)
            return NotAuthenticated;
        if (setting.Allowed != null && !setting.Allowed.Contains(value, StringComparer.OrdinalIgnoreCase))
            return InvalidValue;
        repository.SetValue(target, setting.Property, value);
        return Ok;
    }
}
