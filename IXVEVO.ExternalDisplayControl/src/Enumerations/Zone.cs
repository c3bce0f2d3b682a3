/*
 * Defines two zone values whose underlying numbers are 0 and 1.
 */
namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    public enum Zone
    {
        Zone1 = 0,
        /// <summary>
        /// Takes the implicit value 1, one past Zone1.
        /// </summary>
        Zone2
    }
}
