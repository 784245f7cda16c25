/*
 * Abstract base for measurement-time calculators, so callers can hold any calculator through this
 * type; each subclass supplies image input time, total measure time and waiting time from the same
 * vision, camera and tolerance inputs.
 */
namespace VTCMDLL
{
    using SvDipfCom;

    internal abstract class CalcMeasureTime
    {
        protected CalcMeasureTime()
        {
        }

        /// <summary>
        /// Implementations must assign dMinImgInputTime on every return path because it is an out
        /// parameter.
        /// </summary>
        public abstract double calcImageInputTime(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, double dXTol, double dYTol, out double dMinImgInputTime);
        public abstract double GetMeasureTime(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, MeasurementMode measureMode, double dXTol, double dYTol, double dAngleTol, double dHWSpeedFactor, bool bAlgoTimeOnly, HWConfig eHWConfig);
        public abstract double GetWaitingTime(ISvDipf dipf, ManipDataInfo manipInfo, VisionConfig eVisConfig, CamParams cam, MeasurementMode measureMode, double dXTol, double dYTol);
    }
}
