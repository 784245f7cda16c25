/*
 * Measurement-time calculator whose three overrides ignore all their arguments and return fixed
 * constants, so every caller gets the same results whatever camera, manipulator or tolerance data
 * it passes.
 */
namespace VTCMDLL
{
    using SvDipfCom;

    internal class CalcMTPII : CalcMeasureTime
    {
        public override double calcImageInputTime(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, double dXTol, double dYTol, out double dMinImgInputTime)
        {
            // The out value is set before returning, as C# requires; it is always 0.01, while the
            // returned input time is -1.0.
            dMinImgInputTime = 0.01;
            return -1.0;
        }

        public override double GetMeasureTime(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, MeasurementMode measureMode, double dXTol, double dYTol, double dAngleTol, double dHWSpeedFactor, bool bAlgoTimeOnly, HWConfig eHWConfig)
        {
            return -1.0;
        }

        public override double GetWaitingTime(ISvDipf dipf, ManipDataInfo manipInfo, VisionConfig eVisConfig, CamParams cam, MeasurementMode measureMode, double dXTol, double dYTol)
        {
            // Waiting time is 0.0, unlike the -1.0 that the other two overrides return.
            return 0.0;
        }
    }
}
