/*
 * CheckCamera subclass whose two fit checks ignore all their inputs and return
 * CAMERA_CHECK_ERROR_UNDEFINED. Both set the group index, value and threshold outputs to -1, and
 * DoesCameraFit2 also sets bWarningOnly to false.
 */
using SvDipfCom;

namespace VTCMDLL
{
    class CheckCamPII : CheckCamera
    {
        public CheckCamPII() {}

        public override CameraCheckRes DoesCameraFit(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol,
            double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold)
        {
            nGroupIndex = -1;
            dValue = dThreshold = -1;
            return CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
        }

        public override CameraCheckRes DoesCameraFit2(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, MeasurementMode eMeasureMode,
            double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold, out bool bWarningOnly)
        {
            nGroupIndex = -1;
            dValue = dThreshold = -1;
            bWarningOnly = false;
            return CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
        }
    }
}
