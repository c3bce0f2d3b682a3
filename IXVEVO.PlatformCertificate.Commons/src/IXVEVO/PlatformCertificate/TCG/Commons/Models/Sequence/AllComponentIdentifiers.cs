/*
 * Holds a platform's component identifiers as four single entries and four lists, and encodes them
 * as one DER SEQUENCE. Values come either from the full constructor or from object initializers
 * after the empty constructor. ToAsn1Object reads the properties on each call, so changes made to
 * the lists before encoding appear in the output. The output order is set by the code, not by the
 * order in which the components were added.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// The component identifiers of a platform, by kind.
    /// </summary>
    public class AllComponentIdentifiers : Asn1Encodable
    {
        public ComponentIdentifier BaseboardComponentIdentifier { get; init; }

        public ComponentIdentifier BiosComponentIdentifier { get; init; }

        public ComponentIdentifier ChassisComponentIdentifier { get; init; }

        public ComponentIdentifier CpuComponentIdentifier { get; init; }

        /// <summary>
        /// The lists start empty only when the constructor leaves them alone; the full constructor
        /// replaces them with whatever it is given, null included.
        /// </summary>
        public ICollection<ComponentIdentifier> GfxComponentIdentifiers { get; init; } = new Collection<ComponentIdentifier>();

        public ICollection<ComponentIdentifier> NicComponentIdentifiers { get; init; } = new Collection<ComponentIdentifier>();

        public ICollection<ComponentIdentifier> RamComponentIdentifiers { get; init; } = new Collection<ComponentIdentifier>();

        public ICollection<ComponentIdentifier> StorageComponentIdentifiers { get; init; } = new Collection<ComponentIdentifier>();

        /// <summary>
        /// Leaves the four single identifiers null and the four lists empty, ready for
        /// object-initializer use.
        /// </summary>
        public AllComponentIdentifiers()
        {
        }

        /// <summary>
        /// Stores the collection references as passed, so the instance shares them with the caller.
        /// </summary>
        public AllComponentIdentifiers(
            ComponentIdentifier baseboardComponentIdentifier,
            ComponentIdentifier biosComponentIdentifier,
            ComponentIdentifier chassisComponentIdentifier,
            ComponentIdentifier cpuComponentIdentifier,
            ICollection<ComponentIdentifier> gfxComponentIdentifiers,
            ICollection<ComponentIdentifier> nicComponentIdentifiers,
            ICollection<ComponentIdentifier> ramComponentIdentifiers,
            ICollection<ComponentIdentifier> storageComponentIdentifiers)
        {
            BaseboardComponentIdentifier = baseboardComponentIdentifier;
            BiosComponentIdentifier = biosComponentIdentifier;
            ChassisComponentIdentifier = chassisComponentIdentifier;
            CpuComponentIdentifier = cpuComponentIdentifier;
            GfxComponentIdentifiers = gfxComponentIdentifiers;
            NicComponentIdentifiers = nicComponentIdentifiers;
            RamComponentIdentifiers = ramComponentIdentifiers;
            StorageComponentIdentifiers = storageComponentIdentifiers;
        }

        /// <summary>
        /// The SEQUENCE OF ComponentIdentifier of a platform configuration: baseboard, BIOS, chassis
        /// and CPU when present, then the GFX, NIC, RAM and storage lists.
        /// </summary>
        public override Asn1Object ToAsn1Object()
        {
            var vector = new Asn1EncodableVector();
            // AddOptional skips null entries, so a platform with no chassis identifier encodes
            // baseboard, BIOS and CPU with no placeholder between them.
            vector.AddOptional(BaseboardComponentIdentifier, BiosComponentIdentifier, ChassisComponentIdentifier, CpuComponentIdentifier);
            foreach (var list in new[] { GfxComponentIdentifiers, NicComponentIdentifiers, RamComponentIdentifiers, StorageComponentIdentifiers })
            {
                // A null list counts as empty instead of throwing. Items keep their collection's
                // enumeration order, and duplicates are written once for each time they appear.
                foreach (ComponentIdentifier componentIdentifier in list ?? new Collection<ComponentIdentifier>())
                    vector.Add(componentIdentifier);
            }

            // If every property is null or empty, the result is an empty SEQUENCE.
            return new DerSequence(vector);
        }
    }
}
