/*
 * Turns one comma-separated line of four fields (number, feature name, value, type) into an
 * ImportValues object.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using System;

namespace IXVEVO.ExternalDisplayControl.Model
{

    public class ImportValues
    {
        public int FeatureEnum;
        public VCPMasterFunction FeatureName;
        public int FeatureValue;
        public string FeatureType;

        public static ImportValues FromCSV(string csvLine)
        {
            string[] values = csvLine.Split(',');
            VCPMasterFunction vCPMasterFunction;
            // An unknown name leaves FeatureName at the enum's default value, while non-numeric
            // number fields throw, as do lines with fewer than four fields.
            Enum.TryParse<VCPMasterFunction>(values[1], out vCPMasterFunction);

            ImportValues importObject = new ImportValues
            {
                FeatureEnum = Convert.ToInt32(values[0]),
                FeatureName = vCPMasterFunction,
                FeatureValue = Convert.ToInt32(values[2]),
                FeatureType = values[3]
            };
            return importObject;
        }
    }
}
