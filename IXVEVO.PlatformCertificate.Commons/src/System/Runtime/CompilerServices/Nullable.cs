/*
 * Declares three internal attribute classes, each of which only keeps its constructor argument in
 * a public readonly field so it can be read back later.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// https://github.com/dotnet/roslyn/blob/main/docs/features/nullable-metadata.md
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// The value that the constructor records.
        /// </summary>
        public readonly int Version;

        /// <summary>
        /// The version number is stored unchanged.
        /// </summary>
        public RefSafetyRulesAttribute(int p)
        {
            Version = p;
        }
    }

    /// <summary>
    /// https://github.com/dotnet/roslyn/blob/main/docs/features/nullable-metadata.md
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// The value that the constructor records.
        /// </summary>
        public readonly byte Flag;

        /// <summary>
        /// The flag byte is kept exactly as given, with no range check.
        /// </summary>
        public NullableContextAttribute(byte p)
        {
            Flag = p;
        }
    }

    /// <summary>
    /// https://github.com/dotnet/roslyn/blob/main/docs/features/nullable-metadata.md
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// The value that the constructor records.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single byte is wrapped into a one-element array, so p = 2 becomes {2}, and both
        /// constructors expose the flags in the same array form.
        /// </summary>
        public NullableAttribute(byte p)
        {
            NullableFlags = new byte[1] { p };
        }

        /// <summary>
        /// The array is stored by reference, so its length and contents are whatever the caller
        /// passed, including null.
        /// </summary>
        public NullableAttribute(byte[] p)
        {
            NullableFlags = p;
        }
    }
}
