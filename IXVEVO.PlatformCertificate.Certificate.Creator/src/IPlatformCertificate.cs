/*
 * Declares one operation that builds an X.509 v2 attribute certificate from device components, the
 * EK certificate, the issuer, a serial, EpSC files, SMBIOS bytes and flags. Several of these match
 * the arguments of PlatformCertificateBuilder.
 */
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator
{
    internal interface IPlatformCertificate
    {
        X509V2AttributeCertificate GenerateBaseCertificate(
            DeviceComponent deviceComponents,
            X509Certificate2 ekCert,
            string caIssuer,
            string certificateSerialNo,
            string bcuString,
            bool includeRimUrl,
            EpscFiles epscFiles,
            bool isProdEnv,
            byte[] smbiosData);
    }
}
