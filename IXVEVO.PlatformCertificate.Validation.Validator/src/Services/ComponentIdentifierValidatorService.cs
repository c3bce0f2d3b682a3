/*
 * Builds an AllComponentsValidationResult for eight component kinds. The four single kinds are
 * compared one to one, and the four listed kinds are paired first. Pairing walks the certificate's
 * list in order and takes each match out of a working copy of the system list, so a system
 * component can pair with only one certificate entry. System components left over after pairing
 * are added at the end. Each pair becomes four field results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Validator.Constants;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Compares the component identifiers in a platform certificate (expected) with those read from
/// this PC (actual). Listed components are paired by serial, else by manufacturer and model; a
/// component found on one side only is reported with the reason from ErrorReasons.
/// </summary>
public class ComponentIdentifierValidatorService : IComponentIdentifierValidatorService
{
    /// <inheritdoc/>
    public AllComponentsValidationResult ValidateAllComponents(AllComponentIdentifiers systemComponents, AllComponentIdentifiers certificateComponents)
    {
        // Null inputs become empty sets so that every kind is still reported, with null components
        // on both sides.
        systemComponents ??= new AllComponentIdentifiers();
        certificateComponents ??= new AllComponentIdentifiers();

        return new AllComponentsValidationResult(
            ValidateComponent("Baseboard", certificateComponents.BaseboardComponentIdentifier, systemComponents.BaseboardComponentIdentifier),
            ValidateComponent("BIOS", certificateComponents.BiosComponentIdentifier, systemComponents.BiosComponentIdentifier),
            ValidateComponent("Chassis", certificateComponents.ChassisComponentIdentifier, systemComponents.ChassisComponentIdentifier),
            ValidateComponent("CPU", certificateComponents.CpuComponentIdentifier, systemComponents.CpuComponentIdentifier),
            ValidateComponents("GFX", certificateComponents.GfxComponentIdentifiers, systemComponents.GfxComponentIdentifiers),
            ValidateComponents("NIC", certificateComponents.NicComponentIdentifiers, systemComponents.NicComponentIdentifiers),
            ValidateComponents("RAM", certificateComponents.RamComponentIdentifiers, systemComponents.RamComponentIdentifiers),
            ValidateComponents("Storage", certificateComponents.StorageComponentIdentifiers, systemComponents.StorageComponentIdentifiers));
    }

    private static ICollection<ComponentValidationResult> ValidateComponents(string type, ICollection<ComponentIdentifier> inCertificate, ICollection<ComponentIdentifier> onSystem)
    {
        var remaining = (onSystem ?? []).Where(x => x != null).ToList();
        var results = new List<ComponentValidationResult>();
        foreach (var expected in (inCertificate ?? []).Where(x => x != null))
        {
            // A serial match is tried only when the certificate's serial is non-empty. Otherwise,
            // or when no serial matches, the first remaining system entry with equal manufacturer
            // and model is taken. Example: certificate RAM [A/X/1, A/X/2] against system [A/X/2,
            // A/X/9]. The first entry, serial 1, finds no serial match and takes A/X/2 by
            // manufacturer and model, which leaves serial 2 paired with A/X/9.
            var actual = remaining.FirstOrDefault(x => !string.IsNullOrEmpty(expected.ComponentSerial) && expected.ComponentSerial == x.ComponentSerial)
                ?? remaining.FirstOrDefault(x => expected.ComponentManufacturer == x.ComponentManufacturer && expected.ComponentModel == x.ComponentModel);
            // When nothing matched, actual is null and Remove does nothing, and the entry is
            // reported as only on the certificate.
            remaining.Remove(actual);
            results.Add(ValidateComponent(type, expected, actual));
        }

        results.AddRange(remaining.Select(actual => ValidateComponent(type, null, actual)));
        return results;
    }

    private static ComponentValidationResult ValidateComponent(string type, ComponentIdentifier expected, ComponentIdentifier actual)
    {
        if (expected == null && actual == null)
        {
            // When both sides are absent, the result has no field checks.
            return new ComponentValidationResult(type);
        }

        // A component on one side only fails every field with the reason why.
        var reason = expected == null ? ErrorReasons.ComponentOnlyOnSystem : actual == null ? ErrorReasons.ComponentOnlyOnCertificate : null;
        return new ComponentValidationResult(type, new List<FieldValidationResult>
        {
            Field("Manufacturer", expected?.ComponentManufacturer, actual?.ComponentManufacturer, reason),
            Field("Model", expected?.ComponentModel, actual?.ComponentModel, reason),
            Field("Serial", expected?.ComponentSerial, actual?.ComponentSerial, reason),
            Field("Revision", expected?.ComponentRevision, actual?.ComponentRevision, reason, SeverityLevel.Warning),
        });
    }

    private static FieldValidationResult Field(string type, string expected, string actual, string reason, string severity = SeverityLevel.Error)
    {
        // With no reason, the match flag is left null and the given severity is kept. A one-sided
        // component is forced to false with Error severity, even for Revision.
        return reason == null
            ? new FieldValidationResult(type, expected, actual, null, severity)
            : new FieldValidationResult(type, expected, actual, false, SeverityLevel.Error, reason);
    }
}
