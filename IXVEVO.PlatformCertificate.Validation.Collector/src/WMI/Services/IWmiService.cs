/*
 * Collects one snapshot of type T; covariant in T.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

public interface IWmiService<out T>
{
    T GetData();
}
