/*
 * Builds a throwaway certificate site in a temp folder, serves it through a child loopback server
 * process, and points the process environment at it. The free port is found first, because every
 * URL it yields is baked into the certificates, CRLs and extensions that WriteSite signs. Issue
 * makes the root and two intermediates, and AddIssuerExtensions adds the authority key identifier,
 * AIA and CRL distribution point to both the intermediates and the platform certificates.
 * PlatformCertificateUnder re-signs a Certificate.Creator certificate under each intermediate. The
 * constructor returns only after the server answers a request, and Dispose stops it and removes
 * the whole folder.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Platform = IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.Platform;

namespace IXVEVO.PlatformCertificate.Oss.Tests;

/// <summary>
/// The site of the tests, made afresh for the port the loopback server gets: a test root served
/// where the development root is expected (info/root_ps1.cer), an intermediate and a revoked
/// intermediate (pki/, with their AIA URL and CRL distribution point on the server), the root's
/// CRL listing the revoked one, platform certificates that Certificate.Creator builds, each reissued under an
/// intermediate, and the OSS folder (oss/) with the client, the repository PC's package and a
/// purchase order. Sets the settings that point the module at the server.
/// </summary>
public sealed class OssSite : IDisposable
{
    public const string ClientId = "test-client";
    public const string ClientSecret = "test-secret";
    public const string Serial = "5CG4127HXT";
    public const string Product = "7Q2K3LT#ABA";

    /// <summary>
    /// The loopback server child process. It is started once per site and killed in Dispose.
    /// </summary>
    private readonly Process _server;

    public string Url { get; }
    /// <summary>
    /// Each site gets its own fresh temp directory. Everything generated goes under it: the served
    /// site, the platform certificates and the tests' download folders. Dispose deletes it
    /// recursively.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// The file name matches the one WriteSite derives for the first intermediate: "ICA" becomes
    /// "ica", giving pki/ica.cer.
    /// </summary>
    public string Ica => Path.Combine(Folder, "site", "pki", "ica.cer");
    public string PlatformCertificate => Path.Combine(Folder, "platform.cer");
    public string PlatformCertificateOfRevokedIca => Path.Combine(Folder, "platform-revoked-ica.cer");

    public OssSite()
    {
        // Binding to port 0 lets the OS pick a free loopback port. The listener is stopped again
        // so the server process can bind that port, and Url must be known before WriteSite runs.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = $"http://127.0.0.1:{port}";
        var site = Path.Combine(Folder, "site");
        WriteSite(site);

        var bin = AppContext.BaseDirectory;
        // The server is given the site folder and port as arguments. Its redirected output is read
        // asynchronously so the child does not stall on a full pipe.
        _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(bin, "LoopbackServer.dll")}\" \"{site}\" {port}") { RedirectStandardOutput = true });
        _server.BeginOutputReadLine();
        using var client = new HttpClient();
        // Polls the served root until it answers. For i from 0 to 99 a failed request is swallowed
        // and followed by a 200 ms sleep. At i = 100 the filter is false, so the 101st failure
        // propagates after about 20 seconds of waiting.
        for (var i = 0; ; i++)
        {
            try
            {
                client.GetByteArrayAsync(Url + "/info/root_ps1.cer").GetAwaiter().GetResult();
                break;
            }
            catch (HttpRequestException) when (i < 100)
            {
                Thread.Sleep(200);
            }
        }

        // These variables are process-wide, so every PowerShell runspace the tests create later in
        // this process sees them.
        Environment.SetEnvironmentVariable("IXVEVO_DEV_PKI_SITE", Url);
        Environment.SetEnvironmentVariable("IXVEVO_WMI_REPOSITORY", Path.Combine(bin, "repository.json"));
    }

    public void Dispose()
    {
        // Kills the server before deleting the folder it serves from.
        _server.Kill();
        _server.Dispose();
        Directory.Delete(Folder, true);
    }

    private void WriteSite(string site)
    {
        Directory.CreateDirectory(Path.Combine(site, "info"));
        Directory.CreateDirectory(Path.Combine(site, "pki"));
        var rootKey = NewKey();
        // The root is self-signed with serial 1. Since no issuer certificate is passed, it gets no
        // AIA, CRL distribution point or authority key identifier.
        var root = Issue(1, "CN=IXVEVO Test Root CA", rootKey.Public, "CN=IXVEVO Test Root CA", rootKey, null);
        File.WriteAllBytes(Path.Combine(site, "info", "root_ps1.cer"), root.GetEncoded());

        // The root's CRL stays open through the loop so the revoked intermediate can be added. It
        // is only signed and written after the loop.
        var crl = new X509V2CrlGenerator();
        crl.SetIssuerDN(root.SubjectDN);
        crl.SetThisUpdate(DateTime.UtcNow.AddDays(-1));
        crl.SetNextUpdate(DateTime.UtcNow.AddDays(30));
        // Two intermediates, serials 2 and 3, each owning the platform certificate file it signs.
        foreach (var (name, serial, file) in new[] { ("IXVEVO Test ICA", 2, PlatformCertificate), ("IXVEVO Test Revoked ICA", 3, PlatformCertificateOfRevokedIca) })
        {
            var key = NewKey();
            // Strips the common prefix, replaces spaces with hyphens and lowercases: "Revoked ICA"
            // becomes "revoked-ica". The result names the .cer and .crl files under pki/.
            var fileName = name.Replace("IXVEVO Test ", "").Replace(' ', '-').ToLowerInvariant();
            // Each intermediate's AIA and CRL distribution point point at the root certificate and
            // root.crl on the server.
            var ica = Issue(serial, "CN=" + name, key.Public, "CN=IXVEVO Test Root CA", rootKey, root, $"{Url}/info/root_ps1.cer", $"{Url}/pki/root.crl");
            File.WriteAllBytes(Path.Combine(site, "pki", fileName + ".cer"), ica.GetEncoded());
            // The platform certificate points at its own intermediate's .cer and .crl, so an
            // online chain walk goes platform, intermediate, root.
            File.WriteAllBytes(file, PlatformCertificateUnder(ica, key, $"{Url}/pki/{fileName}.cer", $"{Url}/pki/{fileName}.crl"));

            // Each intermediate publishes an empty CRL signed with its own key, so the platform
            // certificate's revocation check has a list to fetch.
            var icaCrl = new X509V2CrlGenerator();
            icaCrl.SetIssuerDN(ica.SubjectDN);
            icaCrl.SetThisUpdate(DateTime.UtcNow.AddDays(-1));
            icaCrl.SetNextUpdate(DateTime.UtcNow.AddDays(30));
            File.WriteAllBytes(Path.Combine(site, "pki", fileName + ".crl"), icaCrl.Generate(new Asn1SignatureFactory("SHA256WITHECDSA", key.Private)).GetEncoded());
            // Only serial 3 is revoked, an hour ago, with reason KeyCompromise. The intermediate
            // with serial 2 stays valid.
            if (serial == 3)
            {
                crl.AddCrlEntry(ica.SerialNumber, DateTime.UtcNow.AddHours(-1), CrlReason.KeyCompromise);
            }
        }
        File.WriteAllBytes(Path.Combine(site, "pki", "root.crl"), crl.Generate(new Asn1SignatureFactory("SHA256WITHECDSA", rootKey.Private)).GetEncoded());

        var oss = Directory.CreateDirectory(Path.Combine(site, "oss")).FullName;
        // The credentials written here are the ClientId and ClientSecret constants the tests send.
        File.WriteAllText(Path.Combine(oss, "client.json"), $"{{\"clientId\": \"{ClientId}\", \"clientSecret\": \"{ClientSecret}\"}}");
        // The package of the known device lives at oss/<product>/<serial>/. The first
        // intermediate's platform certificate is copied there under a name built from Serial.
        File.Copy(PlatformCertificate, Path.Combine(Directory.CreateDirectory(Path.Combine(oss, Product, Serial)).FullName, $"ElviNix.{Serial}.BASE.cer"));
        // The purchase order lists two devices. Only the first has a package folder, so 5CG0000000
        // has nothing to download.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(oss, "po")).FullName, "PO-1001.txt"), $"{Serial};{Product}\n5CG0000000;{Product}\n");
    }

    private static AsymmetricCipherKeyPair NewKey()
    {
        var generator = new ECKeyPairGenerator();
        // A P-256 key from a fresh SecureRandom. Every certificate and CRL here is signed with
        // SHA256WITHECDSA over such keys.
        generator.Init(new ECKeyGenerationParameters(SecObjectIdentifiers.SecP256r1, new SecureRandom()));
        return generator.GenerateKeyPair();
    }

    private static Org.BouncyCastle.X509.X509Certificate Issue(int serial, string subject, AsymmetricKeyParameter publicKey, string issuer,
        AsymmetricCipherKeyPair issuerKey, Org.BouncyCastle.X509.X509Certificate issuerCertificate, string aia = null, string crl = null)
    {
        var generator = new X509V3CertificateGenerator();
        generator.SetSerialNumber(BigInteger.ValueOf(serial));
        generator.SetSubjectDN(new X509Name(subject));
        generator.SetIssuerDN(new X509Name(issuer));
        generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
        generator.SetPublicKey(publicKey);
        // Every certificate from Issue is a CA certificate, with a critical basic constraints
        // extension. Validity runs from a day ago to a year ahead.
        generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
        generator.AddExtension(X509Extensions.SubjectKeyIdentifier, false, X509ExtensionUtilities.CreateSubjectKeyIdentifier(publicKey));
        if (issuerCertificate != null)
        {
            // The issuer-linked extensions are only added when an issuer certificate is given,
            // that is, for the intermediates.
            AddIssuerExtensions(generator.AddExtension, issuerCertificate, aia, crl);
        }

        return generator.Generate(new Asn1SignatureFactory("SHA256WITHECDSA", issuerKey.Private));
    }

    /// <summary>
    /// Takes the add step as a delegate so one routine serves both the X.509 certificate generator
    /// and the attribute certificate generator, whose AddExtension takes the OID as a string. All
    /// three extensions are marked non-critical.
    /// </summary>
    private static void AddIssuerExtensions(Action<DerObjectIdentifier, bool, Asn1Encodable> add, Org.BouncyCastle.X509.X509Certificate issuer, string aia, string crl)
    {
        add(X509Extensions.AuthorityKeyIdentifier, false, X509ExtensionUtilities.CreateAuthorityKeyIdentifier(issuer.GetPublicKey()));
        add(X509Extensions.AuthorityInfoAccess, false, new AuthorityInformationAccess(
            new AccessDescription(AccessDescription.IdADCAIssuers, new GeneralName(GeneralName.UniformResourceIdentifier, aia))));
        add(X509Extensions.CrlDistributionPoints, false, new CrlDistPoint(new[] { new DistributionPoint(
            new DistributionPointName(new GeneralNames(new GeneralName(GeneralName.UniformResourceIdentifier, crl))), null, null) }));
    }

    /// <summary>
    /// A platform certificate of the repository's PC as Certificate.Creator builds it, issued again under the
    /// intermediate: same holder, serial, validity, attributes and extensions, plus the
    /// intermediate's key identifier, its AIA URL and the CRL distribution point, signed with its key.
    /// </summary>
    private static byte[] PlatformCertificateUnder(Org.BouncyCastle.X509.X509Certificate ica, AsymmetricCipherKeyPair icaKey, string aia, string crl)
    {
        using var ekKey = ECDsa.Create();
        // A throwaway EC endorsement key certificate, valid for a day either side of now, for the
        // creator to take the holder from.
        using var ek = new CertificateRequest("CN=EK Issuer", ekKey, HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        var device = new DeviceComponent(
            new Platform("IXVEVO", "IXVEVO Notebook 14 G3", "1.0", Serial),
            new List<Component> { new(new ComponentClass("2.23.133.18.3.1", "00030003"), "IXVEVO", "", "8A22", "PKABC123", "false", "KBC 1.0", null) },
            new List<Property>());
        // The intermediate's subject is passed as the issuer name, so the issuer copied below
        // already names the intermediate that will sign.
        var made = new Certificate.Creator.PlatformCertificate().GenerateBaseCertificate(
            device, ek, ica.SubjectDN.ToString(), "1A2B", "Feature Byte\n3X47\nUniversally Unique Identifier (UUID)\nB6E1D2A4-7C3F-4E58-9A21-3F0D8C6B5E17\n", false, new EpscFiles(), false, Array.Empty<byte>());

        var generator = new X509V2AttributeCertificateGenerator();
        generator.SetHolder(made.Holder);
        generator.SetIssuer(made.Issuer);
        generator.SetSerialNumber(made.SerialNumber);
        generator.SetNotBefore(made.NotBefore);
        generator.SetNotAfter(made.NotAfter);
        foreach (var attribute in made.GetAttributes())
        {
            generator.AddAttribute(attribute);
        }

        // Only non-critical extensions are carried over. GetExtensionValue returns the DER octet
        // string wrapper, and FromExtensionValue unwraps it to the inner ASN.1 value.
        foreach (var oid in made.GetNonCriticalExtensionOids())
        {
            generator.AddExtension(oid, false, X509ExtensionUtilities.FromExtensionValue(made.GetExtensionValue(new DerObjectIdentifier(oid))));
        }

        // The lambda adapts the string-OID AddExtension to the delegate shape.
        AddIssuerExtensions((o, c, v) => generator.AddExtension(o.Id, c, v), ica, aia, crl);
        return generator.Generate(new Asn1SignatureFactory("SHA256WITHECDSA", icaKey.Private)).GetEncoded();
    }
}
