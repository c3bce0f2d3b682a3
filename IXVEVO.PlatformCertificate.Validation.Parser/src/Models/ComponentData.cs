namespace IXVEVO.PlatformCertificate.Validation.Parser.Models;

/// <summary>
/// Represents component information from a platform certificate.
/// </summary>
public class ComponentData
{
    /// <summary>
    /// Gets or sets the component manufacturer.
    /// </summary>
    public string Manufacturer { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the component model name.
    /// </summary>
    public string Model { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the component serial number.
    /// </summary>
    public string Serial { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the component revision number.
    /// </summary>
    public string Revision { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the component address.
    /// </summary>
    public string Address { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether this component is field replaceable.
    /// </summary>
    public bool FieldReplaceable { get; set; }
}
