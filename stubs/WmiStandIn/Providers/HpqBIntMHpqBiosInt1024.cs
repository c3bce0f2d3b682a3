// WMI stand-in provider: hpqBIntM.hpqBIOSInt1024 (root\WMI), the BIOS call that the EpSC
// bootlog evidence comes from. InData (hpqBDataIn) must carry Sign 'SECU', Command 0x20018,
// CommandType 0 and Size = the length of hpqBData = [1] + a 32-byte nonce. The answer is OutData
// {rwReturnCode, Data}: a 1024-byte block that starts with the 645-byte evidence
//   version 1, ECR0 (152), ECR1 (300), the nonce (32), SHA-384 of the Attestation certificate (48),
//   the UUID (16, little-endian fields), signature r and s (48 each, ECDSA P-384 over bytes 0..548)
// built from the repository: the ECRs are the invoked hpqBIntM instance's EpscEcr0 and EpscEcr1,
// the certificate is HP_BIOSSetting "IXVEVO EpSC Attestation Certificate" (base64 DER), the UUID
// is Win32_ComputerSystemProduct.UUID, and the signing key is the instance's EpscAttestationKey
// (PEM), the device's secret that belongs to that certificate.
// rwReturnCode: 0 done, 3 unknown command, 5 invalid input (a bad signature word included).
using System.Management;
using System.Security.Cryptography;

namespace IXVEVO.WmiStandIn.Providers;

internal sealed class HpqBIntMHpqBiosInt1024 : IMethodProvider
{
    private const uint GetDeviceIdentity = 0x20018;
    private const uint Done = 0, UnknownCommand = 3, InvalidInput = 5;

    public string Namespace => @"root\WMI";

    public string ClassName => "hpqBIntM";

    public string MethodName => "hpqBIOSInt1024";

    public ManagementBaseObject Invoke(WmiRepository repository, ManagementObject target, ManagementBaseObject inParameters)
    {
        var (code, data) = Run(repository, target, inParameters["InData"] as ManagementBaseObject);
        var outData = new ManagementBaseObject(new Dictionary<string, object> { ["rwReturnCode"] = code, ["Data"] = data });
        return new ManagementBaseObject(new Dictionary<string, object> { ["OutData"] = outData });
    }

    private static (uint Code, byte[] Data) Run(WmiRepository repository, ManagementObject target, ManagementBaseObject inData)
    {
        var payload = inData?["hpqBData"] as byte[];
        if (inData?["Sign"] is not byte[] sign || !sign.SequenceEqual("SECU"u8.ToArray()) || payload == null
            || Convert.ToUInt32(inData["Size"]) != payload.Length || Convert.ToUInt32(inData["CommandType"]) != 0)
            return (InvalidInput, null);
        if (Convert.ToUInt32(inData["Command"]) != GetDeviceIdentity)
            return (UnknownCommand, null);
        if (payload.Length != 33 || payload[0] != 1)
            return (InvalidInput, null);

        var attestationCertificate = Convert.FromBase64String((string)repository.GetInstances(@"root\IXVEVO\InstrumentedBIOS", "HP_BIOSSetting")
            .First(setting => (string)setting["Name"] == "IXVEVO EpSC Attestation Certificate")["Value"]);
        var uuid = Guid.Parse((string)repository.GetInstances(@"root\CIMV2", "Win32_ComputerSystemProduct")[0]["UUID"]);
        byte[] signed = [1, .. (byte[])target["EpscEcr0"], .. (byte[])target["EpscEcr1"], .. payload[1..],
            .. SHA384.HashData(attestationCertificate), .. uuid.ToByteArray()];

        using var key = ECDsa.Create();
        key.ImportFromPem((string)target["EpscAttestationKey"]);
        var block = new byte[1024];
        signed.CopyTo(block, 0);
        key.SignData(signed, HashAlgorithmName.SHA384, DSASignatureFormat.IeeeP1363FixedFieldConcatenation).CopyTo(block, signed.Length);
        return (Done, block);
    }
}
