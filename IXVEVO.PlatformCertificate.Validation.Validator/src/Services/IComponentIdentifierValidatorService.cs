/*
 * Contract for comparing the system's collected component identifiers with those in the
 * certificate, returning one combined result.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

public interface IComponentIdentifierValidatorService
{
    AllComponentsValidationResult ValidateAllComponents(AllComponentIdentifiers systemComponents, AllComponentIdentifiers certificateComponents);
}
