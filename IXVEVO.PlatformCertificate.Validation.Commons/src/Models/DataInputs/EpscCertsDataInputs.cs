/*
 * Init-only record for an input and output file path, both defaulting to empty strings rather than
 * null.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs
{
    public record EpscCertsDataInputs
    {
        public EpscCertsDataInputs()
        {
            InFile = string.Empty;
            OutFile = string.Empty;
        }

        public string InFile { get; init; }
        public string OutFile { get; init; }
    }
}
