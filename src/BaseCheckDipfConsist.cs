/*
 * Checks a DIPF object against a vision configuration and reports the outcome through a return
 * code and out parameters. An abstract base fixes that signature. One subclass returns fixed
 * "UNDEFINED" placeholder results. The other sets the DIPF's target version, applies a rules
 * string, lets the DIPF run its own attribute check and names the package form type. Static
 * helpers walk the DIPF groups by index to find the smallest lead dimensions or the presence of
 * certain lead feature types. The two exception classes carry a public info string that their
 * ToString prefixes.
 */
using System;

using SvDipfCom;


namespace VTCMDLL
{

/// <summary>
/// abstract class to check DIPF to vision consistency.
/// </summary>

abstract class CheckDipfConsistency
{
	/// <summary>
	/// Returns an integer result code; every other outcome leaves through the out parameters, so
	/// each override must assign all of them on every return path.
	/// </summary>
	public abstract int CheckConsistency(SvDipfCom.ISvDipf dipf, VisionConfig eVisConfig, string strRules, out int nErrorTypeAttributes, out string strDipfType, out int nGroupIndex, out double dValue,  out double dLimit, out bool bWarningOnly);
}


/// <summary>
/// class to check DIPF to vision consistency for VisionBoard.
/// </summary>


class CheckDipfConsistPII : CheckDipfConsistency
{
	public CheckDipfConsistPII() {}

	/// <summary>
	/// Never touches dipf, so a null dipf is accepted here; every output is a placeholder (-1,
	/// "UNDEFINED", false).
	/// </summary>
	public override int CheckConsistency(SvDipfCom.ISvDipf dipf, VisionConfig eVisConfig, string strRules, out int nErrorTypeAttributes, out string strDipfType, out int nGroupIndex, out double dValue, out double dLimit, out bool bWarningOnly)
    {
		nErrorTypeAttributes = nGroupIndex = -1;
		dValue = dLimit = -1;
		strDipfType = "UNDEFINED";
		bWarningOnly = false;
		return -1;

	} // end of override int CheckConsistency()

} // end of class CheckDipfConsistPII


/// <summary>
/// class to check DIPF to vision consistency for PCVisions.
/// </summary>
class CheckDipfConsistPIII : CheckDipfConsistency
{
  public
     CheckDipfConsistPIII() {}

	/// <summary>
	/// Round features (ball, column, pin-through, pin grid array) use LeadDiameter for both width
	/// and height, while linear features use LeadSizeY as width and LeadSizeX as height. Gullwing
	/// spacing is Pitch minus LeadSizeY, clamped at zero: pitch 0.5 with LeadSizeY 0.3 gives 0.2,
	/// and LeadSizeY 0.6 gives 0. Groups of any other feature type are ignored.
	/// </summary>
	public static bool getMinStructureSize(SvDipfCom.ISvDipf dipf, out double dMinWidth, out double dMinHeight, out double dMinSpaceGullwing, out int nGrpIndMinWidth, out int nGrpIndMinHeight)
	{
		// Starting at Double.MaxValue lets the first matching group replace it; dMinSpaceGullwing
		// stays at MaxValue when no gullwing group has more than one lead.
		dMinWidth = dMinHeight = dMinSpaceGullwing = Double.MaxValue;
		nGrpIndMinWidth = nGrpIndMinHeight = -1;
		for (int iGrp = 0; iGrp < dipf.GroupsCount; iGrp++)
		{
			SvDipfCom.ISvDipfGroup oGrp = dipf.MoveToGroup(iGrp);
			if(oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_BALL
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_COLUMN
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_PINTHROUGH
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_PINGRIDARRAY )
			{
				// The strict comparison keeps the earliest group index when two groups tie.
				if(oGrp.LeadDiameter < dMinWidth)
				{
					dMinWidth = oGrp.LeadDiameter;
					nGrpIndMinWidth = iGrp;
				}
				if(oGrp.LeadDiameter < dMinHeight)
				{
					dMinHeight = oGrp.LeadDiameter;
					nGrpIndMinHeight = iGrp;
				}
			}
			else if (oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_GULLWING
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_CASTELLATION
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_ERJTHICK
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_PINTHROUGHLIMACON
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_FCGULLWING ) // end of else if (lead feature type is linear)
			{
				if(oGrp.LeadSizeY < dMinWidth)
				{
					dMinWidth = oGrp.LeadSizeY;
					nGrpIndMinWidth = iGrp;
				}
				if(oGrp.LeadSizeX < dMinHeight)
				{
					dMinHeight = oGrp.LeadSizeX;
					nGrpIndMinHeight = iGrp;
				}
				// A single-lead gullwing has no neighbour, so no spacing is taken from it.
				if(oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_GULLWING && oGrp.NumberOfLeads > 1)
				{
					if(oGrp.Pitch - oGrp.LeadSizeY < dMinSpaceGullwing)
					{
						dMinSpaceGullwing = Math.Max(0.0, oGrp.Pitch - oGrp.LeadSizeY );
					}	
				}
			}
		} // end of for iGrp

		// Both indices are set by the first matching group, so false means no group had one of the
		// listed feature types, and the sizes are then still Double.MaxValue.
		if(nGrpIndMinWidth < 0 || nGrpIndMinHeight < 0) return false;
		
		return true;

	} // end of getMinStructureSize()

	/// <summary>
	/// Stops at the first ball or column group; a DIPF with zero groups yields false.
	/// </summary>
	public static bool hasDipfBallsOrColumns(SvDipfCom.ISvDipf dipf)
	{
		for (int iGrp = 0; iGrp < dipf.GroupsCount; iGrp++)
		{
			SvDipfCom.ISvDipfGroup oGrp = dipf.MoveToGroup(iGrp);
			if(oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_BALL
				|| oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_COLUMN )
			{
				return true;
			}
		}
		return false;

	} // end of hasDipfBallsOrColumns()

	public static bool hasDipfGullwings(SvDipfCom.ISvDipf dipf)
	{
		for (int iGrp = 0; iGrp < dipf.GroupsCount; iGrp++)
		{
			SvDipfCom.ISvDipfGroup oGrp = dipf.MoveToGroup(iGrp);
			if(oGrp.LeadFeatureType == SvDipfLeadFeatureType.SVVDFT_GULLWING )
			{
				return true;
			}
		}
		return false;

	} // end of hasDipfGullwings()


	/// <summary>
	/// Matches both the plain and the limacon pin-through types.
	/// </summary>
	public static bool hasDipfTHTPinFeatures(SvDipfCom.ISvDipf dipf)
	{
		for (int iGrp = 0; iGrp < dipf.GroupsCount; iGrp++)
		{
			SvDipfCom.ISvDipfGroup oGrp = dipf.MoveToGroup(iGrp);
			if(oGrp.LeadFeatureType == SvDipfCom.SvDipfLeadFeatureType.SVVDFT_PINTHROUGH
				|| oGrp.LeadFeatureType == SvDipfCom.SvDipfLeadFeatureType.SVVDFT_PINTHROUGHLIMACON)
			{
				return true;
			}
		}
		return false;

	} // end of hasDipfTHTPinFeatures()


	/// <summary>
	/// Only bit value 2 of MeasurementDepth decides: depth 3 gives 3 &amp; 2 = 2, so true; depth 1
	/// gives 0, so false.
	/// </summary>
	public static bool isDipfMMInspection(SvDipfCom.ISvDipf dipf)
	{
		long nMM = ( dipf.MeasurementDepth & 2L );
		if(nMM == 0) return false;
		else return true;
	} // end of isDipfMMInspection

	/// <summary>
	/// Throws CheckConsistException with "No DIPF" for a null dipf. The target version and the
	/// rules are applied before CheckConsistencyAttributes runs, and that order is kept here.
	/// </summary>
	public override int CheckConsistency(SvDipfCom.ISvDipf dipf, VisionConfig eVisConfig, string strRules, out int nErrorTypeAttributes, out string strDipfType, out int nGroupIndex, out double dValue, out double dLimit, out bool bWarningOnly)
    {
		if(dipf == null)
		{
			CheckConsistException ex = new CheckConsistException();
			ex.m_strInfo = "No DIPF";
			throw ex;
		}

		// For barcodes the target version is raised to PCVISION_V431 whenever eVisConfig compares
		// lower than it in the enum order.
		dipf.TargetVersion = VisionTimeCheckDll.getVersionString(eVisConfig);
		if(dipf.PackageFormType == SvDipfCom.SvDipfPackageFormType.SVVDFPT_BARCODE)
		{
			// barcodes required this 
			if(eVisConfig < VisionConfig.PCVISION_V431)
			{
				dipf.TargetVersion = VisionTimeCheckDll.getVersionString(VisionConfig.PCVISION_V431);
			}
		} // end of if DipfFormType == SvDipfPackageFormType.SVVDFPT_BARCODE

		// settings are fine - now check
		dipf.SetDipfRules(strRules);

		nGroupIndex = -1;
		// The check receives every argument by ref, so all of them are preset before the call;
		// nRetVal and nGroupIndex with -1.
		int nRetVal = - 1;
		int nValueArrayIndex = 0;
		bWarningOnly = false;
		nErrorTypeAttributes = 0;
		dValue = dLimit = -1;
		// nRetVal, the warning flag, the error attributes, the group index and the value/limit
		// pair come back by ref and are passed out unchanged; nValueArrayIndex is received but not
		// returned.
		dipf.CheckConsistencyAttributes(ref nRetVal, ref bWarningOnly, ref nErrorTypeAttributes, ref nGroupIndex, ref nValueArrayIndex, ref dValue, ref dLimit );

		{
			// Maps the package form type to a display name. SVVDFPT_FIDUSCIAL yields "FIDUCIAL",
			// and any value not listed falls to "UNDEFINED", the same as SVVDFPT_UNDEFINED.
			switch ( dipf.PackageFormType )
			{
				case SvDipfPackageFormType.SVVDFPT_BARCODE:
				{
					strDipfType = "BARCODE";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_BAREDIE:
				{
					strDipfType = "BAREDIE";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_BGA:
				{
					strDipfType = "BGA";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_CCGA:
				{
					strDipfType = "CCGA";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_CHIP:
				{
					strDipfType = "CHIP";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_CONNECTORS:
				{
					strDipfType = "CONNECTORS";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_DPACK:
				{
					strDipfType = "DPACK";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_ECV:
				{
					strDipfType = "ECV";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_FIDUSCIAL:
				{
					strDipfType = "FIDUCIAL";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_INKSPOT:
				{
					strDipfType = "INKSPOT";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_PCB_DETECTION:
				{
					strDipfType = "PCB_DETECTION";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_MELF:
				{
					strDipfType = "MELF";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_MOULDED:
				{
					strDipfType = "MOULDED";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_NONSTANDARD:
				{
					strDipfType = "NONSTANDARD";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_NOZZLE:
				{
					strDipfType = "NOZZLE";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_PLCC:
				{
					strDipfType = "PLCC";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_POCKET:
				{
					strDipfType = "POCKET";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_QFP:
				{
					strDipfType = "QFP";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_SHIELD:
				{
					strDipfType = "SHIELD";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_SOCKETS:
				{
					strDipfType = "SOCKETS";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_SOJ:
				{
					strDipfType = "SOJ";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_SOT:
				{
					strDipfType = "SOT";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_SOxx:
				{
					strDipfType = "SOxx";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_UNDEFINED:
				{
					strDipfType = "UNDEFINED";
					break;
				}
				case SvDipfPackageFormType.SVVDFPT_PCBREGION:
				{
					strDipfType = "PCBREGION";
					break;
				}									
				default:
				{
					strDipfType = "UNDEFINED";
					break;
				}
			} // end of switch (dipf.PackageFormType)		
		}
        return nRetVal;

    } // end of override int CheckConsistency()


	/// <summary>
	/// Applies strRules before reading RequiredVersion, the same order CheckConsistency uses.
	/// Unlike CheckConsistency, it leaves TargetVersion as it is.
	/// </summary>
	public string GetMinSVVersion(SvDipfCom.ISvDipf dipf, string strRules)
	{
		dipf.SetDipfRules(strRules);
		return dipf.RequiredVersion;
	} // end of GetMinSVVersion()


} // end of class CheckDipfConsistPIII



#region Exception classes

class CheckCamException : Exception
{
	public string m_strInfo;

	/// <summary>
	/// Replaces the default Exception text, so the returned string holds only this prefix and
	/// m_strInfo, without a message or stack trace.
	/// </summary>
	public override string ToString() {return "Exception checking camera: " + m_strInfo;}

} // end of class CheckCamException


class CheckConsistException : Exception
{
	public string m_strInfo;

	public override string ToString() {return "Exception checking consistency: " + m_strInfo;}

} // end of class CheckConsistException


#endregion exeption classes

}
