/*
 * Turns a certificate's component identifiers into view objects and flattens them into one ordered
 * collection. The constructor maps each of the four single components to a view, or to null when
 * its identifier is absent. It maps each of the four component lists to a new collection of views.
 * ToCollection then appends the non-null single components, followed by every list entry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;

public sealed class PlatformCertificateAllComponentsView
{
    /// <summary>
    /// The argument and its four identifier lists must not be null, since the lists are enumerated
    /// directly and a foreach over null throws NullReferenceException.
    /// </summary>
    public PlatformCertificateAllComponentsView(AllComponentIdentifiers allComponentIdentifiers)
    {
        BaseboardComponent = ToPlatformCertificateComponentView(allComponentIdentifiers.BaseboardComponentIdentifier);
        BiosComponent = ToPlatformCertificateComponentView(allComponentIdentifiers.BiosComponentIdentifier);
        ChassisComponent = ToPlatformCertificateComponentView(allComponentIdentifiers.ChassisComponentIdentifier);
        CpuComponent = ToPlatformCertificateComponentView(allComponentIdentifiers.CpuComponentIdentifier);
        GfxComponents = ToPlatformCertificateComponentViews(allComponentIdentifiers.GfxComponentIdentifiers);
        NicComponents = ToPlatformCertificateComponentViews(allComponentIdentifiers.NicComponentIdentifiers);
        RamComponents = ToPlatformCertificateComponentViews(allComponentIdentifiers.RamComponentIdentifiers);
        StorageComponents = ToPlatformCertificateComponentViews(allComponentIdentifiers.StorageComponentIdentifiers);
    }

    public PlatformCertificateComponentView BaseboardComponent { get; init; }
    public PlatformCertificateComponentView BiosComponent { get; init; }
    public PlatformCertificateComponentView ChassisComponent { get; init; }
    public PlatformCertificateComponentView CpuComponent { get; init; }
    public IEnumerable<PlatformCertificateComponentView> GfxComponents { get; init; }
    public IEnumerable<PlatformCertificateComponentView> NicComponents { get; init; }
    public IEnumerable<PlatformCertificateComponentView> RamComponents { get; init; }
    public IEnumerable<PlatformCertificateComponentView> StorageComponents { get; init; }

    /// <summary>
    /// The order is fixed: baseboard, BIOS, chassis and CPU, then the graphics, NIC, RAM and
    /// storage entries. For example, with no BIOS identifier and two RAM entries the result is
    /// baseboard, chassis, CPU, RAM 1, RAM 2. A fresh collection is built on each call.
    /// </summary>
    public Collection<PlatformCertificateComponentView> ToCollection()
    {
        var components = new Collection<PlatformCertificateComponentView>();
        AddIfNotNull(
            ref components,
            BaseboardComponent
        );
        AddIfNotNull(
            ref components,
            BiosComponent
        );
        AddIfNotNull(
            ref components,
            ChassisComponent
        );
        AddIfNotNull(
            ref components,
            CpuComponent
        );
        AddAll(ref components, GfxComponents);
        AddAll(ref components, NicComponents);
        AddAll(ref components, RamComponents);
        AddAll(ref components, StorageComponents);
        return components;
    }

    private static void AddIfNotNull(ref Collection<PlatformCertificateComponentView> components, PlatformCertificateComponentView component)
    {
        if (component is not null)
        {
            components.Add(component);
        }
    }

    /// <summary>
    /// Skips neither null entries nor a null sequence; the list properties are non-null when the
    /// constructor sets them, but an init setter can replace them.
    /// </summary>
    private static void AddAll(ref Collection<PlatformCertificateComponentView> components, IEnumerable<PlatformCertificateComponentView> componentsToAdd)
    {
        foreach (var component in componentsToAdd)
        {
            components.Add(component);
        }
    }

    /// <summary>
    /// Returning null here is what lets AddIfNotNull leave absent single components out of
    /// ToCollection.
    /// </summary>
    private static PlatformCertificateComponentView ToPlatformCertificateComponentView(ComponentIdentifier componentIdentifier)
    {
        if (componentIdentifier is not null)
        {
            return new PlatformCertificateComponentView(componentIdentifier);
        }

        return null;
    }

    private static IEnumerable<PlatformCertificateComponentView> ToPlatformCertificateComponentViews(IEnumerable<ComponentIdentifier> componentIdentifiers)
    {
        var components = new Collection<PlatformCertificateComponentView>();
        foreach (var componentIdentifier in componentIdentifiers)
        {
            components.Add(new PlatformCertificateComponentView(componentIdentifier));
        }

        return components;
    }
}
