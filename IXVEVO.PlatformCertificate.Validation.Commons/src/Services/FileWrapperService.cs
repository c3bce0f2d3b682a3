using CertificateInputType = IXVEVO.PlatformCertificate.Validation.Commons.Constants.CertificateInputType;
using System.IO;
using System.IO.Compression;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Services
{
    /// <summary>
    /// Thin instance wrapper over static file APIs so callers can substitute it in tests.
    /// </summary>
    public class FileWrapperService : IFileWrapperService
    {
        /// <summary>
        /// Wrapper around the static File.WriteAllBytes method
        /// </summary>
        public void WriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Wrapper around the static File.ReadAllBytes method
        /// </summary>
        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// Wrapper around the static File.Exists method
        /// </summary>
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Wrapper around the static Directory.Exists method
        /// </summary>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Wrapper around the static Directory.CreateDirectory method
        /// </summary>
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Wrapper around the static Directory.GetFiles method
        /// </summary>
        public string[] GetFiles(string directory)
        {
            return Directory.GetFiles(directory);
        }

        /// <summary>
        /// Wrapper function to check if input is a file, directory or a zip file.
        /// </summary>
        /// <returns>The detected input type; Unknown if it is none of them</returns>
        public CertificateInputType GetInputType(string input)
        {
            // Zip is tested first because a zip archive is also an existing file and would
            // otherwise be reported as File.
            if (IsZipFile(input))
            {
                return CertificateInputType.Zip;
            }
            else if (File.Exists(input))
            {
                return CertificateInputType.File;
            }
            else if (Directory.Exists(input))
            {
                return CertificateInputType.Directory;
            }
            else
            {
                return CertificateInputType.Unknown;
            }
        }

        /// <summary>
        /// Wrapper function around the static Path.GetTempPath method
        /// </summary>
        public string GetTempDirectory()
        {
            // GetTempPath already ends with a separator, so the result ends with two separators.
            return $"{Path.GetTempPath()}{Path.DirectorySeparatorChar}";
        }

        /// <summary>
        /// Wrapper function around the static ZipFileExtensions.ExtractToFile method
        /// </summary>
        public void ExtractToFile(ZipArchiveEntry source, string destination)
        {
            // Passing true overwrites any existing file at the destination.
            source.ExtractToFile(destination, true);
        }

        /// <summary>
        /// Any exception opening the archive, including a missing path, invalid format or access
        /// error, means not a zip.
        /// </summary>
        private static bool IsZipFile(string input)
        {
            try
            {
                // Opens and disposes immediately so no file handle stays open.
                using (ZipFile.OpenRead(input)) { }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
