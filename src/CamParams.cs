/*
 * Holds the optical limits and a rules XML string for each camera type, and loads a table of them
 * from an XML resource. CamParamManager.parseStringResource builds one CamParams for each child of
 * the document's first node and appends it to its list. Each entry is read from Type, FOV,
 * Resolution, an optional FeatureSizeStereo and Rules. getCamParams then looks an entry up by
 * camera type and returns a copy. CamParams also sorts camera types into families through its
 * is...Type predicates and compares instances field by field.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace VTCMDLL
{
    internal class CamParams
    {
        /// <summary>
        /// CT_UNDEFINED until a constructor, the camType setter or the XML loader sets it.
        /// </summary>
        private CamType eCamType;
        private double dResX;
        private double dResY;

        private double dMinBallSize;
        private double dMinLeadWidth;
        private double dMinBallPitch;
        private double dMinLeadPitch;

        private double dFOVX;
        private double dFOVY;

        private double dMinFeatureSizeStereo;

        /// <summary>
        /// Outer XML of the camera's Rules element; null until addRulesString or the copy
        /// constructor sets it.
        /// </summary>
        private string m_strRules;

        /// <summary>
        /// All numeric limits stay 0 and the rules string stays null; parseStringResource fills
        /// them in through the setters afterwards.
        /// </summary>
        public CamParams()
        {
            eCamType = CamType.CT_UNDEFINED;
        }

        public CamParams(CamType camType,
            double resX, double resY,
            double minBallSize,
            double minLeadWidth,
            double minBallPitch,
            double minLeadPitch,
            double fovX,
            double fovY)
        {
            eCamType = camType;
            dResX = resX;
            dResY = resY;

            dMinBallSize = minBallSize;
            dMinLeadWidth = minLeadWidth;
            dMinBallPitch = minBallPitch;
            dMinLeadPitch = minLeadPitch;

            dFOVX = fovX;
            dFOVY = fovY;

            // The stereo minimum feature size is derived rather than passed in: a ball size of 0.1
            // gives 0.2. This constructor leaves the rules string null.
            dMinFeatureSizeStereo = 2.0 * minBallSize;
        }

        /// <summary>
        /// Copies every field, the rules string included, so the result compares equal to src under
        /// ==.
        /// </summary>
        public CamParams(CamParams src)
        {
            eCamType = src.camType;
            dResX = src.resX;
            dResY = src.resY;

            dMinBallSize = src.minBallSize;
            dMinLeadWidth = src.minLeadWidth;
            dMinBallPitch = src.minBallPitch;
            dMinLeadPitch = src.minLeadPitch;

            dFOVX = src.fovX;
            dFOVY = src.fovY;

            minFeatureSizeStereo = src.minFeatureSizeStereo;

            m_strRules = src.m_strRules;
        }

        public CamType camType
        {
            get { return eCamType; }
            set { eCamType = value; }
        }
        public double resX
        {
            get { return dResX; }
            set { dResX = value; }
        }
        public double resY
        {
            get { return dResY; }
            set { dResY = value; }
        }
        public double resMean
        {
            // Average of the two axis resolutions: 0.02 and 0.04 give 0.03.
            get { return (dResX + dResY) / 2.0; }
        }
        public double minBallSize
        {
            get { return dMinBallSize; }
            set { dMinBallSize = value; }
        }
        public double minLeadWidth
        {
            get { return dMinLeadWidth; }
            set { dMinLeadWidth = value; }
        }
        public double minBallPitch
        {
            get { return dMinBallPitch; }
            set { dMinBallPitch = value; }
        }
        public double minLeadPitch
        {
            get { return dMinLeadPitch; }
            set { dMinLeadPitch = value; }
        }
        public double minFeatureSizeStereo
        {
            get { return dMinFeatureSizeStereo; }
            set { dMinFeatureSizeStereo = value; }
        }
        public double fovX
        {
            get { return dFOVX; }
            set { dFOVX = value; }
        }
        public double fovY
        {
            get { return dFOVY; }
            set { dFOVY = value; }
        }

        public override bool Equals(System.Object obj)
        {
            // If parameter is null return false.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            CamParams c = (CamParams)obj;
            return (this == c);
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Two null references are equal; null and an instance are not.
        /// </summary>
        public static bool operator ==(CamParams p1, CamParams p2)
        {
            // Covers both the same instance and two nulls.
            if (System.Object.ReferenceEquals(p1, p2))
            {
                return true;
            }
            if (System.Object.ReferenceEquals(p1, null) || System.Object.ReferenceEquals(p2, null))
            {
                return false;
            }
            // Every stored field is compared, the rules string included, and doubles must match
            // exactly, with no tolerance.
            if (p1.camType != p2.camType)
            {
                return false;
            }
            if (p1.resX != p2.resX)
            {
                return false;
            }
            if (p1.resY != p2.resY)
            {
                return false;
            }
            if (p1.minBallSize != p2.minBallSize)
            {
                return false;
            }
            if (p1.minLeadWidth != p2.minLeadWidth)
            {
                return false;
            }
            if (p1.minBallPitch != p2.minBallPitch)
            {
                return false;
            }
            if (p1.minLeadPitch != p2.minLeadPitch)
            {
                return false;
            }
            if (p1.fovX != p2.fovX)
            {
                return false;
            }
            if (p1.fovY != p2.fovY)
            {
                return false;
            }
            if (p1.minFeatureSizeStereo != p2.minFeatureSizeStereo)
            {
                return false;
            }
            if (p1.m_strRules != p2.m_strRules)
            {
                return false;
            }
            return true;
        }

        public static bool operator !=(CamParams p1, CamParams p2)
        {
            return !(p1 == p2);
        }

        /// <summary>
        /// Replaces any earlier rules string. Null or empty is stored as given and later reported
        /// as absent by getRulesString.
        /// </summary>
        public void addRulesString(string strRules)
        {
            m_strRules = strRules;
        }

        /// <summary>
        /// Returns false with an empty string when the stored rules are null or empty; otherwise
        /// returns true with the stored XML.
        /// </summary>
        public bool getRulesString(out string strRules)
        {
            strRules = "";
            if (string.IsNullOrEmpty(m_strRules))
            {
                return false;
            }

            strRules = m_strRules;
            return true;
        }

        public bool isLPCamType()
        {
            if ((camType == CamType.CT_PCB_MC_DIG)
             || (camType == CamType.CT_PCB_MC_DIG_LIGHT)
             || (camType == CamType.CT_PCB_GIB_1MPIX_54))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same family as isLPCamType, but without CT_PCB_MC_DIG.
        /// </summary>
        public bool isLPCamTypeForPCBInspect()
        {
            if ((camType == CamType.CT_PCB_MC_DIG_LIGHT) || (camType == CamType.CT_PCB_GIB_1MPIX_54))
                return true;

            return false;
        }

        public bool isCoplanType()
        {
            if ((camType == CamType.CT_3DKOPLAN_AVP)
             || (camType == CamType.CT_KOPLAN_ILD)
             || (camType == CamType.CT_KOPLAN_ILD2200))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defined by exclusion: any type not matched by isLPCamType or isCoplanType, and not
        /// CT_SICUBE_BECAM, returns true, CT_UNDEFINED included.
        /// </summary>
        public bool isBECamType()
        {
            if (isLPCamType()
             || isCoplanType()
             || (camType == CamType.CT_SICUBE_BECAM))
            {
                return false;
            }

            return true;
        }

        public bool isStatBECamType()
        {
            if ((camType == CamType.CT_FC_STAT_DIG_XF)
             || (camType == CamType.CT_IC_HIGHRES_XF)
             || (camType == CamType.CT_IC_STAT_DIG_FD))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// All ten types here also get a nonzero segment offset in CheckCamera.GetMaxSegmentOffset.
        /// </summary>
        public bool isHeadBECamType()
        {
            if ((camType == CamType.CT_BE_VHS_6)
                || (camType == CamType.CT_BE_HS_STANDARD_X)
                || (camType == CamType.CT_BE_HS_HIGHEND_X)
                || (camType == CamType.CT_DSERIES_BE_01005)
                || (camType == CamType.CT_BE_CP20_HIGHRES)
                || (camType == CamType.CT_BE_CP20_5MPIX)
                || (camType == CamType.CT_BE_CPP_5MPIX)
                || (camType == CamType.CT_BE_HIGHRES_CMOS)
                || (camType == CamType.CT_BE_CP20P_STD_48)
                || (camType == CamType.CT_BE_CP20P_HR_49))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the two CP20P head types return true.
        /// </summary>
        public bool isAddImgWithoutFlashDelay()
        {
            if ((camType == CamType.CT_BE_CP20P_STD_48)
                || (camType == CamType.CT_BE_CP20P_HR_49))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Owns the CamParams loaded from XML. Entries are only ever added, in document order.
    /// </summary>
    internal class CamParamManager
    {
        private ArrayList m_listCamParams;

        public CamParamManager()
        {
            m_listCamParams = new ArrayList();
        }

        /// <summary>
        /// Loads strResource into doc, which replaces its content, and treats each child of the
        /// first node as a camera element. Returns false at the first missing Type, Properties,
        /// FOV, Resolution, X or Y attribute, or Rules element. Cameras parsed before that point
        /// stay in the list. Badly formed numbers throw from Convert instead of returning false.
        /// </summary>
        public bool parseStringResource(XmlDocument doc, string strResource, XmlNode elemFeatures)
        {
            doc.LoadXml(strResource);
            XmlElement elemCameras = (XmlElement)doc.FirstChild;

            // Parse camera preferences from xml
            if (elemCameras.HasChildNodes)
            {
                // A fixed en-US number format means decimals are read with a dot whatever the
                // machine's culture.
                NumberFormatInfo provider = new CultureInfo("en-US", false).NumberFormat;
                string strAttr;
                for (int i = 0; i < elemCameras.ChildNodes.Count; ++i)
                {
                    CamParams newCamParams = new CamParams();
                    XmlElement elemCamera = (XmlElement)elemCameras.ChildNodes[i];
                    if (elemCamera.HasAttribute("Type"))
                    {
                        strAttr = elemCamera.GetAttribute("Type");
                    }
                    else
                    {
                        return false;
                    }
                    // Type holds the integer value of the CamType enum. The cast does not check
                    // that the value names a defined member.
                    newCamParams.camType = (CamType)Convert.ToInt32(strAttr);

                    XmlElement elemProps = elemCamera["Properties"];
                    if (elemProps == null)
                    {
                        return false;
                    }

                    // FOV
                    XmlElement elemFOV = elemProps["FOV"];
                    if (elemFOV == null)
                    {
                        return false;
                    }
                    if (elemFOV.HasAttribute("X"))
                    {
                        strAttr = elemFOV.GetAttribute("X");
                    }
                    else
                    {
                        return false;
                    }
                    newCamParams.fovX = Convert.ToDouble(strAttr, provider);
                    if (elemFOV.HasAttribute("Y"))
                    {
                        strAttr = elemFOV.GetAttribute("Y");
                    }
                    else
                    {
                        return false;
                    }
                    newCamParams.fovY = Convert.ToDouble(strAttr, provider);
                    // Resolution
                    XmlElement elemRes = elemProps["Resolution"];
                    if (elemRes == null)
                    {
                        return false;
                    }
                    if (elemRes.HasAttribute("X"))
                    {
                        strAttr = elemRes.GetAttribute("X");
                    }
                    else
                    {
                        return false;
                    }
                    newCamParams.resX = Convert.ToDouble(strAttr, provider);
                    if (elemRes.HasAttribute("Y"))
                    {
                        strAttr = elemRes.GetAttribute("Y");
                    }
                    else
                    {
                        return false;
                    }
                    newCamParams.resY = Convert.ToDouble(strAttr, provider);
                    // FeatureSize
                    elemRes = elemProps["FeatureSizeStereo"];
                    // FeatureSizeStereo is optional. Without it, minFeatureSizeStereo keeps the 0
                    // from the default constructor.
                    if (elemRes != null)
                    {
                        if (elemRes.HasAttribute("Min"))
                        {
                            strAttr = elemRes.GetAttribute("Min");
                            newCamParams.minFeatureSizeStereo = Convert.ToDouble(strAttr, provider);
                        }
                    }

                    // camera specific rules (use attribute here)
                    XmlElement elemRules = elemCamera["Rules"];
                    if (elemRules == null)
                    {
                        return false;
                    }
                    // elemFeatures is placed inside Rules before the outer XML is captured, so the
                    // stored rules string contains the features XML. XmlNode.AppendChild requires
                    // elemFeatures to belong to doc.
                    elemRules.AppendChild(elemFeatures);
                    string strRulesOuterXML = elemRules.OuterXml;
                    newCamParams.addRulesString(strRulesOuterXML);

                    m_listCamParams.Add(newCamParams);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first entry of the matching type as a new copy, so changes by the caller
        /// leave the stored table untouched. Returns null and false when the type was not loaded.
        /// </summary>
        public bool getCamParams(CamType eCamType, out CamParams camParams)
        {
            foreach (CamParams cp in m_listCamParams)
            {
                if (cp.camType == eCamType)
                {
                    camParams = new CamParams(cp);
                    return true;
                }
            }
            camParams = null;
            return false;
        }
    }
}
