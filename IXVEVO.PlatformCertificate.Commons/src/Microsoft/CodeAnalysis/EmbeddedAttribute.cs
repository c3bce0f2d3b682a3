namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Embed
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    { }
}
