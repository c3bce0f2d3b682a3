using Org.BouncyCastle.X509;
using System;
using System.IO;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Models;

/// <summary>
/// Contains X.509 attribute certificate data along with its source file information.
/// </summary>
/// <param name="certificate">The loaded X.509 attribute certificate.</param>
/// <param name="filename">The path to the source certificate file.</param>
/// <param name="isTemporaryLocation">Whether the file is in a temporary location that gets deleted.</param>
public class LoadedCertificateData(X509V2AttributeCertificate certificate, string filename, bool isTemporaryLocation = false)
{
    /// <summary>
    /// Gets the loaded X.509 attribute certificate.
    /// </summary>
    public X509V2AttributeCertificate Certificate { get; init; } = certificate;

    /// <summary>
    /// Gets the path to the source certificate file.
    /// </summary>
    public string Filename { get; init; } = filename;

    /// <summary>
    /// Gets a value indicating whether the file is in a temporary location that gets deleted.
    /// </summary>
    public bool IsTemporaryLocation { get; init; } = isTemporaryLocation;

    /// <summary>
    /// Gets the raw certificate bytes. Attempts to read from disk first, or falls back
    /// to in-memory bytes if the file doesn't exist.
    /// </summary>
    /// <returns>The certificate bytes.</returns>
    public byte[] GetBytes()
    {
        // The file on disk takes priority, so if the file changes after loading, these bytes can
        // differ from Certificate. Once a temporary file has been deleted, the bytes are
        // re-encoded from memory instead.
        if (File.Exists(this.Filename))
        {
            return File.ReadAllBytes(this.Filename);
        }
        return this.Certificate.GetEncoded();
    }

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // Filename is compared with ordinal, case-sensitive rules, so the same certificate loaded
        // through paths that differ only in case counts as two different items.
        return obj is LoadedCertificateData other
            && this.Certificate.Equals(other.Certificate)
            && string.Equals(this.Filename, other.Filename, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // The hash uses the same two fields as Equals, so equal objects always get equal hash
        // codes.
        var hash = new HashCode();
        hash.Add(this.Certificate);
        hash.Add(this.Filename);
        return hash.ToHashCode();
    }
}
