/*
 * Serializable records that capture a validation run: the device serial number, the time of the
 * run, the panel white and black levels, and the preset configuration that was checked.
 */
using System;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Model
{
    [Serializable]
    public class CalibrationValidationData
    {
        public string SerialNumber { get; set; }
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// Like panelBlack, this name starts with a lower-case letter. Any serializer that matches
        /// members by name will see it exactly as written.
        /// </summary>
        public double panelWhite { get; set; }
        public double panelBlack { get; set; }
        public PresetConfig presetConfig { get; set; }
    }

    [Serializable]
    public class PresetConfig
    {
        public int Luminance { get; set; }
        public string PresetName { get; set; }
        public int PresetNumber { get; set; }
        public double Gamma { get; set; }
        /// <summary>
        /// Each entry is one x,y pair. Nothing here fixes how many pairs the list holds or in what
        /// order.
        /// </summary>
        public List<PrimaryColors> PrimaryColors { get; set; }
        public string ColorGamut { get; set; }
        public string WhitePoint { get; set; }
        public string GammaName { get; set; }
    }

    [Serializable]
    public class PrimaryColors
    {
        public double x { get; set; }
        public double y { get; set; }
    }
}
