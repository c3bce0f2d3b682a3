using CertificateInputType = IXVEVO.PlatformCertificate.Validation.Commons.Constants.CertificateInputType;
using System.IO.Compression;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Services
{
    /// <summary>
    /// Wraps the static file APIs so callers can substitute them in tests.
    /// </summary>
    public interface IFileWrapperService
    {
        void WriteAllBytes(string path, byte[] bytes);
        byte[] ReadAllBytes(string path);
        bool FileExists(string path);
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        string[] GetFiles(string directory);
        CertificateInputType GetInputType(string input);
        string GetTempDirectory();
        void ExtractToFile(ZipArchiveEntry source, string destination);
    }
}
