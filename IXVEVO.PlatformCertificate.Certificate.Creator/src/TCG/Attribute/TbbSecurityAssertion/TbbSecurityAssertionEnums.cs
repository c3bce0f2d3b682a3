/*
 * Enumerations for TCG TBB security-assertion fields. Members without values follow on from the
 * one before, so FipLevelVersion runs 1–3, EvaluationAssuranceLevel 1–7 and SecurityLevel 1–4.
 * Description attributes carry version text such as "140-2".
 */
using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion
{
    public enum FipLevelVersion
    {
        [Description("140-1")]
        Version1 = 1,
        [Description("140-2")]
        Version2,
        [Description("140-3")]
        Version3
    }

    public enum CommonCriteriaMeasuresVersion
    {
        [Description("2.2")]
        Version1 = 1,
        [Description("3.1")]
        Version2
    }

    public enum StrengthOfFunction
    {
        Basic = 0,
        Medium,
        High
    }

    public enum EvaluationAssuranceLevel
    {
        Level1 = 1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7
    }

    public enum EvaluationStatus
    {
        DesignedToMeet,
        EvaluationInProgress,
        EvaluationCompleted
    }

    /// <summary>
    /// Values start at 0, so HybridType, used by the attribute builder, is 3, and inserting a
    /// member before it would change that number.
    /// </summary>
    public enum MeasurementRootType
    {
        StaticType,
        DynamicType,
        NonHostType,
        HybridType,
        PhysicalType,
        VirtualType,
        HardwareStaticType
    }

    public enum SecurityLevel
    {
        Level1 = 1,
        Level2,
        Level3,
        Level4
    }
}
