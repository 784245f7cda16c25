/*
 * Decides whether a camera can inspect a component described by an ISvDipf package description,
 * returning a CameraCheckRes code and, for size failures, the failing value, its threshold and
 * sometimes a group index. DoesCameraFit and DoesCameraFit2 run their checks in a fixed order,
 * starting with a field-of-view test chosen by camera family, and return the first error they hit.
 * DoesCameraFit goes on to the private minimum structure, component and fiducial size checks.
 * DoesCameraFit2 instead loads the camera's rule string into the dipf and maps the codes from
 * CheckConsistencyAttributes onto CameraCheckRes values. It also collects version warnings in a
 * local result that it returns at the end when no error has returned first. IsPocketMeasureable
 * runs the same rule check for pocket descriptions, and two public helpers count fields of view
 * for board and carrier inspections.
 */
using System;
using System.Linq;
using SvDipfCom;



namespace VTCMDLL
{
    /// <summary>
    /// Camera-fit checks that override DoesCameraFit and DoesCameraFit2 of CheckCamera, plus
    /// pocket, board and carrier helpers that callers may use on their own.
    /// </summary>
    internal class CheckCamPIII : CheckCamera
    {
        #region constants
        /// <summary>
        /// Minimum length, in pixels, of each open-corner shield edge. CheckMinStructureSizes
        /// divides a distance by cam.resMean before comparing, and a length of exactly 33 still
        /// fails because the test is &lt;=.
        /// </summary>
        private const        double MIN_SHIELD_CORNER_LINELENGTH = 33.0;
        /// <summary>
        /// Pixel count that is multiplied by cam.resMean to give the minimum component size for
        /// camera types with no entry of their own in CheckMinComponentSizes; for example, resMean
        /// 0.03 gives 0.3.
        /// </summary>
        private const        double MIN_COMPONENT_SIZE           = 10.0;
        /// <summary>
        /// Upper limit on dipf.SizeX and dipf.SizeY for CT_FC_STAT_DIG_XF. DoesCameraFit2 lowers it
        /// per axis by any positive stereo gantry move.
        /// </summary>
        private const        double MAX_SIZE_DIG_FC              = 55.0;
        /// <summary>
        /// Largest field-of-view count DoesCameraFit2 accepts for a BOARD dipf that has no usable
        /// user-defined region: 64 still passes and 65 fails.
        /// </summary>
        private const        long   MAX_NUM_ROBOTPOS_PCBINSPECT  = 64;
        /// <summary>
        /// Slack for floating-point size comparisons. A value counts as below a minimum only when
        /// it is more than EPSILON below it, and above a maximum only when it is more than EPSILON
        /// above it, so 0.19995 passes a minimum of 0.2.
        /// </summary>
        private const        double EPSILON                      = 0.0001;
        #endregion

        #region public methods
        public CheckCamPIII() : base()
        {
        }

        /// <summary>
        /// Older fit check. A null dipf throws CheckCamException. The method then runs a
        /// field-of-view test chosen by camera family, then the minimum structure sizes for every
        /// package form except SURF_MOUNT, and finally the minimum component sizes. It returns the
        /// first non-OK result. Coplanarity cameras, and complete fiducial, tab or pin descriptions
        /// on LP cameras, return from inside the first step and skip the later checks. manipInfo
        /// and eVisConfig are not read here.
        /// </summary>
        public override CameraCheckRes DoesCameraFit(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold)
        {
            nGroupIndex = -1;
            // -1 means no group, value or threshold has been reported; the out values keep this
            // unless a failing sub-check fills them in.
            dValue = dThreshold = -1.0;

            if (dipf == null)  // ==> no package data formular
            {
                CheckCamException ex = new CheckCamException();
                ex.m_strInfo = "No DIPF";
                throw ex;
            }

            // first check : FOV 
            if (cam.isHeadBECamType())
            {
                // Head-mounted BE cameras count fields of view with the pickup point included.
                // More than one field means the part with its tolerances does not fit in one
                // image.
                if (GetNumberOfFOV(dipf, cam, dXTol, dYTol, dPickupPointX, dPickupPointY) > 1)
                    return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
            }
            else if (cam.isLPCamType())
            {
                // On LP cameras, fiducial, tab or pin descriptions that are not complete fall
                // through to the structure and component checks, and so do all other package
                // forms.
                if ((dipf.PackageFormType == SvDipfPackageFormType.FIDUCIAL) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.TAB)  ||
                    (dipf.PackageFormType == SvDipfPackageFormType.PIN))
                {
                    if (dipf.Complete)  // ==> complete fiducial
                    {
                        // checkFiducialSizes reads group 0 as the fiducial, so a complete fiducial
                        // must have exactly one group; zero groups or two groups give a parse
                        // error.
                        if (dipf.GroupsCount != 1)
                            return CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_PARSE_ERROR;

                        // The fiducial result is returned directly, so this case never reaches the
                        // structure and component checks below.
                        return checkFiducialSizes(dipf, cam, dXTol, dYTol, dPickupPointX, dPickupPointY, out dValue, out dThreshold);
                    }
                }
            }
            else if (cam.isStatBECamType())
            {
                if ((dipf.PackageFormType == SvDipfPackageFormType.SURF_MOUNT) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.PLCC) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.SOT))
                {
                    // The four-argument overload leaves out the pickup point, and the test runs
                    // just for SURF_MOUNT, PLCC and SOT descriptions.
                    if (GetNumberOfFOV(dipf, cam, dXTol, dYTol) > 1)
                        return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                }

                if (cam.camType == CamType.CT_FC_STAT_DIG_XF)
                {
                    // Fixed limit for this camera type whatever the package form: either axis
                    // above 55 fails.
                    if ((dipf.SizeX > MAX_SIZE_DIG_FC) || (dipf.SizeY > MAX_SIZE_DIG_FC))
                        return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                }

            }
            else // == CT_KOPLAN_ILD2200 or CT_KOPLAN_ILD
            {
                // Coplanarity cameras need at least one group with GULLWING or LEADFRAME_TOP
                // leads, and one such group is enough. The method returns here, so no size checks
                // run for these cameras.
                if (cam.camType == CamType.CT_KOPLAN_ILD2200 || cam.camType == CamType.CT_KOPLAN_ILD)
                {
                    bool haveLegs = false;

                    for (int i = 0; i < dipf.GroupsCount; i++)
                    {
                        ISvDipfGroup group = dipf.MoveToGroup(i);

                        if ((group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_TOP))
                        {
                            haveLegs = true;
                        }
                    }
                    if (!haveLegs)
                        return CameraCheckRes.CAMERA_CHECK_ERROR_LEADS_NOK_FOR_COPLAN;

                    return CameraCheckRes.CAMERA_CHECK_OK;                  
                }
                else if (cam.camType == CamType.CT_SICUBE_BECAM)
                {
                    // CT_SICUBE_BECAM accepts SURF_MOUNT and PLCC and rejects every other package
                    // form. Any other camera type that reaches this branch is reported as not
                    // available.
                    if ((dipf.PackageFormType != SvDipfPackageFormType.SURF_MOUNT) &&
                        (dipf.PackageFormType != SvDipfPackageFormType.PLCC))
                        return CameraCheckRes.CAMERA_CHECK_ERROR_DIPFTYPE_NOT_SUPPORTED;
                }
                else
                    return CameraCheckRes.CAMERA_CHECK_ERROR_CAM_NOT_AVAILABLE;
            }

            // SURF_MOUNT descriptions skip the structure check and go straight to the component
            // size check.
            if (dipf.PackageFormType != SvDipfPackageFormType.SURF_MOUNT)
            {
                CamParams camMinLeads;

                // 3rd Check : minimal structure sizes
                if (dipf.PackageFormType == SvDipfPackageFormType.PLCC)
                {
                    // For PLCC the minimum lead width comes from the table below instead of
                    // cam.minLeadWidth. The table value is written into a CamParams built from
                    // cam, while other package forms pass cam itself.
                    camMinLeads = new CamParams(cam);
                    switch (camMinLeads.camType)
                    {
                        case CamType.CT_BE_VHS_6:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_BE_HS_STANDARD_X:
                            camMinLeads.minLeadWidth = 0.07;
                            break;
                        case CamType.CT_BE_HS_HIGHEND_X:
                            camMinLeads.minLeadWidth = 0.04;
                            break;
                        case CamType.CT_IC_HIGHRES_XF:
                            camMinLeads.minLeadWidth = 0.06;
                            break;
                        case CamType.CT_FC_STAT_DIG_XF:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_DSERIES_BE_01005:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_BE_CP20_HIGHRES:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_BE_HIGHRES_CMOS:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_BE_CP20_5MPIX:
                            camMinLeads.minLeadWidth = 0.02;
                            break;
                        case CamType.CT_BE_CPP_5MPIX:
                            camMinLeads.minLeadWidth = 0.04;
                            break;
                        case CamType.CT_SICUBE_BECAM:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_BE_CP20P_STD_48:
                            camMinLeads.minLeadWidth = 0.03;
                            break;
                        case CamType.CT_BE_CP20P_HR_49:
                            camMinLeads.minLeadWidth = 0.02;
                            break;
                        case CamType.CT_MWS_DIECAM_51:
                            camMinLeads.minLeadWidth = 0.02;
                            break;
                        default:
                            // Camera types not listed above use 0.05 as the PLCC minimum lead
                            // width.
                            camMinLeads.minLeadWidth = 0.05;
                            break;
                    }
                }
                else
                    camMinLeads = cam;

                // On failure the group index, the measured value and the threshold reach the
                // caller through the out parameters.
                CameraCheckRes tmpRes = CheckMinStructureSizes(dipf, camMinLeads, out nGroupIndex, out dValue, out dThreshold);
                if (tmpRes != CameraCheckRes.CAMERA_CHECK_OK)
                    return tmpRes;
            }

            // 4th check : minimal component sizes
            CameraCheckRes tmpRes2 = CheckMinComponentSizes(dipf, cam, out dValue, out dThreshold);
            // CheckMinComponentSizes resets dValue and dThreshold to -1 first, so after a passed
            // structure check the caller sees -1 unless the component check fails.
            if (tmpRes2 != CameraCheckRes.CAMERA_CHECK_OK)
                return tmpRes2;

            return CameraCheckRes.CAMERA_CHECK_OK;
        }

        /// <summary>
        /// Extended fit check that also takes a measurement mode and a vision version. Errors
        /// return at once. Warnings are stored in eDoCameraFitRes, where a later warning overwrites
        /// an earlier one, and the stored warning is returned at the end with bWarningOnly true if
        /// no error returned first. Unlike DoesCameraFit, this method does not call the private
        /// size checks. For non-BOARD descriptions, the rule-based consistency check in the dipf
        /// takes their place.
        /// </summary>
        public override CameraCheckRes DoesCameraFit2(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out int nGroupIndex, out double dValue, out double dThreshold, out bool bWarningOnly)
        {
            nGroupIndex = -1;
            dValue = dThreshold = -1.0;
            bWarningOnly = false;
            // Holds the latest warning. It stays CAMERA_CHECK_OK when no warning condition is met
            // and is returned after all error checks have passed.
            CameraCheckRes eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_OK;

            if (dipf == null)  // ==> no package data formular
            {
                CheckCamException ex = new CheckCamException();
                ex.m_strInfo = "No DIPF";
                throw ex;
            }

            // A null manipInfo is replaced by a default instance so the later calls on it need no
            // null checks.
            if (manipInfo == null)
                manipInfo = new ManipDataInfo();

            // check cam def file for version.
            CameraCheckRes eCameraFitByVersion = isCamTypeSupportedByVersion(cam.camType, eVisConfig);
            if (eCameraFitByVersion != CameraCheckRes.CAMERA_CHECK_OK)
                return eCameraFitByVersion;

            // first check : FOV 
            if (cam.isHeadBECamType())
            {
                if (GetNumberOfFOV(dipf, cam, dXTol, dYTol, dPickupPointX, dPickupPointY) > 1)
                    return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
            }
            else if (cam.isLPCamType())
            {
                if ((dipf.PackageFormType == SvDipfPackageFormType.FIDUCIAL) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.TAB) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.PIN))
                {
                    if (dipf.Complete)  // ==> complete fiducial
                    {
                        // The one-field position test is skipped when pattern-match models are
                        // present or the mode is MM_FIDUCIAL_MFOV; in those cases the fiducial
                        // passes this step whatever its size.
                        if (!manipInfo.containsPatternMatchModels() &&!(eMeasureMode == MeasurementMode.MM_FIDUCIAL_MFOV))
                        {
                            if (dipf.GroupsCount != 1)
                                return CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_PARSE_ERROR;

                            ///////////////////////////////////////////////////////////////////
                            ISvDipfGroup group = dipf.MoveToGroup(0);  // ==> fiducial group
                            // The fiducial, plus twice the sum of the tolerance, the pickup offset
                            // and a 20-pixel margin, must fit in one field. For example, LeadSizeX
                            // 2, dXTol 1, dPickupPointX 0.5 and resX 0.01 give 2 + 2 × 1.7 = 5.4;
                            // with fovX 5 the ceiling is 2, so the tolerance is too big. A
                            // negative tolerance skips the axis.
                            if (dXTol >= 0.0)
                                if ((long)Math.Ceiling((group.LeadSizeX + 2.0 * (dXTol + dPickupPointX + 20.0 * cam.resX))
                                                  / cam.fovX) > 1)
                                {
                                return CameraCheckRes.CAMERA_CHECK_ERROR_POSITION_TOL_TOO_BIG;
                                }

                            if (dYTol >= 0.0)
                                if ((long)Math.Ceiling((group.LeadSizeY + 2.0 * (dYTol + dPickupPointY + 20.0 * cam.resY))
                                                  / cam.fovY) > 1)
                                {
                                    return CameraCheckRes.CAMERA_CHECK_ERROR_POSITION_TOL_TOO_BIG;
                                }
                            ///////////////////////////////////////////////////////////////////
                        }
                    }                            
                }
                                

                // Crack inspection on an LP camera gives a warning, not an error. A vision version
                // before V430 gives one warning; otherwise a package form outside the five listed
                // gives another.
                if (eMeasureMode == MeasurementMode.MM_POS_CRACKINSPECT)
                {
                    if (eVisConfig < VisionConfig.PCVISION_V430 )
                    {
                        bWarningOnly = true;
                        eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_VERSION_CRACKINSPECT;
                    }
                    else if ((dipf.PackageFormType != SvDipfPackageFormType.SURF_MOUNT) &&
                        (dipf.PackageFormType != SvDipfPackageFormType.BARCODE) &&
                        (dipf.PackageFormType != SvDipfPackageFormType.GENERIC) && //to test for discrete
                        (dipf.PackageFormType != SvDipfPackageFormType.PLCC) &&
                        (dipf.PackageFormType != SvDipfPackageFormType.MELF))
                    {
                        bWarningOnly = true;
                        eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_TYPE_CRACKINSPECT;
                    }
                }
            }
            else if (cam.isStatBECamType())
            {
                // Unlike DoesCameraFit, a dipf with CheckChipping set must also fit in one field
                // of view, whatever its package form.
                if ((dipf.PackageFormType == SvDipfPackageFormType.SURF_MOUNT) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.PLCC) ||
                    (dipf.PackageFormType == SvDipfPackageFormType.SOT)  || 
                    (dipf.CheckChipping))
                {
                    if (GetNumberOfFOV(dipf, cam, dXTol, dYTol) > 1)
                        return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                }

                if (cam.camType == CamType.CT_FC_STAT_DIG_XF)
                {
                    double dMaxSizeDigFC = MAX_SIZE_DIG_FC;
                    double dMaxSizeDigFCy = MAX_SIZE_DIG_FC;
                    // With stereo active, each axis limit shrinks by the gantry move on that axis,
                    // and a negative move counts as 0. For example, dMoveX 5 and dMoveY -2 give
                    // limits of 50 in X and 55 in Y.
                    if (manipInfo.checkManipStereoActive())
                    {
                        double dMoveX, dMoveY;
                        manipInfo.getStereoGantryMoveXY(out dMoveX, out dMoveY);
                        dMaxSizeDigFC -= Math.Max(0, dMoveX);
                        dMaxSizeDigFCy -= Math.Max(0, dMoveY);
                    }
                    if ((dipf.SizeX > dMaxSizeDigFC) || (dipf.SizeY > dMaxSizeDigFCy))
                        return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                }

            }
            else // CT_KOPLAN_ILD2200 or CT_KOPLAN_ILD
            {
                // Cameras outside the head BE, LP and stationary BE families land here. Any type
                // other than the two coplanarity types, CT_3DKOPLAN_AVP, CT_SICUBE_BECAM and
                // CT_MWS_DIECAM_51 is reported as not available.
                if (cam.camType == CamType.CT_KOPLAN_ILD2200 || cam.camType == CamType.CT_KOPLAN_ILD)
                {
                    bool haveLegs = false;

                    for (int i = 0; i < dipf.GroupsCount; i++)
                    {
                        ISvDipfGroup group = dipf.MoveToGroup(i);

                        if ((group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_TOP))
                        {
                            haveLegs = true;
                        }
                    }
                    // An incomplete dipf counts as having legs, so it passes this check whatever
                    // its lead types are.
                    if (!dipf.Complete) //bool missing: no tolerances given
                        haveLegs = true;

                    if (!haveLegs)
                        return CameraCheckRes.CAMERA_CHECK_ERROR_LEADS_NOK_FOR_COPLAN;

                    // The method returns before the pin 1, face-down, PCB and rule-based checks,
                    // so coplanarity cameras get none of them.
                    return CameraCheckRes.CAMERA_CHECK_OK;
                }
                else if (cam.camType == CamType.CT_3DKOPLAN_AVP)
                {
                    // Short and long sides of the extent without body. A long side up to 50.001
                    // passes; beyond that, the part passes when the short side is under 30.001 and
                    // the long side is under 125.001. For example, 60 by 20 passes, while 60 by 40
                    // and 130 by 20 fail.
                    double minToBody = Math.Min(Math.Abs(dipf.X1WithoutBody - dipf.X0WithoutBody), Math.Abs(dipf.Y1WithoutBody - dipf.Y0WithoutBody));
                    double maxToBody = Math.Max(Math.Abs(dipf.X1WithoutBody - dipf.X0WithoutBody), Math.Abs(dipf.Y1WithoutBody - dipf.Y0WithoutBody));

                    if (maxToBody > 50.001)
                        if (!(minToBody < 30.001 && maxToBody < 125.001))
                            return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                }
                else if ((cam.camType != CamType.CT_SICUBE_BECAM) && (cam.camType != CamType.CT_MWS_DIECAM_51))
                    return CameraCheckRes.CAMERA_CHECK_ERROR_CAM_NOT_AVAILABLE;
            }

            // A pin 1 check with a BE camera before V422 produces a warning, not an error.
            if (dipf.CheckPin1FeatureWithComponentCamera) //Pin1Flag P_7
            {
                if ((eVisConfig < VisionConfig.PCVISION_V422) &&
                     cam.isBECamType()) //Problem with BE Cam for some Dipfs with first group offset in
                {
                    bWarningOnly = true;
                    eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_VERSION_PIN1;
                }
            }

            //V422 + manipInfo -> facedown gullwing
            if (manipInfo != null)
            {
                // For face-down gullwing on a BE camera, an old vision version gives a warning. A
                // dipf with no gullwing groups is an error that returns at once, even when the
                // warning has already been recorded.
                if (manipInfo.isFaceDownGullwingActivated(dipf))
                {
                    if (cam.isBECamType())
                    {
                        if (eVisConfig < VisionConfig.PCVISION_V422)
                        {
                            bWarningOnly = true;
                            eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_VERSION_FACEDOWN;
                        }


                        if (!CheckDipfConsistPIII.hasDipfGullwings(dipf))
                        {
                            return CameraCheckRes.CAMERA_CHECK_ERROR_FACEDOWN_NO_GULLWINGS;
                        }
                    }
                }
            }

            // Bottom barcode mode before V430 gives a warning.
            if ((eMeasureMode == MeasurementMode.MM_POS_BARCODE_BOT) && (eVisConfig < VisionConfig.PCVISION_V430))
            {
                bWarningOnly = true;
                eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_VERSION_BARCODEBOT;
            }

            // Crack inspection on any camera that is not of LP type is an error. LP cameras were
            // handled in the first check, so they never take this branch.
            if(eMeasureMode == MeasurementMode.MM_POS_CRACKINSPECT && !cam.isLPCamType())
            {
                bWarningOnly = false;
                return CameraCheckRes.CAMERA_CHECK_ERROR_CRACKINSPECT_WRONGSST;
            }

            // Chipping inspection with a BE camera before V431 gives a warning.
            if (dipf.CheckChipping && cam.isBECamType() && (eVisConfig < VisionConfig.PCVISION_V431) )
            {
                bWarningOnly = true;
                eDoCameraFitRes = CameraCheckRes.CAMERA_CHECK_WARNING_WRONG_VERSION_CHIPPINGINSPECT;
            }

            //PCBInspect
            if (dipf.PackageFormType == SvDipfPackageFormType.BOARD)
            {
                // BOARD descriptions need a camera suited to PCB inspection, and they skip the
                // rule-based consistency check in the else branch below.
                if (!cam.isLPCamTypeForPCBInspect())
                    return CameraCheckRes.CAMERA_CHECK_ERROR_DIPFTYPE_NOT_SUPPORTED;

                double dRegSizeX = -1; double dRegSizeY = -1;
                double roiOffsetX = 0,roiOffsetY = 0; 

                //  state (2021-05-03): design decision, we allow far components up to 64 Robotpos
                if ((!manipInfo.getPCBInspectModelUserdefRegSize(out dRegSizeX, out dRegSizeY,out roiOffsetX,out roiOffsetY)
                        || !manipInfo.isPCBInspectModelValid()
                        || dRegSizeX <= 0.0 || dRegSizeY <= 0.0)
                    && GetNumberOfFOVPCBInspect(dipf, cam, manipInfo, dXTol, dYTol, 0) > MAX_NUM_ROBOTPOS_PCBINSPECT)
                {
                    // This is reached when there is no usable user-defined region (the call fails,
                    // the model is invalid, or a size is not positive) and the tolerance bounding
                    // box needs more than 64 fields with zero overlap. With a valid user region
                    // the count is not computed, and the board passes this step.
                    bWarningOnly = false;
                    return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                }
            }
            //LPCAMFORPCB
            else if ((cam.camType != CamType.CT_KOPLAN_ILD2200) &&
                (cam.camType != CamType.CT_KOPLAN_ILD))
            {
                // FRAME needs an LP camera or CT_MWS_DIECAM_51, and RIVET needs an LP camera.
                // Other package forms go straight to the rule check.
                if (dipf.PackageFormType == SvDipfPackageFormType.FRAME) //PCBInspect PushFit/ThorOffset
                {
                    if (!cam.isLPCamType() && (cam.camType != CamType.CT_MWS_DIECAM_51))
                        return CameraCheckRes.CAMERA_CHECK_ERROR_DIPFTYPE_NOT_SUPPORTED;
                }
                else if (dipf.PackageFormType == SvDipfPackageFormType.RIVET) //PCBInspect RivetBox
                {
                    if (!cam.isLPCamType())
                        return CameraCheckRes.CAMERA_CHECK_ERROR_DIPFTYPE_NOT_SUPPORTED;
                }

                string strDipfRules;
                // If the camera has no rules string, the check ends with
                // CAMERA_CHECK_ERROR_NO_CAMERA_DATA, ahead of any warning collected so far.
                if (cam.getRulesString(out strDipfRules))
                {
                    // The target version, the rules, the stereo flag and the flux flag are all set
                    // on the dipf before CheckConsistencyAttributes runs; each flag is set to true
                    // or false on every pass.
                    dipf.TargetVersion = VisionTimeCheckDll.getVersionString(eVisConfig);
                    // For CONNECTOR below V330, the target version is replaced by the V431 version
                    // string.
                    if (dipf.PackageFormType == SvDipfPackageFormType.CONNECTOR)
                    {
                        if (eVisConfig < VisionConfig.PCVISION_V330)
                            dipf.TargetVersion = VisionTimeCheckDll.getVersionString(VisionConfig.PCVISION_V431);
                    }


                    dipf.SetDipfRules(strDipfRules);
                    // Stereo-match rules are switched on or off to match whether the manipulation
                    // data has stereo active.
                    if (manipInfo.checkManipStereoActive())
                    {
                        dipf.UseStereoMatchRules(true);
                    }
                    else
                        dipf.UseStereoMatchRules(false);

                    // CheckConsistencyAttributes changed for Fluxinspect
                    if ((eMeasureMode == MeasurementMode.MM_FLUX_REFIMAGE) || (eMeasureMode == MeasurementMode.MM_FLUXINSPECT_REF))
                    {
                        // Flux reference modes need ball or column features and an inspection that
                        // isDipfMMInspection accepts; each failure returns its own error.
                        dipf.UseFluxRefRules(true);
                        if (!CheckDipfConsistPIII.hasDipfBallsOrColumns(dipf))
                            return CameraCheckRes.CAMERA_CHECK_ERROR_FLUXWITHREF_FEATURETYPE;
                        if (!CheckDipfConsistPIII.isDipfMMInspection(dipf))
                            return CameraCheckRes.CAMERA_CHECK_ERROR_FLUXWITHREF_INSPECTION;
                    }
                    else
                        dipf.UseFluxRefRules(false);

                    // Receive the code from CheckConsistencyAttributes, where 0 leads to no error,
                    // and a result word whose CHECK_CONSISTENCY_VALUE_MAX bit gives the direction
                    // for several code groups.
                    int nInconsistentTolerance = 0;
                    int nToleranceCheckRes = 0;
                    int nValueArrayIndex = 0;

                    // nGroupIndex, dValue, dThreshold and bWarningOnly are passed by ref, so
                    // whatever the call leaves in them is what the caller receives. bWarningOnly
                    // goes in holding any warning flag set earlier in this method.
                    dipf.CheckConsistencyAttributes(ref nInconsistentTolerance, ref bWarningOnly, ref nToleranceCheckRes, ref nGroupIndex, ref nValueArrayIndex, ref dValue, ref dThreshold);

                    // A nonzero code counts as an error when the call leaves bWarningOnly false.
                    // Each listed code group maps to one result, and unlisted codes, including 530
                    // in this branch, become CAMERA_CHECK_ERROR_DIPF_NOT_CONSISTENT.
                    if ((nInconsistentTolerance != 0) && (!bWarningOnly))
                    {
                        CameraCheckRes ret;

                        if ((nInconsistentTolerance == 430) ||
                            (nInconsistentTolerance == 431) ||
                            (nInconsistentTolerance == 440) ||
                            (nInconsistentTolerance == 441) ||
                            (nInconsistentTolerance == 442)
                            )
                            {
                                // The CHECK_CONSISTENCY_VALUE_MAX bit of the tolerance result
                                // decides the direction: set means too big, clear means too small.
                                if ((nToleranceCheckRes & (int)CheckConsistencyAttributes.CHECK_CONSISTENCY_VALUE_MAX) > 0)
                                    ret = CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                                else
                                    ret = CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL;
                            }
                        else if ((nInconsistentTolerance == 450) ||
                                 (nInconsistentTolerance == 454) ||
                                 (nInconsistentTolerance == 455))
                        {
                            // In this group, a set maximum bit means an inconsistent dipf and a
                            // clear bit means the pitch is too small.
                            if ((nToleranceCheckRes & (int)CheckConsistencyAttributes.CHECK_CONSISTENCY_VALUE_MAX) > 0)
                                ret = CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_NOT_CONSISTENT;
                            else
                                ret = CameraCheckRes.CAMERA_CHECK_ERROR_PITCH_TOO_SMALL;

                        }
                        else if ((nInconsistentTolerance == 460) ||
                                 (nInconsistentTolerance == 462) ||
                                 (nInconsistentTolerance == 463) ||
                                 (nInconsistentTolerance == 466) ||
                                 (nInconsistentTolerance == 468) ||
                                 (nInconsistentTolerance == 432) ||
                                 (nInconsistentTolerance == 550) ||
                                 (nInconsistentTolerance == 552) ||
                                 (nInconsistentTolerance == 553))
                        {
                            // Structure codes: a set maximum bit means too big, and a clear bit
                            // means too small.
                            if ((nToleranceCheckRes & (int)CheckConsistencyAttributes.CHECK_CONSISTENCY_VALUE_MAX) > 0)
                                ret = CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_BIG;
                            else
                                ret = CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }
                        else if ((nInconsistentTolerance == 485) ||
                                 (nInconsistentTolerance == 487) ||
                                 (nInconsistentTolerance == 488) ||
                                 (nInconsistentTolerance == 491) ||
                                 (nInconsistentTolerance == 493) ||
                                 (nInconsistentTolerance == 495) ||
                                 (nInconsistentTolerance == 498))
                        {
                            // Same direction rule as the first extent group.
                            if ((nToleranceCheckRes & (int)CheckConsistencyAttributes.CHECK_CONSISTENCY_VALUE_MAX) > 0)
                                ret = CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
                            else
                                ret = CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL;
                        }
                        else if ((nInconsistentTolerance == 486) ||
                                 (nInconsistentTolerance == 489) ||
                                 (nInconsistentTolerance == 490) ||
                                 (nInconsistentTolerance == 492) ||
                                 (nInconsistentTolerance == 494) ||
                                 (nInconsistentTolerance == 496) ||
                                 (nInconsistentTolerance == 540) ||
                                 (nInconsistentTolerance == 541) ||
                                 (nInconsistentTolerance == 551))
                        {
                            // These codes report a tolerance out of range whatever the direction
                            // bit says.
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_TOL_OUTSIDE_RANGE;
                        }
                        else if ((nInconsistentTolerance == 521) ||
                                 (nInconsistentTolerance == 522) ||
                                 (nInconsistentTolerance == 523) ||
                                 (nInconsistentTolerance == 524) ||
                                 (nInconsistentTolerance == 525))
                        {
                            // Codes 521 to 525 map to the coplanarity lead error, 520 to an
                            // unsupported package type, and 549 to the stereo-matching feature
                            // type error.
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_LEADS_NOK_FOR_COPLAN;
                        }
                        else if (nInconsistentTolerance == 520)
                        {
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_DIPFTYPE_NOT_SUPPORTED;
                        }
                        else if (nInconsistentTolerance == 549)
                        {
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_STEREOMATCHING_FEATURETYPE;
                        }
                        else
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_NOT_CONSISTENT;


                        return ret;
                    }
                    else if (nInconsistentTolerance == 530)
                    {
                        // Code 530 reaches here when the call left bWarningOnly true. It returns a
                        // warning at once, ahead of any version warning held in eDoCameraFitRes.
                        // Other nonzero codes with bWarningOnly true fall through to the end.
                        return CameraCheckRes.CAMERA_CHECK_WARNING_BODY_TOO_SMALL;
                    }

                }
                else
                    return CameraCheckRes.CAMERA_CHECK_ERROR_NO_CAMERA_DATA;

            }
             

            // bWarningOnly is forced to true for a stored warning because the consistency call may
            // have cleared it.
            if (eDoCameraFitRes != CameraCheckRes.CAMERA_CHECK_OK)
            {
                bWarningOnly = true;
                return eDoCameraFitRes;
            }

            return CameraCheckRes.CAMERA_CHECK_OK;
        }


        /// <summary>
        /// Checks a POCKET description against the camera's rules; any other package form returns a
        /// parse error. The value, threshold and group index filled in by the rule check stay in
        /// local variables.
        /// </summary>
        public CameraCheckRes IsPocketMeasureable(ISvDipf dipf, VisionConfig eVisConfig, CamParams cam)
        {
            if(dipf.PackageFormType != SvDipfPackageFormType.POCKET)
                return CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_PARSE_ERROR;

            int nRes = 0, nToleranceCheckRes = 0, nGroupIndex = 0, nValueArrayIndex = 0;
            bool bWarningOnly = false;
            double dValue = 0.0, dThreshold = 0.0;

            string strDipfRules;
            if (cam.getRulesString(out strDipfRules))
            {
                dipf.TargetVersion = VisionTimeCheckDll.getVersionString(eVisConfig);
                dipf.SetDipfRules(strDipfRules);

                // The target version and rules must be set before this call, in the same order as
                // in DoesCameraFit2.
                dipf.CheckConsistencyAttributes(ref nRes, ref bWarningOnly, ref nToleranceCheckRes, ref nGroupIndex, ref nValueArrayIndex, ref dValue, ref dThreshold);

                // Code 0, and nonzero codes the call marks as warnings, fall through to
                // CAMERA_CHECK_OK.
                if ((nRes != 0) && (!bWarningOnly))
                {
                    CameraCheckRes ret;

                    // Codes 438 and 439 are sorted into too small or too big by comparing dValue
                    // with dThreshold rather than by the direction bit; other codes give
                    // CAMERA_CHECK_ERROR_DIPF_NOT_CONSISTENT.
                    if ((nRes == 438) || (nRes == 439))
                    {
                        // A value equal to the threshold counts as too big.
                        if (dValue < dThreshold)
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_POCKET_COMP_TOO_SMALL;
                        else
                            ret = CameraCheckRes.CAMERA_CHECK_ERROR_POCKET_COMP_TOO_BIG;
                    }
                    else
                        ret = CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_NOT_CONSISTENT;

                    return ret;
                }
            }
            else
                return CameraCheckRes.CAMERA_CHECK_ERROR_NO_CAMERA_DATA;

            return CameraCheckRes.CAMERA_CHECK_OK;
        }


        /// <summary>
        /// Counts fields of view as columns times rows over a region. The region is the
        /// user-defined size when the model gives a valid, positive one, and otherwise the dipf
        /// extent with tolerances. Each axis adds twice the non-negative tolerance and a 40-pixel
        /// margin, then divides by the field size less half the overlap length. For example, region
        /// 30, dXTol 0.5, resX 0.02, fovX 20 and no overlap give (30 + 1 + 0.8) / 20 = 1.59, whose
        /// ceiling is 2; with one row the result is 2.
        /// </summary>
        public long GetNumberOfFOVPCBInspect(ISvDipf dipf, CamParams cam, ManipDataInfo manipInfo, double dXTol, double dYTol, long nMinOverlapPxl)
        {
            // copied from base and modified calc of x/y
            long nNumberOfFOV = 0;
            long nFOVInX = 0;
            long nFOVInY = 0;

            double dRegSizeX = -1; double dRegSizeY = -1;
            double dRegOffsetX = 0, dRegOffsetY = 0;
            // get bounding box
            if ((!manipInfo.getPCBInspectModelUserdefRegSize(out dRegSizeX, out dRegSizeY,out dRegOffsetX,out dRegOffsetY)
                || !manipInfo.isPCBInspectModelValid()
                || dRegSizeX <= 0.0 || dRegSizeY <= 0.0)
                )
            {
                // Fallback region: the dipf bounding box including tolerances.
                dRegSizeX = dipf.X1WithTol - dipf.X0WithTol;
                dRegSizeY = dipf.Y1WithTol - dipf.Y0WithTol;
            }

            // includes MinOverlap
            double fovOverlap = Math.Max(0.0, nMinOverlapPxl * cam.resMean / 2.0);

            // Negative tolerances count as 0, and Math.Max keeps each axis at 1 or more, even for
            // a zero or negative region. fovOverlap is half the overlap converted to a length: 20
            // pixels at resMean 0.02 gives 0.2, so a field of 20 becomes 19.8.
            nFOVInX = Math.Max(1, (long)Math.Ceiling((dRegSizeX + 2.0 * Math.Max(0.0, dXTol) + 40.0 * cam.resX) / (cam.fovX - fovOverlap)));
            nFOVInY = Math.Max(1, (long)Math.Ceiling((dRegSizeY + 2.0 * Math.Max(0.0, dYTol) + 40.0 * cam.resY) / (cam.fovY - fovOverlap)));

            // The result grows as a product, so a region needing 9 columns and 8 rows gives 72,
            // which is above the 64 that DoesCameraFit2 allows.
            nNumberOfFOV = nFOVInX * nFOVInY;

            return nNumberOfFOV;
        }

        /// <summary>
        /// Number of robot positions for a carrier: the edge count of the last CARRIER_FRAME group,
        /// or 3 when there is no such group, plus 5 when FiducialEvaluationMode is 1. For example,
        /// a 4-edge carrier with fiducial evaluation gives 9. manipInfo and the tolerances are not
        /// read.
        /// </summary>
        public long GetNumberOfFOVCarrier(ISvDipf dipf, CamParams cam, ManipDataInfo manipInfo, double dXTol, double dYTol)
        {
            long nNumberOfFOV = 8;
            long nFOVInCorners = 3; //  might be the default value
            bool bFiducialEval = false;

            if (dipf.FiducialEvaluationMode == 1)
                bFiducialEval = true;
            else
                bFiducialEval = false;

            // A later CARRIER_FRAME group overwrites the edge count taken from an earlier one.
            for (int i = 0; i < dipf.GroupsCount; i++)
            {
                ISvDipfGroup group = dipf.MoveToGroup(i);
                SvDipfLeadFeatureType leadFeature = group.LeadFeatureType;
                if (leadFeature == SvDipfLeadFeatureType.CARRIER_FRAME)
                    nFOVInCorners = group.CarrierNumberOfEdges;

            }
            nNumberOfFOV = nFOVInCorners;
            if (bFiducialEval)
                nNumberOfFOV += 5;
            return nNumberOfFOV;
        }

        #region private methods

        private CameraCheckRes isCamTypeSupportedByVersion(CamType eCamType, VisionConfig eVisConfig)
        {

            CameraCheckRes eRes = CameraCheckRes.CAMERA_CHECK_OK;

            return eRes;
        }

        /// <summary>
        /// Walks the groups in order and returns at the first failure with its group index, value
        /// and threshold. For each group the order is grid pitch, then lead pitch, then smallest
        /// structure size. With no groups the result is OK.
        /// </summary>
        private CameraCheckRes CheckMinStructureSizes(ISvDipf dipf, CamParams cam,
                                                  out int nGroupIndex, out double dValue, out double dThreshold)
        {
            nGroupIndex = -1;
            dValue = dThreshold = -1.0;

            for (int i = 0; i < dipf.GroupsCount; i++)
            {
                ISvDipfGroup group = dipf.MoveToGroup(i);
                // Grid groups compare GroupPitch with minBallPitch before any lead-type test.
                if (group.IsGroupGrid)
                {
                    if (group.GroupPitch < cam.minBallPitch)
                    {
                        nGroupIndex = i;
                        dValue = group.GroupPitch;
                        dThreshold = cam.minBallPitch;
                        return CameraCheckRes.CAMERA_CHECK_ERROR_PITCH_TOO_SMALL;
                    }
                }
                // Lead pitch is checked for groups with more than one lead: balls and columns
                // against minBallPitch, and the gullwing and lead-frame types against
                // minLeadPitch. POSTBOND and other types have no pitch check here.
                if (group.NumberOfLeads > 1)
                {
                    if ((group.LeadFeatureType == SvDipfLeadFeatureType.BALL) ||
                        (group.LeadFeatureType == SvDipfLeadFeatureType.COLUMN))
                    {
                        if (group.Pitch < cam.minBallPitch)
                        {
                            nGroupIndex = i; // ==> description of error
                            dValue = group.Pitch;
                            dThreshold = cam.minBallPitch;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_PITCH_TOO_SMALL;
                        }
                    }
                    else // == GULLWING || LEADFRAME_TOP || LEADFRAME_SIDE || GULLWING_5SIDED
                        if ((group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_TOP) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_SIDE) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING_5SIDED))
                        {
                            if (group.Pitch < cam.minLeadPitch)
                            {
                                nGroupIndex = i; // ==> description of error
                                dValue = group.Pitch;
                                dThreshold = cam.minLeadPitch;
                                return CameraCheckRes.CAMERA_CHECK_ERROR_PITCH_TOO_SMALL;
                            }
                        }
                }

                // check smallest structures
                if ((group.LeadFeatureType == SvDipfLeadFeatureType.BALL) ||
                    (group.LeadFeatureType == SvDipfLeadFeatureType.COLUMN)
                    || (group.LeadFeatureType == SvDipfLeadFeatureType.POSTBOND))
                {
                    // Round features compare their diameter with minBallSize, and POSTBOND is
                    // tested together with balls and columns.
                    if (group.LeadDiameter < cam.minBallSize)
                    {
                        nGroupIndex = i; // ==> description of error
                        dValue = group.LeadDiameter;
                        dThreshold = cam.minBallSize;
                        return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                    }
                }
                else // ==> GULLWING || LEADFRAME_TOP || LEADFRAME_SIDE || GULLWING_5SIDED
                    if ((group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING) ||
                        (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_TOP) ||
                        (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_SIDE) ||
                        (group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING_5SIDED))
                    {
                        // Every gullwing or lead-frame type must have a LeadSizeY of at least
                        // minLeadWidth; which second dimension is tested depends on the type.
                        if (group.LeadSizeY < cam.minLeadWidth)
                        {
                            nGroupIndex = i; // ==> description of error
                            dValue = group.LeadSizeY;
                            dThreshold = cam.minLeadWidth;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }

                        if ((group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_TOP) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.LEADFRAME_SIDE) ||
                            (group.LeadFeatureType == SvDipfLeadFeatureType.GULLWING_5SIDED)
                            )
                        {
                            if (group.LeadSizeX < cam.minLeadWidth)
                            {
                                nGroupIndex = i; // ==> description of error
                                dValue = group.LeadSizeX;
                                dThreshold = cam.minLeadWidth;
                                return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                            }
                        }
                        else
                        {
                            // Plain GULLWING tests LeadContactX instead of LeadSizeX.
                            if (group.LeadContactX < cam.minLeadWidth)
                            {
                                nGroupIndex = i; // ==> description of error
                                dValue = group.LeadContactX;
                                dThreshold = cam.minLeadWidth;
                                return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                            }
                        }
                    }
                    else if (group.LeadFeatureType == SvDipfLeadFeatureType.SHIELD_2W_OPEN_CORNER && dipf.PackageFormType == SvDipfPackageFormType.SHIELD)
                    {
                        // Open-corner shield groups in a SHIELD dipf: the distances from lead 0 to
                        // lead 1 and from lead 2 to lead 3 are converted to pixels, and each must
                        // exceed 33. For example, dx 3, dy 4 and resMean 0.1 give 5 / 0.1 = 50
                        // pixels, which passes; a distance of 3.3 gives exactly 33 and fails.
                        double dL;
                        double dx = group.GetLeadX(0) - group.GetLeadX(1);
                        double dy = group.GetLeadY(0) - group.GetLeadY(1);
                        dL = Math.Sqrt(dx * dx + dy * dy) / cam.resMean;

                        if (dL <= MIN_SHIELD_CORNER_LINELENGTH)
                        {
                            nGroupIndex = i;
                            dValue = dL;
                            dThreshold = MIN_SHIELD_CORNER_LINELENGTH;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }

                        // Second edge, leads 2 and 3, under the same rule.
                        dx = group.GetLeadX(2) - group.GetLeadX(3);
                        dy = group.GetLeadY(2) - group.GetLeadY(3);
                        dL = Math.Sqrt(dx * dx + dy * dy) / cam.resMean;

                        if (dL <= MIN_SHIELD_CORNER_LINELENGTH)
                        {
                            nGroupIndex = i;
                            dValue = dL;
                            dThreshold = MIN_SHIELD_CORNER_LINELENGTH;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }
                    }
            }

            return CameraCheckRes.CAMERA_CHECK_OK;  // ==> o.k.
        }

        // check component measures
        private CameraCheckRes CheckMinComponentSizes(ISvDipf dipf, CamParams cam, out double dValue, out double dThreshold)
        {
            // Minimum X and Y component sizes by camera type, in the units of dipf.SizeX and
            // SizeY. In this table, CT_BE_HS_STANDARD_X has different values per axis.
            double dMinSizeX = 0.0;
            double dMinSizeY = 0.0;
            dValue = dThreshold = -1.0;

            switch (cam.camType)
            {
                case CamType.CT_BE_VHS_6:
                    dMinSizeX = dMinSizeY = 0.2;
                    break;
                case CamType.CT_BE_HS_STANDARD_X:
                    dMinSizeX = 0.5;
                    dMinSizeY = 0.29;
                    break;
                case CamType.CT_BE_HS_HIGHEND_X:
                    dMinSizeX = dMinSizeY = 0.26;
                    break;
                case CamType.CT_IC_HIGHRES_XF:
                    dMinSizeX = dMinSizeY = 0.5;
                    break;
                case CamType.CT_FC_STAT_DIG_XF:
                    dMinSizeX = dMinSizeY = 0.2;
                    break;
                case CamType.CT_DSERIES_BE_01005:
                    dMinSizeX = dMinSizeY = 0.150 * 1.14;  // 1.14 = MinFOV of old BE-Cam/150  
                    break;
                case CamType.CT_BE_CP20_HIGHRES:
                    dMinSizeX = dMinSizeY = 0.12;
                    break;
                case CamType.CT_BE_CP20_5MPIX:
                    dMinSizeX = dMinSizeY = 0.08;
                    break;
                case CamType.CT_BE_CPP_5MPIX:
                    dMinSizeX = dMinSizeY = 0.12;
                    break;
                case CamType.CT_BE_HIGHRES_CMOS:
                    dMinSizeX = dMinSizeY = 0.19;
                    break;
                case CamType.CT_SICUBE_BECAM:
                    dMinSizeX = dMinSizeY = 0.19;
                    break;
                case CamType.CT_BE_CP20P_STD_48:
                    dMinSizeX = dMinSizeY = 0.12;
                    break;
                case CamType.CT_BE_CP20P_HR_49:
                    dMinSizeX = dMinSizeY = 0.10;
                    break;
                case CamType.CT_MWS_DIECAM_51:
                    dMinSizeX = dMinSizeY = 0.10;
                    break;

                default:
                    // Unlisted types use 10 pixels converted with cam.resMean.
                    dMinSizeX = dMinSizeY = MIN_COMPONENT_SIZE * cam.resMean;
                    break;
            }

            // SURF_MOUNT, PLCC and SOT are checked, and every other package form passes. X is
            // tested before Y, and the first shortfall of more than EPSILON is reported.
            if ((dipf.PackageFormType == SvDipfPackageFormType.SURF_MOUNT) ||
                (dipf.PackageFormType == SvDipfPackageFormType.PLCC) ||
                (dipf.PackageFormType == SvDipfPackageFormType.SOT))
            {
                if (dipf.SizeX < (dMinSizeX - EPSILON))
                {
                    dValue = dipf.SizeX; dThreshold = dMinSizeX;
                    return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL;
                }
                if (dipf.SizeY < (dMinSizeY - EPSILON))
                {
                    dValue = dipf.SizeY; dThreshold = dMinSizeY;
                    return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL;
                }
            }

            return CameraCheckRes.CAMERA_CHECK_OK;
        }

        /// <summary>
        /// Checks the fiducial in group 0 against limits the group itself supplies: size X, size Y,
        /// the size tolerances, then feature-specific limits, and finally whether it fits in one
        /// field with its tolerances. It returns the first failure with its value and threshold.
        /// dMinValue, dMaxValue and dDefValue are reused for each limits call, and the default
        /// value is never compared.
        /// </summary>
        private CameraCheckRes checkFiducialSizes(ISvDipf dipf, CamParams cam, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out double dValue, out double dThreshold)
        {
            double dMinValue = 0.0, dMaxValue = 0.0, dDefValue = 0.0;
            ISvDipfGroup group = dipf.MoveToGroup(0);  // ==> fiducial group
            dValue = dThreshold = -1.0;

            group.FiducialSizeXLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
            if (group.LeadSizeX < (dMinValue - EPSILON))
            {
                dValue = group.LeadSizeX; dThreshold = dMinValue;
                return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL;
            }
            if (group.LeadSizeX > (dMaxValue + EPSILON))
            {
                dValue = group.LeadSizeX; dThreshold = dMaxValue;
                return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
            }

            group.FiducialSizeYLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
            if (group.LeadSizeY < (dMinValue - EPSILON))
            {
                dValue = group.LeadSizeY; dThreshold = dMinValue;
                return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_SMALL;
            }
            if (group.LeadSizeY > (dMaxValue + EPSILON))
            {
                dValue = group.LeadSizeY; dThreshold = dMaxValue;
                return CameraCheckRes.CAMERA_CHECK_ERROR_EXTENT_TOO_BIG;
            }

            group.FiducialSizeTolXLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
            // A tolerance outside its range by more than EPSILON fails. The reported threshold is
            // the minimum when the value is below it, and otherwise the maximum.
            if ((group.FeatureSizeTolX < (dMinValue - EPSILON)) || (group.FeatureSizeTolX > (dMaxValue + EPSILON)))
            {
                dValue = group.FeatureSizeTolX;
                if (dValue < dMinValue)
                    dThreshold = dMinValue;
                else
                    dThreshold = dMaxValue;
                return CameraCheckRes.CAMERA_CHECK_ERROR_TOL_OUTSIDE_RANGE;
            }

            group.FiducialSizeTolYLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
            if ((group.FeatureSizeTolY < (dMinValue - EPSILON)) || (group.FeatureSizeTolY > (dMaxValue + EPSILON)))
            {
                dValue = group.FeatureSizeTolY;
                if (dValue < dMinValue)
                    dThreshold = dMinValue;
                else
                    dThreshold = dMaxValue;
                return CameraCheckRes.CAMERA_CHECK_ERROR_TOL_OUTSIDE_RANGE;
            }

            switch (group.LeadFeatureType)
            {
                case SvDipfLeadFeatureType.BLOB:
                    // BLOB and RING check thickness for open features; closed features pass this
                    // step.
                    if (group.FeatureOpen)
                    {
                        group.FiducialThicknessLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
                        if (group.FeatureThickness < (dMinValue - EPSILON))
                        {
                            dValue = group.FeatureThickness; dThreshold = dMinValue;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }
                        if (group.FeatureThickness > (dMaxValue + EPSILON))
                        {
                            dValue = group.FeatureThickness; dThreshold = dMaxValue;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_BIG;
                        }
                    }
                    break;

                case SvDipfLeadFeatureType.RING:
                    if (group.FeatureOpen)
                    {
                        group.FiducialThicknessLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
                        if (group.FeatureThickness < (dMinValue - EPSILON))
                        {
                            dValue = group.FeatureThickness; dThreshold = dMinValue;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }
                        if (group.FeatureThickness > (dMaxValue + EPSILON))
                        {
                            dValue = group.FeatureThickness; dThreshold = dMaxValue;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_BIG;
                        }
                    }
                    break;

                // CROSS checks the stroke width and its tolerance, then the extension and its
                // tolerance when CrossExtension is positive.
                case SvDipfLeadFeatureType.CROSS:
                    group.FiducialStrokeWidthLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
                    if (group.CrossStrokeWidth < (dMinValue - EPSILON))
                    {
                        dValue = group.CrossStrokeWidth; dThreshold = dMinValue;
                        return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                    }
                    if (group.CrossStrokeWidth > (dMaxValue + EPSILON))
                    {
                        dValue = group.CrossStrokeWidth; dThreshold = dMaxValue;
                        return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_BIG;
                    }

                    group.FiducialStrokeWidthTolLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
                    if ((group.CrossStrokeWidthTol < (dMinValue - EPSILON)) ||
                        (group.CrossStrokeWidthTol > (dMaxValue + EPSILON)))
                    {
                        dValue = group.CrossStrokeWidthTol;
                        if (dValue < dMinValue)
                            dThreshold = dMinValue;
                        else
                            dThreshold = dMaxValue;
                        return CameraCheckRes.CAMERA_CHECK_ERROR_TOL_OUTSIDE_RANGE;
                    }

                    if (group.CrossExtension > 0.0)
                    {
                        group.FiducialExtensionLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
                        if (group.CrossExtension < (dMinValue - EPSILON))
                        {
                            dValue = group.CrossExtension; dThreshold = dMinValue;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_SMALL;
                        }

                        if (group.CrossExtension > (dMaxValue + EPSILON))
                        {
                            dValue = group.CrossExtension; dThreshold = dMaxValue;
                            return CameraCheckRes.CAMERA_CHECK_ERROR_STRUCTURE_TOO_BIG;
                        }

                        group.FiducialExtensionTolLimits(ref dMinValue, ref dMaxValue, ref dDefValue);
                        if ((group.CrossExtensionTol < (dMinValue - EPSILON)) ||
                            (group.CrossExtensionTol > (dMaxValue + EPSILON)))
                        {
                            dValue = group.CrossExtensionTol;
                            if (dValue < dMinValue)
                                dThreshold = dMinValue;
                            else
                                dThreshold = dMaxValue;

                            return CameraCheckRes.CAMERA_CHECK_ERROR_TOL_OUTSIDE_RANGE;
                        }
                    }
                    break;

                // CORNER has no extra limits; any feature type not listed is a parse error.
                case SvDipfLeadFeatureType.CORNER:
                    break;

                default:
                    return CameraCheckRes.CAMERA_CHECK_ERROR_DIPF_PARSE_ERROR;
            }

            // Same one-field test as in DoesCameraFit2: the fiducial size plus twice the
            // tolerance, pickup offset and 20-pixel margin must not need a second field. A
            // negative tolerance skips that axis.
            if (dXTol >= 0.0)
                if ((long)Math.Ceiling((group.LeadSizeX + 2.0 * (dXTol + dPickupPointX + 20.0 * cam.resX))
                                  / cam.fovX) > 1)
                    return CameraCheckRes.CAMERA_CHECK_ERROR_POSITION_TOL_TOO_BIG;

            if (dYTol >= 0.0)
                if ((long)Math.Ceiling((group.LeadSizeY + 2.0 * (dYTol + dPickupPointY + 20.0 * cam.resY))
                                  / cam.fovY) > 1)
                    return CameraCheckRes.CAMERA_CHECK_ERROR_POSITION_TOL_TOO_BIG;

            return CameraCheckRes.CAMERA_CHECK_OK;
        }
        #endregion

        #endregion
    }
}
