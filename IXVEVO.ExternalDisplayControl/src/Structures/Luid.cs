/*
 * Holds a 64-bit locally unique identifier as unsigned low and signed high halves.
 */
namespace IXVEVO.ExternalDisplayControl.Structures
{
    public struct Luid
    {
        public uint LowPart;
        public int HighPart;
    }
}
