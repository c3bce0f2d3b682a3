namespace IXVEVO.CMSLHelper
{
    /// <summary>
    /// Values follow declaration order: S0 = 0, S3 = 1, S4S5 = 2, RESERVED = 3. Inserting a member
    /// shifts every later value sent to firmware.
    /// </summary>
    public enum powerstate_t : uint
    {
        S0 = 0,               // power-up to S0 (Modern Standby or Sleep or Hibernate)
        S3,                   // power-up to S3 (Legacy Sleep)
        S4S5,                 // power-up to S4/S5 (Hibernate or Soft Off)
        RESERVED,            // RESERVED
    };
}
