/*
 * Loads TPM root and intermediate certificates from a CAB archive for the machine's TPM vendor.
 * Load opens the file and asks the Win32Tpm WMI service for the manufacturer ID, which is mapped
 * to a vendor name. It checks the signature over the whole file, then reads the archive through
 * 7z.dll with SevenZipExtractor, taking only entries whose names start with that vendor. An
 * untrusted signature or unknown vendor gives an empty result instead of an exception.
 */
namespace IXVEVO.PlatformCertificate.Validation.Parser.Services
{
    using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
    using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
    using IXVEVO.PlatformCertificate.Validation.Parser.Models;
    using IXVEVO.PlatformCertificate.Validation.Parser.Utilities;
    using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities;
    using Serilog;
    using Collector.WMI.Models;
    using SevenZipExtractor;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;

    public class CabFileService : ICabFileService
    {
        private readonly IWmiService<Win32Tpm> _win32TpmService;

        public CabFileService(IWmiService<Win32Tpm> win32TpmService = null)
        {
            // A null argument falls back to a new Win32TpmService, so the parameterless form
            // queries live WMI.
            _win32TpmService = win32TpmService ?? new Win32TpmService();
        }

        public CabFileCertificates Load(string cabFileLocation)
        {
            try
            {
                using (var cabFileRead = File.OpenRead(cabFileLocation))
                {
                    // The vendor is read before any validation because it serves twice: as the
                    // validity check and as the entry-name prefix filter below.
                    string tpmVendor = GetTpmVendor();

                    // The checks short-circuit, so the vendor test runs only on a trusted file;
                    // either failure returns an empty CabFileCertificates with no lists assigned.
                    if (!IsValidSignature(cabFileRead) || !IsValidTpmVendor(tpmVendor))
                    {
                        return new CabFileCertificates();
                    }

                    var intermediates = new List<X509Certificate2>();
                    var rootCertificates = new List<X509Certificate2>();

                    string path7z = Find7zDllPath();

                    // The archive is opened again by path through 7z while the FileStream from the
                    // outer using is still open.
                    using (var archive = new ArchiveFile(cabFileLocation, path7z))
                    {
                        // The prefix match ignores case; with vendor "X", an entry named
                        // "x_RootCA.cer" is selected and "Y_RootCA.cer" is not.
                        foreach (Entry entry in archive.Entries.Where(e => e.FileName.StartsWith(tpmVendor, StringComparison.OrdinalIgnoreCase)))
                        {
                            // The per-entry try means one unreadable or non-certificate entry is
                            // logged and skipped while the remaining entries still load.
                            try
                            {
                                var memoryStream = new MemoryStream();
                                entry.Extract(memoryStream);

                                var x509Certificate = new X509Certificate2(memoryStream.ToArray());

                                // Every selected entry whose name lacks "IntermediateCA" is
                                // classed as a root certificate.
                                if (entry.FileName.Contains("IntermediateCA", StringComparison.OrdinalIgnoreCase))
                                {
                                    intermediates.Add(x509Certificate);
                                }
                                else
                                {
                                    rootCertificates.Add(x509Certificate);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Warning("Could not extract certificate from {CabFileLocation} | Reason: {Message}", cabFileLocation, ex.Message);
                            }
                        }

                        return new CabFileCertificates
                        {
                            IntermediateCertificates = intermediates,
                            RootCertificates = rootCertificates
                        };
                    }
                }
            }
            catch (TpmCredentialValidationException) { throw; }
            catch (CertificateParserException) { throw; }
            catch (Exception ex)
            {
                // The earlier catches pass the two domain exceptions through unchanged. Anything
                // else, such as a failed file open or FileNotFoundException from Find7zDllPath, is
                // reported here with the path and the original message.
                throw new CertificateParserException("Failed to load " + cabFileLocation + ". Reason: " + ex.Message);
            }
        }

        private string GetTpmVendor()
        {
            var wmiData = _win32TpmService.GetData();

            // Empty WMI data is only logged; the mapper still receives its ManufacturerId and may
            // return no vendor.
            if (wmiData.Equals(Win32Tpm.Empty))
            {
                Log.Warning("No data from Win32_Tpm");
            }

            string tpmVendor = TpmVendorIdMapper.GetTpmVendor(wmiData.ManufacturerId);

            if (string.IsNullOrEmpty(tpmVendor))
            {
                Log.Warning("No TPM vendor found for {ManufacturerId}", wmiData.ManufacturerId);
            }

            // A null or empty result makes IsValidTpmVendor fail, so Load returns no certificates.
            return tpmVendor;
        }

        private static bool IsValidSignature(FileStream fileStream)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Rewinding to 0 copies the whole file regardless of the stream's current
                // position; the entire file is buffered in memory for the check.
                fileStream.Position = 0;
                fileStream.CopyTo(memoryStream);

                if (!SignatureHelper.IsSignedAndTrusted(memoryStream.ToArray()))
                {
                    Log.Warning("CAB file is not signed or signature is not trusted: {FilePath}", fileStream.Name);
                    return false;
                }
            }

            return true;
        }

        private static bool IsValidTpmVendor(string tpmVendor)
        {
            return !string.IsNullOrEmpty(tpmVendor);
        }

        /// <summary>
        /// Looks for 7z.dll in the application base directory, then the executing assembly's directory, then
        /// the entry assembly's directory. The first hit wins.
        /// </summary>
        private static string Find7zDllPath()
        {
            var current = Path.Combine(AppContext.BaseDirectory, "7z.dll");

            if (File.Exists(current))
            {
                return current;
            }

            // Location can be an empty string for assemblies not loaded from a file, so the
            // directory is checked before use.
            var assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!string.IsNullOrEmpty(assemblyDir))
            {
                var fallback = Path.Combine(assemblyDir, "7z.dll");
                if (File.Exists(fallback))
                {
                    return fallback;
                }
            }

            var entryAssembly = Assembly.GetEntryAssembly();

            if (entryAssembly != null)
            {
                var entryAssemblyLocation = Path.GetDirectoryName(entryAssembly.Location);
                if (!string.IsNullOrEmpty(entryAssemblyLocation))
                {
                    var fallback = Path.Combine(entryAssemblyLocation, "7z.dll");
                    if (File.Exists(fallback))
                    {
                        return fallback;
                    }
                }
            }

            // Reached only when all three candidate directories lack the file.
            throw new FileNotFoundException("Could not find 7z.dll in any expected location. Searched: application base directory, executing assembly directory, and entry assembly directory.");
        }
    }
}
