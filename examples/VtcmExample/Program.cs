/*
 * Reads one component description from a file and prints the result of every public job of
 * VisionTimeCheckDll for the camera type and vision configuration given as arguments. The hardware
 * configuration, measurement mode and tolerances are fixed in the code. All jobs share one
 * VisionTimeCheckDll instance, so SetCameraParams has to run before DoesCameraFit, which takes no
 * camera type. The optional fourth argument only sets the target camera for the manipulation data
 * conversion.
 */
using System;
using System.IO;
using VTCMDLL;

namespace VtcmExample
{
    /// <summary>
    /// Plays the caller's part: reads a component file (DIPF plus optional SOBList) and prints the
    /// result of each public job of VisionTimeCheckDll for one camera type and vision version.
    /// Usage: VtcmExample componentFile CamType VisionConfig [CamType to convert the manip data to]
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            // With fewer than three arguments the program prints the usage and exits with code 1
            // before reading any file.
            if (args.Length < 3)
            {
                Console.WriteLine("usage: VtcmExample componentFile CamType VisionConfig [CamType]");
                return 1;
            }
            string strComponent = File.ReadAllText(args[0]);
            // Enum.Parse throws ArgumentException for a name that is not in the enum, and it
            // compares case-sensitively. A typo in a camera type or configuration therefore ends
            // the program with an exception, not with an exit code.
            CamType eSST = Enum.Parse<CamType>(args[1]);
            VisionConfig eVisConfig = Enum.Parse<VisionConfig>(args[2]);
            // Without a fourth argument the target equals the source camera, so the conversion is
            // asked to go from a camera to itself.
            CamType eSSTTo = (args.Length > 3) ? Enum.Parse<CamType>(args[3]) : eSST;
            HWConfig eHWConfig = HWConfig.HW_QUAD_427D_i7;
            MeasurementMode eMeasureMode = MeasurementMode.MM_POS_GLUEINSPECT;
            // The same X and Y tolerances go to every time and check job. Only the measure time
            // and algorithm time jobs also take the angle tolerance.
            double dXTol = 0.5, dYTol = 0.5, dAngleTol = 5.0;
            int nGroupIndex, nErrorType;
            double dValue, dThreshold, dFocusRange, dSizeX, dSizeY, dOffsetX, dOffsetY;
            bool bWarningOnly;
            string strDipfType, strManipOut;

            VisionTimeCheckDll vtcm = new VisionTimeCheckDll();
            Console.WriteLine("GetMeasureTime: " + vtcm.GetMeasureTime(strComponent, eSST, eVisConfig, eHWConfig, dXTol, dYTol, dAngleTol));
            Console.WriteLine("GetImgProcAlgoTime: " + vtcm.GetImgProcAlgoTime(strComponent, eSST, eVisConfig, eHWConfig, dXTol, dYTol, dAngleTol));
            Console.WriteLine("GetImgProcAlgoTime2 (" + eMeasureMode + "): " + vtcm.GetImgProcAlgoTime2(strComponent, eSST, eVisConfig, eMeasureMode, eHWConfig, dXTol, dYTol, dAngleTol));
            Console.WriteLine("GetImageInputTime: " + vtcm.GetImageInputTime(strComponent, eSST, eVisConfig, dXTol, dYTol));
            Console.WriteLine("GetWaitingTime: " + vtcm.GetWaitingTime(strComponent, eSST, eVisConfig, dXTol, dYTol));
            Console.WriteLine("GetWaitingTime2 (" + eMeasureMode + "): " + vtcm.GetWaitingTime2(strComponent, eSST, eVisConfig, eMeasureMode, dXTol, dYTol));

            // the caller's own camera parameters: resolution, min. ball size, lead width, ball pitch, lead pitch, FOV
            vtcm.SetCameraParams(eSST, 0.01, 0.01, 0.1, 0.1, 0.2, 0.2, 19.4, 14.5);
            // DoesCameraFit has no camera type parameter, so it works from the parameters set on
            // this instance just above.
            CameraCheckRes eChkRes = vtcm.DoesCameraFit(strComponent, eVisConfig, dXTol, dYTol, 0, 0, out nGroupIndex, out dValue, out dThreshold);
            Console.WriteLine("SetCameraParams + DoesCameraFit: " + eChkRes + " group " + nGroupIndex + " value " + dValue + " threshold " + dThreshold);
            eChkRes = vtcm.DoesCameraFit2(strComponent, eSST, eVisConfig, dXTol, dYTol, 0, 0, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            Console.WriteLine("DoesCameraFit2: " + eChkRes + " group " + nGroupIndex + " value " + dValue + " threshold " + dThreshold + " warning only " + bWarningOnly);
            eChkRes = vtcm.DoesCameraFit3(strComponent, eSST, eVisConfig, eMeasureMode, dXTol, dYTol, 0, 0, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            Console.WriteLine("DoesCameraFit3: " + eChkRes + " group " + nGroupIndex + " value " + dValue + " threshold " + dThreshold + " warning only " + bWarningOnly);
            eChkRes = vtcm.DoesCameraFit4(strComponent, eSST, eVisConfig, eMeasureMode, dXTol, dYTol, 0, 0, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly, out dFocusRange);
            Console.WriteLine("DoesCameraFit4: " + eChkRes + " group " + nGroupIndex + " value " + dValue + " threshold " + dThreshold + " warning only " + bWarningOnly + " focus range " + dFocusRange);

            // The out variables of the camera checks are reused here, so each printed line shows
            // only what this call wrote.
            int nRes = vtcm.CheckConsistency(strComponent, eVisConfig, out nErrorType, out strDipfType, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            Console.WriteLine("CheckConsistency: " + nRes + " type " + strDipfType + " flags " + nErrorType + " group " + nGroupIndex + " value " + dValue + " limit " + dThreshold + " warning only " + bWarningOnly);
            Console.WriteLine("IsPocketMeasureable: " + vtcm.IsPocketMeasureable(strComponent, eVisConfig));
            Console.WriteLine("GetMinSVVersion: " + vtcm.GetMinSVVersion(strComponent));
            ManipConvertRes eConvRes = vtcm.CheckAndConvertManipData(strComponent, eSST, eSSTTo, false, out strManipOut);
            Console.WriteLine("CheckAndConvertManipData (" + eSST + " to " + eSSTTo + "): " + eConvRes + " " + strManipOut);
            bool bValid = vtcm.GetPCBInspectModelSizeOffset(strComponent, eSST, out dSizeX, out dSizeY, out dOffsetX, out dOffsetY);
            Console.WriteLine("GetPCBInspectModelSizeOffset: " + bValid + " size " + dSizeX + " x " + dSizeY + " offset " + dOffsetX + ", " + dOffsetY);
            // This static call uses no instance state. It prints the factor of the fixed hardware
            // configuration against HW_DUAL_APB402A_CELERON.
            Console.WriteLine("getCPUFactorWRTBase (" + eHWConfig + "): " + VisionTimeCheckDll.getCPUFactorWRTBase(eHWConfig, HWConfig.HW_DUAL_APB402A_CELERON));
            return 0;
        }
    }
}
