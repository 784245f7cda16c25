/*
 * Abstract base for camera fit checks. Subclasses implement DoesCameraFit and DoesCameraFit2,
 * which return a CameraCheckRes plus a group index, a measured value and a threshold.
 * DoesCameraFit2 also takes a measurement mode and reports a warning-only flag. The base supplies
 * GetNumberOfFOV, which estimates how many fields of view a component needs. The estimate uses the
 * toleranced outline, the pickup point, the camera's FOV and resolution, and a segment offset for
 * each camera type.
 */
using System;
using SvDipfCom;

namespace VTCMDLL
{
    internal abstract class CheckCamera
    {
        abstract public CameraCheckRes DoesCameraFit(ISvDipf dipf, ManipDataInfo manipInfo,
            CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY,
            out int nGroupIndex, out double dValue, out double dThreshold);

        abstract public CameraCheckRes DoesCameraFit2(ISvDipf dipf, ManipDataInfo manipInfo,
            CamParams cam, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY,
            out int nGroupIndex, out double dValue, out double dThreshold, out bool bWarningOnly);

        /// <summary>
        /// Extra margin for each camera type, added to the component extent on both axes; any type
        /// not listed gets 0.
        /// </summary>
        private double GetMaxSegmentOffset(CamType eCamType)
        {
            double dOffsetX = 0.0;
            switch (eCamType)
            {
                case CamType.CT_BE_VHS_6:
                    dOffsetX = 0.15;
                    break;
                case CamType.CT_BE_HS_STANDARD_X:
                    dOffsetX = 0.6;
                    break;
                case CamType.CT_BE_HS_HIGHEND_X:
                    dOffsetX = 0.6;
                    break;
                case CamType.CT_DSERIES_BE_01005:
                    dOffsetX = 0.6;
                    break;
                case CamType.CT_BE_CP20_HIGHRES:
                    dOffsetX = 0.15;
                    break;
                case CamType.CT_BE_CP20_5MPIX:
                    dOffsetX = 0.15;
                    break;
                case CamType.CT_BE_CPP_5MPIX:
                    dOffsetX = 0.6;
                    break;
                case CamType.CT_BE_HIGHRES_CMOS:
                    dOffsetX = 0.6;
                    break;
                case CamType.CT_BE_CP20P_STD_48:
                    dOffsetX = 0.15;
                    break;
                case CamType.CT_BE_CP20P_HR_49:
                    dOffsetX = 0.15;
                    break;
                case CamType.CT_MWS_DIECAM_51:
                    dOffsetX = 0.2;
                    break;
                default:
                    dOffsetX = 0.0;
                    break;
            }
            return dOffsetX;
        }

        public long GetNumberOfFOV(ISvDipf dipf, CamParams cam, double dXTol, double dYTol, double dXPickup = 0, double dYPickup = 0)
        {
            long nFOVs = 0;

            // The pickup point defaults to 0, in which case the outline edges are measured from
            // the origin.
            double deltaX0 = Math.Abs(dipf.X0WithTol - dXPickup);
            double deltaX1 = Math.Abs(dipf.X1WithTol - dXPickup);
            double deltaY0 = Math.Abs(dipf.Y0WithTol - dYPickup);
            double deltaY1 = Math.Abs(dipf.Y1WithTol - dYPickup);

            // For each axis, the count is the distance from the pickup point to the farther edge,
            // plus the tolerance, the segment offset and a 20-pixel margin, divided by half the
            // FOV and rounded up. Example: farther edge 5, tolerance 0.5, offset 0.15 and resX
            // 0.02 (margin 0.4) sum to 6.05, and 6.05 / (10 / 2) = 1.21 gives 2. The product of
            // the two axis counts is returned.
            long nCamCountInXDirection = (long)Math.Ceiling((Math.Max(deltaX0, deltaX1) + dXTol + GetMaxSegmentOffset(cam.camType) + 20 * cam.resX) / (cam.fovX / 2));
            long nCamCountInYDirection = (long)Math.Ceiling((Math.Max(deltaY0, deltaY1) + dYTol + GetMaxSegmentOffset(cam.camType) + 20 * cam.resY) / (cam.fovY / 2));

            nFOVs = nCamCountInXDirection * nCamCountInYDirection;
            return nFOVs;
        }
    }
}
