/*
 * Builds component identifiers from collected Win32 data. It can return one identifier of a
 * requested kind, typed as T, or the full set for the platform.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;

public interface IComponentIdentifierService
{
    T CreateComponentIdentifier<T>(ComponentIdentifierType componentIdentifierType, Win32Data win32Data);

    AllComponentIdentifiers CreateAllComponentIdentifiers(Win32Data win32Data);
}
