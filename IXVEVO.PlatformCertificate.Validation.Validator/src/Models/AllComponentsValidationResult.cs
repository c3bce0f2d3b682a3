/*
 * Aggregates the validation results of a platform's hardware components into one record: four
 * single components (baseboard, BIOS, chassis, CPU) and four lists (graphics, storage, network,
 * memory). The constructor fills any missing part with an empty placeholder. It then derives the
 * critical and warning flags once, scanning every contained result through HasMismatches and
 * AnyMismatch, so the flags never change after construction. ToCollection flattens everything into
 * one list for callers that handle results uniformly. Equals and GetHashCode use the same parts,
 * with the collections taken element by element, so equal aggregates hash alike.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class AllComponentsValidationResult
    {
        /// <summary>
        /// Fixed label for this aggregate; it takes part in Equals and GetHashCode, and every
        /// instance carries the same value.
        /// </summary>
        public string Type { get; } = "All Components";
        public bool HasCriticalMismatches { get; }
        public bool HasWarningMismatches { get; }
        public ComponentValidationResult BaseboardComponentValidationResult { get; }
        public ComponentValidationResult BiosComponentValidationResult { get; }
        public ComponentValidationResult ChassisComponentValidationResult { get; }
        public ComponentValidationResult CpuComponentValidationResult { get; }
        public ICollection<ComponentValidationResult> GfxComponentValidationResults { get; }
        public ICollection<ComponentValidationResult> StorageComponentValidationResults { get; }
        public ICollection<ComponentValidationResult> NicComponentValidationResults { get; }
        public ICollection<ComponentValidationResult> RamComponentValidationResults { get; }

        /// <summary>
        /// Every parameter is optional. A missing single component becomes a new
        /// ComponentValidationResult that has only its label and no field results. A missing list
        /// becomes an empty array. No property is null afterwards, so later code can read them
        /// without null checks.
        /// </summary>
        public AllComponentsValidationResult(
            ComponentValidationResult? baseboardComponentValidationResult = null,
            ComponentValidationResult? biosComponentValidationResult = null,
            ComponentValidationResult? chassisComponentValidationResult = null,
            ComponentValidationResult? cpuComponentValidationResult = null,
            ICollection<ComponentValidationResult>? gfxComponentValidationResults = null,
            ICollection<ComponentValidationResult>? nicComponentValidationResults = null,
            ICollection<ComponentValidationResult>? ramComponentValidationResults = null,
            ICollection<ComponentValidationResult>? storageComponentValidationResults = null)
        {
            BaseboardComponentValidationResult = baseboardComponentValidationResult ?? new ComponentValidationResult("Baseboard");
            BiosComponentValidationResult = biosComponentValidationResult ?? new ComponentValidationResult("BIOS");
            ChassisComponentValidationResult = chassisComponentValidationResult ?? new ComponentValidationResult("Chassis");
            CpuComponentValidationResult = cpuComponentValidationResult ?? new ComponentValidationResult("CPU");
            GfxComponentValidationResults = gfxComponentValidationResults ?? Array.Empty<ComponentValidationResult>();
            NicComponentValidationResults = nicComponentValidationResults ?? Array.Empty<ComponentValidationResult>();
            RamComponentValidationResults = ramComponentValidationResults ?? Array.Empty<ComponentValidationResult>();
            StorageComponentValidationResults = storageComponentValidationResults ?? Array.Empty<ComponentValidationResult>();
            // The flags must be computed after all eight properties are assigned, because
            // HasMismatches reads them; computed earlier, a null collection would reach Any and
            // throw.
            HasCriticalMismatches = HasMismatches("Error");
            HasWarningMismatches = HasMismatches("Warning");
        }

        /// <summary>
        /// Builds a new list on each call: the four single results first, then the graphics,
        /// storage, network and memory entries in their stored order. Adding to or removing from
        /// the returned list leaves this object's own collections untouched.
        /// </summary>
        public Collection<ComponentValidationResult> ToCollection()
        {
            var validationResults = new Collection<ComponentValidationResult>
            {
                BaseboardComponentValidationResult,
                BiosComponentValidationResult,
                ChassisComponentValidationResult,
                CpuComponentValidationResult
            };

            AddAll(ref validationResults, GfxComponentValidationResults);
            AddAll(ref validationResults, StorageComponentValidationResults);
            AddAll(ref validationResults, NicComponentValidationResults);
            AddAll(ref validationResults, RamComponentValidationResults);

            return validationResults;
        }

        /// <summary>
        /// Each single component is compared through its own Equals override and the four lists
        /// with EnumerableUtility.SequenceEqual, matching the parts fed into GetHashCode.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is AllComponentsValidationResult other &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   HasCriticalMismatches == other.HasCriticalMismatches &&
                   HasWarningMismatches == other.HasWarningMismatches &&
                   BaseboardComponentValidationResult.Equals(other.BaseboardComponentValidationResult) &&
                   BiosComponentValidationResult.Equals(other.BiosComponentValidationResult) &&
                   ChassisComponentValidationResult.Equals(other.ChassisComponentValidationResult) &&
                   CpuComponentValidationResult.Equals(other.CpuComponentValidationResult) &&
                   EnumerableUtility.SequenceEqual(GfxComponentValidationResults, other.GfxComponentValidationResults) &&
                   EnumerableUtility.SequenceEqual(StorageComponentValidationResults, other.StorageComponentValidationResults) &&
                   EnumerableUtility.SequenceEqual(NicComponentValidationResults, other.NicComponentValidationResults) &&
                   EnumerableUtility.SequenceEqual(RamComponentValidationResults, other.RamComponentValidationResults);
        }

        /// <summary>
        /// The collections are hashed by their contents, in order, so equal results hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(HasCriticalMismatches);
            hash.Add(HasWarningMismatches);
            hash.Add(BaseboardComponentValidationResult);
            hash.Add(BiosComponentValidationResult);
            hash.Add(ChassisComponentValidationResult);
            hash.Add(CpuComponentValidationResult);
            EnumerableUtility.AddSequence(ref hash, GfxComponentValidationResults);
            EnumerableUtility.AddSequence(ref hash, StorageComponentValidationResults);
            EnumerableUtility.AddSequence(ref hash, NicComponentValidationResults);
            EnumerableUtility.AddSequence(ref hash, RamComponentValidationResults);

            return hash.ToHashCode();
        }

        /// <summary>
        /// Appends each item in the order the source enumerates it; an empty source adds nothing.
        /// </summary>
        private static void AddAll(
            ref Collection<ComponentValidationResult> validationResults,
            IEnumerable<ComponentValidationResult> validationResultsToAdd)
        {
            foreach (var validationResultToAdd in validationResultsToAdd)
            {
                validationResults.Add(validationResultToAdd);
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive string "Warning" selects the warning flag; any other
        /// severity, such as "Error" or "warning", checks the critical flag instead. An empty
        /// collection yields false.
        /// </summary>
        private static bool AnyMismatch(
            ICollection<ComponentValidationResult> certificateValidationResults,
            string severity)
        {
            return severity.Equals("Warning")
                ? certificateValidationResults.Any(x => x.HasWarningMismatches)
                : certificateValidationResults.Any(x => x.HasCriticalMismatches);
        }

        /// <summary>
        /// Each single result is wrapped in a one-item list so the same AnyMismatch check covers
        /// it. The || chain stops at the first hit. For example, if one graphics entry has a
        /// critical mismatch, HasMismatches("Error") returns true without looking at storage,
        /// network, memory or the four single components.
        /// </summary>
        private bool HasMismatches(string severity)
        {
            return
                AnyMismatch(GfxComponentValidationResults, severity) ||
                AnyMismatch(StorageComponentValidationResults, severity) ||
                AnyMismatch(NicComponentValidationResults, severity) ||
                AnyMismatch(RamComponentValidationResults, severity) ||
                AnyMismatch(new List<ComponentValidationResult> { BaseboardComponentValidationResult }, severity) ||
                AnyMismatch(new List<ComponentValidationResult> { BiosComponentValidationResult }, severity) ||
                AnyMismatch(new List<ComponentValidationResult> { ChassisComponentValidationResult }, severity) ||
                AnyMismatch(new List<ComponentValidationResult> { CpuComponentValidationResult }, severity);
        }
    }
}
