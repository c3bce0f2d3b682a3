using System.Text;

namespace IXVEVO.PlatformCertificate.Collector.Tests;

/// <summary>Builds raw SMBIOS structures as the firmware lays them out.</summary>
internal static class SmBiosTables
{
    /// <summary>A formatted area of <paramref name="length"/> bytes (header included), then the string set.</summary>
    public static byte[] Structure(byte type, byte length, Action<byte[]> fill, params string[] strings)
    {
        var formatted = new byte[length];
        formatted[0] = type;
        formatted[1] = length;
        fill?.Invoke(formatted);
        var stringSet = strings.Length == 0
            ? new byte[] { 0, 0 }
            : Encoding.ASCII.GetBytes(string.Join("\0", strings) + "\0\0");
        return formatted.Concat(stringSet).ToArray();
    }

    /// <summary>
    /// A processor structure (type 4) with family 0xC6, upgrade <paramref name="upgrade"/>, and
    /// the strings socket, manufacturer, version, part number, serial.
    /// </summary>
    public static byte[] Processor(byte upgrade) =>
        Structure(4, 0x30, f => { f[6] = 0xC6; f[25] = upgrade; },
            "U3E1", " Intel(R) Corporation ", "11th Gen Intel(R) Core(TM) i7-1185G7", "To Be Filled", "CPU-SERIAL-1");

    public static readonly byte[] EndOfTable = Structure(127, 4, null);
}
