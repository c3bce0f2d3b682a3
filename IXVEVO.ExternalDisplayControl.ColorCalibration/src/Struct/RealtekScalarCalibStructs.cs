using System;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

#region Calibration

#region Input


public class CalibrationSettingStruct
{
    /// <summary>
    /// These reference-type fields start as null and must be assigned before use.
    /// </summary>
    public RealtekScalarCalibOptionStructs Advanced;
    public HDRInfoInputStruct HDRInfo;
    public TargetStruct Target;
    public PostCalibrationStruct PostCalibration;
    public ColorProcessingStruct ColorProcessing;
    public RealtekScalarCalibDebugStructs Debug;
}

public class RealtekScalarCalibOptionStructs
{
    /// <summary>
    /// Color Calibration Format. 0: 888, 1: 101010, 2: 121212
    /// </summary>
    public byte CalibrationMode;

    /// <summary>
    /// Maximum value of the LUT. (button LUT only)
    /// </summary>
    public float WLQ;

    /// <summary>
    /// Maximum value of the LUT. (button LUT only)
    /// </summary>
    public float BLQ;

    /// <summary>
    /// Reset LUT to Unity before calibration.
    /// </summary>
    public byte ResetLUT;

    /// <summary>
    /// Turn on auto apply (aka core auto mode); 0 (false/Default, wait for apply LUTs) /1 (true/auto apply LUTs)
    /// </summary>
    public byte AutoApply;

    /// <summary>
    /// Do full res DDC Check 0 (false/Default, No Check)/ 1 (true/Check DDC)
    /// </summary>
    public byte IgnoreSensorLock;

    /// <summary>
    /// Cms Mode: 0 (normal/ non-normal)/ 1 (normal)
    /// </summary>
    public byte CMS;

    /// <summary>
    /// Turn on weak color seperation. If display dimming is set as default blank.Set to 1 for weak color seperation  Switch for president purpose.Set value from low to high till brightness back is fine. 
    /// </summary>
    public byte BLPluse;

    /// <summary>
    /// PRD pattern LDO number
    /// </summary>
    public byte PRD_LDO;

    /// <summary>
    /// PRD settle time, unit: 100ms
    /// </summary>
    public byte PRD_SettleTime;

    /// <summary>
    /// Defined 4 power law number for different color, use 0 suggestion value
    /// </summary>
    public byte PLWhite;

    /// <summary>
    /// Defined 4 power law number for different color, use 0 suggestion value
    /// </summary>
    public byte PLBlack;

    /// <summary>
    /// Defined 4 power law number for different color, use 0 suggestion value
    /// </summary>
    public byte PLRGB;

    /// <summary>
    /// Defined 4 power law number for different color, use 0 suggestion value
    /// </summary>
    public byte PLCMY;

    /// <summary>
    /// PRD GMA2.2 number * 10 (default 22): PRD pattern gamma control
    /// </summary>
    public byte PRD_GMA;

    /// <summary>
    /// Set calibration pattern delay time for externally measurement. This action will be deal with while write calibration pattern command is called each time.
    /// </summary>
    public byte CalibrationPatternDelay;
}
#region HDR

/// <summary>
/// MaxCLL and MaxFALL are byte-sized, so each holds values from 0 to 255 only.
/// </summary>
public class HDRInfoInputStruct
{
    public EOTF EOTF;
    public byte MaxCLL;
    public byte MaxFALL;
    public HDRMetadata HDRMetadata;
}

public enum EOTF
{
    Traditional,
    PQ,
    HLG,
    PQ_NotCal
}

/// <summary>
/// As a value type, HDRMetadata is copied whenever it is assigned out of HDRInfoInputStruct. Edits
/// made to the copy do not reach the original.
/// </summary>
public struct HDRMetadata
{
    /// <summary>
    /// BtoND: valid to set non-15 number.  Defined the speed of PQ curve.  different from different LCD panel
    /// BtoND max=>2 Upper the number to reduce density.  Suggestion set from 1-5.
    /// </summary>
    public byte SpeedUpDensity;

    /// <summary>
    /// 1: BtoND LCD is not keep white information.  BtoND TV always set this value to ‘1’, DVR always set this value to ‘0’
    /// </summary>
    public byte NonKeepWhiteMode;

    /// <summary>
    /// PQ target including Hybrid PQ: 0, 500, 1000, 2000, 3000, 4000, Lvx: 119.29
    /// </summary>
    public ushort Target;

    /// <summary>
    /// Maxmum luminance for HDR. Valid if OsdTarget == false. Should be identical to "Target"
    /// </summary>
    public float HDR_target;
}

#endregion

#region SDR

/// <summary>
/// White and Black are Lvxy values that live inside this object.
/// </summary>
public class SDRInfoInputStruct
{
    public byte Gamma;
    public Lvxy White;
    public Lvxy Black;
}

#endregion

#region Target

/// <summary>
/// GammaInfo is a struct and is copied on assignment, in the same way as HDRMetadata.
/// </summary>
public class TargetStruct
{
    public ColorGamut Gamut;

    /// <summary>
    /// Target color temperature(K)
    /// </summary>
    public float WP;
    public SDRTargetVersion Version;

    public TargetGammaInfo GammaInfo;
}

public enum ColorGamut
{
    BT709,
    DCIP3,
    EXT_sYCC,
    Adobe_RGB,
    BT2020,
}

public enum SDRTargetVersion
{
    V1,
    V2,
}

#endregion

#region gamma

public class SdrGammaStruct
{
    public float Gamma;                             // Scalar display gamma
    public Lvxy WT;                                 // white point Lv x y
    public Lvxy BT;                                 // black point Lv x y (Lv not in use)
}

/// <summary>
/// Luminance(Cd/m2) = Scale[i]*Lw*(Power( DesiredPanelOutput[i]/U10, (TargetLUT[i][0] != 10? TargetLUT[i][j]/(U10-1): 1) ))*0.8+Offset[i]
/// </summary>
public struct TargetGammaInfo
{
    /// <summary>
    /// Default = 3
    /// </summary>
    public float Scale;

    /// <summary>
    /// This is added after the scaled power term in the formula above, so it shifts the target
    /// luminance.
    /// </summary>
    public float Offset;

    /// <summary>
    /// P3 = 1.06
    /// </summary>
    public float White;

    /// <summary>
    /// P3 = 0.98
    /// </summary>
    public float Red;

    /// <summary>
    /// P3 = 1.02
    /// </summary>
    public float Green;

    /// <summary>
    /// P3 = 1.04
    /// </summary>
    public float Blue;

    /// <summary>
    /// P3 = 1.0
    /// </summary>
    public float Cyan;

    /// <summary>
    /// P3 = 1.0
    /// </summary>
    public float Magenta;

    /// <summary>
    /// P3 = 1.0
    /// </summary>
    public float Yellow;
}

#endregion

#region Wide Color Scaling

/// <summary>
/// Holds sixteen separately named mode slots, Mode0 to Mode15. Each one is null until it is
/// assigned.
/// </summary>
public class WCSInfo
{
    public byte Step;
    public WCSModel Mode0;
    public WCSModel Mode1;
    public WCSModel Mode2;
    public WCSModel Mode3;
    public WCSModel Mode4;
    public WCSModel Mode5;
    public WCSModel Mode6;
    public WCSModel Mode7;
    public WCSModel Mode8;
    public WCSModel Mode9;
    public WCSModel Mode10;
    public WCSModel Mode11;
    public WCSModel Mode12;
    public WCSModel Mode13;
    public WCSModel Mode14;
    public WCSModel Mode15;
}

public class WCSModel
{
    public byte Opt;

    /// <summary>
    /// Div('1'; '2'; '4'; '8')
    /// </summary>
    public byte Div;
    public byte BCEnable;

    /// <summary>
    /// range x*1 x*2 x*4 x*8
    /// </summary>
    public byte BCRange;

    /// <summary>
    /// Defined R:1,G:2,B:4
    /// </summary>
    public byte BCRGB;
    public byte DCC;
    public byte ENDE_Enable;

    /// <summary>
    /// Default: 1
    /// NonDCC: 2/4
    /// </summary>
    public byte CbCr;
    public byte S2;

    /// <summary>
    /// H
    /// </summary>
    public float R;
    public float G;
    public float B;
    public float C;
    public float M;
    public float Y;
    public float BC_Cool;
    public float BC_Warm;
    public float BC_Neutral;
    public float BC_UserDef;
    public byte BC_Control_Range;
    public byte Target;
}

#endregion

#region Smart Sat

/// <summary>
/// Each Sat field is a class reference and stays null until it is assigned.
/// </summary>
public class SmartSat
{
    public byte Enable;
    public byte RGBValue;
    public byte RGBHalo;

    public Sat CYM;
    public Sat RGB;

    public Sat S6R;
    public Sat S6Y;
    public Sat S6G;
    public Sat S6C;
    public Sat S6B;
    public Sat S6M;

    public Sat S12R;
    public Sat S12YR;
    public Sat S12Y;
    public Sat S12GY;
    public Sat S12G;
    public Sat S12CG;
    public Sat S12C;
    public Sat S12BC;
    public Sat S12B;
    public Sat S12MB;
    public Sat S12M;
    public Sat S12RM;

    public Sat S24R;
    public Sat S24RoR;
    public Sat S24RoY;
    public Sat S24YR;
    public Sat S24YRooR;
    public Sat S24YRooY;
    public Sat S24Y;
    public Sat S24YoR;
    public Sat S24YoG;
    public Sat S24GY;
    public Sat S24GYooY;
    public Sat S24GYooG;
    public Sat S24G;
    public Sat S24GoY;
    public Sat S24GoC;
    public Sat S24CG;
    public Sat S24CGooG;
    public Sat S24CGooC;
    public Sat S24C;
    public Sat S24CoG;
    public Sat S24CoB;
    public Sat S24BC;
    public Sat S24BCooC;
    public Sat S24BCooB;
    public Sat S24B;
    public Sat S24BoC;
    public Sat S24BoM;
    public Sat S24MB;
    public Sat S24MBooB;
    public Sat S24MBooM;
    public Sat S24M;
    public Sat S24MoB;
    public Sat S24MoR;
    public Sat S24RM;
    public Sat S24RMooM;
    public Sat S24RMooR;
}

/// <summary>
/// Each of a, b and c is limited to the byte range 0 to 255.
/// </summary>
public class Sat
{
    public byte a;
    public byte b;
    public byte c;
}

#endregion

#endregion

#region Common

#region Debug

public class RealtekScalarCalibDebugStructs
{
    public DebugOptionStructs DebugOption1;
    public byte DebugOption2;
    public byte FixColorProcessFunction;
}

public class DebugOptionStructs
{
    public byte DebugOption1_D0;
    public byte DebugOption1_D1;
    public byte CalibrationPatternType;

    public byte ShowPatchResult;

    public byte Count_DESIRED_ADJUSTUSCALE;
    public byte Count_ADJUST;

    public byte DebugOption1_D4;
    public byte DebugOption1_D5;
    public byte DebugOption1_D6;
    public byte DebugOption1_D7;
    public byte DebugOption1_D8;
    public byte DebugOption1_D9;
    public byte ColorSpace;
    public byte DebugOption1_DB;
    public byte DebugOption1_DC;
    public byte DebugOption1_DD;
    public byte DebugOption1_DE;
    public byte DebugOption1_DF;
}

#endregion

#endregion
#endregion

#region Enum
public enum LUTResetMode : byte
{
    /// <summary>
    /// Maintain loaded LUTs (Load Temporary LUTs to Device SRAM)
    /// </summary>
    RETAIN = 0x00,
    /// <summary>
    /// Takes the value 0x01 because it follows RETAIN.
    /// </summary>
    RESET
}

public enum CheckSumComputationMode : byte
{
    /// <summary>
    /// Command data field use for computation
    /// </summary>
    COMMAND_DATA_FIELD_ONLY,
    /// <summary>
    /// Do not ACC the check sum while checking
    /// </summary>
    WITHOUT_ACCUMULATED_CHECK_SUM
}

/// <summary>
/// The enum is byte-backed, and members without an explicit value count up from 0x00 in the order
/// they are declared. Reordering them changes the values.
/// </summary>
public enum LUTType : byte
{
    /// <summary>
    /// 256 WP LUT
    /// </summary>
    NORMAL_PATTERN_LUT = 0x00,
    /// <summary>
    /// 7 Gamut LUT
    /// </summary>
    PCS_SETTING_5BIT_LUT,
    /// <summary>
    /// Prd
    /// </summary>
    PCS_SETTING_12BIT_LUT,
    /// <summary>
    /// Black Gain
    /// </summary>
    BLACK_GAIN_LUT,
    /// <summary>
    /// 256 SAT LUT
    /// </summary>
    NORMAL_PATTERN_SAT_LUT,
    /// <summary>
    /// 256 SAT LUT
    /// </summary>
    WIDE_COLOR_SCALING_LUT,
    /// <summary>
    /// 256 SAT LUT
    /// </summary>
    DDR_SCALING_LUT,
    /// <summary>
    /// 16LVL SAT LUT
    /// </summary>
    SMART_SAT_CMY_LUT_ONLY
}
#endregion

#region DataVerification
// Another version of VerifyInputStruct and VerifyOutputStruct, which Calibration.API.Struct.cs holds as
// the structs GLRealtekCommandHelper fills: that copy is the one built.
#if REALTEK_VERIFY_CLASSES

/// <summary>
/// TP always starts as a new Lvxy, while GP stays null until it is set.
/// </summary>
public class VerifyInputStruct
{
    public Lvxy TP = new();
    public Lvxy? GP;
}

public class VerifyOutputStruct
{
    public bool PassFail;
    public bool MeasureValid;
    public int CustomColor;
    public Lvxy TP = new();
    public Lvxy MP = new();
    public Lvxy? GP;
    /// <summary>
    /// These hold the luminance error, the u'v' error and the color difference for one patch. They
    /// are assigned by other code.
    /// </summary>
    public double Lvx_err;
    public double u_v_err;
    public double Color_D;
}
#endif
#endregion
