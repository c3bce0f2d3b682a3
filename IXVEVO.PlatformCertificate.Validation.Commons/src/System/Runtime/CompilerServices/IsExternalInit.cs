/*
 * Declaring this type lets init accessors compile on frameworks lacking it.
 */
namespace System.Runtime.CompilerServices
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IsExternalInit
    {
    }
}
