/*
 * Holds the "Manip" child elements of one manipulation node and answers yes/no and value queries
 * about them. deserializeManipString fills the list and clear empties it. Each query first calls
 * isEmpty, then walks the sections in document order, picking them by their SobRef attribute. For
 * nested model data, a query reaches into ParamXMLData/XMLData through getXMLManipObject. Most
 * numbers are parsed with a fixed en-US format held in m_nfi, and most queries catch a missing
 * element, a missing attribute or a failed parse and return false, -1 or the out-parameter
 * defaults instead.
 */
using System;
using System.Xml;
using System.Globalization;

namespace VTCMDLL
{
    /// <summary>
    /// PackageFormContainer.deserialize creates one instance per Manipulated element and stores it
    /// under that element's SST value.
    /// </summary>
    internal class ManipDataInfo
    {
        public ManipDataInfo()
        {
            // User overrides are disabled, so a value such as "2.5" parses with '.' as the decimal
            // point whatever the machine culture is.
            m_nfi = new CultureInfo("en-US", false).NumberFormat;
            // Starts with no sections, so every query reports empty until deserializeManipString
            // finds at least one Manip element.
            clear();
        }
        /// <summary>
        /// SelectNodes with a bare name matches only direct "Manip" children, not deeper ones. When
        /// curManip has no children the field is not touched at all. PackageFormContainer always
        /// calls this on a freshly constructed instance.
        /// </summary>
        public bool deserializeManipString(XmlNode curManip)
        {
            if(curManip.HasChildNodes)
            {
                m_elemManipSections = curManip.SelectNodes("Manip");
				// An empty match list is still stored here; isEmpty treats it the same as null.
				if (m_elemManipSections == null || m_elemManipSections.Count < 1)
					return false;
            }
            else
            {
                return false;
            }
            return true;
        }
        public bool isEmpty()
        {
            // A null list (never loaded or cleared) and a zero-length list both count as empty,
            // and every query relies on this check before iterating.
            if (m_elemManipSections == null || m_elemManipSections.Count < 1)
                return true;
            return false;
        }
        // true, if manipulation data contain pattern match set for key
        // 'manipUsePatternMatching'
        public bool checkManipUsePatternMatching()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                // Only sections whose SobRef equals the key are read; their first child is taken
                // as the value text and its InnerText is parsed as an integer.
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                    if (sobRef != null && sobRef.Value == "manipUsePatternMatching")
                    {
                        XmlNode child = curMS.FirstChild; // text node
                        if (child != null)
                        {
                            int usePatternMatching = 0;

                            // A non-integer value is swallowed here and the loop moves on to the
                            // next matching section. The first parseable value ends the search:
                            // "1" gives true, while "0" or "2" give false.
                            try
                            {
                                usePatternMatching = Convert.ToInt32(child.InnerText);
                                if(usePatternMatching == 1)
                                {
                                    bReturn = true;
                                }
                                else
                                {
                                    bReturn = false;
                                }
                                break;
                            }
                            catch (Exception)
                            {
                                bReturn = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }
        /// <summary>
        /// Returns the element named strManipObjectName under ParamXMLData/XMLData of the given
        /// section, but only when that section's SobRef equals strSobRefName; otherwise it returns
        /// null. The stored list is used only through the isEmpty check.
        /// </summary>
        public XmlElement getXMLManipObject(XmlNode curManipSection,String strSobRefName, String strManipObjectName)
        {
            XmlElement retval = null;
            bool bIsValid = false;
            if (isEmpty())
                return null;

            try
            {
                XmlAttribute sobRef = (XmlAttribute)curManipSection.Attributes.GetNamedItem("SobRef");
                if (sobRef != null && sobRef.Value == strSobRefName)
                {
					// The XmlNode indexer yields null for a missing child, so a missing
					// ParamXMLData or XMLData makes the next indexer throw NullReferenceException.
					// The catch turns that into null, exactly like a missing object.
					retval = curManipSection["ParamXMLData"]["XMLData"][strManipObjectName];
					if (retval != null)
						bIsValid = true;
                }
            }
            catch (Exception)
            {
                bIsValid = false;
            }

			if (!bIsValid)
				return null;

            return retval;
        }
        // looking for manipPatternMatchModel, with template size > 3Px in both directions
        public bool containsPatternMatchModels()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                // Each section is tried twice: first a single PatternMatchModel, then every
                // PatternMatchModel inside PatternMatchAlternativeModelVector. The first model
                // with both template sizes above 3 ends the search with true.
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    double dUnionPatternWidthMax = 0;
                    double dUnionPatternHeightMax = 0;

                    XmlNode PatternMatchModel = getXMLManipObject(curMS, "manipPatternMatchModel", "PatternMatchModel");
                    if (PatternMatchModel != null)
                    {
                        // If a size attribute is missing, GetNamedItem returns null and the
                        // InnerText access throws. The outer catch then gives false for the whole
                        // call, even if a later section would have qualified.
                        dUnionPatternWidthMax = Convert.ToDouble(
                            PatternMatchModel.Attributes.GetNamedItem("TemplateSizeX").InnerText, m_nfi);
                        dUnionPatternHeightMax = Convert.ToDouble(
                            PatternMatchModel.Attributes.GetNamedItem("TemplateSizeY").InnerText, m_nfi);

                        // Both sides must exceed 3: 4 by 4 passes, while 4 by 3 or 3 by 10 does
                        // not.
                        if (dUnionPatternWidthMax > 3 && dUnionPatternHeightMax > 3)
                        {
                            bReturn = true;
                            break;
                        }
                    }

					XmlElement AlternativePatternMatchModels = getXMLManipObject(curMS, "manipPatternMatchModel", "PatternMatchAlternativeModelVector");
					if (AlternativePatternMatchModels != null)
                    {
						// GetElementsByTagName searches all descendants of the vector, not only
						// its direct children.
						XmlNodeList nl = AlternativePatternMatchModels.GetElementsByTagName("PatternMatchModel");
                        foreach (XmlNode curPMModel in nl)
                        {
                            dUnionPatternWidthMax = Convert.ToDouble(
                            curPMModel.Attributes.GetNamedItem("TemplateSizeX").InnerText, m_nfi);
                            dUnionPatternHeightMax = Convert.ToDouble(
                                curPMModel.Attributes.GetNamedItem("TemplateSizeY").InnerText, m_nfi);

                            if (dUnionPatternWidthMax > 3 && dUnionPatternHeightMax > 3)
                            {
                                bReturn = true;
                                break;
                            }
                        }
						// The inner break leaves only the model loop, so this second test is what
						// stops the section loop.
						if (bReturn)
							break;
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }
        // looking for manipCheckPCBModel
        public bool containsPCBInspectModels()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode CheckPCBModel = getXMLManipObject(curMS, "manipCheckPCBModel", "CheckPCBModel");
                    if (CheckPCBModel != null)
                    {
                        bReturn = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        //Falls vorhanden, Flag StereoMatchActive abfragen
        public bool checkManipStereoActive()
        {
            bool bvalue = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode StereoMatchModel = getXMLManipObject(curMS, "manipStereoMatchData", "StereoMatchXmlModel");
                    if (StereoMatchModel != null)
                    {
                        // Convert.ToBoolean(string) accepts only "True" or "False" in any letter
                        // case. Text such as "1" throws FormatException and, like a missing
                        // attribute, ends the whole call with false.
                        bool bUse = Convert.ToBoolean(
                            StereoMatchModel.Attributes.GetNamedItem("StereoMatchActive").InnerText);

                        if (bUse)
                        {
                            bvalue = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bvalue = false;
            }

            return bvalue;
        }

        //Arbeitsgang Stereotest mit Microscanning-Faktor (evtl ein Liste im DIPF),Default = 1
        public bool getStereoMicroScanFac(out long nMicroscanFac)
        {
            bool bReturn = false;
            nMicroscanFac = 1;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode StereoMatchModel = getXMLManipObject(curMS, "manipStereoMatchData", "StereoMatchXmlModel");
                    if (StereoMatchModel != null)
                    {
                        bool bUse = Convert.ToBoolean(
                            StereoMatchModel.Attributes.GetNamedItem("StereoMatchActive").InnerText);

                        if (bUse)
                        {
                            bReturn = true;

                            nMicroscanFac = Convert.ToInt64(
                                StereoMatchModel.Attributes.GetNamedItem("MicroScan").InnerText, m_nfi);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // bReturn was already set to true before MicroScan was parsed, so it must be reset
                // here: a bad MicroScan gives false and factor 1.
                bReturn = false;
                nMicroscanFac = 1;
            }

            return bReturn;
        }
        //check if stereo method needs upsampling
        //The return value slightly changes the scanning procedure because
        //according to the Microscan factor the camera is scanning individual lines only for stereo method
        public bool isStereoUpsamplingForced()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode StereoMatchModel = getXMLManipObject(curMS, "manipStereoMatchData", "StereoMatchXmlModel");
                    if (StereoMatchModel != null)
                    {
                        bool bUse = Convert.ToBoolean(
                            StereoMatchModel.Attributes.GetNamedItem("StereoMatchActive").InnerText);

                        if (bUse)
                        {
                            bReturn = Convert.ToBoolean(
                                StereoMatchModel.Attributes.GetNamedItem("UseUpsamplingImage").InnerText);

                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }
		//Arbeitsgang Stereotest Gantrybewegung im Bezug zum virtuellen Nullpunkt des DIPF
		//bzw als Offset bei Bewegung zur letzten Position
		public bool getStereoGantryMoveXY(out double dMoveX, out double dMoveY)
        {
            bool bReturn = false;
            dMoveX = dMoveY = 0;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode StereoMatchModel = getXMLManipObject(curMS, "manipStereoMatchData", "StereoMatchXmlModel");
                    if (StereoMatchModel != null)
                    {
                        bool bUse = Convert.ToBoolean(
                            StereoMatchModel.Attributes.GetNamedItem("StereoMatchActive").InnerText);

                        if (bUse)
                        {
                            bReturn = true;

                            dMoveX = Convert.ToDouble(
                                StereoMatchModel.Attributes.GetNamedItem("MoveMmX").InnerText, m_nfi);
                            dMoveY = Convert.ToDouble(
                                StereoMatchModel.Attributes.GetNamedItem("MoveMmY").InnerText, m_nfi);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
                dMoveX = dMoveY = 0;
            }

            return bReturn;
        }

        //opticscheck: checks, wether PCB inspection models are teached and valid.
        public bool isPCBInspectModelValid()
        {
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode PcbInspectModel = getXMLManipObject(curMS, "manipCheckPCBModel", "CheckPCBModel");

                    if (PcbInspectModel != null)
                    {
                        // A missing or non-integer TeachState throws, and the catch returns false.
                        long lTeachState = Convert.ToInt64(PcbInspectModel.Attributes.GetNamedItem("TeachState").InnerText);

                        if (lTeachState == 2) // state teached: 2
                            return true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        //opticscheck: checks, wether PCB inspection model uses red light
        //needed for registration, when "check last teach position" is deactivated
        public bool usesPCBInspectRedIllum()
        {
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode PcbInspectModel = getXMLManipObject(curMS, "manipCheckPCBModel", "CheckPCBModel");

                    if (PcbInspectModel != null)
                    {
                        long lRedIllumIntensity = Convert.ToInt64(PcbInspectModel.Attributes.GetNamedItem("RedIllumIntensity").InnerText);

                        if (lRedIllumIntensity > 0) // red light
                            return true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }
        /// <summary>
        /// Fills the user-defined region sizes and teach offsets from the first CheckPCBModel.
        /// Sizes default to -1 and offsets to 0. True is returned even when no section holds such a
        /// model, so a size of -1 is how a caller tells that case apart. False means either no
        /// sections or a parse failure.
        /// </summary>
        public bool getPCBInspectModelUserdefRegSize(out double dUserdefSizeX, out double dUserdefSizeY, 
            out double dUserdefOffsetX, out double dUserdefOffsetY)
        {
            dUserdefSizeX = dUserdefSizeY = -1;
            dUserdefOffsetX = dUserdefOffsetY = 0;

            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode PcbInspectModel = getXMLManipObject(curMS, "manipCheckPCBModel", "CheckPCBModel");

                    if (PcbInspectModel != null)
                    {
                        dUserdefSizeX = Convert.ToDouble(PcbInspectModel.Attributes.GetNamedItem("UserdefInspectRegionSizeX").InnerText, m_nfi);
                        dUserdefSizeY = Convert.ToDouble(PcbInspectModel.Attributes.GetNamedItem("UserdefInspectRegionSizeY").InnerText, m_nfi);
                        dUserdefOffsetX = Convert.ToDouble(PcbInspectModel.Attributes.GetNamedItem("UserdefOffXTeach").InnerText, m_nfi);
                        dUserdefOffsetY = Convert.ToDouble(PcbInspectModel.Attributes.GetNamedItem("UserdefOffYTeach").InnerText, m_nfi);

                        break;
                    }
                }
            }
            catch (Exception)
            {
                // All outputs go back to their defaults so that partly read values are not
                // returned, e.g. a parsed SizeX alongside a failing SizeY.
                dUserdefSizeX = dUserdefSizeY = -1;
                dUserdefOffsetX = dUserdefOffsetY = 0;
                return false;
            }

            return true;
        }

        // true, if manipulation data contain flash find for screening
        public bool usesFlashFind()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                    if (sobRef != null && sobRef.Value == "manipUseScrFlashFind")
                    {
                        XmlNode child = curMS.FirstChild; // text node
                        if (child != null)
                        {
                            // Same rule as checkManipUsePatternMatching: the first
                            // manipUseScrFlashFind section whose text parses as an integer
                            // decides, and only the value 1 gives true.
                            int useScrFlashFind = 0;

                            try
                            {
                                useScrFlashFind = Convert.ToInt32(child.InnerText);
                                if (useScrFlashFind == 1)
                                {
                                    bReturn = true;
                                }
                                else
                                {
                                    bReturn = false;
                                }
                                break;
                            }
                            catch (Exception)
                            {
                                bReturn = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        // returns the highest value of the illum params for the given camera
        // returns -1 if max illum doesn't exist for the current camera
        public double getMaxIlluminationVal(CamType eCamType)
        {
            double dReturn = -1;
            if (isEmpty())
                return dReturn;
            
            try
            {
                // There is no break in this loop, so when several sections match, the maximum is
                // taken across all of them.
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                    // The key appends the enum's integer value, so a camera type whose value is 7
                    // looks for SobRef "manipIllum7".
                    string strSearch = ("manipIllum" + ((int) eCamType).ToString());
                    if (sobRef != null && sobRef.Value == strSearch)
                    {
                        XmlNode Illum = curMS["Illum"];
                        if (Illum != null)
                        {
                            string strIllum = Illum.InnerText;
                            // The text is read as a brace-wrapped comma list: "{10,25.5,x}"
                            // becomes "10", "25.5" and "x", which parse to 10, 25.5 and -1, so
                            // 25.5 is returned.
                            string strIntern = strIllum.TrimStart(new char[] { '{' }).TrimEnd(new char[] { '}' });
                            string[] arrSplit = strIntern.Split(new char[] { ',' });
                            foreach (string split in arrSplit)
                            {
                                double dCurIllum = -1;
                                try
                                {
                                    // Like the other parsers here, this uses the fixed en-US
                                    // format; an entry that fails to parse counts as -1 and
                                    // cannot raise the maximum.
                                    dCurIllum = Convert.ToDouble(split, m_nfi);
                                }
                                catch (Exception)
                                {
                                    dCurIllum = -1;
                                }
                                // Because the running value starts at -1, an Illum list whose
                                // entries all fail still yields -1, the same result as no matching
                                // section.
                                dReturn = Math.Max(dReturn, dCurIllum);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                dReturn = -1;
            }

            return dReturn;
        }

        // true, if the manip data contain an illumination section of another camera type
        // (key "manipIllum" followed by the numeric camera type, as in getMaxIlluminationVal)
        public bool containsModelsOfDifferentCamesystemsCompared(CamParams cam)
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                    if (sobRef != null && sobRef.Value.StartsWith("manipIllum"))
                    {
                        // The text after "manipIllum" must be an integer. For example,
                        // "manipIllum5" compared with a camera type of value 7 gives true, while a
                        // non-numeric suffix throws and makes the whole call return false.
                        int nCamType = Convert.ToInt32(sobRef.Value.Substring("manipIllum".Length));
                        if (nCamType != (int)cam.camType)
                        {
                            bReturn = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// True when any ToolboxInspectionParams has a Pin1Inspection child element. Its attributes
        /// are not read, unlike needsPin1SecondIllumImg, which also requires IllumParams.
        /// </summary>
        public bool isPin1Activated()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode toolboxAlgoParams = getXMLManipObject(curMS, "manipToolboxAlgoParams", "ToolboxInspectionParams");
                    if (toolboxAlgoParams != null)
                    {
						XmlNode Pin1Inspection = toolboxAlgoParams["Pin1Inspection"];
                        if (Pin1Inspection != null)
                        {
                            bReturn = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Returns true only when sections exist, bit 16 of dipf.MeasurementDepth is set, and a
        /// manipFaceDown section has a FaceDownExtended element whose UsedMethod is 2 or 3.
        /// </summary>
        public bool isFaceDownGullwingActivated(SvDipfCom.ISvDipf dipf)
        {
            // should not occurr but if no manip data found, no measurementdepth 16 is active

            bool bReturn = false;
            if (isEmpty())
                return false;

            // if measurementdepth 16 is active and manipulation data exist then
            // check for manipulation data "Anti Schattenwurf"
            if ((dipf.MeasurementDepth & 16) == 16)
            {
                try
                {
                    // All sections are scanned without a break. In a manipFaceDown section lacking
                    // Model, XMLData or FaceDown, the indexer chain throws, and the catch then
                    // returns false even if an earlier section had matched.
                    foreach (XmlNode curMS in m_elemManipSections)
                    {
                        XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                        if (sobRef != null && sobRef.Value == "manipFaceDown")
                        {
                            XmlNode FaceDownExtended = curMS["Model"]["XMLData"]["FaceDown"]["FaceDownExtended"];
                            if (FaceDownExtended != null)
                            {
                                XmlAttribute UsedMethod = (XmlAttribute)FaceDownExtended.Attributes.GetNamedItem("UsedMethod");
                                if (UsedMethod != null)
                                {
                                    int nMethod = Convert.ToInt32(UsedMethod.Value);
                                    if (nMethod == 2 || nMethod == 3)
                                    {
                                        bReturn = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    bReturn = false;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Reads the manipTiltedComponentDetection text by the same rule as
        /// checkManipUsePatternMatching: the first parseable value decides, and only 1 gives true.
        /// </summary>
        public bool isTiltedCheckActivated()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                    if (sobRef != null && sobRef.Value == "manipTiltedComponentDetection")
                    {
                        XmlNode child = curMS.FirstChild; // text node
                        if (child != null)
                        {
                            int nUseTilt = 0;

                            try
                            {
                                nUseTilt = Convert.ToInt32(child.InnerText);
                                bReturn = nUseTilt == 1 ? true : false;
                                break;
                            }
                            catch (Exception)
                            {
                                bReturn = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        // true, falls pin1inspection eigene Beleuchtungsparameter hat
        public bool needsPin1SecondIllumImg()
        {
            return needsToolboxOperatorSecondIllumImg("Pin1Inspection");
        }

        // separates Bild fuer glue angefordert
        public bool needsGlueInspectionSecondIllumImg()
        {
            // Glue has no operator name of its own here; the answer comes from SeparateImageMode
            // via needsSeparateRefImg.
            return needsSeparateRefImg();
        }

        public bool needsChippingInspectionSecondIllumImg()
        {
            // Chipping and barcode are answered by the generic operator check below, using their
            // operator element names.
            return needsToolboxOperatorSecondIllumImg("ChippingInspection");
        }

        public bool needsBarcodeOnBottomSecondIllumImg()
        {
            return needsToolboxOperatorSecondIllumImg("Barcode");
        }
        
        /// <summary>
        /// Looks for a direct child element named strOperatiorName under any
        /// ToolboxInspectionParams and returns true if it carries an IllumParams attribute. Only
        /// the presence of that attribute counts, not its value.
        /// </summary>
        public bool needsToolboxOperatorSecondIllumImg(string strOperatiorName)
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode toolboxAlgoParams = getXMLManipObject(curMS, "manipToolboxAlgoParams", "ToolboxInspectionParams");
                    if (toolboxAlgoParams != null)
                    {
                        XmlNode operatorFromString = toolboxAlgoParams[strOperatiorName];
                        if (operatorFromString != null)
                        {
                            XmlAttribute illumParams = (XmlAttribute)operatorFromString.Attributes.GetNamedItem("IllumParams");
                            if (illumParams != null)
                            {
                                bReturn = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        // gullwing
        // true = faceDown extended exists and its used method is 3
        // else controlled by dipf measurementdepth
        public bool needsFaceDownSecondIllumImg(CamParams cam, SvDipfCom.ISvDipf dipf)
        {
            // The measurement-depth bit is tested before isEmpty, so without bit 16 neither the
            // manip data nor dipf's gullwing query is consulted.
            if ((dipf.MeasurementDepth & 16) != 16)
                return false;

            if (isEmpty())
            {
                bool doubleNarrowSiteProg = false;
                double dOppositeGullwings_mm = 0.0;
                // With no manip data, the answer comes from dipf.OppositeGullwings: true only for
                // the two listed camera types, and only when doubleNarrowSiteProg comes back true.
                dipf.OppositeGullwings(ref doubleNarrowSiteProg, ref dOppositeGullwings_mm);
                if ((cam.camType == CamType.CT_BE_CP20P_STD_48 || cam.camType == CamType.CT_BE_CP20P_HR_49) &&
                    doubleNarrowSiteProg == true)
                    return true;
                else
                    return false;
            }
            
            try
            {
                // Unlike isFaceDownGullwingActivated, only UsedMethod 3 counts here (method 2
                // gives false), and the first such section returns at once.
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlAttribute sobRef = (XmlAttribute)curMS.Attributes.GetNamedItem("SobRef");
                    if (sobRef != null && sobRef.Value == "manipFaceDown")
                    {
                        XmlNode FaceDownExtended = curMS["Model"]["XMLData"]["FaceDown"]["FaceDownExtended"];
                        if (FaceDownExtended != null)
                        {
                            XmlAttribute UsedMethod = (XmlAttribute)FaceDownExtended.Attributes.GetNamedItem("UsedMethod");
                            if (UsedMethod != null && (Convert.ToInt32(UsedMethod.Value) == 3))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        // diff between glue
        // overwrites every other diff
        public bool needsSeparateRefImg()
        {
            bool bReturn = false;
            if (isEmpty())
                return false;

            try
            {
                foreach (XmlNode curMS in m_elemManipSections)
                {
                    XmlNode toolboxAlgoParams = getXMLManipObject(curMS, "manipToolboxAlgoParams", "ToolboxInspectionParams");
                    if (toolboxAlgoParams != null)
                    {
                        // Only the exact attribute text "2" counts. All sections are scanned, and
                        // a later section without the attribute does not undo an earlier match.
                        XmlAttribute curAttr = (XmlAttribute)toolboxAlgoParams.Attributes.GetNamedItem("SeparateImageMode");
                        if (curAttr != null && curAttr.Value == "2")
                        {
                            bReturn = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Drops the section list so isEmpty becomes true; m_nfi is kept.
        /// </summary>
        public void clear()
        {
            m_elemManipSections = null;
        }
        /// <summary>
        /// Exposes the stored list itself. It may be null, or empty when the last load found no
        /// Manip children.
        /// </summary>
        public XmlNodeList xmlManipSections
        {
            get { return m_elemManipSections; }
        }
        private NumberFormatInfo m_nfi;
        /// <summary>
        /// Holds the matches from the last deserializeManipString call; every query iterates it in
        /// document order.
        /// </summary>
        private XmlNodeList m_elemManipSections;
    }
}
