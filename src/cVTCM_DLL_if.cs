/*
 * Declares the library's public interface and the enums its members take and return. Most methods
 * take a DIPF string plus camera type, vision configuration and tolerances. They return a time, a
 * CameraCheckRes or an int, with further details in out parameters. Numbered variants such as
 * GetWaitingTime2 or DoesCameraFit2 to 4 each add parameters to the plain version. Callers that
 * store or cast enum integers get different meanings if members are reordered or renumbered.
 */
namespace VTCMDLL
{
    /// <summary>
    /// C# requires implementations to set every out parameter on every return path, failure results
    /// included; only public types may appear here, so internal CheckConsistencyAttributes cannot
    /// be used in any signature.
    /// </summary>
    public interface IVisionTimeCheckDll
    {
        double GetMeasureTime(string strDipf, CamType eSST, VisionConfig eVisConfig, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol);
        double GetWaitingTime(string strDipf, CamType eSST, VisionConfig eVisConfig, double dXTol, double dYTol);
        double GetWaitingTime2(string strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol);
        void SetCameraParams(CamType eSST, double dResX, double dResY, double dMinBallSize, double dMinLeadWidth, double dMinBallPitch, double dMinLeadPitch, double dFOVX, double dFOVY);
        CameraCheckRes DoesCameraFit(string strDipf, VisionConfig eVisConfig, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold);
        CameraCheckRes DoesCameraFit2(string strDipf, CamType eSST, VisionConfig eVisConfig, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold, out bool bWarningOnly);
        CameraCheckRes DoesCameraFit3(string strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold, out bool bWarningOnly);
        CameraCheckRes DoesCameraFit4(string strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold, out bool bWarningOnly, out double dFocusRange);
        /// <summary>
        /// Returns a plain int rather than CameraCheckRes, and nErrorTypeAttributes is also an int,
        /// so no enum type checks the values they carry.
        /// </summary>
        int CheckConsistency(string strDipf, VisionConfig eVisConfig, out int nErrorTypeAttributes, out string strDipfType, out int nGroupIndex, out double dValue, out double dLimit, out bool bWarningOnly);
        CameraCheckRes IsPocketMeasureable(string strDipf, VisionConfig eVisConfig);
        VisionConfig GetMinSVVersion(string strDipf);
        double GetImgProcAlgoTime(string strDipf, CamType eSST, VisionConfig eVisConfig, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol);
        double GetImgProcAlgoTime2(string strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol);
        double GetImageInputTime(string strDipf, CamType eSST, VisionConfig eVisConfig, double dXTol, double dYTol);
        /// <summary>
        /// strManipOut is an out parameter, so it must be set even when bCheckOnly is true or a
        /// failure code is returned.
        /// </summary>
        ManipConvertRes CheckAndConvertManipData(string strManipIn, CamType eSSTFrom, CamType eSSTTo, bool bCheckOnly, out string strManipOut);
        bool GetPCBInspectModelSizeOffset(string strModel, CamType eSST, out double dSizeX, out double dSizeY, out double dOffsetX, out double dOffsetY);
    }

    /// <summary>
    /// Values are explicit and have gaps (1 to 4, 6, 8 and 9 have no member), so casting an
    /// arbitrary int can yield an unnamed CamType; Enum.IsDefined detects that.
    /// </summary>
    public enum CamType
    {
        CT_UNDEFINED = 0,
        CT_PCB_LPUP = 5,
        CT_BE_IC_38 = 7,
        CT_IC_CAM_10 = 10,
        CT_BE_IC_C4 = 11,
        CT_BE_RV_12 = 12,
        CT_BE_RV_6 = 13,
        CT_BE_RV_DCA = 14,
        CT_KOPLAN_ILD = 17,
        CT_PCB_MULTICOL = 18,
        CT_FC_STAT_HF = 20,
        CT_ICFC_STAT_HF = 21,
        CT_IC_STAT_HF = 22,
        CT_BE_VHS_6 = 23,
        CT_PCB_MC_DIG = 24,
        CT_FC_STAT_DIG_XF = 25,
        CT_ICFC_STAT_DIG_XF = 26,
        CT_IC_STAT_DIG_XF = 27,
        CT_BE_HS_STANDARD_X = 28,
        CT_BE_HS_HIGHEND_X = 29,
        CT_BE_HIGHRES_CMOS = 30,
        CT_KOPLAN_ILD2200 = 31,
        CT_IC_HIGHRES_XF = 33,
        CT_PCB_MC_DIG_LIGHT = 34,
        CT_IC_STAT_DIG_FD = 36,
        CT_3DKOPLAN_AVP = 37,
        CT_DSERIES_BE_01005 = 38,
        CT_BE_DOM_5MPIX = 40,
        CT_BE_CP20_HIGHRES = 41,
        CT_BE_CP20_5MPIX = 43,
        CT_BE_CPP_5MPIX = 45,
        CT_SICUBE_BECAM = 46,
        CT_FC_BE_OFFSET = 47,
        CT_BE_CP20P_STD_48 = 48,
        CT_BE_CP20P_HR_49 = 49,
        CT_MWS_DIECAM_51 = 51,
        CT_PCB_GIB_1MPIX_54 = 54
    }

    /// <summary>
    /// Zero is the only success value and every other member is negative, WARNING entries included,
    /// so a test like result &lt; 0 counts warnings as failures; compare against the WARNING
    /// members to tell them apart.
    /// </summary>
    public enum CameraCheckRes
    {
        CAMERA_CHECK_OK = 0,
        CAMERA_CHECK_ERROR_EXTENT_TOO_BIG = -1,
        CAMERA_CHECK_ERROR_PITCH_TOO_SMALL = -2,
        CAMERA_CHECK_ERROR_LEADS_AND_BALLS = -3,
        CAMERA_CHECK_ERROR_CAM_NOT_AVAILABLE = -4,
        CAMERA_CHECK_ERROR_DIPF_PARSE_ERROR = -5,
        CAMERA_CHECK_ERROR_UNDEFINED = -6,
        CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL = -7,
        CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL = -8,
        CAMERA_CHECK_ERROR_TOL_OUTSIDE_RANGE = -9,
        CAMERA_CHECK_ERROR_STRUCTURE_TOO_BIG = -10,
        CAMERA_CHECK_ERROR_LEADS_NOK_FOR_COPLAN = -11,
        CAMERA_CHECK_ERROR_POSITION_TOL_TOO_BIG = -12,
        CAMERA_CHECK_ERROR_NO_CAMERA_DATA = -13,
        CAMERA_CHECK_ERROR_DIPF_NOT_CONSISTENT = -14,
        CAMERA_CHECK_ERROR_POCKET_COMP_TOO_BIG = -15,
        CAMERA_CHECK_ERROR_NO_POCKET_WITH_ICOS = -16,
        CAMERA_CHECK_ERROR_POCKET_COMP_TOO_SMALL = -17,
        CAMERA_CHECK_WARNING_BODY_TOO_SMALL = -18,
        CAMERA_CHECK_ERROR_SST_NOT_SUPPORTED = -19,
        CAMERA_CHECK_ERROR_DIPFTYPE_NOT_SUPPORTED = -20,
        CAMERA_CHECK_WARNING_WRONG_VERSION_PIN1 = -21,
        CAMERA_CHECK_WARNING_WRONG_VERSION_FACEDOWN = -22,
        CAMERA_CHECK_WARNING_WRONG_VERSION_CRACKINSPECT = -23,
        CAMERA_CHECK_WARNING_WRONG_TYPE_CRACKINSPECT = -24,
        CAMERA_CHECK_WARNING_WRONG_VERSION_BARCODEBOT = -25,
        CAMERA_CHECK_ERROR_FLUXWITHREF_INSPECTION = -26,
        CAMERA_CHECK_ERROR_FLUXWITHREF_FEATURETYPE = -27,
        CAMERA_CHECK_ERROR_FACEDOWN_NO_GULLWINGS = -28,
        CAMERA_CHECK_ERROR_CRACKINSPECT_WRONGSST = -29,
        CAMERA_CHECK_WARNING_WRONG_VERSION_CHIPPINGINSPECT = -30,
        CAMERA_CHECK_ERROR_STEREOMATCHING_FEATURETYPE = -31
    }
    /// <summary>
    /// Members are separate bits (1, 2, 4, 16, 32; 8 is unassigned) and can be combined with OR:
    /// GROUP_INDEX | VALUE_MIN gives 2 | 16 = 18, and (v &amp; 16) != 0 tests VALUE_MIN. Without
    /// [Flags], ToString of 18 prints the number, not the member names.
    /// </summary>
    internal enum CheckConsistencyAttributes
    {
        CHECK_CONSISTENCY_NONE = 0,
        CHECK_CONSISTENCY_TYPE_SPECIFIC = 1,
        CHECK_CONSISTENCY_GROUP_INDEX = 2,
        CHECK_CONSISTENCY_MISSING_GROUP_INDEX = 4,
        CHECK_CONSISTENCY_VALUE_MIN = 16,
        CHECK_CONSISTENCY_VALUE_MAX = 32
    }
    /// <summary>
    /// Implicit values run from HWUNDEFINED = 0 to HW_QUAD_APB402A_PENTIUMM = 9, so inserting a
    /// member anywhere but the end shifts every later value.
    /// </summary>
    public enum HWConfig
    {
        HWUNDEFINED,
        HW_CPU086,
        HW_BOXPC_627,
        HW_DUAL_627B_827B,
        HW_DUAL_627C_CELERON,
        HW_DUAL_827C_i3,
        HW_DUAL_427D_i3,
        HW_DUAL_APB402A_CELERON,
        HW_QUAD_427D_i7,
        HW_QUAD_APB402A_PENTIUMM
    }

    /// <summary>
    /// PARTLY_SUCCESSFUL is 1, so a caller that treats any nonzero result as failure also rejects
    /// partial conversions.
    /// </summary>
    public enum ManipConvertRes
    {
        MANIP_CONVERSION_SUCCESSFUL = 0,
        MANIP_CONVERSION_PARTLY_SUCCESSFUL = 1,
        MANIP_CONVERSION_NOT_POSSIBLE = 2,
        MANIP_CONVERSION_NO_MANIP_DATA = 3,
        MANIP_CONVERSION_INVALID_CAM_TYPE = 4,
        MANIP_CONVERSION_CAM_TYPES_DONT_MATCH = 5,
        MANIP_CONVERSION_INCOMPATIBLE_MANIP_DATA = 6
    }

    /// <summary>
    /// Implicit values run from MM_UNDEFINED = 0 to MM_POS_BARCODE_BOT = 12; adding members only at
    /// the end keeps existing values.
    /// </summary>
    public enum MeasurementMode
    {
        MM_UNDEFINED,
        MM_POSITION,
        MM_POS_REFIMAGE,
        MM_POS_GLUEINSPECT,
        MM_FIDUCIAL_MFOV,
        MM_MULTIPOSITION,
        MM_PCBINSPECT_API,
        MM_PCBINSPECT_BPI,
        MM_PCBINSPECT_SPI,
        MM_FLUX_REFIMAGE,
        MM_FLUXINSPECT_REF,
        MM_POS_CRACKINSPECT,
        MM_POS_BARCODE_BOT
    }

    /// <summary>
    /// Values follow declaration order, not version order: PCVISION_V421 is 13 but PCVISION_V413 is
    /// 14, and PCVISION_V414 is 17, after PCVISION_V432 at 16. So &lt; and &gt; do not rank
    /// versions; PCVISION_V600 is 34.
    /// </summary>
    public enum VisionConfig
    {
        UNDEFINED,
        ICOS_MVS200,
        ICOS_MVS340,
        PCVISION_V301,
        PCVISION_V302,
        PCVISION_V311,
        PCVISION_V321,
        PCVISION_V331,
        PCVISION_V341,
        PCVISION_V351,
        PCVISION_V401,
        PCVISION_V411,
        PCVISION_V412,
        PCVISION_V421,
        PCVISION_V413,
        PCVISION_V431,
        PCVISION_V432,
        PCVISION_V414,
        PCVISION_V501,
        PCVISION_V502,
        PCVISION_V511,
        PCVISION_V512,
        PCVISION_V521,
        PCVISION_V522,
        PCVISION_V531,
        PCVISION_V532,
        PCVISION_V541,
        PCVISION_V542,
        PCVISION_V551,
        PCVISION_V552,
        PCVISION_V561,
        PCVISION_V562,
        PCVISION_V571,
        PCVISION_V572,
        PCVISION_V600,
        VC_DOUBLE_CELERON_EQ_CP20,
        VC_FEEDER_3SLOT,
        /// <summary>
        /// These aliases reuse existing values without advancing the counter: PCVISION_V330 equals
        /// PCVISION_V331 (7), and PCVISION_V422 and PCVISION_V430 equal PCVISION_V431 (15), so
        /// ToString cannot tell which name was meant.
        /// </summary>
        PCVISION_V330 = PCVISION_V331,
        PCVISION_V422 = PCVISION_V431,
        PCVISION_V430 = PCVISION_V431
    }
}
