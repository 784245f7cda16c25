/*
 * xUnit tests that call each public job of VisionTimeCheckDll with small DIPF or component XML
 * built by string helpers. They compare the returned times, check results and out values with
 * figures worked from the constants at the top. Most tests use m_vtcm, which xUnit creates afresh
 * for each test, so camera parameters set in one test never reach another. The log tests build
 * their own instance, because they watch what construction and the first call write to the temp
 * folder. Error paths are covered by the DEFAULT_FIDUCIAL literal, ICOS configurations and
 * unreadable DIPF text, each with its own error value.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using VTCMDLL;
using Xunit;

// The log folder test changes what every new instance writes, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VTCMDLL.Tests
{
    /// <summary>
    /// Each job called as the placement software calls it; expected values are worked out by hand
    /// from the formulas in src/ and the camera data in src/SensorData.resx.
    /// </summary>
    public class VisionTimeCheckDllTests
    {
        /// <summary>
        /// EPS is passed as the tolerance to xUnit's Assert.Equal for doubles, so computed times
        /// only have to match the hand-worked figures to within 1e-9.
        /// </summary>
        private const double EPS = 1e-9;
        /// <summary>
        /// xUnit builds a new test class object for every test, so each test starts with a fresh
        /// instance and no earlier SetCameraParams.
        /// </summary>
        private readonly VisionTimeCheckDll m_vtcm = new VisionTimeCheckDll();

        /// <summary>
        /// strAttributes is inserted verbatim, so it must be well-formed attribute text. For
        /// example, a 2 x 1 size becomes one DIPF element with Complete, SizeX and SizeY attributes
        /// and no children.
        /// </summary>
        private static string Dipf(string strAttributes, string strChildren = "")
        {
            return "<DIPF Complete=\"true\" " + strAttributes + ">" + strChildren + "</DIPF>";
        }

        /// <summary>
        /// Chip takes no children, so a test that needs a child such as GlueDot inserts it
        /// afterwards with Replace on the closing tag.
        /// </summary>
        private static string Chip(string strSize, string strExtra = "")
        {
            return Dipf("PackageFormType=\"SV_DPT_CHIP\" " + strSize + " " + strExtra);
        }

        /// <summary>
        /// nSST becomes the SST attribute of Manipulated. The tests pair it with their camera, for
        /// example 48 with CT_BE_CP20P_STD_48 and 54 with CT_PCB_GIB_1MPIX_54.
        /// </summary>
        private static string Component(string strDipf, int nSST, string strManips)
        {
            return "<Component>" + strDipf + "<SOBList><Manipulated SST=\"" + nSST + "\">" + strManips + "</Manipulated></SOBList></Component>";
        }

        // a Pin1 inspection with its own illumination: +5 ms algorithm time, one more image
        private const string PIN1_MANIP = "<Manip SobRef=\"manipToolboxAlgoParams\"><ParamXMLData><XMLData><ToolboxInspectionParams>"
            + "<Pin1Inspection IllumParams=\"1\"/></ToolboxInspectionParams></XMLData></ParamXMLData></Manip>";

        // CT_BE_CP20P_STD_48, chip 2 x 1, tolerance 0.1: profile 3, ROI 260 x 160, binning 2 ->
        // (160 + 26) lines * (1000/2 + 776) / 48 MHz
        private const double INPUT_CHIP_2X1_CP20P = 186 * 1276 / 48000000.0;
        // CT_BE_VHS_6 chip fit for area 2, times 1.8 for CT_BE_CP20P_STD_48
        private const double ALGO_CHIP_2X1_CP20P = 1.8 * (0.006399 + 0.0003355 * 2.0);

        /// <summary>
        /// Worked values for this test: ALGO is 1.8 * (0.006399 + 0.000671) = 0.012726 s and INPUT
        /// is 186 * 1276 / 48e6 = 0.0049445 s.
        /// </summary>
        [Fact]
        public void GetMeasureTime_AddsAlgoTimeOverHWFactorAndImageInput_AndGrowsWithArea()
        {
            // The log length is taken before the constructor runs, so only the text the new
            // instance appends is searched. If the file did not exist before, the whole file
            // counts as new.
            string strErrorLog = Path.GetTempPath() + "VTCMErrorLogging.txt";
            long nLogLength = File.Exists(strErrorLog) ? new FileInfo(strErrorLog).Length : 0;
            VisionTimeCheckDll vtcm = new VisionTimeCheckDll();
            string strLogTail = File.Exists(strErrorLog) ? File.ReadAllText(strErrorLog).Substring((int)nLogLength) : "";
            Assert.DoesNotContain("SEVERE ERROR", strLogTail);

            // HW_DUAL_827C_i3 is 1.6 times faster for package forms without a factor of their own
            double dTime = vtcm.GetMeasureTime(Chip("SizeX=\"2\" SizeY=\"1\""), CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, HWConfig.HW_DUAL_827C_i3, 0.1, 0.1, 1.0);
            // 0.012726 / 1.6 = 0.00795375, plus 0.0049445, gives about 0.0128983 s.
            Assert.Equal(ALGO_CHIP_2X1_CP20P / 1.6 + INPUT_CHIP_2X1_CP20P, dTime, EPS);

            double dTimeLarger = vtcm.GetMeasureTime(Chip("SizeX=\"4\" SizeY=\"2\""), CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, HWConfig.HW_DUAL_827C_i3, 0.1, 0.1, 1.0);
            // The 4 x 2 chip doubles both sides, so only growth is asserted, not a worked value.
            Assert.True(dTimeLarger > dTime);
        }

        [Fact]
        public void GetMeasureTime_CameraWithoutResourceData_ReturnsError()
        {
            // For this camera the job answers -1.0 instead of throwing.
            // DefaultFiducial_ShortCutsTheTimes gets fixed times for the same camera.
            Assert.Equal(-1.0, m_vtcm.GetMeasureTime(Chip("SizeX=\"2\" SizeY=\"1\""), CamType.CT_PCB_LPUP, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0));
        }

        [Fact]
        public void GetImgProcAlgoTime_UsesManipDataAndMeasurementMode()
        {
            // The GlueDot goes inside the DIPF and the Pin1 manip under SST 48, the number paired
            // with the camera of both calls.
            string strComponent = Component(Chip("SizeX=\"2\" SizeY=\"1\"").Replace("</DIPF>", "<GlueDot Adaptive=\"true\"/></DIPF>"), 48, PIN1_MANIP);

            double dTime = m_vtcm.GetImgProcAlgoTime(strComponent, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0);
            // HW_CPU086 enters the expected value without any division: 0.012726 + 0.005 =
            // 0.017726 s.
            Assert.Equal(ALGO_CHIP_2X1_CP20P + 0.005, dTime, EPS);

            // glue inspection adds 15 ms for the adaptive glue dot
            double dTime2 = m_vtcm.GetImgProcAlgoTime2(strComponent, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, MeasurementMode.MM_POS_GLUEINSPECT, HWConfig.HW_CPU086, 0.1, 0.1, 1.0);
            // 0.012726 + 0.005 + 0.015 = 0.032726 s. The call above has no measurement mode and
            // gets nothing for the glue dot.
            Assert.Equal(ALGO_CHIP_2X1_CP20P + 0.005 + 0.015, dTime2, EPS);
        }

        [Fact]
        public void GetImgProcAlgoTime_ManipOfAnotherCameraSkipsStereoEstimate()
        {
            // The two calls below differ only in the illumination manip that follows the stereo
            // data.
            string strDipf = Dipf("PackageFormType=\"SV_DPT_SPECIAL\" SizeX=\"10\" SizeY=\"8\" OscHandling=\"true\"");
            string strStereo = "<Manip SobRef=\"manipStereoMatchData\"><ParamXMLData><XMLData><StereoMatchXmlModel StereoMatchActive=\"true\"/></XMLData></ParamXMLData></Manip>";

            // own illumination: stereo estimate on 10.2/0.02+40 by 8.2/0.02+40 px, +10 ms for older configurations
            double dStereo = m_vtcm.GetImgProcAlgoTime(Component(strDipf, 34, strStereo + "<Manip SobRef=\"manipIllum34\"/>"), CamType.CT_PCB_MC_DIG_LIGHT, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0);
            // 10.2 / 0.02 + 40 = 550 and 8.2 / 0.02 + 40 = 450. Then 0.000921 * 550 * 450 - 20.8 =
            // 207.1475, divided by 1000 gives 0.2071475, plus 0.01 gives 0.2171475 s.
            Assert.Equal((0.000921 * 550 * 450 - 20.8) / 1000.0 + 0.01, dStereo, EPS);

            // illumination of CT_PCB_GIB_1MPIX_54: the plain LP camera time
            double dPlain = m_vtcm.GetImgProcAlgoTime(Component(strDipf, 34, strStereo + "<Manip SobRef=\"manipIllum54\"/>"), CamType.CT_PCB_MC_DIG_LIGHT, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0);
            // Swapping manipIllum34 for manipIllum54 alone turns the result into a fixed 0.05 s.
            Assert.Equal(0.05, dPlain, EPS);
        }

        [Fact]
        public void GetImageInputTime_ReadsOutTheROI()
        {
            // CT_BE_HS_HIGHEND_X: profile 1, ROI height 1.2/0.012 + 40 = 140 lines, binning 2
            double dTime = m_vtcm.GetImageInputTime(Chip("SizeX=\"2\" SizeY=\"1\""), CamType.CT_BE_HS_HIGHEND_X, VisionConfig.PCVISION_V600, 0.1, 0.1);
            // 140 * 65.63 = 9188.2 and 1096 * 8.68 = 9513.28. The sum 18701.48 / 1e6 / 2 =
            // 0.00935074, and adding 0.001898 gives 0.01124874 s.
            Assert.Equal(0.001898 + (140 * 65.63 + (1236 - 140) * 8.68) / 1000000.0 / 2.0, dTime, EPS);
        }

        [Fact]
        public void GetWaitingTime_FlashesEveryImage()
        {
            string strDipf = Chip("SizeX=\"2\" SizeY=\"1\"");
            // The first version takes no measurement mode and still expects a single 0.001 s flash
            // with the same Pin1 manip.
            Assert.Equal(0.001, m_vtcm.GetWaitingTime(Component(strDipf, 48, PIN1_MANIP), CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, 0.1, 0.1), EPS);

            // the Pin1 illumination takes a second image: two flashes and one more read-out
            double dTime = m_vtcm.GetWaitingTime2(Component(strDipf, 48, PIN1_MANIP), CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, MeasurementMode.MM_POSITION, 0.1, 0.1);
            // 2 * 0.001 + 0.0049445 = 0.0069445 s.
            Assert.Equal(2 * 0.001 + INPUT_CHIP_2X1_CP20P, dTime, EPS);

            // the GIB flash grows only above illumination 50: 40.5 stays 40.5 on a German machine
            CultureInfo cultureBefore = CultureInfo.CurrentCulture;
            // Under de-DE the dot is a group separator, so a culture-dependent parse of 40.5 would
            // give 405, which is above 50. The expected 0.003 holds only if the value is read with
            // the invariant culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string strIllum = "<Manip SobRef=\"manipIllum54\"><Illum>{40.5,20}</Illum></Manip>";
                Assert.Equal(0.003, m_vtcm.GetWaitingTime2(Component(strDipf, 54, strIllum), CamType.CT_PCB_GIB_1MPIX_54, VisionConfig.PCVISION_V600, MeasurementMode.MM_POSITION, 0.1, 0.1), EPS);
            }
            finally
            {
                // The culture is restored in finally, so a failed assertion cannot leave de-DE for
                // the tests that run later on this thread.
                CultureInfo.CurrentCulture = cultureBefore;
            }
        }

        [Fact]
        public void DoesCameraFit_UsesTheCallersCameraParams()
        {
            int nGroupIndex;
            double dValue, dThreshold;
            string strDipf = Chip("SizeX=\"3.2\" SizeY=\"1.6\"");

            // The last two values, 19.4 x 14.5, set the field of view used for the 3.2 x 1.6 chip.
            m_vtcm.SetCameraParams(CamType.CT_BE_CP20P_STD_48, 0.01, 0.01, 0.1, 0.1, 0.2, 0.2, 19.4, 14.5);
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_OK, m_vtcm.DoesCameraFit(strDipf, VisionConfig.PCVISION_V600, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dThreshold));

            // (1.6 + 0.1 + 0.15 + 20 * 0.01) / (4 / 2) needs two fields of view in X
            m_vtcm.SetCameraParams(CamType.CT_BE_CP20P_STD_48, 0.01, 0.01, 0.1, 0.1, 0.2, 0.2, 4.0, 4.0);
            // Only the field of view shrinks: 1.6 + 0.1 + 0.15 + 0.2 = 2.05, which is more than
            // half of 4.
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG, m_vtcm.DoesCameraFit(strDipf, VisionConfig.PCVISION_V600, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dThreshold));
        }

        [Fact]
        public void DoesCameraFit_PitchBelowMinimum_ReportsItsGroup()
        {
            int nGroupIndex;
            double dValue, dThreshold;
            string strGroup = "<Group LeadFeatureType=\"GULLWING\" NumberOfLeads=\"10\" LeadSizeY=\"0.2\" LeadContactX=\"0.3\" ";
            // The two gullwing groups are alike except for pitch: group 0 has 0.5 and group 1 has
            // 0.25.
            string strDipf = Dipf("PackageFormType=\"SV_DPT_GULLWING\" SizeX=\"5\" SizeY=\"5\"", strGroup + "Pitch=\"0.5\"/>" + strGroup + "Pitch=\"0.25\"/>");

            // The sixth value, 0.3, is the threshold the test expects back. Group 0 clears it and
            // group 1 does not, so index 1 and value 0.25 are reported.
            m_vtcm.SetCameraParams(CamType.CT_BE_CP20P_STD_48, 0.01, 0.01, 0.1, 0.1, 0.2, 0.3, 19.4, 14.5);
            CameraCheckRes eRes = m_vtcm.DoesCameraFit(strDipf, VisionConfig.PCVISION_V600, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dThreshold);

            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_PITCH_TOO_SMALL, eRes);
            Assert.Equal(1, nGroupIndex);
            Assert.Equal(0.25, dValue);
            Assert.Equal(0.3, dThreshold);
        }

        [Fact]
        public void DoesCameraFit234_CheckTheCameraRulesByType()
        {
            int nGroupIndex;
            double dValue, dThreshold, dFocusRange;
            bool bWarningOnly;

            // CT_PCB_MC_DIG_LIGHT sees 12.8 mm in X
            CameraCheckRes eRes = m_vtcm.DoesCameraFit2(Chip("SizeX=\"14\" SizeY=\"2\""), CamType.CT_PCB_MC_DIG_LIGHT, VisionConfig.PCVISION_V600, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            // Here the camera type is a parameter and no SetCameraParams precedes the call. The
            // expected value is the chip's SizeX of 14, against the 12.8 limit, as a hard error.
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG, eRes);
            Assert.Equal(14.0, dValue);
            Assert.Equal(12.8, dThreshold);
            Assert.False(bWarningOnly);

            // The same 3 x 2 chip that passes with MM_POSITION below is refused for crack
            // inspection on this camera.
            eRes = m_vtcm.DoesCameraFit3(Chip("SizeX=\"3\" SizeY=\"2\""), CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, MeasurementMode.MM_POS_CRACKINSPECT, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_CRACKINSPECT_WRONGSST, eRes);

            eRes = m_vtcm.DoesCameraFit4(Chip("SizeX=\"3\" SizeY=\"2\"", "FocusRange=\"0.4\""), CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, MeasurementMode.MM_POSITION, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly, out dFocusRange);
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_OK, eRes);
            // The focus range comes back as the DIPF's FocusRange attribute, 0.4, while the result
            // stays OK.
            Assert.Equal(0.4, dFocusRange);
        }

        [Fact]
        public void CheckConsistency_ReportsTheBrokenRule()
        {
            int nErrorType, nGroupIndex;
            string strDipfType;
            double dValue, dLimit;
            bool bWarningOnly;

            // The test expects code 401 and error type 16 with no other bit set. It also expects
            // group -1, value 0 and limit 0.001.
            int nRes = m_vtcm.CheckConsistency(Dipf("PackageFormType=\"SVVDFPT_CHIP\" SizeX=\"0\" SizeY=\"1\""), VisionConfig.PCVISION_V600, out nErrorType, out strDipfType, out nGroupIndex, out dValue, out dLimit, out bWarningOnly);

            Assert.Equal(401, nRes);
            Assert.Equal(16, nErrorType);
            // The type string is SVVDFPT_CHIP without its prefix.
            Assert.Equal("CHIP", strDipfType);
            Assert.Equal(-1, nGroupIndex);
            Assert.Equal(0.0, dValue);
            Assert.Equal(0.001, dLimit);
            Assert.False(bWarningOnly);
        }

        [Fact]
        public void WarningOnlyFeature_LeavesWarningOnlyTrue()
        {
            int nErrorType, nGroupIndex;
            string strDipfType;
            double dValue, dLimit;
            bool bWarningOnly;
            // CheckChipping is the only attribute here beyond form and size, so the version
            // results below are tied to it.
            string strDipf = Dipf("PackageFormType=\"SVVDFPT_CHIP\" SizeX=\"2\" SizeY=\"1\" CheckChipping=\"true\"");

            // V421 yields code 410 as a warning only, while V600 yields 0. GetMinSVVersion reports
            // V431 for the same attribute.
            Assert.Equal(410, m_vtcm.CheckConsistency(strDipf, VisionConfig.PCVISION_V421, out nErrorType, out strDipfType, out nGroupIndex, out dValue, out dLimit, out bWarningOnly));
            Assert.True(bWarningOnly);
            Assert.Equal(0, m_vtcm.CheckConsistency(strDipf, VisionConfig.PCVISION_V600, out nErrorType, out strDipfType, out nGroupIndex, out dValue, out dLimit, out bWarningOnly));

            // DoesCameraFit2 turns the same version problem into its own warning result and also
            // sets bWarningOnly.
            CameraCheckRes eRes = m_vtcm.DoesCameraFit2(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V421, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dLimit, out bWarningOnly);
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_VERSION_CHIPPINGINSPECT, eRes);
            Assert.True(bWarningOnly);
        }

        [Fact]
        public void IsPocketMeasureable_ChecksThePocketLimits()
        {
            // The pocket checks take no camera. 3.2 x 1.6 passes, 11 x 2 is too big, 3 x 0.3 is
            // too small, and an ICOS configuration has no pocket measurement.
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_OK, m_vtcm.IsPocketMeasureable(Chip("SizeX=\"3.2\" SizeY=\"1.6\""), VisionConfig.PCVISION_V600));
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_POCKET_COMP_TOO_BIG, m_vtcm.IsPocketMeasureable(Chip("SizeX=\"11\" SizeY=\"2\""), VisionConfig.PCVISION_V600));
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_POCKET_COMP_TOO_SMALL, m_vtcm.IsPocketMeasureable(Chip("SizeX=\"3\" SizeY=\"0.3\""), VisionConfig.PCVISION_V600));
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_NO_POCKET_WITH_ICOS, m_vtcm.IsPocketMeasureable(Chip("SizeX=\"3.2\" SizeY=\"1.6\""), VisionConfig.ICOS_MVS340));
        }

        [Fact]
        public void GetMinSVVersion_FollowsTheDipfFeatures()
        {
            // A plain chip needs only PCVISION_V301, and adding CheckChipping raises this to
            // PCVISION_V431.
            Assert.Equal(VisionConfig.PCVISION_V301, m_vtcm.GetMinSVVersion(Chip("SizeX=\"2\" SizeY=\"1\"")));
            Assert.Equal(VisionConfig.PCVISION_V431, m_vtcm.GetMinSVVersion(Chip("SizeX=\"2\" SizeY=\"1\"", "CheckChipping=\"true\"")));
        }

        [Fact]
        public void CheckAndConvertManipData_ConvertsIlluminationBetweenPCBCameras()
        {
            string strManipOut;
            // The input is a bare SOBList with three illumination values under SST 34 and no DIPF.
            string strManip = "<SOBList><Manipulated SST=\"34\"><Manip SobRef=\"manipIllum34\" Type=\"ManipIllum34\"><Illum>{100,52,255}</Illum></Manip></Manipulated></SOBList>";

            Assert.Equal(ManipConvertRes.MANIP_CONVERSION_SUCCESSFUL, m_vtcm.CheckAndConvertManipData(strManip, CamType.CT_PCB_MC_DIG_LIGHT, CamType.CT_PCB_GIB_1MPIX_54, false, out strManipOut));
            // The output is only the Manipulated element, with SST, SobRef and Type renamed to 54
            // and ten illumination values.
            Assert.Equal("<Manipulated SST=\"54\"><Manip SobRef=\"manipIllum54\" Type=\"ManipIllum54\"><Illum>{20,10,0,0,51,0,0,0,0,0}</Illum></Manip></Manipulated>", strManipOut);

            // Only the direction from the MC_DIG_LIGHT camera to the GIB camera converts. The
            // reverse gives incompatible data, and a back-end target gives mismatching camera
            // types and an empty output string.
            Assert.Equal(ManipConvertRes.MANIP_CONVERSION_INCOMPATIBLE_MANIP_DATA, m_vtcm.CheckAndConvertManipData(strManip, CamType.CT_PCB_GIB_1MPIX_54, CamType.CT_PCB_MC_DIG_LIGHT, false, out strManipOut));
            Assert.Equal(ManipConvertRes.MANIP_CONVERSION_CAM_TYPES_DONT_MATCH, m_vtcm.CheckAndConvertManipData(strManip, CamType.CT_PCB_MC_DIG_LIGHT, CamType.CT_BE_CP20P_STD_48, false, out strManipOut));
            Assert.Equal("", strManipOut);
        }

        [Fact]
        public void GetPCBInspectModelSizeOffset_TakesTheUserRegionOrTheExtent()
        {
            double dSizeX, dSizeY, dOffsetX, dOffsetY;
            // The X extent comes from the attributes, 4 - (-6) = 10. With no Y attributes the
            // expected height is SizeY, which is 6.
            string strDipf = Chip("SizeX=\"8\" SizeY=\"6\"", "X0WithTol=\"-6\" X1WithTol=\"4\"");
            string strModel = "<Manip SobRef=\"manipCheckPCBModel\"><ParamXMLData><XMLData><CheckPCBModel UserdefInspectRegionSizeX=\"30\" "
                + "UserdefInspectRegionSizeY=\"20\" UserdefOffXTeach=\"1.5\" UserdefOffYTeach=\"-2\"/></XMLData></ParamXMLData></Manip>";

            // With the GIB camera the user region of the CheckPCBModel manip is returned as is.
            Assert.True(m_vtcm.GetPCBInspectModelSizeOffset(Component(strDipf, 54, strModel), CamType.CT_PCB_GIB_1MPIX_54, out dSizeX, out dSizeY, out dOffsetX, out dOffsetY));
            Assert.Equal(new double[] { 30, 20, 1.5, -2 }, new double[] { dSizeX, dSizeY, dOffsetX, dOffsetY });

            // no inspection camera: the component's extent with tolerances, no offset
            Assert.True(m_vtcm.GetPCBInspectModelSizeOffset(Component(strDipf, 54, strModel), CamType.CT_BE_CP20P_STD_48, out dSizeX, out dSizeY, out dOffsetX, out dOffsetY));
            Assert.Equal(new double[] { 10, 6, 0, 0 }, new double[] { dSizeX, dSizeY, dOffsetX, dOffsetY });
        }

        [Fact]
        public void GetCPUFactorWRTBase_IsTheBenchmarkRatio()
        {
            // The expected factor is 1935 / 1139, about 1.699, with the hardware first and the
            // base second.
            Assert.Equal(1935.0 / 1139.0, VisionTimeCheckDll.getCPUFactorWRTBase(HWConfig.HW_DUAL_627C_CELERON, HWConfig.HW_DUAL_827C_i3), EPS);
        }

        [Fact]
        public void LogFolderInTemp_LogsEveryCall()
        {
            string strLogDir = Path.GetTempPath() + "VTCMLog";
            // This records whether the folder was made here, so the finally block removes only a
            // folder this test created.
            bool bCreated = !Directory.Exists(strLogDir);
            Directory.CreateDirectory(strLogDir);
            // The file name carries the process id and managed thread id, so the test reads the
            // log of its own thread. The instance is created only after the folder exists.
            string strLogFile = strLogDir + @"\VTCMLogging_PID" + Process.GetCurrentProcess().Id + "_TID" + Thread.CurrentThread.ManagedThreadId + ".txt";
            try
            {
                VisionTimeCheckDll vtcm = new VisionTimeCheckDll();
                // Even the DEFAULT_FIDUCIAL literal is expected to leave a call record.
                vtcm.GetMeasureTime("DEFAULT_FIDUCIAL", CamType.CT_PCB_MC_DIG, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0);
                Assert.Contains("Call of GETMEASURETIME", File.ReadAllText(strLogFile));
            }
            finally
            {
                // A non-recursive Directory.Delete needs an empty folder, which holds once the log
                // file is gone.
                File.Delete(strLogFile);
                if (bCreated)
                {
                    Directory.Delete(strLogDir);
                }
            }
        }

        [Fact]
        public void DefaultFiducial_ShortCutsTheTimes()
        {
            // The DEFAULT_FIDUCIAL literal in place of XML gives fixed times, even for
            // CT_PCB_LPUP, which gives -1.0 for a real DIPF.
            Assert.Equal(0.1, m_vtcm.GetMeasureTime("DEFAULT_FIDUCIAL", CamType.CT_PCB_LPUP, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0));
            Assert.Equal(0.1, m_vtcm.GetImgProcAlgoTime2("DEFAULT_FIDUCIAL", CamType.CT_PCB_LPUP, VisionConfig.PCVISION_V600, MeasurementMode.MM_POSITION, HWConfig.HW_CPU086, 0.1, 0.1, 1.0));
            Assert.Equal(0.02, m_vtcm.GetImageInputTime("DEFAULT_FIDUCIAL", CamType.CT_PCB_LPUP, VisionConfig.PCVISION_V600, 0.1, 0.1));
            Assert.Equal(0.008, m_vtcm.GetWaitingTime2("DEFAULT_FIDUCIAL", CamType.CT_PCB_LPUP, VisionConfig.PCVISION_V600, MeasurementMode.MM_POSITION, 0.1, 0.1));
        }

        [Fact]
        public void IcosConfigurations_TakeThePIIModels()
        {
            int nErrorType, nGroupIndex;
            string strDipfType;
            double dValue, dLimit;
            bool bWarningOnly;
            string strDipf = Chip("SizeX=\"2\" SizeY=\"1\"");

            // Under ICOS the measure and input times are -1.0 but the waiting time is 0.0.
            // CheckConsistency gives -1 here, where an unreadable DIPF gives 1.
            Assert.Equal(-1.0, m_vtcm.GetMeasureTime(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.ICOS_MVS200, HWConfig.HW_CPU086, 0.1, 0.1, 1.0));
            Assert.Equal(-1.0, m_vtcm.GetImageInputTime(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.ICOS_MVS340, 0.1, 0.1));
            Assert.Equal(0.0, m_vtcm.GetWaitingTime(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.ICOS_MVS340, 0.1, 0.1));
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED, m_vtcm.DoesCameraFit2(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.ICOS_MVS200, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dLimit, out bWarningOnly));
            Assert.Equal(-1, m_vtcm.CheckConsistency(strDipf, VisionConfig.ICOS_MVS200, out nErrorType, out strDipfType, out nGroupIndex, out dValue, out dLimit, out bWarningOnly));
        }

        /// <summary>
        /// The three inputs are an unquoted attribute value, which is not well-formed XML, an
        /// unknown package form name, and a component without any DIPF.
        /// </summary>
        [Theory]
        [InlineData("<DIPF PackageFormType=\"SV_DPT_CHIP\" SizeX=2></DIPF>")]
        [InlineData("<DIPF PackageFormType=\"NO_SUCH_FORM\" SizeX=\"2\"></DIPF>")]
        [InlineData("<Component>no package form</Component>")]
        public void UnreadableDipf_GivesEachJobItsErrorValue(string strDipf)
        {
            int nErrorType, nGroupIndex;
            string strDipfType;
            double dValue, dLimit, dSizeX, dSizeY, dOffsetX, dOffsetY;
            bool bWarningOnly;

            Assert.Equal(-1.0, m_vtcm.GetMeasureTime(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0));
            Assert.Equal(-1.0, m_vtcm.GetImgProcAlgoTime(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, HWConfig.HW_CPU086, 0.1, 0.1, 1.0));
            Assert.Equal(-1.0, m_vtcm.GetWaitingTime(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, 0.1, 0.1));
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED, m_vtcm.DoesCameraFit2(strDipf, CamType.CT_BE_CP20P_STD_48, VisionConfig.PCVISION_V600, 0.1, 0.1, 0, 0, out nGroupIndex, out dValue, out dLimit, out bWarningOnly));
            Assert.Equal(1, m_vtcm.CheckConsistency(strDipf, VisionConfig.PCVISION_V600, out nErrorType, out strDipfType, out nGroupIndex, out dValue, out dLimit, out bWarningOnly));
            Assert.Equal(CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED, m_vtcm.IsPocketMeasureable(strDipf, VisionConfig.PCVISION_V600));
            Assert.Equal(VisionConfig.UNDEFINED, m_vtcm.GetMinSVVersion(strDipf));
            // On failure the method returns false, and dSizeX is expected to be -1.0.
            Assert.False(m_vtcm.GetPCBInspectModelSizeOffset(strDipf, CamType.CT_BE_CP20P_STD_48, out dSizeX, out dSizeY, out dOffsetX, out dOffsetY));
            Assert.Equal(-1.0, dSizeX);
        }
    }
}
