/*
 * Abstracts an administrator-rights check behind an interface so callers can substitute it.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Services
{
    public interface IAdminWrapperService
    {
        bool IsAdmin();
    }
}
