/*
 * Turns a component identifier into a view that carries a display label for its kind alongside the
 * identifier's own fields. The constructor derives the label from the class value through
 * TypeFromComponentClassValue and then copies the remaining fields across. Equals and GetHashCode
 * cover the label and all ten copied fields together.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;

public sealed class PlatformCertificateComponentView
{
    /// <summary>
    /// componentIdentifier and its ComponentClass must not be null, because the class value is read
    /// first.
    /// </summary>
    public PlatformCertificateComponentView(ComponentIdentifier componentIdentifier)
    {
        // The label depends only on the class value string, so two components with the same class
        // value always get the same Type. For example, a class value of "00090003" yields "NIC"
        // from the listed arm without IsCellularAdapter being called.
        Type = TypeFromComponentClassValue(componentIdentifier.ComponentClass.ComponentClassValue);
        ComponentClass = componentIdentifier.ComponentClass;
        ComponentManufacturer = componentIdentifier.ComponentManufacturer;
        ComponentModel = componentIdentifier.ComponentModel;
        ComponentSerial = componentIdentifier.ComponentSerial;
        ComponentRevision = componentIdentifier.ComponentRevision;
        ComponentManufacturerId = componentIdentifier.ComponentManufacturerId;
        FieldReplaceable = componentIdentifier.FieldReplaceable;
        // The view keeps the identifier's own address collection object rather than a copy, so
        // later changes to that collection show through the view and alter its equality and hash.
        ComponentAddresses = componentIdentifier.ComponentAddresses;
        ComponentPlatformCert = componentIdentifier.ComponentPlatformCert;
        ComponentPlatformCertUri = componentIdentifier.ComponentPlatformCertUri;
    }

    /// <summary>
    /// Because this is init-only, an object initializer can still replace the derived label after
    /// the constructor runs, as in new PlatformCertificateComponentView(id) { Type = "X" }.
    /// </summary>
    public string Type { get; init; }

    public ComponentClass ComponentClass { get; init; }

    public string ComponentManufacturer { get; init; }

    public string ComponentModel { get; init; }

    public string ComponentSerial { get; init; }

    public string ComponentRevision { get; init; }

    public string ComponentManufacturerId { get; init; }

    /// <summary>
    /// Equals compares this with the lifted ==, so null matches only null: a view with null here
    /// and one with false are not equal.
    /// </summary>
    public bool? FieldReplaceable { get; init; }

    public ICollection<ComponentAddress> ComponentAddresses { get; init; }

    public CertificateIdentifier ComponentPlatformCert { get; init; }

    public UriReference ComponentPlatformCertUri { get; init; }

    /// <summary>
    /// The ASN.1 parts compare by their encoding and the addresses in order, so views built
    /// separately from the same identifier are equal. GetHashCode hashes the same fields.
    /// </summary>
    public override bool Equals(object obj)
        => obj is PlatformCertificateComponentView other &&
           Type == other.Type &&
           NonEnumerableUtility.IsEqual(ComponentClass, other.ComponentClass) &&
           ComponentManufacturer == other.ComponentManufacturer &&
           ComponentModel == other.ComponentModel &&
           ComponentSerial == other.ComponentSerial &&
           ComponentRevision == other.ComponentRevision &&
           ComponentManufacturerId == other.ComponentManufacturerId &&
           FieldReplaceable == other.FieldReplaceable &&
           EnumerableUtility.SequenceEqual(ComponentAddresses, other.ComponentAddresses) &&
           NonEnumerableUtility.IsEqual(ComponentPlatformCert, other.ComponentPlatformCert) &&
           NonEnumerableUtility.IsEqual(ComponentPlatformCertUri, other.ComponentPlatformCertUri);

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(Type);
        hashCode.Add(ComponentClass);
        hashCode.Add(ComponentManufacturer);
        hashCode.Add(ComponentModel);
        hashCode.Add(ComponentSerial);
        hashCode.Add(ComponentRevision);
        hashCode.Add(ComponentManufacturerId);
        hashCode.Add(FieldReplaceable);
        // Addresses are hashed through AddSequence, the counterpart of the SequenceEqual used for
        // them in Equals, rather than being added as one object.
        EnumerableUtility.AddSequence(ref hashCode, ComponentAddresses);
        hashCode.Add(ComponentPlatformCert);
        hashCode.Add(ComponentPlatformCertUri);
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// Matches exact, case-sensitive strings. Several class values share the NIC label, and the
    /// cellular adapter check runs only when no listed value matched. Anything else becomes
    /// Unknown.
    /// </summary>
    private static string TypeFromComponentClassValue(string componentClassValue)
    {
        // Matching is on the exact string, so a value padded with a space, such as " 00030003",
        // misses the Baseboard arm and falls through to the IsCellularAdapter check.
        return componentClassValue switch
        {
            "00030003" => "Baseboard",
            "00130003" => "BIOS",
            "00020001" => "Chassis",
            "00010002" => "CPU",
            "00050002" => "GFX",
            "00060001" => "RAM",
            "00090000"
                or "00090002"
                or "00090003"
                or "00090004"
                or "00090006" => "NIC",
            "00070002" => "Storage",
            _ when ComponentClassUtility.IsCellularAdapter(componentClassValue) => "NIC",
            _ => "Unknown",
        };
    }
}
