/*
 * Estimates how long, in seconds, one vision measurement and its image acquisition take for a
 * package description (the dipf), a camera and a machine configuration, by overriding the base
 * class's estimation hooks. GetMeasureTime first tries algorithm-specific estimators for pattern
 * matching, stereo matching and PCB inspection, which can return at once. Otherwise it dispatches
 * on camera type to a per-camera formula, adds extras for the mode and options, clamps the sum,
 * divides it by a hardware speed factor and can add image input time. GetWaitingTime counts fields
 * of view and extra illumination images and prices them with calcFlashTime and calcImageInputTime.
 * The per-camera formulas share helpers for lead counts, binning factor and region-of-interest
 * size, and some formulas are scaled copies of others.
 */
using System;
using System.Collections;
using System.Xml;
using System.Globalization;
using SvDipfCom;

namespace VTCMDLL
{
	/// <summary>
	/// Class for calculation of measuring times for Vision software 6.0.
	/// </summary>
	internal class CalcMTPIII : CalcMeasureTime
	{
		/// <summary>
		/// The class has no fields, so every estimate comes only from the arguments of each call
		/// and from helper objects created inside the methods.
		/// </summary>
		public CalcMTPIII ()
		{
		}

		//-----------------------------------------------------------------------
		//Method for calculation of measure time
		//In:	camera parameters, job parameters, measurement mode
		//Out:	measuring time in seconds
		//-----------------------------------------------------------------------
		public override double GetMeasureTime(SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig , MeasurementMode measureMode,
									double dXTol, double dYTol, double dAngleTol , double dHWSpeedFactor , bool bAlgoTimeOnly , HWConfig eHWConfig)
		{
			// Accumulator for the algorithm time in seconds; the special estimators and the camera
			// switch below each replace it before anything is added.
			double measureTime=0.01;
			// Filled only through the ref parameters of GetGlueDotAttributes in the glue
			// inspection loop; only bAdaptive is read afterwards.
			bool bAdaptive = false;
			double fTimeToF=0, fHeightMin=0, fHeightMax=0, fHeightDif=0, fFidTileX=0, fFidTileY=0, fAngleStep=0;

			// Every later branch reads dipf properties, so a missing dipf is reported as a
			// CalcMTException carrying an info text rather than failing deep inside a formula.
			if (dipf == null) {
				CalcMTException ex = new CalcMTException();
				ex.m_strInfo = "No DIPF";
				throw ex;
			}

			// Output slot for the stereo estimator; it is only returned when that estimator
			// reports that stereo inspection is active.
			double dAlgoTimeStereoMatch = 0;
			// A null manipInfo is replaced by an empty ManipDataInfo so the many manipInfo queries
			// below can be called without null checks; the estimators test isEmpty() to detect
			// this case.
			if (manipInfo==null)
			{
				manipInfo = new ManipDataInfo();
			}
            // For feeder configurations from VC_FEEDER_3SLOT upward with an MLCC package, both
            // position tolerances are capped at 1.0, e.g. dXTol 2.5 becomes 1.0 while 0.4 stays
            // 0.4. This caps every later term that uses dXTol*dYTol and the ROI used for image
            // input time; negative tolerances pass through unchanged.
            if (eVisConfig >= VisionConfig.VC_FEEDER_3SLOT && dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_MLCC)
            {
                dXTol = Math.Min(dXTol, 1.0);
                dYTol = Math.Min(dYTol, 1.0);
            }

            // first we check for PATTERN-MATCHING package type
            double dPatternMatchingAlgoTime = 0.0;

			// Only for LP camera types is the manip data checked for models of different camera
			// systems; a true result blocks the stereo shortcut for SV_DPT_SPECIAL packages.
			bool manipModelsDifferentCams = false;
			if (cam.isLPCamType())
				manipModelsDifferentCams =  manipInfo.containsModelsOfDifferentCamesystemsCompared(cam);

            // For universal packages the pattern matching estimate replaces the whole calculation
            // when matching is enabled in the manip data. That value bypasses the extras, the
            // 0.003–1 s clamp, the hardware factor and the image input time; when matching is off
            // or the XML cannot be read, the normal path continues.
            if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_UNIVERSAL)
            {
                if (calcAlgoTimePatternMatch(manipInfo, cam, eVisConfig, dXTol, dYTol, dAngleTol, out dPatternMatchingAlgoTime))
                {
                    measureTime = dPatternMatchingAlgoTime;
                    return measureTime;
                }
            }
			else if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_SPECIAL  && !manipModelsDifferentCams)
			{
				// The stereo estimate is used only if manip stereo is active and the dipf requests
				// OSC handling; it is returned directly, without the later extras, clamp, hardware
				// division or image input time.
				if (calcAlgoTimeStereoMatch(dipf, manipInfo, cam, eVisConfig, eHWConfig, dXTol, dYTol, dAngleTol, out dAlgoTimeStereoMatch))
				{
					measureTime = dAlgoTimeStereoMatch;
					return measureTime;
				}
			}
			double dAlgoTimePCBInspect = 0d;
			// PCB inspection packages always return here: the value is the per-FOV model estimate
			// when the inspect model is valid, or the 0.5 s default when it is not.
			if (dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_LP_PCB_INSPECT)
			{
				calcAlgoTimePCBInspect(dipf, manipInfo, cam,  dXTol, dYTol, dAngleTol, out dAlgoTimePCBInspect);
				measureTime = dAlgoTimePCBInspect;
				return measureTime;
			}

			// Camera types are grouped onto shared formulas, e.g. several BE variants reuse
			// calcMTVHSCam41 (1.8 times the VHS formula) or calcMTCP20PCam49 (2.5 times). Any
			// camera type not listed raises a CalcMTException.
			switch(cam.camType){
				case CamType.CT_BE_VHS_6:
                    measureTime = calcMTVHSCam23(dipf, cam, eVisConfig , dXTol, dYTol, dAngleTol);
					break;
				case CamType.CT_PCB_MC_DIG:
                    measureTime = calcMTLPCam24(dipf, manipInfo, cam, eVisConfig, dXTol, dYTol, dAngleTol);
					break;
				case CamType.CT_FC_STAT_DIG_XF:
                    measureTime = calcMTFCCam25(dipf, cam, eVisConfig , dXTol, dYTol, dAngleTol);
					break;
				case CamType.CT_ICFC_STAT_DIG_XF:
                    measureTime = calcMTICFCCam26(dipf, cam, eVisConfig , dXTol, dYTol, dAngleTol);
					break;
				case CamType.CT_IC_STAT_DIG_XF:
                    measureTime = calcMTICCam27(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol);
					break;
				case CamType.CT_BE_HS_STANDARD_X:
					measureTime = calcMTHSCam28(dipf, cam, eVisConfig , dXTol, dYTol, dAngleTol);
					break;
				case CamType.CT_BE_HS_HIGHEND_X:
					measureTime = calcMTHSCam29(dipf, cam, eVisConfig , dXTol, dYTol, dAngleTol);
					break;
				// Coplanarity camera types return a fixed 30 ms at once, so none of the later
				// additions, clamping or hardware scaling applies to them.
				case CamType.CT_KOPLAN_ILD:
					measureTime = 0.03; //coplanarity measurement itself is done in CoplanIO.dll (no vision task is used) 
					return measureTime; //so no measure time calculation
				case CamType.CT_KOPLAN_ILD2200: //coplan camtype for ILD2200 solid state coplan system
					measureTime = 0.03; //coplanarity measurement itself is done in CoplanIO.dll (no vision task is used) 
					return measureTime; //so no measure time calculation
                // The 3D coplanarity camera returns 3 ms here; its real scan and algorithm cost is
                // charged in GetWaitingTime.
                case CamType.CT_3DKOPLAN_AVP:
                    return 0.003;
				case CamType.CT_IC_HIGHRES_XF:
                    measureTime = calcMTICCam33(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol);
					break;
                case CamType.CT_PCB_MC_DIG_LIGHT:
                    measureTime = calcMTLPCam24(dipf, manipInfo, cam, eVisConfig, dXTol, dYTol, dAngleTol);
                    // Crack inspection on this LP camera adds 10 ms to the LP formula, e.g. 0.05 s
                    // becomes 0.06 s.
                    if (measureMode == MeasurementMode.MM_POS_CRACKINSPECT)
                    {
                        measureTime += 0.010;
                    }
                    break;
                case CamType.CT_IC_STAT_DIG_FD:
                    measureTime = calcMTICCam27(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol);
                    break;
				case CamType.CT_DSERIES_BE_01005:
					measureTime = calcMTBECam38(dipf , cam , eVisConfig , dXTol, dYTol, dAngleTol);
					break;

                case CamType.CT_BE_CP20_HIGHRES:
                    measureTime = calcMTVHSCam41(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol);
					break;
                case CamType.CT_BE_CP20_5MPIX:
                    measureTime = calcMTCP20PCam49(dipf, cam, eVisConfig , dXTol, dYTol, dAngleTol);
					break;		

                case CamType.CT_BE_CPP_5MPIX:
                    measureTime = calcMTVHSCam41(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol);
					break;			
				
				case CamType.CT_BE_HIGHRES_CMOS:
					measureTime = calcMTBECam30(dipf , cam , eVisConfig , dXTol, dYTol, dAngleTol);
					break;					  

				// A constant of 0.5 s; unlike the coplan constants it still receives the later
				// additions and the upper clamp to 1 s.
				case CamType.CT_SICUBE_BECAM:
					measureTime = 0.5; //min Wartezeit nach dipf laden is deshalb mit 0.5 sek angenommen ..
                    break;

                case CamType.CT_BE_CP20P_STD_48:
                    measureTime = calcMTVHSCam41(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol);
					break;

                case CamType.CT_BE_CP20P_HR_49:
				    measureTime = calcMTCP20PCam49(dipf , cam , eVisConfig , dXTol , dYTol , dAngleTol);
					break;

				case CamType.CT_MWS_DIECAM_51:
					measureTime = calcMTCP20PCam49(dipf , cam , eVisConfig , dXTol , dYTol , dAngleTol);
					break;					  

				// This camera shares the LP formula and the 10 ms crack inspection surcharge with
				// CT_PCB_MC_DIG_LIGHT.
				case CamType.CT_PCB_GIB_1MPIX_54:
                    measureTime = calcMTLPCam24(dipf, manipInfo, cam, eVisConfig, dXTol, dYTol, dAngleTol);
                    if (measureMode == MeasurementMode.MM_POS_CRACKINSPECT)
                    {
                        measureTime += 0.010;
                    }
					break;					

				// Reached for any camera type without a case above; the exception message is what
				// callers see.
				default: 
					CalcMTException ex = new CalcMTException();
					ex.m_strInfo = "No measure time data available for this camera!";
					throw ex;
			}

			// On non-coplanarity cameras with feeder configuration VC_FEEDER_3SLOT or newer,
			// translucent and transparent bulk packages take 80% of the formula time, e.g. 0.025 s
			// becomes 0.020 s.
			if (!cam.isCoplanType() && eVisConfig >= VisionConfig.VC_FEEDER_3SLOT)
			{
				if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D ||  
					dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD3D ||  
					dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_TRANSP_BULK_2D ||  
					dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_TRANSP_BULK_3D)                
				{
					measureTime *= 0.8;
				}
			}

			//extra time for meas mode reference image and other modes
			if(measureMode==MeasurementMode.MM_FLUXINSPECT_REF){
				// The reference image for flux inspection costs 0.1 ms per lead counted over all
				// groups, e.g. 200 leads add 0.02 s.
				measureTime+=getNumberOfLeads(dipf)*0.0001;
			}else if((dipf.MeasurementDepth & MeasurementDepths.eFluxInspect) == MeasurementDepths.eFluxInspect 
				     && measureMode!=MeasurementMode.MM_FLUX_REFIMAGE){
				// Otherwise, when the flux inspection bit is set in the measurement depth, every
				// mode except MM_FLUX_REFIMAGE pays a flat 50 ms.
				measureTime +=0.05;
			}

			if(measureMode==MeasurementMode.MM_POS_GLUEINSPECT){
				// The attribute variables are reset before the loop because GetGlueDotAttributes
				// writes them through ref.
				bAdaptive = false;
				fTimeToF = 0;
				fHeightMin = 0;
				fHeightMax = 0;
				fFidTileX = 0;
				fFidTileY = 0;
				fAngleStep = 0;

				// The loop asks for glue dot i until GetGlueDotAttributes returns false; each dot
				// flagged adaptive adds 15 ms, e.g. three dots with two adaptive add 0.03 s.
				for (int i=0; dipf.GetGlueDotAttributes 
					(i, ref bAdaptive, ref fTimeToF, ref fHeightMin, ref fHeightMax, ref fHeightDif, 
					ref fFidTileX, ref fFidTileY, ref fAngleStep); i++)
				{
					if (bAdaptive)
						measureTime += 0.015;
				}


			}

            // add time for changing illumination for white- and red-areas inspection in position mode
            if (cam.isBECamType() && measureMode == MeasurementMode.MM_POS_BARCODE_BOT && containsBarcode(dipf))
                measureTime += 0.12;

            //add time of import of MetExV2 parameters
            if (manipInfo.isPin1Activated())
            {
                // An activated pin 1 check in the manip data adds 5 ms.
                measureTime += 0.005;
            }
            if (manipInfo.isTiltedCheckActivated())
            {
                // An activated tilt check adds 0.2 ms here; its extra image is charged in
                // GetWaitingTime.
                measureTime += 0.0002;
            }

            // add time for chipping inspection for all chipping inspection measurements
            if (dipf.CheckChipping)
            {
                // Chipping inspection adds 10 ms whenever the dipf flag is set, regardless of
                // measurement mode.
                measureTime += 0.010;
            }
            
            // The algorithm time is bounded to 0.003–1.0 s before hardware scaling, e.g. 0.001 s
            // becomes 0.003 s and 1.4 s becomes 1.0 s.
            if (measureTime < 0.003)
            {
                measureTime = 0.003;
            }
            else if (measureTime > 1)
            {
                measureTime =1.0;
            }
		    
            // A speed factor above 1 shortens the time, e.g. 0.8 s with factor 2 gives 0.4 s; the
            // clamp is applied before this division, so the scaled value can leave the 0.003–1 s
            // range.
            if (measureTime >= 0)
            {
                //divide by HW performance factor
                measureTime = measureTime / dHWSpeedFactor;
            }
            
            // Receives the camera's minimum input time from calcImageInputTime, but this method
            // does not use it.
            double imgInputTime = 0.01;
            // With bAlgoTimeOnly the caller gets only the scaled algorithm time; otherwise the
            // image input time is added without hardware scaling.
            if (!bAlgoTimeOnly)
            {
                measureTime += calcImageInputTime(dipf, manipInfo, cam, dXTol, dYTol, out imgInputTime); // imgInputTime is minImgInputTime
            }


			return measureTime;
		}

		//-----------------------------------------------------------------------
		//Method for calculation of waiting time (flash and additional image input)
		//Out:	waiting time in seconds
		//-----------------------------------------------------------------------
		public override double GetWaitingTime(SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo, VisionConfig eVisConfig, CamParams cam, MeasurementMode measureMode, double dXTol, double dYTol)
		{
			// One field of view unless the camera or package logic below requires more.
			long nNumFOV = 1;
			// Counts images taken in addition to the FOV images, each needing its own flash and
			// readout.
			long nNumAddImages = 0;
			double waitingTime = 0;
			// Default minimum readout time per additional image; calcImageInputTime overwrites it
			// through its out parameter before the multi-image formula reads it.
			double dMinImgInputTime = 0.01;
			// Set when an added image can be taken without the usual flash delay; this takes 3 ms
			// off the result.
			bool bNoFlashDelay = false;
			// Supplies the field-of-view counts for the various package kinds.
			CheckCamPIII cCheckCam = new CheckCamPIII();
			// The camera parameters used below come from this separate CamParams built from cam;
			// the stereo border reduction of fovX and fovY is applied to it before any FOV count
			// is taken.
			CamParams camParams = new CamParams(cam);

			if (manipInfo == null)
			{
				manipInfo = new ManipDataInfo();
			}

			// LP cameras derive the FOV count from the package type; every other camera type uses
			// the camera switch further down.
			if (camParams.isLPCamType())
			{
				if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_MULTIPLE_GRP)
				{
					// Multiple-group packages may need several FOVs, computed with zero extra
					// margins.
					nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
				}
				else if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_LP_PCB_INSPECT)
				{
					// PCB inspection has its own closed formula and returns at once. Each FOV
					// takes one flash per illumination plus one, one readout of at least 60 ms,
					// and one readout of at least 10 ms per illumination. Example: 2 FOVs, 3
					// illuminations, flash 6 ms, readout 20 ms gives 2*4*0.006 + 2*0.06 + 2*3*0.02
					// = 0.288 s.
					long nFOVCount = cCheckCam.GetNumberOfFOVPCBInspect(dipf, cam, manipInfo, 0, 0, 0);
					// Three illuminations by default; the red illumination option adds a fourth.
					long nNumIllums = 3;
					if (manipInfo.usesPCBInspectRedIllum())
					{
						nNumIllums = 4;
					}
					double dImgInputTime = calcImageInputTime(dipf, manipInfo, camParams, dXTol, dYTol, out dMinImgInputTime);
					waitingTime = nFOVCount * (nNumIllums + 1) * calcFlashTime(camParams.camType, eVisConfig, manipInfo)
						+ nFOVCount * Math.Max(dImgInputTime, 0.06)
						+ nFOVCount * nNumIllums * Math.Max(dImgInputTime, 0.01);
					return waitingTime;
				}
				else if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_LP_WAFER_MAP)
				{
					// Wafer map packages count the FOVs needed to see the carrier.
					nNumFOV = cCheckCam.GetNumberOfFOVCarrier(dipf, cam, manipInfo, dXTol, dYTol);
				}
				else if (manipInfo.containsPatternMatchModels())
				{
					// Pattern matching models on LP cameras count FOVs as for any package, but
					// never more than 20.
					nNumFOV = Math.Min(20L, cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0));
				}
				else
				{
					nNumFOV = 1;
				}
			}
			else
			{
				// With stereo active on a stationary BE camera, the usable field shrinks by the
				// gantry border moves (negative moves count as zero) before any GetNumberOfFOV
				// call below sees camParams.
				if (camParams.isStatBECamType() && manipInfo.checkManipStereoActive())
				{
					double dBorderGantryMoveX = 0;
					double dBorderGantryMoveY = 0;
					manipInfo.getStereoGantryMoveXY(out dBorderGantryMoveX, out dBorderGantryMoveY);
					camParams.fovX -= Math.Max(0, dBorderGantryMoveX);
					camParams.fovY -= Math.Max(0, dBorderGantryMoveY);
				}

				// Cameras listed with nNumFOV = 1 always work from one image; the IC, FC and die
				// camera types count the FOVs needed for dipf size plus tolerances.
				switch (camParams.camType)
				{
					case CamType.CT_BE_VHS_6:
						nNumFOV = 1;
						break;
					case CamType.CT_PCB_MC_DIG:
						nNumFOV = 1;
						break;
					case CamType.CT_FC_STAT_DIG_XF:
						nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
						break;
					case CamType.CT_ICFC_STAT_DIG_XF:
						nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
						break;
					case CamType.CT_IC_STAT_DIG_XF:
						nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
						break;
					case CamType.CT_IC_HIGHRES_XF:
						nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
						break;
					case CamType.CT_BE_HS_STANDARD_X:
						nNumFOV = 1;
						break;
					case CamType.CT_BE_HS_HIGHEND_X:
						nNumFOV = 1;
						break;
					case CamType.CT_KOPLAN_ILD:
						// For laser coplanarity systems the waiting time is the scan time from
						// calcMTCoplan31 alone, with no flash or image accounting.
						waitingTime = calcMTCoplan31(dipf);
						return waitingTime;
					case CamType.CT_KOPLAN_ILD2200:
						waitingTime = calcMTCoplan31(dipf);
						return waitingTime;
					case CamType.CT_3DKOPLAN_AVP:
						double dCoplanAlgoTimeInSec;
						// The 3D coplanarity time is the larger of the scan time and the measure
						// time plus 80 ms, plus the algorithm time. Example: scan 0.30 s, measure
						// 0.15 s and algorithm 0.015 s give max(0.30, 0.23) + 0.015 = 0.315 s.
						waitingTime = Math.Max(calc3DScanTime(dipf), calcMT3DCoplan37(dipf, out dCoplanAlgoTimeInSec) + 0.08) + dCoplanAlgoTimeInSec;
						return waitingTime;
					case CamType.CT_PCB_MC_DIG_LIGHT:
						nNumFOV = 1;
						break;
					case CamType.CT_IC_STAT_DIG_FD:
						nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
						break;
					case CamType.CT_DSERIES_BE_01005:
						nNumFOV = 1;
						break;
					case CamType.CT_BE_CP20_HIGHRES:
						nNumFOV = 1;
						break;
					case CamType.CT_BE_HIGHRES_CMOS:
						nNumFOV = 1;
						break;
					case CamType.CT_BE_CP20_5MPIX:
						nNumFOV = 1;
						break;
					case CamType.CT_BE_CPP_5MPIX:
						nNumFOV = 1;
						break;
					case CamType.CT_SICUBE_BECAM:
						nNumFOV = 1;
						break;
					case CamType.CT_BE_CP20P_STD_48:
						nNumFOV = 1;
						dMinImgInputTime = 0.003;
						break;
					case CamType.CT_BE_CP20P_HR_49:
						nNumFOV = 1;
						dMinImgInputTime = 0.003;
						break;
					case CamType.CT_MWS_DIECAM_51:
						nNumFOV = cCheckCam.GetNumberOfFOV(dipf, camParams, dXTol, dYTol, 0, 0);
						dMinImgInputTime = 0.003;
						break;
					case CamType.CT_PCB_GIB_1MPIX_54:
						nNumFOV = 1;
						break;
					// Camera types not listed raise a CalcMTException with the image input
					// message.
					default:
						CalcMTException ex = new CalcMTException();
						ex.m_strInfo = "Unknown image input time for this camera type!";
						throw ex;
				}

				// Stereo on stationary BE cameras takes two views per FOV, so the FOV count
				// doubles. A micro-scan factor k above 1 adds nNumFOV*k*k - 1 images, e.g. 1 FOV
				// becomes 2 and k = 2 adds 2*4 - 1 = 7.
				if (camParams.isStatBECamType() && manipInfo.checkManipStereoActive())
				{
					nNumFOV *= 2;
					long microScanFactor = 0;
					if (manipInfo.getStereoMicroScanFac(out microScanFactor) && microScanFactor > 1)
					{
						nNumAddImages += nNumFOV * (microScanFactor * microScanFactor) - 1;
					}
				}
			}

			// Raises a FOV count below one from the helpers to one, so the (nNumFOV - 1) term
			// below cannot turn negative.
			if (nNumFOV < 1)
			{
				nNumFOV = 1;
			}

			// The glue inspection second illumination image is only taken in the reference image
			// and glue inspection modes.
			if (measureMode == MeasurementMode.MM_POS_REFIMAGE || measureMode == MeasurementMode.MM_POS_GLUEINSPECT)
			{
				if (manipInfo.needsGlueInspectionSecondIllumImg())
				{
					nNumAddImages++;
				}
			}
			// Each second illumination need in the manip data (pin 1, chipping, bottom barcode,
			// tilt, face down) adds one image; several needs add up.
			if (manipInfo.needsPin1SecondIllumImg())
			{
				nNumAddImages++;
			}
			if (manipInfo.needsChippingInspectionSecondIllumImg())
			{
				nNumAddImages++;
			}
			// The bottom barcode image counts only in MM_POS_BARCODE_BOT mode, matching the 0.12 s
			// surcharge in GetMeasureTime.
			if (measureMode == MeasurementMode.MM_POS_BARCODE_BOT && manipInfo.needsBarcodeOnBottomSecondIllumImg())
			{
				nNumAddImages++;
			}
			// Tilt and face-down images can be taken without flash delay if the camera supports
			// it; one such image is enough to set the flag.
			if (manipInfo.isTiltedCheckActivated())
			{
				nNumAddImages++;
				if (camParams.isAddImgWithoutFlashDelay())
				{
					bNoFlashDelay = true;
				}
			}
			if (manipInfo.needsFaceDownSecondIllumImg(camParams, dipf))
			{
				nNumAddImages++;
				if (camParams.isAddImgWithoutFlashDelay())
				{
					bNoFlashDelay = true;
				}
			}

			// Multiple images cost one flash each, a readout of at least 60 ms for each FOV after
			// the first, and a readout of at least the camera minimum per added image. Example: 1
			// FOV, 2 added images, flash 5 ms, readout 8 ms, minimum 6 ms gives 3*0.005 + 0 +
			// 2*0.008 = 0.031 s.
			if (nNumFOV > 1 || nNumAddImages > 0)
			{
				// The out parameter replaces dMinImgInputTime with the minimum that
				// calcImageInputTime chose for this camera.
				double dImgInputTime = calcImageInputTime(dipf, manipInfo, camParams, dXTol, dYTol, out dMinImgInputTime);
				waitingTime = (nNumFOV + nNumAddImages) * calcFlashTime(camParams.camType, eVisConfig, manipInfo)
					+ (nNumFOV - 1) * Math.Max(dImgInputTime, 0.06)
					+ nNumAddImages * Math.Max(dImgInputTime, dMinImgInputTime);
				if (nNumAddImages > 0 && bNoFlashDelay)
				{
					// Without flash delay 3 ms is taken off, but the waiting time never drops
					// below 0.5 ms, e.g. 0.002 s becomes 0.0005 s.
					waitingTime = Math.Max(waitingTime - 0.003, 0.0005);
				}
			}
			else
			{
				// One image and no additional ones: only the flash time is waited for, since
				// readout is covered by GetMeasureTime.
				waitingTime = calcFlashTime(camParams.camType, eVisConfig, manipInfo);
			}

			return waitingTime;
		}

        /// <summary>
        /// Returns true only when manipInfo is non-empty, manip stereo is active and
        /// dipf.OscHandling is set. The out time is always written, clamped to at least 0.05 s, and
        /// has 0.01 s added on configurations up to VC_DOUBLE_CELERON_EQ_CP20, so a false result
        /// still produces a number that GetMeasureTime ignores.
        /// </summary>
        private bool calcAlgoTimeStereoMatch(SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol, out double dAlgoTimeInSec)
		{
			bool bFound = false;
			// Default algorithm time, which is kept when stereo is not active.
			dAlgoTimeInSec = 0.15; //see InspectOlbMTAlgorithms_VC31.plot.xls

			bool bUpsamplingForced = false;
			bool bUsesMicroscan = false;
			double minLeadSizeX;
			double minLeadSizeY;
			double minLeadDistance;

			int numFeatures;
			int numLeadFeatures;

			// A null or empty manipInfo leaves bFound false, so only the default time and the
			// final adjustments apply.
			if ((manipInfo != null) && !manipInfo.isEmpty())
			{
				//check if execute stereo inspection is checked 
				bFound = manipInfo.checkManipStereoActive() && dipf.OscHandling;
				if (bFound)
				{
					// Search extent in pixels: the lead span without body plus twice the tolerance
					// (negative tolerances count as zero), over the resolution, plus a 40 px
					// margin. Example: span 10, tolerance 0.5, resolution 0.02 gives 11/0.02 + 40
					// = 590 px.
					double diffX = (Math.Abs(dipf.X1WithoutBody-dipf.X0WithoutBody)+Math.Max(0,2*dXTol))/cam.resX + 40;
					double diffY = (Math.Abs(dipf.Y1WithoutBody-dipf.Y0WithoutBody)+Math.Max(0,2*dYTol))/cam.resY + 40;
                    double dBorderGantryMoveX = 0;
                    double dBorderGantryMoveY = 0;
                    // The gantry border moves reduce the usable field in the checks below.
                    manipInfo.getStereoGantryMoveXY(out dBorderGantryMoveX, out dBorderGantryMoveY);

                    // If the search extent exceeds the usable field (FOV minus tolerance and
                    // border), it is enlarged by 40%, e.g. 590 px becomes 826 px.
                    if (diffX > (cam.fovX - Math.Max(0, 2 * dXTol)
                        - Math.Max(0, dBorderGantryMoveX)) / cam.resX)
                        diffX *= 1.4;

                    if (diffY > (cam.fovY - Math.Max(0, 2 * dYTol)
                        - Math.Max(0, dBorderGantryMoveY)) / cam.resY)
                        diffY *= 1.4;
					// limit the search area per FOV for algorithm execution time estimation: use at least 40.000 px, but not more than 10e6 px
					long numSearchPxInFOV = Math.Min(10000000,Math.Max(40000,Convert.ToInt64(diffX*diffY)));

					long microScanFactor = 0;
					// A micro-scan factor above 1 marks the micro-scan path, which multiplies the
					// searched pixels and raises the upper clamp to 10 s.
					if (manipInfo.getStereoMicroScanFac(out microScanFactor) && microScanFactor>1)
						bUsesMicroscan = true;

					// Smallest lead sizes and lead distance in the dipf; they decide below whether
					// upsampling is forced.
					CheckDipfConsistPIII.getMinStructureSize(dipf, out minLeadSizeX, out minLeadSizeY, out minLeadDistance, out numFeatures, out numLeadFeatures);

					// Upsampling can also be forced directly in the manip data.
					if (manipInfo.isStereoUpsamplingForced())
						bUpsamplingForced = true;

					// Configurations up to VC_DOUBLE_CELERON_EQ_CP20 use linear fits in the pixel
					// count, chosen by camera and hardware range. Example: a non-FC camera outside
					// the APB402A range with 348,100 px gives (0.000921*348100 - 20.8)/1000 =
					// 0.2998 s, and forced upsampling multiplies this by 8.
					if (eVisConfig<=VisionConfig.VC_DOUBLE_CELERON_EQ_CP20) {
						// Upsampling is forced when the larger lead dimension is under 17 px and
						// the smaller under 8 px.
						if(!bUpsamplingForced // Gesamtlaufzeit OSC mit 4xSampling ist: (0.155 + 0.01 + 0.00460/1000*numSearchPxInFOV/4 + 0.00047/1000*4^2*numSearchPxInFOV/16= 0.12
							&& Math.Max(minLeadSizeX, minLeadSizeY)/cam.resMean < 17
							&& Math.Min(minLeadSizeX, minLeadSizeY)/cam.resMean < 8)
							bUpsamplingForced = true;
						// The FC camera uses its own coefficients, and hardware between
						// HW_DUAL_APB402A_CELERON and HW_QUAD_APB402A_PENTIUMM in the enum order
						// gets the faster fit.
						if (cam.camType==CamType.CT_FC_STAT_DIG_XF) {
							//Algorithmus Zeiten wurde bestimmt auf der neuen HW
							//modifiziert: fast dependent on HW and config: apb402a is fastest 
							if ((HWConfig.HW_DUAL_APB402A_CELERON <= eHWConfig) && 
								(eHWConfig <= HWConfig.HW_QUAD_APB402A_PENTIUMM))
								dAlgoTimeInSec = ( 0.000495*numSearchPxInFOV - 3.69 )/1000.0;
							else
								dAlgoTimeInSec = ( 0.000961*numSearchPxInFOV + 33.74 )/1000.0;
						} else {
							if (HWConfig.HW_DUAL_APB402A_CELERON <= eHWConfig && eHWConfig <= HWConfig.HW_QUAD_APB402A_PENTIUMM)
								dAlgoTimeInSec = ( 0.000316*numSearchPxInFOV + 9.49 )/1000.0;
							else
								dAlgoTimeInSec = ( 0.000921*numSearchPxInFOV - 20.8 )/1000.0;
						}
						if (bUpsamplingForced)
							dAlgoTimeInSec = dAlgoTimeInSec*8.0;
					}
					else
					{
						//normaly with subsampling until finest structure size to detect is reached (dynamic subsampling)
                        if (!bUpsamplingForced)
                        {
                            // upsampling class IV
                            if (Math.Min(minLeadSizeX, minLeadSizeY) / cam.resMean < 5)
                                bUpsamplingForced = true;
                            // On newer configurations, upsampling is forced when the smallest lead
                            // is under 5 px or, for dipfs with gullwings, when the lead distance
                            // is under 9 px.
                            if (CheckDipfConsistPIII.hasDipfGullwings(dipf))
                            {
                                if (minLeadDistance / cam.resMean < 9)
                                {
                                    bUpsamplingForced = true;
                                }
                            }                            
                        }

                        // The time is rebuilt from zero; dAlgoTimeOffset holds the plain 2D
                        // analysis cost of the unscaled pixel count for the THT surcharge below.
                        dAlgoTimeInSec = 0.0;
                        double dAlgoTimeOffset = (0.0006438 * numSearchPxInFOV + 50) / 1000.0;

                        // Micro-scan multiplies the searched pixels by k*k and adds 0.18 s. The 2D
                        // cost is then (0.0006438*px + 50)/1000, e.g. 348,100 px gives 0.274 s, or
                        // 0.18 + 0.946 s with k = 2.
                        if (bUsesMicroscan && microScanFactor>1)
                        {
                            numSearchPxInFOV *= (microScanFactor * microScanFactor);
                            dAlgoTimeInSec = 0.18; //machine learning / teaching

                        }
                        else
                        {
                            if (bUpsamplingForced)
                            {
                                // Forced upsampling without micro-scan counts four times the
                                // pixels and also adds the 0.18 s.
                                numSearchPxInFOV *= 4; //due to algorithm flags dynamic determination of downsampling factor ist somewhat overestimated here                            
                                dAlgoTimeInSec = 0.18; //machine learning / teaching
                            }
                        }

						//execution time of 2D image analysis
						dAlgoTimeInSec += (0.0006438 * numSearchPxInFOV + 50) / 1000.0;

						// Gullwing leads add 10 ms on top of the 2D analysis.
						if (CheckDipfConsistPIII.hasDipfGullwings(dipf))
							dAlgoTimeInSec += 0.010; // means line profile evaluation of VisionTask ; not included details research namely

						// THT pin features add a share of dAlgoTimeOffset between 0.05 and 0.4
						// that shrinks as the average subsampling s grows: share = 0.575 -
						// 0.175*s, so s = 1 gives 0.4, s = 2 gives 0.225 and s = 3 gives 0.05.
						if (CheckDipfConsistPIII.hasDipfTHTPinFeatures(dipf))
						{	//THT pin features are transformed internally to SV_FEATURE_BALL

							double avgSubsampling = estimateAvgSubsamplingOfTHTFeatures(dipf, cam);

							double tMinPxIn = 0.05;
							double tMaxPxIn = 0.4;

							//factor between tMinPxIn AND tMaxPxIn
							dAlgoTimeInSec += dAlgoTimeOffset *
								Math.Min(tMaxPxIn,Math.Max(tMinPxIn, (3.0 * tMaxPxIn - tMinPxIn)/2.0 + avgSubsampling*(tMinPxIn-tMaxPxIn)/2.0));							
						}

						// The sum is rescaled by the CPU factor of the actual hardware relative to
						// HW_DUAL_APB402A_CELERON.
						dAlgoTimeInSec *= VisionTimeCheckDll.getCPUFactorWRTBase(eHWConfig, HWConfig.HW_DUAL_APB402A_CELERON);
					}
				} // active
			}

			// Configurations up to VC_DOUBLE_CELERON_EQ_CP20 add 10 ms, also when stereo is not
			// active.
			if (eVisConfig<=VisionConfig.VC_DOUBLE_CELERON_EQ_CP20)
				dAlgoTimeInSec += 0.01;

			// With upsampling or micro-scan the result lies within 0.05–10 s, otherwise within
			// 0.05–3 s, e.g. 4.2 s becomes 3.0 s when neither applies.
			if (bUpsamplingForced | bUsesMicroscan)
				dAlgoTimeInSec = Math.Min(10.0,Math.Max(0.05,dAlgoTimeInSec));
			else 
				dAlgoTimeInSec = Math.Min(3.0,Math.Max(0.05,dAlgoTimeInSec));// (max speedup on 2x)

			// The caller only uses dAlgoTimeInSec when this is true.
			return bFound;
		}


        /// <summary>
        /// Returns true when manipInfo is non-empty and holds a valid PCB inspect model; the out
        /// time then follows the FOV count, otherwise it stays at 0.5 s.
        /// </summary>
        private bool calcAlgoTimePCBInspect(ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, 
            double dXTol, double dYTol, double dAngleTol, out double dAlgoTimeInSec)
        {
            bool bInspectModelActive = false;
            dAlgoTimeInSec = 0.5; //= max time taken from PCB_INSPECT procedure -- after it repetitions only dipf import is performed

            if ((manipInfo != null) && !manipInfo.isEmpty() && manipInfo.isPCBInspectModelValid())
            {
                bInspectModelActive = true;
                CheckCamPIII cCheckCam = new CheckCamPIII();

                // FOV count from CheckCamPIII with zero extra margins; the tolerance parameters of
                // this method are not used in it.
                long nFOVCount = cCheckCam.GetNumberOfFOVPCBInspect(dipf, cam, manipInfo, 0, 0, 0);
                //for nFOVs > some n (weil hier BCAs zum Teil noch wiederverwendet werden) gilt
                //gut <= n: 0.18,
                if (nFOVCount <= 16)
                    dAlgoTimeInSec = nFOVCount * 0.18; 
                else
                    dAlgoTimeInSec = nFOVCount * 0.1;
                //siehe JIRA P4-650
                dAlgoTimeInSec += 0.15;
            }

            // GetMeasureTime uses dAlgoTimeInSec whether this is true or false.
            return bInspectModelActive;
        }

        /// <summary>
        /// Returns true when checkManipUsePatternMatching reports matching enabled and the manip
        /// XML could be read; the out time then lies within 0.0–1.0 s. When matching is disabled
        /// the out value is -1.0; when reading the XML throws, it is 0.05 s with false, and
        /// GetMeasureTime falls through to the camera formulas.
        /// </summary>
        private bool calcAlgoTimePatternMatch(ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dAngleTol, out double dAlgoTimeInSec)
        {
            bool bPatternMatchUsed = false;
            dAlgoTimeInSec = -1.0;

            // A null or empty manipInfo leaves matching unused.
            if ((manipInfo != null) && !manipInfo.isEmpty())
            {
                XmlNodeList xmlManipSections = manipInfo.xmlManipSections;
                
                //check if PATTERN MATCHING is checked in the manipSection of the dipf file
                bPatternMatchUsed = manipInfo.checkManipUsePatternMatching();

                //VARIANTE, I (VERSCHÄRFTE BERECHUNGSVORSCHIRFT)
                if (bPatternMatchUsed)
                {
                    // The flags come from the execute parameters section; if that section is
                    // absent both stay false and the approximate formula below is used.
                    bool varTilingCoarseSearch = false;
                    bool varUsesEstimateCoarsePos = false;
                    double templateSizeX = 0.0;
                    double templateSizeY = 0.0;
                    // Defaults used when the model section is absent: one pyramid level and zero
                    // model points.
                    long nPyramidLevels = 1;
                    long nModelPoints_level0 = 0;
                    dAlgoTimeInSec = 0.05; // Minimum is 0.05 sec 

                    // Any failure while reading the XML (missing element or attribute, unparsable
                    // text) lands in the catch below.
                    try
                    {
                        //search for ids
                        foreach (XmlNode mXmlNode in xmlManipSections)
                        {
                            // The SobRef attribute tells which manip section this node holds;
                            // nodes without it are skipped.
                            XmlAttribute sobRef = (XmlAttribute)mXmlNode.Attributes.GetNamedItem("SobRef");
                            if (sobRef != null && sobRef.Value == "manipPatternMatchExecuteParams")
                            {
                                // The XmlNode string indexer returns the first child element with
                                // that name or null, so a missing intermediate element throws
                                // NullReferenceException, which the catch turns into the fallback
                                // result.
                                XmlNode pmExecuteNode = mXmlNode["ParamXMLData"]["XMLData"]["PatternMatchExecuteParams"];
                                if (pmExecuteNode != null)
                                {
                                    // Convert.ToBoolean accepts the texts "True" and "False" in
                                    // any letter case; other text throws FormatException and lands
                                    // in the catch.
                                    varUsesEstimateCoarsePos = System.Convert.ToBoolean(pmExecuteNode.Attributes.GetNamedItem("EstimateCoarsePosProfile").InnerText);
                                    varTilingCoarseSearch = System.Convert.ToBoolean(pmExecuteNode.Attributes.GetNamedItem("PartitionModelIntoTiles").InnerText);
                                }
                            }
                            else if (sobRef != null && sobRef.Value == "manipPatternMatchModel")
                            {
                                XmlNode modelsNode = mXmlNode["ParamXMLData"]["XMLData"]["PatternMatchModel"];
                                if (modelsNode != null)
                                {
                                    // Sizes are parsed with en-US number formatting so a decimal
                                    // point is read the same under any machine culture.
                                    NumberFormatInfo numberFormat = new CultureInfo("en-US", false).NumberFormat;
                                    nPyramidLevels = System.Convert.ToInt64(modelsNode.Attributes.GetNamedItem("ImagePyramidSize").InnerText);
                                    templateSizeX = System.Convert.ToDouble(modelsNode.Attributes.GetNamedItem("TemplateSizeX").InnerText, numberFormat);
                                    templateSizeY = System.Convert.ToDouble(modelsNode.Attributes.GetNamedItem("TemplateSizeY").InnerText, numberFormat);
                                    // Only ModelPoints children of pyramid level 0 set the point
                                    // count; if several match, the last one wins.
                                    foreach (XmlNode modelPointsNode in modelsNode.ChildNodes)
                                    {
                                        if (modelPointsNode.Name == "ModelPoints" && System.Convert.ToInt64(modelPointsNode.Attributes["PyramidLevel"].Value) == 0)
                                        {
                                            nModelPoints_level0 = System.Convert.ToInt64(modelPointsNode.Attributes["NumberOfModelPoints"].Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        dAlgoTimeInSec = 0.05; //min.
                        return false;
                    }

                    // Tolerances are converted to pixels locally for the approximate formula
                    // below.
                    dXTol = dXTol / cam.resX;
                    dYTol = dYTol / cam.resY;

                    if (varUsesEstimateCoarsePos)
                    {
                        // The coarse position estimate costs 0.01 ms per model point, e.g. 5,000
                        // points give 0.05 s. Templates smaller than 120 in either dimension add
                        // 0.6 ms per unit of angle tolerance, e.g. 10 adds 6 ms.
                        dAlgoTimeInSec = 0.010*nModelPoints_level0/1000.0;//new method
                        if(Math.Min(templateSizeX,templateSizeY)<120)
                            dAlgoTimeInSec += 0.6*dAngleTol/1000;//add time for angle search
                        //Ablaufzeit in Abhängigkeit von 1/6*texturemodel *1/2 * (dx/dPatmatx)*(dy/dPatmaty))
                        else if(varTilingCoarseSearch)
                        {
                            // For larger templates with tiling the time is replaced by (5 +
                            // 0.003*points) ms, e.g. 5,000 points give 0.02 s.
                            dAlgoTimeInSec = (5.0 + 0.003 * nModelPoints_level0)/1000.0;//new method
                        }

                    }
                    else
                    {//approx approach
                        // The approximate formula grows with angle tolerance times the pixel
                        // tolerances. Example: angle 10, 25 px by 25 px and 5,000 points give (30
                        // + 1.125)*5000/1e7 = 0.0156 s.
                        dAlgoTimeInSec = (30.0 + 1.8E-04 * dAngleTol * dXTol * dYTol) * nModelPoints_level0 / 10000.0/1000.0; //macht
                                                                                                                                       //zumindest für feine Strukturgrößen Sinn

                        if (!varTilingCoarseSearch)
                        {
                            // Without tiling, 7.5 ms per 1,000 points is added, e.g. 0.0375 s for
                            // 5,000 points.
                            dAlgoTimeInSec += 0.0075 * nModelPoints_level0 / 1000.0; // empirisch ermittelt
                        }

                        // More than four pyramid levels replace the estimate with 4 ms per 1,000
                        // points. Fewer than four multiply it by 4 for each missing level, e.g. 2
                        // levels give a factor of 16.
                        if (nPyramidLevels > 4)
                        {
                            dAlgoTimeInSec = (0.004 * nModelPoints_level0) / 1000.0; // new value determined via manipCheck on site
                        }
                        else if (nPyramidLevels < 4)
                        {
                            dAlgoTimeInSec *= Math.Pow(4.0, Math.Max(0, 4 - nPyramidLevels));
                        }
                    }
                    
                    // The pattern matching estimate is capped at 1 s.
                    if (dAlgoTimeInSec > 1.0)
                        dAlgoTimeInSec = 1.0; // upper limit for safty reasons
                    
                } //checkManipUsePatternMatching
            } //manipInfo empty
            return bPatternMatchUsed;
        }

        /// <summary>
        /// Base formula for the VHS camera family, chosen by package type; calcMTVHSCam41 and
        /// calcMTCP20PCam49 return multiples of it, and the result can be negative for packages
        /// with few leads.
        /// </summary>
        private double calcMTVHSCam23(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dAngleTol)
		{
			double measureTime=0;
			if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD){
                // Fine-pitch parts with binning 2 or more cost a flat 9 ms; otherwise 4 ms is
                // added per unit of dXTol*dYTol, e.g. 0.5 by 0.5 gives 0.010 s.
                if (calcBinningFactor(dipf, null,cam) >= 2)
                {
                    measureTime += 0.009;
                }
                else
                {
                    double dTolXxTolYXCompCoplan = (dXTol * dYTol);
                    measureTime += 0.009 + 0.004 * dTolXxTolYXCompCoplan;
                }
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL) || (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL)){
                // For universal and special packages, dipfs without MM inspection cost 6 ms; dipfs
                // with MM inspection use the tolerance-dependent fine-pitch formula.
                if (!CheckDipfConsistPIII.isDipfMMInspection(dipf)) //not for Cu-L -> all other leadTypes
                {
                    measureTime += 0.006;
                }
                else
                {
                    double dTolXxTolYXCompCoplan = (dXTol * dYTol);
                    measureTime += 0.009 + 0.004 * dTolXxTolYXCompCoplan;
                }
				
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) || 
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				long nLead=getNumberOfLeads(dipf);
				// PLCC and QFN grow with the total lead count, e.g. 100 leads give 0.006397 +
				// 0.01821 = 0.0246 s.
				measureTime += 0.006397+0.0001821*nLead;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP){
				double dArea=dipf.SizeX*dipf.SizeY;
				// Chips grow with body area, e.g. 2 by 1.25 gives 0.006399 + 0.000839 = 0.00724 s.
				measureTime += 0.006399 + 0.0003355 * dArea;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER){
				measureTime += 0.005;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING)){
				long nLead=getNumberOfLeads(dipf);
				// With two leads this gives -0.00075 s; GetMeasureTime's lower clamp later raises
				// a total that small to 0.003 s.
				measureTime += -0.003+0.001125*nLead;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD){
				int nGullWings = 0;
				// The nonstandard formula runs in the old per-group mode; its feature count is not
				// used here.
				measureTime += calcNonstdMeasureTime(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol,false, out nGullWings);
			}else{
				// Package types not listed cost a flat 20 ms.
				measureTime += 0.02;
			}

			return measureTime;
		}

		private double calcMTVHSCam41(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dAngleTol)
		{
			// 1.8 times the VHS formula, e.g. 0.010 s becomes 0.018 s.
			return 1.8*calcMTVHSCam23(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol);
		}

		private double calcMTCP20PCam49(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dAngleTol)
		{
			// 2.5 times the VHS formula, e.g. 0.010 s becomes 0.025 s.
			return 2.5*calcMTVHSCam23(dipf , cam , eVisConfig , dXTol , dYTol , dAngleTol);
		}

		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of LP Camera for a *.dip
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTLPCam24(SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, VisionConfig eVisConfig, double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for LP cameras; it is the only camera formula that reads manipInfo, so
			// GetMeasureTime's null replacement matters here.
			double measureTime=0;

            // using pattern matching for lp cam
            if (manipInfo.containsPatternMatchModels())
            {
                // With pattern matching models on the LP camera, 0.15 s is returned before any
                // dipf property is read.
                return 0.15;
            }

            // An incomplete dipf costs a flat 20 ms.
            if (!dipf.Complete)
                return 0.020;

			if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_QFP)
			{
                // QFP with flash find costs a flat 30 ms, independent of the tolerances.
                if (manipInfo.usesFlashFind())
                    measureTime += 0.030;
                else
                {
                    // Negative tolerances mark an unknown position error; they are replaced by the
                    // room between part and FOV edge minus 20 px. Example: FOV 10, part 4,
                    // resolution 0.02 gives 3 - 0.4 = 2.6.
                    if (dXTol < 0.0 || dYTol < 0.0)
                    {
                        dXTol = (cam.fovX - dipf.SizeX) / 2.0 - 20.0 * cam.resX;
                        dYTol = (cam.fovY - dipf.SizeY) / 2.0 - 20.0 * cam.resY;
                    }
                    // Parts with a side of 0.6 or more use the formula weighted by the feature
                    // tolerance of group 0. Example: tolerances 0.5 by 0.5 and dCompTol 0.05 give
                    // 0.00232 + 0.00037 + 0.00579 + 0.00423 = 0.0127 s.
                    if (Math.Max(dipf.SizeX, dipf.SizeY) >= 0.6)
                    {
                        double dCompTol = 0.0;
                        ISvDipfGroup objGrp = dipf.MoveToGroup(0);

                        // Only group 0 is read; for match-cross features the stroke width
                        // tolerance can lower the value further.
                        dCompTol = Math.Min(objGrp.FeatureSizeTolX, objGrp.FeatureSizeTolY);
                        if (objGrp.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_MATCH_CROSS)
                        {
                            dCompTol = Math.Min(dCompTol, objGrp.CrossStrokeWidthTol);
                        }

                        // A tolerance under 0.001 is replaced by 0.05 so the 1/dCompTol terms stay
                        // bounded.
                        if (dCompTol < 0.00100)
                            dCompTol = 0.050;

                        measureTime += 0.00232 + 0.00148 * dXTol * dYTol + 0.0002897 / dCompTol + 0.000845 * dXTol * dYTol / dCompTol;
                    }
                    else
                    {
                        // Smaller parts use a pure tolerance formula, e.g. 0.5 by 0.5 gives 0.0057
                        // + 0.0101 = 0.0158 s.
                        measureTime += 0.0057 + 0.04029*dXTol*dYTol;
                    }
                }
			}
			else if (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_DIE_RECOG)
			{ //add execution time of old recog loop..
                // Die recognition uses the same QFP formulas multiplied by five.
                if (dXTol < 0.0 || dYTol < 0.0)
                {
                    dXTol = (cam.fovX - dipf.SizeX) / 2.0 - 20.0 * cam.resX;
                    dYTol = (cam.fovY - dipf.SizeY) / 2.0 - 20.0 * cam.resY;
                }
                if (Math.Max(dipf.SizeX, dipf.SizeY) >= 0.6)
                {
                    double dCompTol = 0.0;
                    ISvDipfGroup objGrp = dipf.MoveToGroup(0);

                    dCompTol = Math.Min(objGrp.FeatureSizeTolX, objGrp.FeatureSizeTolY);
                    if (objGrp.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_MATCH_CROSS)
                    {
                        dCompTol = Math.Min(dCompTol, objGrp.CrossStrokeWidthTol);
                    }

                    if (dCompTol < 0.00100)
                        dCompTol = 0.050;

                    measureTime += 5.0*(0.00232 + 0.00148 * dXTol * dYTol + 0.0002897 / dCompTol + 0.000845 * dXTol * dYTol / dCompTol);
                }
                else
                {
                    measureTime += 5.0*(0.0057 + 0.04029 * dXTol * dYTol);
                }
			}
            else if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_LINEAR_ARR ||
                     dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_CALCULATION)
            {
                // Linear array and calculation packages cost a flat 20 ms.
                measureTime += 0.02;
            }
			else if (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MULTIPLE_GRP)
			{
				// Multiple-group packages cost 60 ms before VC_FEEDER_3SLOT and 120 ms from there
				// on.
				if(eVisConfig<VisionConfig.VC_FEEDER_3SLOT)
                {
                    measureTime += 0.06; //0.05 to low for Vision64 (P4275328 - AOI Orc_e003)
                }
				else
                {
                    measureTime += 0.12;
                }
			}
            else if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_WAFER_MAP)
            {
                // Three carrier edges are assumed unless a wafer carrier group states its edge
                // count; if several groups do, the last one wins.
                long nNumCarrierEdges = 3L;
                bool bFiduParamsUsed = false;
                if (dipf.FiducialEvaluationMode == 1)
                    bFiduParamsUsed = true;


                ISvDipfGroup objGrp;
                for (int a = 0; a < dipf.GroupsCount; a++)
                {
                    objGrp = dipf.MoveToGroup(a);


                    SvDipfLeadFeatureType eFeatType = objGrp.LeadFeatureType;
                    if (eFeatType == SvDipfLeadFeatureType.SV_FEATURE_WAFERCARRIER)
                        nNumCarrierEdges = objGrp.CarrierNumberOfEdges;
                }

                // Each carrier edge costs 50 ms and fiducial mode 1 adds 30 ms, e.g. 4 edges with
                // fiducials give 0.23 s.
                measureTime += 0.050 * nNumCarrierEdges;
                if (bFiduParamsUsed)
                    measureTime += 0.030;

            }
            else if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_P2_LID)
            {
                // The lid costs 50 ms plus 30 ms per started 5 degrees of angle tolerance, e.g. 12
                // gives ceil(2.4) = 3 steps and 0.14 s; zero tolerance gives 0.05 s.
                measureTime += 0.050 + 0.030*Math.Ceiling(dAngleTol/5);
            }
			else  //all other package types, the cycle time of LP cam is 20ms at least
			{
				// All other LP package types cost a flat 50 ms.
				measureTime += 0.050;
			}

		    return measureTime;
		}
	
		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of FC Camera for a *.dip
		//In: measured values of the inspection unit as 
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTFCCam25(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for the FC camera; melf diodes and gullwings are divided by 0.7 at the end.
			double measureTime=0;
		
			if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL){
                if (!CheckDipfConsistPIII.isDipfMMInspection(dipf)) //not Cu-L
                {
                    measureTime += 0.007;
                }
                else
                {
                    double dTolXxTolYXCompCoplan = (dXTol * dYTol);
                    // MM inspection adds 1.167 ms per unit of dXTol*dYTol, e.g. 0.25 gives 0.00812
                    // s.
                    measureTime += 0.007833 + 0.001167 * dTolXxTolYXCompCoplan;
                }
				
			}
			else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD || dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL)
			{
                double dTolXxTolYXCompCoplan = (dXTol * dYTol);
                measureTime += 0.007833 + 0.001167 * dTolXxTolYXCompCoplan;
			}
			else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				// PLCC and QFN use separate fits with and without MM inspection, each with an
				// interaction term of leads times tolerance product.
				long nLead=getNumberOfLeads(dipf);
                double dTolXxTolY = (dXTol * dYTol);
                double dSizeXxSizeY = dipf.SizeX * dipf.SizeY;
                bool bCuLType = CheckDipfConsistPIII.isDipfMMInspection(dipf);

                if (bCuLType)
                {
                    measureTime += 0.00828 +
                                   0.0001116 * nLead +
                                   0.0001519 * dTolXxTolY +
                                   0.000001781 * nLead * dTolXxTolY;
                }
                else
                {
                    // Example without MM inspection, 100 leads and tolerance product 0.25: 0.00716
                    // + 0.00628 - 0.00004 + 0.00014 = 0.01355 s.
                    measureTime += 0.00716 +
                                        0.0000628 * nLead -
                                        0.0001458 * dTolXxTolY +
                                        0.000005686 * nLead * dTolXxTolY;
                }
				 
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D)){
                measureTime += 0.005;

			}
			else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_THT_PIN){
				measureTime +=0.08;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_WIRE_INSPECT){
				measureTime +=0.008;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING) ||
					 (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_CERAMIC) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO))
            {
                int nGullWings = 0;
                // For the photo polarity type, the THT group time from the new mode is added minus
                // the 0.01117 s base, never below zero, and those THT pins are excluded from the
                // lead count.
                if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO)
                    measureTime += Math.Max(0.0, calcNonstdMeasureTime(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol, true, out nGullWings) - 0.01117);
				// nGullWings holds the THT pins counted above and is zero for the other types
				// here; the lead count never goes below zero.
				long nLead = Math.Max(0, getNumberOfLeads(dipf) - nGullWings);
                double dTolXxTolY = dXTol * dYTol;
                bool bCuLType = CheckDipfConsistPIII.isDipfMMInspection(dipf);
                if (bCuLType)
                {
                    measureTime += 0.01117 + 0.0002033 * nLead - 0.001693 * dTolXxTolY + 0.0001179 * nLead * dTolXxTolY;
                }
                else
                {
                    measureTime += 0.01117 + 0.0002033 * nLead - 0.001693 * dTolXxTolY + 0.0001179 * nLead * dTolXxTolY;
                }

            }
            else if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD)
            {
                int nGullWings = 0;
                measureTime += calcNonstdMeasureTime(dipf, cam, eVisConfig, dXTol, dYTol, dAngleTol, false, out nGullWings);
            }
			else
            {
				measureTime += 0.03;
			}

			// Melf diodes and gullwings take about 43% longer, e.g. 0.014 s becomes 0.02 s.
			if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
				(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING)){
				measureTime/=0.7;
			}

			return measureTime;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of ICFC Camera for a *.dip
		//In: measured values of the inspection unit
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTICFCCam26(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			//use value from ic cam
			double measureTime=0.030;
			// The combined IC/FC camera uses a constant 30 ms, independent of the package.
			return measureTime;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of IC Camera for a *.dip
		//In: measured values of the inspection unit
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTICCam27(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for the IC stationary cameras, also used for CT_IC_STAT_DIG_FD.
			double measureTime=0;
		
			// Fine-pitch, universal and special packages cost a flat 4 ms on this camera.
			if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD ||
               dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL ||
               dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL)
            {
                measureTime += 0.004;
            
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				long nLead=getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				bool bCuLType=CheckDipfConsistPIII.isDipfMMInspection(dipf);
				if(bCuLType){
					// The MM inspection fit has a smaller tolerance slope than the other fit; both
					// grow with leads times tolerance product.
					measureTime+=0.012799+0.00005052*nLead+0.00007*dTolXxTolYXCompCoplan+0.000000259*nLead*dTolXxTolYXCompCoplan;
				}else{
                    measureTime += 0.014346 + 0.000003537 * nLead - 0.0001015 * dTolXxTolYXCompCoplan + 0.000001550 * nLead * dTolXxTolYXCompCoplan;
				}
				 
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D)){
				measureTime += 0.003;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_THT_PIN)){
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				// THT pins take a quarter of the per-group formula times the group count, never
				// less than 20 ms. Example: 4 groups, product 0.25, angle 10 give 0.0094 s, raised
				// to 0.02 s.
				measureTime +=System.Math.Max(
					dipf.GroupsCount*(0.0064+0.00063*dTolXxTolYXCompCoplan+0.0002322*dAngleTol+0.0002228*dTolXxTolYXCompCoplan*dAngleTol)/4.0,0.02);

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_WIRE_INSPECT){
				measureTime +=0.008;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
				(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING) ||
				(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_CERAMIC) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO))
            {
                // Melf, cylinder, gullwing and polarity types share one fit, split only by MM
                // inspection.
                long nLead = getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				bool bCuLType=CheckDipfConsistPIII.isDipfMMInspection(dipf);
				if(bCuLType){
					measureTime+=0.003863+0.00007020*nLead+0.0002638*dTolXxTolYXCompCoplan+0.000000721*nLead*dTolXxTolYXCompCoplan;
				}else{
					measureTime+=0.002423-0.000000980*nLead+0.0002054*dTolXxTolYXCompCoplan+0.000001885*nLead*dTolXxTolYXCompCoplan;
				}

			}else{
				// Package types not listed cost a flat 20 ms.
				measureTime+=0.02; //hier auch carrier, 3D ..
			}
		
			return measureTime;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of IC Camera for a *.dip
		//In: measured values of the inspection unit
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTICCam33(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for the high resolution IC camera, with separate fits for melf and polarity
			// packages.
			double measureTime=0;
		
			if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD) || 
				(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL)){
				measureTime += 0.009;

			}else if(dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL){ //per image for key lead 0.007 measured
				measureTime += 0.007;
			
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				long nLead=getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);

				bool bCuLType=CheckDipfConsistPIII.isDipfMMInspection(dipf);
				if(bCuLType){
					measureTime+=0.01613+0.00008758*nLead+0.001175*dTolXxTolYXCompCoplan-0.000000060748*nLead*dTolXxTolYXCompCoplan;
				}else{
                    // PLCC and QFN without MM inspection cost a flat 25 ms, independent of the
                    // lead count.
                    measureTime += 0.025; //with advanced plcc algs 0.022 measured with 40 leads
				}
				 
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP) || 
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D)){
				measureTime += 0.004;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_THT_PIN)){
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				// Unlike calcMTICCam27 the THT sum is neither divided by four nor raised to a
				// minimum.
				measureTime +=dipf.GroupsCount*(0.0064+0.00063*dTolXxTolYXCompCoplan+0.0002322*dAngleTol+0.0002228*dTolXxTolYXCompCoplan*dAngleTol);

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_WIRE_INSPECT){
				measureTime +=0.015;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) || 
				(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER) ||
				(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING))
            {
                long nLead = getNumberOfLeads(dipf);
				// Lead-count formula, e.g. 20 leads give 0.00462 + 0.00467 = 0.0093 s.
				measureTime+=0.00462+0.0002336*nLead;

			}else if((dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_CERAMIC) ||
                (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA))
            {
                long nLead = getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);		 
				// The polarity packages use a fit with a negative interaction term between leads
				// and tolerance product.
				measureTime+=0.0109+0.0001371*nLead+0.001925*dTolXxTolYXCompCoplan-0.000002259*nLead*dTolXxTolYXCompCoplan;

            }
            else if (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD)
            {
				int nGullWings = 0;
				 measureTime += calcNonstdMeasureTime(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol,false, out nGullWings);
			}else{
				// Package types not listed cost a flat 20 ms.
				measureTime+=0.02;
			}

		
			return measureTime;
		}
	
		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of HighSpeed Camera for a *.dip incl. resistor
		//In: measured values of the inspection unit as 
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTHSCam28(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for the standard high-speed BE camera.
			double measureTime=0;
		
			if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD || 
               dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL)
            {
				measureTime+=0.01;
			
			}else if(dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL){
				if (!CheckDipfConsistPIII.isDipfMMInspection(dipf))
				{
					measureTime += 0.008;
				}
				else
				{
					measureTime += 0.01;
				}

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				long nLead=getNumberOfLeads(dipf);
                double dTolXxTolYXCompCoplan = (dXTol * dYTol);
				bool bCuLType=CheckDipfConsistPIII.isDipfMMInspection(dipf);
				if(bCuLType){
					// MM inspection fit for PLCC and QFN, grown by leads, tolerance product and
					// their product.
					measureTime+=0.00198+0.0001501*nLead+0.0001383*dTolXxTolYXCompCoplan+0.000005844*nLead*dTolXxTolYXCompCoplan;
				}else{
					measureTime+=0.0001249+0.0001083*nLead-0.000008996*dTolXxTolYXCompCoplan+0.000007331*nLead*dTolXxTolYXCompCoplan;
				}
				 
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D)){
				measureTime += 0.005;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_THT_PIN){
				measureTime +=0.05;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_WIRE_INSPECT){
				measureTime +=0.015;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
					 (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO))
            {
                long nLead = getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				// Melf, cylinder, gullwing and photo polarity packages share this fit.
				measureTime+=0.00197+0.0003066*nLead+0.0005113*dTolXxTolYXCompCoplan+0.00001953*nLead*dTolXxTolYXCompCoplan;

			}else if((dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_CERAMIC) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA)){
				long nLead=getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				// The other polarity packages use a separate fit with a negative tolerance term.
				measureTime+=0.00737+0.0002126*nLead-0.0001889*dTolXxTolYXCompCoplan+0.000005312*nLead*dTolXxTolYXCompCoplan;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD){
				int nGullWings = 0;
				measureTime += calcNonstdMeasureTime(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol,false, out nGullWings);
            }
            else
            {
                measureTime += 0.02;
            }

            return measureTime;
		}


		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of HighSpeed Camera for a *.dip incl. resistor
		//In: measured values of the inspection unit as 
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTHSCam29(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for the high-end high-speed BE camera; calcMTBECam30 also uses it for
			// package types it does not list.
			double measureTime=0;
		
			if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD || 
               dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL)
            {
				measureTime+=0.012;
			
			}else if(dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL){
				if (!CheckDipfConsistPIII.isDipfMMInspection(dipf))
				{
					measureTime += 0.007;
				}
				else
				{
					measureTime += 0.012;
				}

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				long nLead=getNumberOfLeads(dipf);
                double dTolXxTolY = (dXTol * dYTol);
                // Example for PLCC and QFN: 60 leads with tolerance product 0.25 give 0.01031 s.
                double dAlgoTimeInSec = -0.00923 +
                                        0.0003197 * nLead +
                                        0.0004063 * dTolXxTolY +
                                        0.00001711 * nLead * dTolXxTolY;
                
                //additional correction for X7SW-Solder-non-CuL type
                bool bCuLType=CheckDipfConsistPIII.isDipfMMInspection(dipf);
                if (!bCuLType) //not CuL
                {
                    // Without MM inspection the fit is scaled to 70%, e.g. 0.01031 s becomes
                    // 0.00722 s.
                    dAlgoTimeInSec *= 0.7;
                }
                //additional correction for binning
                double nBinning = calcBinningFactor(dipf, null, cam);
                // Binning of 2 or more halves the time only for parts with at least 50 leads, e.g.
                // 0.00722 s becomes 0.00361 s.
                if((nBinning>=2)&&(nLead>=50)){
                    dAlgoTimeInSec /= 2;
                }
                measureTime += dAlgoTimeInSec;
				 
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D)){
				measureTime += 0.005;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_THT_PIN){
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				// THT pins cost the per-group formula times the group count.
				measureTime +=dipf.GroupsCount*(0.0115+0.001538*dTolXxTolYXCompCoplan+0.0005942*dAngleTol+0.0012211*dTolXxTolYXCompCoplan*dAngleTol);
				// Time above 0.4 s counts at 70%, e.g. 0.6 s becomes 0.4 + 0.14 = 0.54 s.
				if(measureTime>0.4) measureTime=0.4+(measureTime-0.4)*0.7; //assuming reduction by 'faster' wire cam

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_LP_WIRE_INSPECT){
				measureTime +=0.0015;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING) ||
					 (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_CERAMIC) ||
                     (dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO))
            {
                long nLead = getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				double dAlgoTimeInSec = 0.00837+0.0003072*nLead+0.0007541*dTolXxTolYXCompCoplan+0.00001211*nLead*dTolXxTolYXCompCoplan;

				//correction for HSCam binning
				double nBinning=calcBinningFactor(dipf,null,cam) ;
				// Melf, gullwing and polarity packages halve the fit at binning 2 or more,
				// independent of the lead count.
				if(nBinning>=2){
					dAlgoTimeInSec/=2;
				}
				measureTime += dAlgoTimeInSec;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD){
				int nGullWings = 0;
				measureTime += calcNonstdMeasureTime(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol,false, out nGullWings);
            }
            else
            {
                measureTime += 0.02;
            }

            return measureTime;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of Fiducial Coplan Camera for 
		//In: measured values of the inspection unit as 
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		public double calcMTCoplan31(SvDipfCom.ISvDipf dipf)
		{
			// Estimates the laser coplanarity scan time from QFP and match-concave groups. Groups
			// without leads of these types give 0 s.
			double measureTime;
			
			// Holds each distinct group angle once, so the angle count ignores repeats.
			ArrayList angleList = new ArrayList();
			long numAngles=0;
			// Large start values make the first group's pitch and lead size the first minimum.
			double dMinPitch=1e10;
			double dMinLeadSizeY=1e10;
			long noLeads=0;
            
            //get measurement parameters for DIP file
            for (int groupNo=0; groupNo< dipf.GroupsCount; groupNo++) {
                ISvDipfGroup dipfGroup = dipf.MoveToGroup(groupNo);
                // The minimum pitch covers every group, not only the QFP and concave groups.
                if (dipfGroup.Pitch<dMinPitch) {
                    dMinPitch = dipfGroup.Pitch;
                }
                if (dipfGroup.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_QFP || 
                    dipfGroup.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_MATCH_CONCAVE) {
                    if (dipfGroup.LeadSizeY<dMinLeadSizeY) {
                        dMinLeadSizeY = dipfGroup.LeadSizeY;
                    }
                    // Angles are compared by value through Equals on the boxed values, so two
                    // groups at the same angle count once.
                    if (!angleList.Contains(dipfGroup.Angle)) {                    
                        numAngles++;                    
                        angleList.Add(dipfGroup.Angle);
                    }
                    noLeads+= dipfGroup.NumberOfLeads;
                }
            }
            if ((noLeads>0) && (numAngles >0)) {            
                // The time in ms is lead steps over the scan step, plus 450 ms per angle, plus 500
                // ms. Example: 100 leads, 2 angles, pitch 0.5, lead size 0.3 give 98*0.5/0.192 +
                // 900 + 500 = 1655 ms, returned as 1.655 s.
                measureTime = ((noLeads-numAngles)*dMinPitch/(dMinLeadSizeY*0.64) + numAngles*450 + 500); //ms            
                measureTime/=1000.0;// sec            
            } else {
                measureTime = 0;
            }
            return measureTime;
        }

		//-----------------------------------------------------------------------
		//Method for measurement time of 3D coplanarity camera	
		//Out:	measurement time in seconds
		//-----------------------------------------------------------------------
		public double calcMT3DCoplan37(SvDipfCom.ISvDipf dipf, out double dCoplanAlgoTimeInSec)
		{
			// Sums the 3D scan cost per group and reports the PC algorithm time separately through
			// the out parameter.
			double sum = 0.0, measureTime=0.0;
			ISvDipfGroup dipfGroup;
			int numActualLeads;

            dCoplanAlgoTimeInSec = 0.0;
            for (int groupNo=0; groupNo<dipf.GroupsCount; groupNo++) {
                dipfGroup = dipf.MoveToGroup(groupNo);
                numActualLeads = dipfGroup.ComputeActualNumberOfLeads();
                // QFP leads cost in proportion to lead length and balls in proportion to diameter;
                // other feature types add no scan cost, but every group adds 0.15 ms per actual
                // lead to the algorithm time.
                switch (dipfGroup.LeadFeatureType) {
				    case SvDipfLeadFeatureType.SV_FEATURE_QFP:
						sum += numActualLeads * dipfGroup.LeadSizeY *0.0024;
						break;
				    case SvDipfLeadFeatureType.SV_FEATURE_BALL:
						sum += numActualLeads * dipfGroup.LeadDiameter * 0.0007;
						break;
				    default:
						break;
				}
				// add execution times of algorithm on pc
				dCoplanAlgoTimeInSec += numActualLeads*0.00015;
            }
            measureTime = sum;
            return measureTime;
        }



		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of BE Camera for a *.dip incl. resistor
		//In: measured values of the inspection unit as 
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTBECam38(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// Formula for the D-series BE camera; calcMTBECam30 forwards its listed package types
			// here.
			double measureTime=0;
		
			// Fine-pitch parts behave as in calcMTVHSCam23: a flat 9 ms with binning 2 or more,
			// otherwise a tolerance-dependent time.
			if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD){ //per leadgeo time
				if (calcBinningFactor(dipf, null, cam) >= 2)
				{
					measureTime += 0.009;
				}
                else
                {
                    double dTolXxTolYXCompCoplan = (dXTol * dYTol);
                    measureTime += 0.009 + 0.004 * dTolXxTolYXCompCoplan;
                }
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL) || (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL)){
                if (!CheckDipfConsistPIII.isDipfMMInspection(dipf)) //not Cu-L -> all other leadTypes
                {
                    measureTime += 0.006;
                }
                else
                {
                    double dTolXxTolYXCompCoplan = (dXTol * dYTol);
                    measureTime += 0.009 + 0.004 * dTolXxTolYXCompCoplan;
                }
				
			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN)){
				long nLead=getNumberOfLeads(dipf);
                double dTolXxTolY = (dXTol * dYTol);
                bool bCuLType = CheckDipfConsistPIII.isDipfMMInspection(dipf);

                if (bCuLType)
                {
                    // The MM inspection fit is divided by 0.85, i.e. raised by about 18%.
                    measureTime += (0.00232 +
                                        0.0001292 * nLead -
                                        0.0001530 * dTolXxTolY +
                                        0.00002084 * nLead * dTolXxTolY)
                                        / 0.85; // a: quickfix -- delete if check HS/rot is corrected ... hint: this is not relevant for VISION since new softw delivered
                }
                else
                {
                    // Example without MM inspection: 100 leads with tolerance product 0.25 give
                    // 0.00544 + 0.00465 + 0.00003 + 0.00051 = 0.01063 s.
                    measureTime += 0.00544 +
                                        0.0000465 * nLead +
                                        0.000109 * dTolXxTolY +
                                        0.00002044 * nLead * dTolXxTolY;
                }

            }else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP)){
				double dArea=dipf.SizeX*dipf.SizeY;
				measureTime += 0.006399 + 0.0003355 * dArea;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER)){
				measureTime += 0.005;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE) ||
				     (dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING)){
				long nLead=getNumberOfLeads(dipf);
				// Melf and gullwing grow by 1.319 ms per lead, e.g. 2 leads give 0.00094 s.
				measureTime += -0.0017+0.001319*nLead;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA)){
				long nLead=getNumberOfLeads(dipf);
				// Murata polarity parts cost 10 ms plus 0.22 ms per lead.
				measureTime +=0.01+0.00022*nLead;

			}else if((dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL)){
				long nLead=getNumberOfLeads(dipf);
				double dTolXxTolYXCompCoplan=(dXTol * dYTol);
				// Tantal polarity parts use a fit with a negative offset, e.g. 2 leads with
				// tolerance product 1 give -0.00839 + 0.00138 + 0.0024 + 0.00017 = -0.0044 s,
				// which GetMeasureTime's lower clamp raises to 0.003 s if the total stays that
				// low.
				measureTime+=-0.00839+0.0006908*nLead+0.0024*dTolXxTolYXCompCoplan+0.000084325*nLead*dTolXxTolYXCompCoplan;

			}else if(dipf.PackageFormType==SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD){
				int nGullWings = 0;
				measureTime += calcNonstdMeasureTime(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol,false, out nGullWings);					             
            }
            else
            {
                // Package types not listed cost a flat 30 ms.
                measureTime += 0.03;
            }

            return measureTime;
		}
	
		//-----------------------------------------------------------------------
		//Method for calculating the measurement time of BE Camera for a *.dip incl. resistor
		//In: measured values of the inspection unit as 
		//Out:	measurement time in [s]
		//-----------------------------------------------------------------------
		private double calcMTBECam30(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig , double dXTol, double dYTol, double dAngleTol)
		{
			// The high resolution CMOS camera borrows formulas: listed package types use
			// calcMTBECam38 and all others calcMTHSCam29.
			double dMTBECam30=0;
			switch(dipf.PackageFormType){
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_UNIVERSAL:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_SPECIAL:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_PLCC:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_CHIP:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_CYLINDER:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_MELF_DIODE:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_GULLWING:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_MURATA:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_NONSTANDARD:
				case SvDipfCom.SvDipfPackageFormType.SV_DPT_QFN:
						dMTBECam30=calcMTBECam38(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol);
						break;
				default:
						// Includes THT pins, wire inspect, translucent and the photo and ceramic
						// polarity types.
						dMTBECam30=calcMTHSCam29(dipf,cam,eVisConfig,dXTol,dYTol,dAngleTol);
						break;
			}
			return dMTBECam30;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the flash time of cameras
		//Out:	flash time in sec
		//-----------------------------------------------------------------------
		private double calcFlashTime(CamType eCamType, VisionConfig eVisConfig , ManipDataInfo manipInfo)
		{
			// Flash time per camera type; coplanarity types have none, and an unknown type throws.
			double flashTime=0;
			switch(eCamType){
				case CamType.CT_BE_VHS_6:
					//flash time=3ms, lower after software improvements -> 2,4ms
					if(eVisConfig >= VisionConfig.VC_FEEDER_3SLOT)
					{
						flashTime=0.003;
					} else
					{
						flashTime=0.005;
					}
					break;
				case CamType.CT_PCB_MC_DIG:
					flashTime=0.006;
					break;
				case CamType.CT_IC_STAT_DIG_XF:
					flashTime=0.005;
					break;
				case CamType.CT_IC_HIGHRES_XF:
					flashTime=0.005;
					break;
				case CamType.CT_ICFC_STAT_DIG_XF:
					flashTime=0.005;
					break;
				case CamType.CT_FC_STAT_DIG_XF:
					flashTime=0.005;
					break;
				case CamType.CT_BE_HS_STANDARD_X:
					flashTime=0.005;
					break;
				case CamType.CT_BE_HS_HIGHEND_X:
					flashTime=0.005;
					break;
				case CamType.CT_KOPLAN_ILD: 
					flashTime=0;
					break;
				case CamType.CT_KOPLAN_ILD2200://koplan ild 2200 
					flashTime=0;
					break;
				case CamType.CT_3DKOPLAN_AVP:
                    flashTime = 0; 
                    break;
                case CamType.CT_PCB_MC_DIG_LIGHT:
                    flashTime = 0.006;
                    break;
                case CamType.CT_IC_STAT_DIG_FD:
                    flashTime = 0.005;
                    break; 
				case CamType.CT_DSERIES_BE_01005:
					flashTime=0.005;
					break;
					
				case CamType.CT_BE_CP20_HIGHRES:
					if(eVisConfig >= VisionConfig.VC_FEEDER_3SLOT)
					{
						flashTime=0.003;
					} else
					{
						flashTime=0.005;
					}
					break;
				case CamType.CT_BE_HIGHRES_CMOS:
					flashTime=0.005;
					break;
				case CamType.CT_BE_CP20_5MPIX:
					flashTime=0.005;
					break;							  
                case CamType.CT_BE_CPP_5MPIX:
                    flashTime = 0.005;
                    break;
				case CamType.CT_SICUBE_BECAM:
					flashTime=0.010;
					break;
                case CamType.CT_BE_CP20P_STD_48:
                    flashTime = 0.001;
                    break;
                case CamType.CT_BE_CP20P_HR_49:
					flashTime = 0.001;
					break;
				case CamType.CT_MWS_DIECAM_51:
					flashTime=0.0025;
					break;
				case CamType.CT_PCB_GIB_1MPIX_54:
					{
						// The base flash of 3 ms is scaled by the highest illumination value above
						// 50, with a factor of at most 5, e.g. 100 gives 6 ms and 400 gives 15 ms.
						// manipInfo must not be null for this camera.
						flashTime=0.003; //LED is switching very quick, so here's no correlation assumed
						double maxIllum = manipInfo.getMaxIlluminationVal(eCamType);
						if(maxIllum>50) //check if target illumination should be used for typical app. 
						{
							// The factor is maxIllum/50 bounded to 1–5.
							double factor = Math.Max(1.0,Math.Min(5.0,maxIllum/50.0));
							flashTime*=factor;
						}

					}
					break;
				default:
					// Camera types without a flash entry raise a CalcMTException.
					CalcMTException ex = new CalcMTException ();
					ex.m_strInfo = "Camera Type not valid!";
					throw ex;
			}
			return flashTime;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the image input time
		//In:	
		//Out:	imagInputTime in sec
		//-----------------------------------------------------------------------
		public override double calcImageInputTime(SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam, double dXTol, double dYTol, out double dMinImgInputTime)
		{
			// Image readout time in seconds: the camera picks one of six readout profiles, the ROI
			// height and binning come from the dipf and manip data, the profile formula turns them
			// into a time, and the result is raised to the camera minimum, which is also returned
			// through the out parameter.
			double dNettoTimeInSec =0;
			// Binning divides the per-line readout; below it is never allowed under 1.
			double dBinningFactor = 1;
			long nProfilTypNettoUsed = 0;
			// define min. input time
			long ROIHeight =0;
			// Profile-specific maximum sensor size; an ROI out of range is replaced by it.
			long ROIHeightMax=0;
			long ROIWidthMax=0;
			double nettoTimeROIHeight = 0; 
			double nettoTimeROIWidth = 0;
			// Recomputed by profiles 2 and 3 as the per-line exposure time.
			double dExposureTimeInS=1.0;
			// Exposure overhead in sensor clocks used by profiles 2 and 3; their binning decides
			// between 450 and 776.
			double nettoTimeExposureOverhead=450;
			long ROIWidth = 0;
			// Default minimum readout of 6 ms, lowered to 3 ms for the faster cameras below;
			// coplanarity and SICUBE types return before any profile is used.
			dMinImgInputTime=6.0/1000.0;

		  // Each camera picks a readout profile from 0 to 5; cameras without an entry throw.
		  switch (cam.camType){
			  case CamType.CT_BE_VHS_6:
				  nProfilTypNettoUsed=0;
				  break;
			  case CamType.CT_PCB_MC_DIG:
				  nProfilTypNettoUsed=0;
				  break;
			  case CamType.CT_FC_STAT_DIG_XF:
				  nProfilTypNettoUsed=1;
				  break;
			  case CamType.CT_ICFC_STAT_DIG_XF:
				  nProfilTypNettoUsed=0;
				  break;
			  case CamType.CT_IC_STAT_DIG_XF:
				  nProfilTypNettoUsed=0;
				   break;
			  case CamType.CT_IC_HIGHRES_XF:
				  nProfilTypNettoUsed=1;
				  break;
			  case CamType.CT_BE_HS_STANDARD_X:
				  nProfilTypNettoUsed=0;
				  break;
			  case CamType.CT_BE_HS_HIGHEND_X:
				  nProfilTypNettoUsed=1;
				  break;
              case CamType.CT_PCB_MC_DIG_LIGHT:
				  nProfilTypNettoUsed=0;
				  break;
               case CamType.CT_IC_STAT_DIG_FD: 
                   nProfilTypNettoUsed=0;
				   break;  
			  case CamType.CT_DSERIES_BE_01005:
				  nProfilTypNettoUsed=1;
				  break;
              case CamType.CT_BE_CP20_HIGHRES:
				  nProfilTypNettoUsed=1;
                  // With a tilt check this camera is read three times, so it switches to the
                  // faster profile 3 with a 3 ms minimum.
                  if (manipInfo.isTiltedCheckActivated())
                  {//tilt inspect will trigger camera 3 times -> faster image read-out necessary: profil=3
                    nProfilTypNettoUsed = 3;
                    dMinImgInputTime = 3.0 / 1000.0;
                  }
				  break;

			  case CamType.CT_BE_HIGHRES_CMOS:
				  nProfilTypNettoUsed=2;
				  break;

			  case CamType.CT_BE_CP20_5MPIX:
				  nProfilTypNettoUsed=2;
				  break;			  

              case CamType.CT_BE_CPP_5MPIX:
                  nProfilTypNettoUsed = 2;
                  break; 
				
			  case CamType.CT_BE_CP20P_STD_48:
                  nProfilTypNettoUsed = 3;
                  dMinImgInputTime = 3.0 / 1000.0;
				  break;
              case CamType.CT_BE_CP20P_HR_49:
                  nProfilTypNettoUsed = 4;
                  dMinImgInputTime = 3.0 / 1000.0;
                  break;
			  case CamType.CT_MWS_DIECAM_51:
				  nProfilTypNettoUsed = 4;
				  dMinImgInputTime = 3.0/1000.0;
				  break;

			  case CamType.CT_PCB_GIB_1MPIX_54:
					nProfilTypNettoUsed=5;
				  dMinImgInputTime = 3.0/1000.0;
					break;

              // Coplanarity and SICUBE types return fixed cycle times at once, without the minimum
              // applied below.
              case CamType.CT_KOPLAN_ILD: 
                  return 0.003; // koplan beckhoff cycle time
              
              case CamType.CT_3DKOPLAN_AVP:
                   return 0.003;
		
			  case CamType.CT_SICUBE_BECAM:
				  return 0.037; // SCS cycle time

			  default: 
				  CalcMTException ex = new CalcMTException ();
				  ex.m_strInfo = "Unknown image input time for this camera type!";
				  throw ex;
		  }

          // Stereo on stationary BE cameras reads the full sensor: a height of -1 is replaced by
          // the profile maximum.
          if (cam.isStatBECamType() && manipInfo.checkManipStereoActive())
          {
              dBinningFactor = 1;
              ROIHeight = -1;
          } else if (cam.isLPCamType() && (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_LP_PCB_INSPECT))
          {
              // PCB inspection on LP cameras reads the whole FOV height, e.g. fovY 10 at resY 0.02
              // gives 500 lines.
              dBinningFactor = calcBinningFactor(dipf, manipInfo, cam);
              ROIHeight = Convert.ToInt32(Math.Round(cam.fovY / cam.resY));
          }
          else
          {
              if (cam.isLPCamType() && (
                    (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_LP_P2_LID) ||
                        (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_LP_WAFER_MAP)))
              {
                  // LP lid and wafer map packages also read the full FOV height, but keep binning
                  // 1.
                  ROIHeight = Convert.ToInt32(Math.Round(cam.fovY / cam.resY));
              }
              else
              {
                  dBinningFactor = calcBinningFactor(dipf,manipInfo, cam);
                  // Other cases size the ROI from part height plus twice the Y tolerance.
                  ROIHeight = calcROIHeight(dipf, cam, dYTol);
              }
          }

		  // Force ROIHeight to be image height in case of unknown pos error
          if (cam.isLPCamType() && ((dXTol<0.0)  || (dYTol<0.0)))
          {
              // With an unknown position error on LP cameras the ROI becomes the full FOV height,
              // whatever was chosen above.
              ROIHeight = Convert.ToInt32(Math.Round(cam.fovY / cam.resY));
          }

          // A binning below 1 would enlarge the divided line times, so it is raised to 1.
          if (dBinningFactor < 1.0)
              dBinningFactor = 1.0; //assure that binning is not 0, false param

		  nettoTimeROIHeight = 0.0;
		  nettoTimeROIWidth = 0.0;
		  dExposureTimeInS = 1.0;

		  // Each profile turns ROI height (and for profiles 2–5 also width) into seconds; an ROI
		  // height of zero or less, or above the sensor maximum, means the full sensor.
		  switch(nProfilTypNettoUsed)
		  {
			case 0:
				ROIHeightMax = 494;
				if(ROIHeight > ROIHeightMax || ROIHeight <= 0)
					ROIHeight = ROIHeightMax;
				dNettoTimeInSec += 0.0002 + ((ROIHeight * 26.949 + (ROIHeightMax - ROIHeight) * 4.48) / 1000000.0 / dBinningFactor);
				break;
			case 1:
				ROIHeightMax = 1236;
				if(ROIHeight > ROIHeightMax || ROIHeight <= 0)
					ROIHeight = ROIHeightMax;
				// Same structure with 1236 lines, e.g. the full height at binning 1 gives 0.001898
				// + 0.08112 = 0.0830 s.
				dNettoTimeInSec += 0.001898 + ((ROIHeight * 65.63 + (ROIHeightMax - ROIHeight) * 8.68) / 1000000.0 / dBinningFactor);
				break;
			case 2: // APF-TF50-HS-FB
				ROIWidthMax    = 1940;
				ROIHeightMax   = 1940;
				ROIWidth       = calcROIWidth   (dipf, cam, dXTol);
				if(ROIWidth >ROIWidthMax || ROIWidth <= 0)
					ROIWidth = ROIWidthMax;
				if(ROIHeight >ROIHeightMax || ROIHeight <= 0)
					ROIHeight = ROIHeightMax;

				// Transfer time is the binned pixel count over 29.5 million per second, e.g. 1940
				// by 1940 at binning 1 gives 0.1276 s.
				nettoTimeROIWidth = ROIWidth/dBinningFactor * (ROIHeight/dBinningFactor)/29500000.0; // Kommunikationszeit
				// From here binning is 1 or 2 only, so a factor of 2 is treated like 1 in the line
				// timing.
				if(dBinningFactor<=2.01){
					dBinningFactor=1;
					nettoTimeExposureOverhead  =450.0;
				}else{
					dBinningFactor=2;
					nettoTimeExposureOverhead  =776.0;
				}
				// Line time is the larger of half the binned width (at least 1000) plus overhead
				// and 140 + 346*binning, over a 48 MHz clock; full width at binning 1 gives
				// 1420/48e6 = 29.6 µs.
				dExposureTimeInS = 1.0/48000000.0*Math.Max((Math.Max(ROIWidth/dBinningFactor,1000)/2+nettoTimeExposureOverhead),140+346*dBinningFactor);
				// Height time is (binned lines + 26) times line time, e.g. 1966*29.6 µs = 0.0582
				// s; the larger of transfer and height time is charged.
				nettoTimeROIHeight = (ROIHeight/dBinningFactor+26)*dExposureTimeInS; // Belichtungszeit + Mehrzeitenüberhang + VB
				dNettoTimeInSec+=Math.Max(nettoTimeROIHeight,nettoTimeROIWidth);
				break;
			case 3: // APF-TF50-HS-FBD CP20HS 
				ROIWidth       = calcROIWidth   (dipf, cam, dXTol);
				 
				// Width and height are both bounded by 1944.
				ROIWidthMax    = 1944;
				if(ROIWidth >ROIWidthMax || ROIWidth <= 0)
					ROIWidth = ROIWidthMax;
				if(ROIHeight >ROIWidthMax || ROIHeight <= 0)
					ROIHeight = ROIWidthMax;
				// Transfer uses the faster 112.5 million pixels per second, e.g. 1000 by 1000
				// gives 0.0089 s.
				nettoTimeROIWidth = ROIWidth/dBinningFactor * (ROIHeight/dBinningFactor)/112500000.0; // Kommunikationszeit
				// Binning 1 becomes 0.5 here, doubling the lines counted. Example: 1000 by 1000
				// gives a line time of 1450/48e6 = 30.2 µs and (2000 + 26)*30.2 µs = 0.0612 s.
				if(dBinningFactor<=1.01){
					dBinningFactor       = 0.5;
					nettoTimeExposureOverhead  =450.0;
				}else{
					dBinningFactor       = 1;
					nettoTimeExposureOverhead  =776.0;
			    }
				dExposureTimeInS = 1.0/48000000.0*Math.Max((Math.Max(ROIWidth/dBinningFactor,1000)/2+nettoTimeExposureOverhead),140+346*dBinningFactor*2);
				nettoTimeROIHeight = (ROIHeight/dBinningFactor+26)*dExposureTimeInS; // Belichtungszeit + Mehrzeitenüberhang + VB
				dNettoTimeInSec+=Math.Max(nettoTimeROIHeight,nettoTimeROIWidth);
				break;
			case 4://CP20P_HR
				ROIWidthMax       = 2048;
				ROIWidth = calcROIWidth(dipf, cam, dXTol);
				if(ROIWidth >ROIWidthMax || ROIWidth <= 0)
					ROIWidth = ROIWidthMax;
				if(ROIHeight >ROIWidthMax || ROIHeight <= 0)
					ROIHeight = ROIWidthMax;
				// Both sides bounded by 2048; full size transfer is 4,194,304/112.5e6 = 0.0373 s.
				nettoTimeROIWidth = ROIWidth/dBinningFactor * (ROIHeight/dBinningFactor)/112500000.0; // Kommunikationszeit
				if(dBinningFactor<=2.01){
						dBinningFactor       = 1;
				}else{
						dBinningFactor=2;
				}
				// Height time spreads 1/35 s over the 2048 sensor lines, e.g. the full height at
				// binning 1 gives 0.0286 s, so transfer dominates there.
				nettoTimeROIHeight = (1.0/35.0) * (ROIHeight/dBinningFactor) / ROIWidthMax;
				dNettoTimeInSec+=Math.Max(nettoTimeROIHeight,nettoTimeROIWidth);
				break;
            case 5:
				ROIHeightMax      = 1080;
				ROIWidth = calcROIWidth(dipf, cam, dXTol);
				if(ROIHeight>ROIHeightMax || ROIHeight <= 0)
                    ROIHeight = ROIHeightMax;
				// Profile 5 bounds the height by 1080 but leaves the width unbounded for the
				// transfer term.
				nettoTimeROIWidth = ROIWidth/dBinningFactor * (ROIHeight/dBinningFactor)/112500000.0; // Kommunikationszeit
				if(dBinningFactor<=1.5){
                    // Without binning each line plus 43 costs 8 µs, e.g. 1080 lines give 1123*8e-6
                    // = 0.00898 s.
                    nettoTimeROIHeight = (ROIHeight + 43) * 8e-6; 

				}else{
                    // With binning, (height + 8)/2 uses integer division on the line count, e.g.
                    // 1080 gives 544 + 43 = 587 lines at 5.3334 µs, i.e. 0.00313 s.
                    nettoTimeROIHeight = ((ROIHeight + 8) / 2 + 43) * 5.3334e-6;
				}
				dNettoTimeInSec+=Math.Max(nettoTimeROIHeight,nettoTimeROIWidth);
				break;
		  }
          
		  // The readout is never reported below the camera minimum, e.g. 0.00313 s becomes 0.003 s
		  // on cameras whose minimum is 3 ms.
		  dNettoTimeInSec=Math.Max(dNettoTimeInSec,dMinImgInputTime);

		  return dNettoTimeInSec;


		}

		//-----------------------------------------------------------------------
		//Method for calculating number of leads
		//In: Dipf
		//-----------------------------------------------------------------------
		public long getNumberOfLeads(SvDipfCom.ISvDipf dipf)
		{
			// Sums the actual lead count of every group; a dipf without groups gives 0. Public, as
			// calcMTCoplan31 and others use it.
			long nLeads=0;
			ISvDipfGroup dipfGroup;
            for (int groupNo = 0; groupNo < dipf.GroupsCount; groupNo++)
            {
				dipfGroup=dipf.MoveToGroup(groupNo);
				nLeads += dipfGroup.ComputeActualNumberOfLeads();
			}
			return nLeads;
		}

        /// <summary>
        /// True as soon as one group has a barcode feature, without checking the remaining groups.
        /// </summary>
        private bool containsBarcode(ISvDipf dipf)
        {
            for (int i = 0; i < dipf.GroupsCount; i++)
            {
                ISvDipfGroup dipfGroup = dipf.MoveToGroup(i);
                if (dipfGroup.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_BARCODE)
                {
                    return true;
                }
            }
            return false;
        }

        //-----------------------------------------------------------------------
		//Method for calculating the binning factor
		//In: Dipf, but also manip, cam 
		//-----------------------------------------------------------------------
        private long calcBinningFactor(SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo, CamParams cam)
		{
			// Start value that every branch below replaces, so the result is 1, 2 or 4.
			long nBinningFactor=-1;
			// Starts high so the smallest feature size over all groups wins; with no groups it
			// stays 1000, which selects the highest binning of the branch.
			double countingFeaturePixelSize = 1000.0;
			double actFeaturePixelSize=1.0;
            // Callers pass null; an empty ManipDataInfo makes the pattern matching queries answer
            // for an empty manip.
            if (manipInfo == null)
            {
                manipInfo = new ManipDataInfo();
            }

            // Universal, special and fine-pitch packages choose binning from part size in pixels
            // unless pattern matching is involved.
            if ((dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_UNIVERSAL) ||
                (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_SPECIAL) ||
                (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_FINEPITCH_LEAD))
            {
                // Pattern matching models on LP cameras force binning 1, or 2 on the GIB camera.
                if (manipInfo.containsPatternMatchModels() && cam.isLPCamType()) //added MC since binning is done automatically by FW
                {
                    nBinningFactor = 1;
                    if (cam.camType == CamType.CT_PCB_GIB_1MPIX_54)
                        nBinningFactor = 2;
                }
                else
                    if (manipInfo.checkManipUsePatternMatching())
				{
					nBinningFactor=1;
				}else
				{
					//if small part binning 1x1 since cycle time is not determined by image input
					double xSizePixel = dipf.SizeX / cam.resX;
					double ySizePixel = dipf.SizeY / cam.resY;
					double partSizePixel = Math.Min (xSizePixel , ySizePixel);
					if(partSizePixel> 100)
					{
						nBinningFactor=4;
					}else if(partSizePixel> 50)
					{
						nBinningFactor=2;
					}else
					{
						nBinningFactor=1;
					}
				}   
			}else if((dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_PLCC) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_QFN) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_PHOTO) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_LP_WIRE_INSPECT) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_TRANSLUCENT_LEAD2D) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_CHIP) ||
                (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_POLARITY_MURATA) ||
                (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_TANTAL) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_THT_PIN) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_POLARITY_TAJO_CERAMIC) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_GULLWING) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_CYLINDER) ||
				(dipf.PackageFormType==SvDipfPackageFormType.SV_DPT_MELF_DIODE)){
                // Lead-based packages share the LP pattern matching rule; otherwise the smallest
                // feature size in tenths of pixels decides the binning.
                if (manipInfo.containsPatternMatchModels() && cam.isLPCamType())
                {
                    nBinningFactor = 1;
                    if (cam.camType == CamType.CT_PCB_GIB_1MPIX_54)
                        nBinningFactor = 2;
                }
                else
                {
                    for (int groupNo = 0; groupNo < dipf.GroupsCount; groupNo++)
                    {
                        ISvDipfGroup dipfGroup = dipf.MoveToGroup(groupNo);
                        switch (dipfGroup.LeadFeatureType)
                        {
                            case SvDipfLeadFeatureType.SV_FEATURE_BALL: //tolerant measurement area sample calibration is not exactly what is considered for image input time. But better than nothing. Refine if necessary
                                // Ball diameter over 10 pixels, e.g. 0.3 at resMean 0.015 gives
                                // 2.0.
                                actFeaturePixelSize = dipfGroup.LeadDiameter / 10.0 / cam.resMean;
                                break;
                            case SvDipfLeadFeatureType.SV_FEATURE_QFP:
                                actFeaturePixelSize = dipfGroup.LeadSizeY / 10.0 / cam.resMean;
                                break;
                            case SvDipfLeadFeatureType.SV_FEATURE_MATCH_CONCAVE:
                                // Concave matches add half a pixel before scaling, e.g. 0.3 at
                                // 0.015 gives (20 + 0.5)/10 = 2.05.
                                actFeaturePixelSize = (dipfGroup.LeadSizeY / cam.resMean + 0.5) / 10.0;
                                break;
                            case SvDipfLeadFeatureType.SV_FEATURE_CROSS:
                                if (dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_CHIP)
                                {
                                    // Cross features on chips use a third of the lead size.
                                    actFeaturePixelSize = dipfGroup.LeadSizeY / 3.0 / 10.0 / cam.resMean;
                                }
                                else
                                {
                                    actFeaturePixelSize = dipfGroup.LeadSizeY / 10.0 / cam.resMean;
                                }
                                break;
                            case SvDipfLeadFeatureType.SV_FEATURE_CORNER:
                                actFeaturePixelSize = 1.0;
                                break;
                            default:
                                actFeaturePixelSize = 1.0;
                                break;
                        }

                        // The smallest value over all groups decides, so one fine-featured group
                        // limits the whole part.
                        if (actFeaturePixelSize < countingFeaturePixelSize)
                            countingFeaturePixelSize = actFeaturePixelSize;
                    }

                    //correction for hs cam
                    if (cam.camType == CamType.CT_BE_HIGHRES_CMOS ||
                        cam.camType == CamType.CT_BE_CPP_5MPIX ||
                        cam.camType == CamType.CT_BE_CP20P_HR_49 ||
                        cam.camType == CamType.CT_MWS_DIECAM_51) //40mb cams
                    {
                        // These cameras allow binning 4 from a value of 4 and binning 2 from 2,
                        // e.g. 2.05 gives 2.
                        if (countingFeaturePixelSize >= 4.0)
                        {
                            nBinningFactor = 4;
                        }
                        else if (countingFeaturePixelSize >= 2.0)
                        {
                            nBinningFactor = 2;
                        }
                        else
                        {
                            nBinningFactor = 1;
                        }
                    }
                    else
                    { //11 mb cam or larger
                        // All other cameras allow binning 2 at most, from a value of 2.
                        if (countingFeaturePixelSize >= 2.0)
                        {
                            nBinningFactor = 2;
                        }
                        else
                        {
                            nBinningFactor = 1;
                        }
                    }
                }
			}else if(dipf.PackageFormType == SvDipfPackageFormType.SV_DPT_LP_PCB_INSPECT)
            {
                //get number of images necessary and check if large FOV images are necessary .. binning is to set to 2 in case
                //also GIB needs to consider this ..

                CheckCamPIII nFOVChecker = new CheckCamPIII();
                // PCB inspection needs binning 2 with more than 16 FOVs, and the GIB camera
                // doubles it again, up to 4.
                nBinningFactor = 1;
                long numFOVs = nFOVChecker.GetNumberOfFOVPCBInspect(dipf, cam, manipInfo, 0, 0, 0);
                if (numFOVs > 16)
                {
                    nBinningFactor = 2;
                }

                if (cam.camType == CamType.CT_PCB_GIB_1MPIX_54)
                {
                    nBinningFactor *= 2;
                }
            }
            else
			{
				// All other package types use binning 1, or 2 on the GIB camera.
				nBinningFactor=1;
                if (cam.camType == CamType.CT_PCB_GIB_1MPIX_54)
                {
                    nBinningFactor = 2;
                }
			}

			return nBinningFactor;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the ROI
		//In: Dipf, cam 
		//-----------------------------------------------------------------------
		private long calcROIHeight(SvDipfCom.ISvDipf dipf, CamParams cam, double dYTol)
		{
			long nROIHeight=-1;
			// ROI height in pixels is part height plus twice the tolerance, plus a 40 px margin;
			// adding 0.5 before truncation rounds positive values. Example: 4 + 1 at 0.02 gives
			// 250 + 40.5, so 290. Negative tolerances can yield zero or less, which the readout
			// profiles replace by the full sensor.
			nROIHeight = (long)((2*dYTol + dipf.SizeY)/cam.resY + 40 +0.5);
			return nROIHeight;
		}

		private long calcROIWidth(SvDipfCom.ISvDipf dipf, CamParams cam, double dXTol)
		{
			long nROIWidth=-1;
			// Width follows the height rule along X, e.g. 3 + 1 at 0.02 gives 200 + 40.5, so 240
			// px.
			nROIWidth = (long)((2*dXTol + dipf.SizeX)/cam.resX + 40 +0.5);
			return nROIWidth;
		}

		//-----------------------------------------------------------------------
		//Method for calculating the 3d scan time
		//In:   dipf
		//Out:	3d scan time in sec
		//-----------------------------------------------------------------------
		private double calc3DScanTime(SvDipfCom.ISvDipf dipf)
		{
			// Estimates the 3D scan time from the largest lead span and the smallest lead size,
			// which sets the scan step.
			double dScanTime=0;
			double minLeadSize; 
			// The longer of the X and Y spans without body is scanned.
			double maxDiff=Math.Max(Math.Abs(dipf.X1WithoutBody-dipf.X0WithoutBody),
									Math.Abs(dipf.Y1WithoutBody-dipf.Y0WithoutBody));
			// Line rate 20 unless a QFP group sets 16 or a ball group 22; when several groups
			// match, the last one sets it.
			long lineRate=20;
			ISvDipfGroup dipfGroup;

			// minimum leadsize in search direction needed
			minLeadSize=100; //wird überschrieben

			// QFP groups take the smaller lead dimension and ball groups the diameter as
			// candidates for the smallest size.
			for (int groupNo = 0; groupNo < dipf.GroupsCount; groupNo++)
			{
				dipfGroup=dipf.MoveToGroup(groupNo);
				switch(dipfGroup.LeadFeatureType){
					case SvDipfLeadFeatureType.SV_FEATURE_QFP:
						lineRate=16;
						if(dipfGroup.LeadSizeY<minLeadSize)
							minLeadSize=dipfGroup.LeadSizeY;
						if(dipfGroup.LeadSizeX<minLeadSize)
							minLeadSize=dipfGroup.LeadSizeX;
						break;
					case SvDipfLeadFeatureType.SV_FEATURE_BALL:
						lineRate=22;
						if(dipfGroup.LeadDiameter<minLeadSize)
							minLeadSize=dipfGroup.LeadDiameter;
						break;
					default:
						break;
				}
			}
			// The scan step becomes size*1e6/(lineRate*100), bounded to 40–600, e.g. QFP lead 0.3
			// gives 187.5; without QFP or ball groups the start value 100 gives 50,000, bounded to
			// 600.
			minLeadSize=(minLeadSize*1000000)/(lineRate*100);
			// min 40, max 600
			if(minLeadSize>600)
				minLeadSize=600;
			if(minLeadSize<40)
				minLeadSize=40;
			// A 0.082 s base plus (5.4 + span)/step, e.g. span 20 with step 187.5 gives 0.082 +
			// 0.1355 = 0.2175 s.
			dScanTime = 0.082+(5.4+maxDiff)/minLeadSize; // GrundZeit + Scanzeit
			return dScanTime;
		}

        //given a 4 leg throughhole group: 0.01 on P4
        private double calcImgProcTimeOfTHTGroup(CamParams cam, int nNumPins, SvDipfLeadFeatureType leadType)
        {//reference time for assumed pin feature diameter for THT profile matching algorithm
            // Zero for feature types other than square and elliptic THT.
            double dImgProcTimeInSec = 0;

            double dRefTimeInS = 0.001;

            // Coarser resolutions above 0.03 cut the reference time per pin to 30%.
            if (cam.resMean > 0.03) dRefTimeInS *= 0.3;

            double dExecTimeFac = 2; // factor from ellipse to square feature size assuming 4 leg evaluation for existing pin needed

            // Square pins cost the reference time each and elliptic pins twice that, e.g. 4
            // elliptic pins at resMean 0.04 give 0.0003*2*4 = 0.0024 s.
            if (leadType == SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_SQUARE)
            {
                dImgProcTimeInSec = dRefTimeInS * nNumPins;
            }
            else if (leadType == SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_ELLIP)
            {
                dImgProcTimeInSec = dRefTimeInS * dExecTimeFac * nNumPins;

            }


            return dImgProcTimeInSec;
        }

		
		//-----------------------------------------------------------------------
		//Method for calculating statistic nonstd calcTime for CamType includes WireTemplateMatching for standard
		//Out:	gullwing times in sec
		//-----------------------------------------------------------------------
		private double calcNonstdMeasureTime(SvDipfCom.ISvDipf dipf, CamParams cam, VisionConfig eVisConfig ,
			double dXTol, double dYTol, double dAngleTol, bool bTHTGroupsOnly, out int nNumFeaturesConsidered)
		{//keine Ueberlagerung mit HRF && block

            // Runs in one of two modes. With bTHTGroupsOnly only THT groups are priced and their
            // pins counted; otherwise each group is priced by feature type, and the out count
            // stays 0.
            double nettoTimeInSec=0;
            // Makes the flat 20 ms for other feature types count once per dipf, not once per
            // group.
            bool aXYTol = false;
            ISvDipfGroup dipfGroup;
            int nGroupNoLeads = 0;
            nNumFeaturesConsidered = 0;

            // THT-only mode, used for the photo polarity type on the FC camera, which subtracts
            // the counted pins from its lead count.
            if (bTHTGroupsOnly) //NEW MODE
            {
                for (int nGroupNo = 0; nGroupNo < dipf.GroupsCount; nGroupNo++)
                {
                    dipfGroup = dipf.MoveToGroup(nGroupNo);
                    switch (dipfGroup.LeadFeatureType)
                    {
                        case SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_ELLIP:
                            nGroupNoLeads = dipfGroup.ComputeActualNumberOfLeads();
                            nettoTimeInSec += calcImgProcTimeOfTHTGroup(cam, nGroupNoLeads, dipfGroup.LeadFeatureType);
                            nNumFeaturesConsidered += nGroupNoLeads;
                            break;
                        case SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_SQUARE:
                            nGroupNoLeads = dipfGroup.ComputeActualNumberOfLeads();
                            nettoTimeInSec += calcImgProcTimeOfTHTGroup(cam, nGroupNoLeads, dipfGroup.LeadFeatureType);
                            nNumFeaturesConsidered += nGroupNoLeads;
                            break;
                        default:
                            break;

                    }  
                }
            }
            else //use formula from X7 (OLD STYLE)
            {
                // Per-group mode; a group's cost depends only on its lead feature type.
                for (int nGroupNo = 0; nGroupNo < dipf.GroupsCount; nGroupNo++)
                {
                    dipfGroup = dipf.MoveToGroup(nGroupNo);
                    switch (dipfGroup.LeadFeatureType)
                    {
                        // Corner matching costs 20 ms up to 15 degrees of angle tolerance and 30
                        // ms above.
                        case SvDipfLeadFeatureType.SV_FEATURE_MATCH_CORNER:
                            if (dAngleTol <= 15)
                                nettoTimeInSec += 0.020;
                            else
                                nettoTimeInSec += 0.030;
                            break;
                        case SvDipfLeadFeatureType.SV_FEATURE_DATAMATRIX:
                            // Each data matrix group adds 15 ms.
                            nettoTimeInSec += 0.015;
                            break;
                        case SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_ELLIP:
                            // A 5 ms base is added only while the running total is still about
                            // zero, i.e. when this THT group is the first group to cost anything.
                            if (nettoTimeInSec <= 0.000001)
                            {
                                nettoTimeInSec += 0.005;
                            }
                            nettoTimeInSec += calcImgProcTimeOfTHTGroup(cam, dipfGroup.ComputeActualNumberOfLeads(), dipfGroup.LeadFeatureType);
                            break;
                        case SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_SQUARE:
                            if (nettoTimeInSec <= 0.000001)
                            {
                                nettoTimeInSec += 0.005;
                            }
                            nettoTimeInSec += calcImgProcTimeOfTHTGroup(cam, dipfGroup.ComputeActualNumberOfLeads(), dipfGroup.LeadFeatureType);
                            break;
                        case SvDipfLeadFeatureType.SV_FEATURE_BGA_BALL:
                            // BGA cost is 20 ms per 100 edgels, with at least 0.1 of that unit,
                            // e.g. 250 edgels give 0.05 s.
                            double nEdgCounts = (dipfGroup.GetEdgelCount() / 100.0);
                            if (nEdgCounts < 0.10) nEdgCounts = 0.10;
                            double dTSendTime = 0.020 * nEdgCounts;
                            // A tolerance product times angle above 40 adds 30%, e.g. 1*1*45 turns
                            // 0.05 s into 0.065 s.
                            if (dXTol * dYTol * dAngleTol > 40)
                                dTSendTime *= 1.3;
                            nettoTimeInSec += dTSendTime;
                            break;
                        default:
                            // Other feature types add 20 ms once, however many groups have them.
                            if (!aXYTol)
                            {
                                aXYTol = true;
                                nettoTimeInSec += 0.020;
                            }
                            break;
                    }
                }
            }
			return nettoTimeInSec;
		}

        public double estimateAvgSubsamplingOfTHTFeatures(ISvDipf dipf, CamParams cam)
        {
            // Average subsampling stays 1 when no THT group has a positive size.
            double avgSubsampling = 1.0;
            double nRX = 0;
            double nRY = 0;

            ISvDipfGroup dipfGroup;

            // Per-group smallest THT size; a value of -1 marks groups to skip.
            double minTHTDiam = -1.0d;


            for (int nGroupNo = 0; nGroupNo < dipf.GroupsCount; nGroupNo++)
            {
                dipfGroup = dipf.MoveToGroup(nGroupNo);


                // Reset for each group so a non-THT group is not priced with the previous group's
                // size.
                minTHTDiam = -1.0d;
                if (dipfGroup.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_SQUARE)
                {
                    minTHTDiam = Math.Min(dipfGroup.LeadSizeX,dipfGroup.LeadSizeY);
                }
                else if (dipfGroup.LeadFeatureType == SvDipfLeadFeatureType.SV_FEATURE_THT_FEATURE_ELLIP)
                {
                    minTHTDiam = dipfGroup.LeadDiameter;
                }



                if (minTHTDiam > 0)
                {
                    double subSampl = 1.0d; //default
                    // The size is turned into pixels: above 32 px subsampling is 3, above 12 px it
                    // is 2, else 1.
                    minTHTDiam /= cam.resMean;
                    if (minTHTDiam > 32)
                    {
                        subSampl = 3.0;
                    }
                    else if (minTHTDiam > 12.0)
                    {
                        subSampl = 2.0;
                    }
                    // Each group is weighted by its lead count, so the result is the mean
                    // subsampling per THT lead.
                    nRX += dipfGroup.ComputeActualNumberOfLeads();
                    nRY += dipfGroup.ComputeActualNumberOfLeads() * subSampl; //arith mean
                }

            }

            if (nRX > 0)
            {
                // Example: 4 leads at subsampling 3 and 2 leads at 1 give (12 + 2)/6 = 2.33.
                avgSubsampling = nRY / nRX;

            }

            // Bounded to 1–3, the range the THT share formula in calcAlgoTimeStereoMatch expects.
            return Math.Max(1.0, Math.Min(3.0, avgSubsampling));

        }
	}
}
