/*
 * Holds what is collected about one monitor as settable properties filled in by other code, with
 * each DetailedTiming holding one detailed timing entry. The only logic is Rectangle, which
 * converts to and from Rect and keeps no state of its own. No property has an initializer, so
 * lists, dictionaries, arrays and FirmwareInfo stay null until they are assigned, and value types
 * start at zero or false.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using System;
using System.Collections.Generic;
namespace IXVEVO.ExternalDisplayControl.Model
{
    public class MonitorInfo
    {
        /// <summary>
        /// Backing field exposed through VCPCodeHandler; nothing in this class assigns it.
        /// </summary>
        private IVCPCodeHandler _vcpCodeHandler;
        public string DeviceName { get; set; }
        public string DeviceID { get; set; }
        public string UID { get; set; }
        public string UserFriendlyName { get; set; }
        public IntPtr MonitorHandle { get; set; }
        public string CurrentResolution { get; set; }
        public int CurrentFrequency { get; set; }
        public DisplayOrientation DisplayOrientation { get; set; }
        /// <summary>
        /// SupportedFrequencies and MaximumFrequency are separate setters, and nothing here derives
        /// one from the other.
        /// </summary>
        public List<int> SupportedFrequencies { get; set; }
        public int MaximumFrequency { get; set; }
        public Dictionary<int, List<string>> SupportedResolutions { get; set; }
        public MonitorConnectionType MonitorType { get; set; }
        public MonitorState MonitorConnectionState { get; set; }
        public byte[] EDIDBlock { get; set; }
        public string ActiveStatus { get; set; }
        public bool EDIDReadStatus { get; set; }
        public string Manufacturer { get; set; }
        public bool IsHPManufactured { get; set; }
        public string YearOfManufacture { get; set; }
        public int WidthMM { get; set; }
        public int HeightMM { get; set; }
        public double AspectRatio { get; set; }
        public string ScreenSize { get; set; }
        public string PowerManagement { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string CapabilityString { get; set; }
        public bool IsLegacy { get; set; }
        public bool IsVCPVersion2 { get; set; }
        public List<VCPMasterFeature> VCPMasterFeatures { get; set; }
        public List<VCPSubFeature> VCPSubFeatures { get; set; }
        public Dictionary<int, double> PowerConsumptionCollection { get; set; }
        public FirmwareInfo FirmwareInfo { get; set; }
        public System.Windows.Rect Rect { get; set; }
        public String ProductCodeIDString { get; set; }
        public String ProductCode { get; set; }
        /// <summary>
        /// Reads and writes go through Rect. The getter casts each double to int, truncating toward
        /// zero, so a Rect at X 10.7 with Width 99.9 gives X 10 and Width 99. The setter copies the
        /// ints exactly, so a round trip that starts from Rect can lose fractions.
        /// </summary>
        public System.Drawing.Rectangle Rectangle
        {
            get
            {
                return new System.Drawing.Rectangle((int)this.Rect.X, (int)this.Rect.Y, (int)this.Rect.Width, (int)this.Rect.Height);
            }
            set
            {
                this.Rect = new System.Windows.Rect(value.X, value.Y, value.Width, value.Height);
            }
        }
       

        public bool Isduplicatemode { get; set; }
        public bool Is4KAboveDisplay { get; set; }
        /// <summary>
        /// Stored apart from DetailedTimeList, and this class does not keep it equal to the list's
        /// count.
        /// </summary>
        public int NoOfDetailedTimings { get; set; }
        public List<DetailedTiming> DetailedTimeList { get; set; }
        public IVCPCodeHandler VCPCodeHandler { get => _vcpCodeHandler; set => _vcpCodeHandler = value; }
    }
   
    /// <summary>
    /// Marked Serializable so DetailedTiming instances can go through runtime serialization;
    /// MonitorInfo carries no such attribute.
    /// </summary>
    [Serializable]
    public class DetailedTiming
    {
        public int PixelClock { get; set; }
        public int Haddr { get; set; }
        public int Hblank { get; set; }
        public int Vaddr { get; set; }
        public int Vblank { get; set; }
        public int Hfrontporch { get; set; }
        public int Hsync { get; set; }
        public int Vfrontporch { get; set; }
        public int Vsync { get; set; }
        public int Widthmm { get; set; }
        public int Heightmm { get; set; }
        public int Rightborder { get; set; }
        public int Topborder { get; set; }
        public int Interlaced { get; set; }
        public string Stereo { get; set; }
        public int DigitalSync { get; set; }
        public int AdDigitalComposite { get; set; }
        public int AdDigitalNegativeVsync { get; set; }
        public int AdDigitalSerrations { get; set; }
        public int AdAnalogBipolar { get; set; }
        public int AdAnalogserrations { get; set; }
        public int AdAnalogsyncOnGreen { get; set; }
    }
}
