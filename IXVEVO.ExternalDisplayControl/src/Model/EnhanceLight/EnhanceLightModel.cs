/*
 * Ties a monitor serial number to its active light shape and the overlay window showing it.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Model.EnhanceLight
{
    public class EnhanceLightModel
    {
        public string SerialNumber { get; set; }
        public LightType LightType { get; set; }
        public OverLayLighting OverLayLighting { get; set; }
    }
}
