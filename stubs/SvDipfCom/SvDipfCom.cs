// Stand-in for the maker's DIPF COM library (assembly SvDipfCom), which no package registry
// serves. It holds only the members that VTCMDLL calls and reads its own plain DIPF XML:
//   <DIPF PackageFormType="SV_DPT_CHIP" SizeX="3.2" SizeY="1.6" Complete="true">
//     <Group LeadFeatureType="SV_FEATURE_QFP" NumberOfLeads="2" Pitch="2.8" LeadSizeX="0.5" LeadSizeY="1.6"/>
//     <GlueDot Adaptive="true"/>
//   </DIPF>
// A scalar member is the attribute of the same name (absent: 0 / false; numbers in invariant
// culture; enums by name). Rules and features are evaluated from the XML given to SetDipfRules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SvDipfCom
{
    public enum SvDipfPackageFormType
    {
        SVVDFPT_UNDEFINED,
        BARCODE, BOARD, CONNECTOR, FIDUCIAL, FRAME, GENERIC, MELF, PIN, PLCC, POCKET, RIVET, SHIELD, SOT, SURF_MOUNT, TAB,
        SVDPF_ALUTANTALUM, SVDPF_BALLGRID_ARRAY, SVDPF_CHIP_SHAPE_COMPONENT, SVDPF_DRY_BGA, SVDPF_FLIP_CHIP_BGA, SVDPF_MELF,
        SVDPF_QFP_BGA, SVDPF_QUAD, SVDPF_SOP, SVDPF_SOT, SVDPF_SSOP, SVDPF_TALL_CHIP_SHAPE_COMPONENT, SVDPF_TANTALUM,
        SVDPF_TSOP, SVDPF_VQFP_BGA,
        SVVDFPT_BARCODE, SVVDFPT_BAREDIE, SVVDFPT_BGA, SVVDFPT_CCGA, SVVDFPT_CHIP, SVVDFPT_CONNECTORS, SVVDFPT_DPACK,
        SVVDFPT_ECV, SVVDFPT_FIDUSCIAL, SVVDFPT_INKSPOT, SVVDFPT_MELF, SVVDFPT_MOULDED, SVVDFPT_NONSTANDARD,
        SVVDFPT_NOZZLE, SVVDFPT_PCBREGION, SVVDFPT_PCB_DETECTION, SVVDFPT_PLCC, SVVDFPT_QFP, SVVDFPT_SHIELD,
        SVVDFPT_SOCKETS, SVVDFPT_SOJ, SVVDFPT_SOT, SVVDFPT_SOxx,
        SV_DPT_CALCULATION, SV_DPT_CHIP, SV_DPT_CYLINDER, SV_DPT_FINEPITCH_LEAD, SV_DPT_GULLWING, SV_DPT_LINEAR_ARR,
        SV_DPT_LP_DIE_RECOG, SV_DPT_LP_P2_LID, SV_DPT_LP_PCB_INSPECT, SV_DPT_LP_WAFER_MAP, SV_DPT_LP_WIRE_INSPECT,
        SV_DPT_MELF_DIODE, SV_DPT_MLCC, SV_DPT_MULTIPLE_GRP, SV_DPT_NONSTANDARD, SV_DPT_PLCC, SV_DPT_POLARITY_MURATA,
        SV_DPT_POLARITY_TAJO_CERAMIC, SV_DPT_POLARITY_TAJO_PHOTO, SV_DPT_POLARITY_TAJO_TANTAL, SV_DPT_QFN, SV_DPT_QFP,
        SV_DPT_SPECIAL, SV_DPT_THT_PIN, SV_DPT_TRANSLUCENT_LEAD2D, SV_DPT_TRANSLUCENT_LEAD3D, SV_DPT_TRANSP_BULK_2D,
        SV_DPT_TRANSP_BULK_3D, SV_DPT_UNIVERSAL,
        // one pocket form under the three names the callers use
        SVDPF_POCKET_SHAPE_COMPONENT = POCKET,
        SVVDFPT_POCKET = POCKET
    }

    public enum SvDipfLeadFeatureType
    {
        BALL, BLOB, CARRIER_FRAME, COLUMN, CORNER, CROSS, GULLWING, GULLWING_5SIDED, LEADFRAME_SIDE, LEADFRAME_TOP,
        POSTBOND, RING, SHIELD_2W_OPEN_CORNER,
        SVVDFT_BALL, SVVDFT_CASTELLATION, SVVDFT_COLUMN, SVVDFT_ERJTHICK, SVVDFT_FCGULLWING, SVVDFT_GULLWING,
        SVVDFT_PINGRIDARRAY, SVVDFT_PINTHROUGH, SVVDFT_PINTHROUGHLIMACON,
        SV_FEATURE_BALL, SV_FEATURE_BARCODE, SV_FEATURE_BGA_BALL, SV_FEATURE_CORNER, SV_FEATURE_CROSS,
        SV_FEATURE_DATAMATRIX, SV_FEATURE_MATCH_CONCAVE, SV_FEATURE_MATCH_CORNER, SV_FEATURE_MATCH_CROSS,
        SV_FEATURE_QFP, SV_FEATURE_THT_FEATURE_ELLIP, SV_FEATURE_THT_FEATURE_SQUARE, SV_FEATURE_WAFERCARRIER
    }

    /// <summary>
    /// Bits of ISvDipf.MeasurementDepth; 2 (MM inspection) and 16 (face down) are read directly.
    /// </summary>
    public static class MeasurementDepths
    {
        public const int eFluxInspect = 4;
    }

    public interface ISvDipfGroup
    {
        SvDipfLeadFeatureType LeadFeatureType { get; }
        int NumberOfLeads { get; }
        double Angle { get; }
        double Pitch { get; }
        double GroupPitch { get; }
        bool IsGroupGrid { get; }
        double LeadSizeX { get; }
        double LeadSizeY { get; }
        double LeadDiameter { get; }
        double LeadContactX { get; }
        double FeatureSizeTolX { get; }
        double FeatureSizeTolY { get; }
        bool FeatureOpen { get; }
        double FeatureThickness { get; }
        double CrossStrokeWidth { get; }
        double CrossStrokeWidthTol { get; }
        double CrossExtension { get; }
        double CrossExtensionTol { get; }
        int CarrierNumberOfEdges { get; }
        int ComputeActualNumberOfLeads();
        int GetEdgelCount();
        double GetLeadX(int nLead);
        double GetLeadY(int nLead);
        void FiducialSizeXLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialSizeYLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialSizeTolXLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialSizeTolYLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialThicknessLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialStrokeWidthLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialStrokeWidthTolLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialExtensionLimits(ref double dMin, ref double dMax, ref double dDefault);
        void FiducialExtensionTolLimits(ref double dMin, ref double dMax, ref double dDefault);
    }

    public interface ISvDipf
    {
        SvDipfPackageFormType PackageFormType { get; set; }
        double SizeX { get; }
        double SizeY { get; }
        bool Complete { get; }
        bool CheckChipping { get; }
        bool CheckPin1FeatureWithComponentCamera { get; }
        bool OscHandling { get; }
        int MeasurementDepth { get; }
        int FiducialEvaluationMode { get; }
        double X0WithTol { get; }
        double X1WithTol { get; }
        double Y0WithTol { get; }
        double Y1WithTol { get; }
        double X0WithoutBody { get; }
        double X1WithoutBody { get; }
        double Y0WithoutBody { get; }
        double Y1WithoutBody { get; }
        int GroupsCount { get; }
        string TargetVersion { get; set; }
        string RequiredVersion { get; }
        ISvDipfGroup MoveToGroup(int nGroup);
        string LoadDipfAsXML(string strXML);
        string GetDipfAsXML();
        double GetFocusRange();
        bool GetGlueDotAttributes(int nIndex, ref bool bAdaptive, ref double dTimeToF, ref double dHeightMin, ref double dHeightMax,
            ref double dHeightDif, ref double dFidTileX, ref double dFidTileY, ref double dAngleStep);
        void OppositeGullwings(ref bool bFound, ref double dDistance);
        void SetDipfRules(string strRules);
        void UseStereoMatchRules(bool bUse);
        void UseFluxRefRules(bool bUse);
        void CheckConsistencyAttributes(ref int nCode, ref bool bWarningOnly, ref int nErrorType, ref int nGroupIndex,
            ref int nValueIndex, ref double dValue, ref double dLimit);
    }

    /// <summary>
    /// Reads the attributes of one element of the DIPF or of the rules.
    /// </summary>
    internal class CSvDipfXmlElement
    {
        internal XmlElement m_elem;

        internal CSvDipfXmlElement(XmlElement elem)
        {
            m_elem = elem;
        }

        internal double getDouble(string strName)
        {
            string strValue = m_elem.GetAttribute(strName);
            return strValue == "" ? 0.0 : Convert.ToDouble(strValue, CultureInfo.InvariantCulture);
        }

        internal double getDouble(string strName, double dDefault)
        {
            return m_elem.HasAttribute(strName) ? getDouble(strName) : dDefault;
        }

        internal int getInt(string strName)
        {
            return (int)getDouble(strName);
        }

        /// <summary>
        /// "true" or a non-zero number; absent or anything else is false.
        /// </summary>
        internal bool getBool(string strName)
        {
            string strValue = m_elem.GetAttribute(strName);
            double dValue;
            return strValue == "true" || strValue == "True"
                || (double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) && dValue != 0.0);
        }

        /// <summary>
        /// Value of an enum attribute by name; absent gives 0, an unknown name gives false.
        /// </summary>
        internal static bool parseEnum<T>(XmlElement elem, string strName, out T eValue) where T : struct, Enum
        {
            eValue = default(T);
            string strValue = elem.GetAttribute(strName);
            return strValue == "" || (Enum.TryParse(strValue, out eValue) && Enum.IsDefined(eValue));
        }
    }

    internal class CSvDipfGroup : CSvDipfXmlElement, ISvDipfGroup
    {
        // fiducial limits of the library: min, max, default (mm)
        private static readonly Dictionary<string, double[]> s_mapFiducialLimits = new Dictionary<string, double[]>
        {
            { "Size", new double[] { 0.3, 8.0, 1.0 } },
            { "SizeTol", new double[] { 0.0, 0.5, 0.1 } },
            { "Thickness", new double[] { 0.05, 2.0, 0.2 } },
            { "StrokeWidth", new double[] { 0.05, 2.0, 0.2 } },
            { "StrokeWidthTol", new double[] { 0.0, 0.5, 0.05 } },
            { "Extension", new double[] { 0.1, 8.0, 1.0 } },
            { "ExtensionTol", new double[] { 0.0, 0.5, 0.1 } }
        };

        public CSvDipfGroup(XmlElement elemGroup) : base(elemGroup)
        {
        }

        public SvDipfLeadFeatureType LeadFeatureType
        {
            get
            {
                SvDipfLeadFeatureType eType;
                parseEnum(m_elem, "LeadFeatureType", out eType);
                return eType;
            }
        }
        public int NumberOfLeads { get { return getInt("NumberOfLeads"); } }
        public double Angle { get { return getDouble("Angle"); } }
        public double Pitch { get { return getDouble("Pitch"); } }
        public double GroupPitch { get { return getDouble("GroupPitch"); } }
        public bool IsGroupGrid { get { return getBool("IsGroupGrid"); } }
        public double LeadSizeX { get { return getDouble("LeadSizeX"); } }
        public double LeadSizeY { get { return getDouble("LeadSizeY"); } }
        public double LeadDiameter { get { return getDouble("LeadDiameter"); } }
        public double LeadContactX { get { return getDouble("LeadContactX"); } }
        public double FeatureSizeTolX { get { return getDouble("FeatureSizeTolX"); } }
        public double FeatureSizeTolY { get { return getDouble("FeatureSizeTolY"); } }
        public bool FeatureOpen { get { return getBool("FeatureOpen"); } }
        public double FeatureThickness { get { return getDouble("FeatureThickness"); } }
        public double CrossStrokeWidth { get { return getDouble("CrossStrokeWidth"); } }
        public double CrossStrokeWidthTol { get { return getDouble("CrossStrokeWidthTol"); } }
        public double CrossExtension { get { return getDouble("CrossExtension"); } }
        public double CrossExtensionTol { get { return getDouble("CrossExtensionTol"); } }
        public int CarrierNumberOfEdges { get { return getInt("CarrierNumberOfEdges"); } }

        public int ComputeActualNumberOfLeads()
        {
            return NumberOfLeads;
        }

        public int GetEdgelCount()
        {
            return getInt("EdgelCount");
        }

        /// <summary>
        /// Leads start at the group's X,Y and follow each other by Pitch along Angle (degrees).
        /// </summary>
        public double GetLeadX(int nLead)
        {
            return getDouble("X") + nLead * Pitch * Math.Cos(Angle * Math.PI / 180.0);
        }

        public double GetLeadY(int nLead)
        {
            return getDouble("Y") + nLead * Pitch * Math.Sin(Angle * Math.PI / 180.0);
        }

        private static void getFiducialLimits(string strName, ref double dMin, ref double dMax, ref double dDefault)
        {
            double[] daLimits = s_mapFiducialLimits[strName];
            dMin = daLimits[0];
            dMax = daLimits[1];
            dDefault = daLimits[2];
        }

        public void FiducialSizeXLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("Size", ref dMin, ref dMax, ref dDefault); }
        public void FiducialSizeYLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("Size", ref dMin, ref dMax, ref dDefault); }
        public void FiducialSizeTolXLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("SizeTol", ref dMin, ref dMax, ref dDefault); }
        public void FiducialSizeTolYLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("SizeTol", ref dMin, ref dMax, ref dDefault); }
        public void FiducialThicknessLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("Thickness", ref dMin, ref dMax, ref dDefault); }
        public void FiducialStrokeWidthLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("StrokeWidth", ref dMin, ref dMax, ref dDefault); }
        public void FiducialStrokeWidthTolLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("StrokeWidthTol", ref dMin, ref dMax, ref dDefault); }
        public void FiducialExtensionLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("Extension", ref dMin, ref dMax, ref dDefault); }
        public void FiducialExtensionTolLimits(ref double dMin, ref double dMax, ref double dDefault) { getFiducialLimits("ExtensionTol", ref dMin, ref dMax, ref dDefault); }
    }

    public class CSvDipfComImpl : ISvDipf
    {
        private CSvDipfXmlElement m_dipf;
        private XmlNodeList m_listGroups;
        private XmlNodeList m_listRules;
        private string m_strTargetVersion;
        private bool m_bStereoMatchRules;
        private bool m_bFluxRefRules;

        /// <summary>
        /// Returns null on success, else the error text; the DIPF loaded before stays.
        /// </summary>
        public string LoadDipfAsXML(string strXML)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(strXML);
            }
            catch (XmlException ex)
            {
                return "DIPF is no valid XML: " + ex.Message;
            }
            SvDipfPackageFormType eForm;
            if (!CSvDipfXmlElement.parseEnum(doc.DocumentElement, "PackageFormType", out eForm))
            {
                return "Unknown PackageFormType: " + doc.DocumentElement.GetAttribute("PackageFormType");
            }
            foreach (XmlElement elemGroup in doc.DocumentElement.GetElementsByTagName("Group"))
            {
                SvDipfLeadFeatureType eFeature;
                if (!CSvDipfXmlElement.parseEnum(elemGroup, "LeadFeatureType", out eFeature))
                {
                    return "Unknown LeadFeatureType: " + elemGroup.GetAttribute("LeadFeatureType");
                }
            }
            m_dipf = new CSvDipfXmlElement(doc.DocumentElement);
            m_listGroups = m_dipf.m_elem.GetElementsByTagName("Group");
            return null;
        }

        public string GetDipfAsXML()
        {
            return m_dipf.m_elem.OuterXml;
        }

        public SvDipfPackageFormType PackageFormType
        {
            get
            {
                SvDipfPackageFormType eForm;
                CSvDipfXmlElement.parseEnum(m_dipf.m_elem, "PackageFormType", out eForm);
                return eForm;
            }
            set { m_dipf.m_elem.SetAttribute("PackageFormType", value.ToString()); }
        }
        public double SizeX { get { return m_dipf.getDouble("SizeX"); } }
        public double SizeY { get { return m_dipf.getDouble("SizeY"); } }
        public bool Complete { get { return m_dipf.getBool("Complete"); } }
        public bool CheckChipping { get { return m_dipf.getBool("CheckChipping"); } }
        public bool CheckPin1FeatureWithComponentCamera { get { return m_dipf.getBool("CheckPin1FeatureWithComponentCamera"); } }
        public bool OscHandling { get { return m_dipf.getBool("OscHandling"); } }
        public int MeasurementDepth { get { return m_dipf.getInt("MeasurementDepth"); } }
        public int FiducialEvaluationMode { get { return m_dipf.getInt("FiducialEvaluationMode"); } }
        // extents: the attribute when given, else the body centred on the origin
        public double X0WithTol { get { return m_dipf.getDouble("X0WithTol", -SizeX / 2.0); } }
        public double X1WithTol { get { return m_dipf.getDouble("X1WithTol", SizeX / 2.0); } }
        public double Y0WithTol { get { return m_dipf.getDouble("Y0WithTol", -SizeY / 2.0); } }
        public double Y1WithTol { get { return m_dipf.getDouble("Y1WithTol", SizeY / 2.0); } }
        public double X0WithoutBody { get { return m_dipf.getDouble("X0WithoutBody", -SizeX / 2.0); } }
        public double X1WithoutBody { get { return m_dipf.getDouble("X1WithoutBody", SizeX / 2.0); } }
        public double Y0WithoutBody { get { return m_dipf.getDouble("Y0WithoutBody", -SizeY / 2.0); } }
        public double Y1WithoutBody { get { return m_dipf.getDouble("Y1WithoutBody", SizeY / 2.0); } }
        public int GroupsCount { get { return m_listGroups.Count; } }

        public ISvDipfGroup MoveToGroup(int nGroup)
        {
            return new CSvDipfGroup((XmlElement)m_listGroups[nGroup]);
        }

        public double GetFocusRange()
        {
            return m_dipf.getDouble("FocusRange");
        }

        public bool GetGlueDotAttributes(int nIndex, ref bool bAdaptive, ref double dTimeToF, ref double dHeightMin, ref double dHeightMax,
            ref double dHeightDif, ref double dFidTileX, ref double dFidTileY, ref double dAngleStep)
        {
            XmlNodeList listGlueDots = m_dipf.m_elem.GetElementsByTagName("GlueDot");
            if (nIndex >= listGlueDots.Count)
            {
                return false;
            }
            CSvDipfXmlElement glueDot = new CSvDipfXmlElement((XmlElement)listGlueDots[nIndex]);
            bAdaptive = glueDot.getBool("Adaptive");
            dTimeToF = glueDot.getDouble("TimeToF");
            dHeightMin = glueDot.getDouble("HeightMin");
            dHeightMax = glueDot.getDouble("HeightMax");
            dHeightDif = glueDot.getDouble("HeightDif");
            dFidTileX = glueDot.getDouble("FidTileX");
            dFidTileY = glueDot.getDouble("FidTileY");
            dAngleStep = glueDot.getDouble("AngleStep");
            return true;
        }

        /// <summary>
        /// Finds two GULLWING groups whose angles lie 180 degrees apart and gives the distance of
        /// their origins.
        /// </summary>
        public void OppositeGullwings(ref bool bFound, ref double dDistance)
        {
            bFound = false;
            for (int i = 0; i < GroupsCount; i++)
            {
                for (int j = i + 1; j < GroupsCount; j++)
                {
                    ISvDipfGroup grp1 = MoveToGroup(i);
                    ISvDipfGroup grp2 = MoveToGroup(j);
                    if (grp1.LeadFeatureType == SvDipfLeadFeatureType.GULLWING && grp2.LeadFeatureType == SvDipfLeadFeatureType.GULLWING
                        && Math.Abs(Math.Abs(grp1.Angle - grp2.Angle) - 180.0) < 0.001)
                    {
                        bFound = true;
                        dDistance = Math.Sqrt(Math.Pow(grp1.GetLeadX(0) - grp2.GetLeadX(0), 2) + Math.Pow(grp1.GetLeadY(0) - grp2.GetLeadY(0), 2));
                        return;
                    }
                }
            }
        }

        public string TargetVersion
        {
            get { return m_strTargetVersion; }
            set { m_strTargetVersion = value; }
        }

        /// <summary>
        /// Keeps every Rule and Feature element of the fragment, in document order.
        /// </summary>
        public void SetDipfRules(string strRules)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<DipfRules>" + strRules + "</DipfRules>");
            m_listRules = doc.SelectNodes("//Rule | //Feature");
        }

        public void UseStereoMatchRules(bool bUse)
        {
            m_bStereoMatchRules = bUse;
        }

        public void UseFluxRefRules(bool bUse)
        {
            m_bFluxRefRules = bUse;
        }

        /// <summary>
        /// A Feature applies to every DIPF, or, with a Value, when that DIPF attribute is set.
        /// </summary>
        private bool isFeatureApplying(XmlElement elemFeature)
        {
            return !elemFeature.HasAttribute("Value") || m_dipf.getBool(elemFeature.GetAttribute("Value"));
        }

        /// <summary>
        /// The highest version of the applying features ("x.y.z"), empty if none applies.
        /// </summary>
        public string RequiredVersion
        {
            get
            {
                Version version = null;
                foreach (XmlElement elemFeature in m_listRules)
                {
                    if (elemFeature.Name == "Feature" && isFeatureApplying(elemFeature))
                    {
                        Version curVersion = new Version(elemFeature.GetAttribute("Version"));
                        if (version == null || curVersion > version)
                        {
                            version = curVersion;
                        }
                    }
                }
                return version == null ? "" : version.ToString();
            }
        }

        /// <summary>
        /// Reports the first broken entry: an applying feature above the target version, or a
        /// rule value below Min (error type 16) or above Max (32); 1 marks a rule limited to a
        /// package form, 2 a group rule. Nothing broken gives code 0 and group index -1.
        /// </summary>
        public void CheckConsistencyAttributes(ref int nCode, ref bool bWarningOnly, ref int nErrorType, ref int nGroupIndex,
            ref int nValueIndex, ref double dValue, ref double dLimit)
        {
            nCode = 0;
            bWarningOnly = false;
            nErrorType = 0;
            nGroupIndex = -1;
            foreach (XmlElement elemRule in m_listRules)
            {
                CSvDipfXmlElement rule = new CSvDipfXmlElement(elemRule);
                int nRuleCode = rule.getInt("Code");
                bool bRuleWarning = rule.getBool("Warning");
                if (elemRule.Name == "Feature")
                {
                    if (isFeatureApplying(elemRule) && new Version(elemRule.GetAttribute("Version")) > new Version(m_strTargetVersion))
                    {
                        nCode = nRuleCode;
                        bWarningOnly = bRuleWarning;
                        return;
                    }
                    continue;
                }

                string strMode = elemRule.GetAttribute("Mode");
                SvDipfPackageFormType eForm;
                if ((strMode == "StereoMatch" && !m_bStereoMatchRules) || (strMode == "FluxRef" && !m_bFluxRefRules)
                    || (elemRule.HasAttribute("PackageFormType") && (!CSvDipfXmlElement.parseEnum(elemRule, "PackageFormType", out eForm) || eForm != PackageFormType)))
                {
                    continue;
                }

                List<CSvDipfXmlElement> listChecked = new List<CSvDipfXmlElement>();
                if (rule.getBool("Group"))
                {
                    for (int i = 0; i < GroupsCount; i++)
                    {
                        listChecked.Add((CSvDipfGroup)MoveToGroup(i));
                    }
                }
                else
                {
                    listChecked.Add(m_dipf);
                }

                for (int i = 0; i < listChecked.Count; i++)
                {
                    double dCurValue = listChecked[i].getDouble(elemRule.GetAttribute("Value"));
                    int nType = 0;
                    if (elemRule.HasAttribute("Min") && dCurValue < rule.getDouble("Min"))
                    {
                        nType = 16;
                        dLimit = rule.getDouble("Min");
                    }
                    else if (elemRule.HasAttribute("Max") && dCurValue > rule.getDouble("Max"))
                    {
                        nType = 32;
                        dLimit = rule.getDouble("Max");
                    }
                    if (nType != 0)
                    {
                        nCode = nRuleCode;
                        bWarningOnly = bRuleWarning;
                        nErrorType = nType | (elemRule.HasAttribute("PackageFormType") ? 1 : 0);
                        if (rule.getBool("Group"))
                        {
                            nErrorType |= 2;
                            nGroupIndex = i;
                        }
                        nValueIndex = 0;
                        dValue = dCurValue;
                        return;
                    }
                }
            }
        }
    }
}
