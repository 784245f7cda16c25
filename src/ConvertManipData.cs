/*
 * Converts a manipulated-data XML string from one camera type to another. CheckAndConvertManipData
 * maps both camera types to a class number and rejects unknown types or differing classes. It then
 * parses the input, collects every Manip element, asks isConversionPossible whether their content
 * allows the conversion, and has generateNewManip build a new Manipulated root. That root has an
 * SST attribute set to the target type and holds copies of the Manip nodes, with the illumination
 * nodes rewritten. The returned enum tells which stage stopped the conversion, and the output
 * string is filled only on success outside check-only mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace VTCMDLL
{
	internal class ConvertManipData
	{
        public ConvertManipData()
        {
        }


        /// <summary>
        /// Camera types that share a class number may be converted into each other. Clear runs
        /// first because Add throws on a key that is already present.
        /// </summary>
        private void createCamTypeDictionary(ref Dictionary<CamType, int> dictCamTypes)
        {
            dictCamTypes.Clear();
            dictCamTypes.Add(CamType.CT_BE_VHS_6, 1);
            dictCamTypes.Add(CamType.CT_BE_CP20_HIGHRES, 1);
            dictCamTypes.Add(CamType.CT_BE_CP20_5MPIX, 1);
            dictCamTypes.Add(CamType.CT_BE_CP20P_STD_48, 1);
            dictCamTypes.Add(CamType.CT_BE_CP20P_HR_49, 1);
            //
            dictCamTypes.Add(CamType.CT_PCB_MC_DIG, 2); 
            //
            dictCamTypes.Add(CamType.CT_FC_STAT_DIG_XF, 3);
            dictCamTypes.Add(CamType.CT_ICFC_STAT_DIG_XF, 4);
            dictCamTypes.Add(CamType.CT_IC_STAT_DIG_XF, 5);
            //
            dictCamTypes.Add(CamType.CT_BE_HS_STANDARD_X, 6);
            dictCamTypes.Add(CamType.CT_BE_HS_HIGHEND_X, 6);
            dictCamTypes.Add(CamType.CT_BE_HIGHRES_CMOS, 6);
            dictCamTypes.Add(CamType.CT_DSERIES_BE_01005, 6);
            dictCamTypes.Add(CamType.CT_BE_CPP_5MPIX, 6);
            dictCamTypes.Add(CamType.CT_BE_DOM_5MPIX, 6);
            //
            dictCamTypes.Add(CamType.CT_IC_HIGHRES_XF, 7);
            dictCamTypes.Add(CamType.CT_IC_STAT_DIG_FD, 7);
            //
            dictCamTypes.Add(CamType.CT_PCB_MC_DIG_LIGHT, 8);
            dictCamTypes.Add(CamType.CT_PCB_GIB_1MPIX_54, 8);
            //
            dictCamTypes.Add(CamType.CT_SICUBE_BECAM, 9);
            dictCamTypes.Add(CamType.CT_MWS_DIECAM_51, 10);
        }


        /// <summary>
        /// For class 8, every Manip needs a SobRef that contains "manipIllum" or equals
        /// "manipLookupTable" or "manipSfParams". An sfParams node is rejected if ReductionFactor
        /// or PointPairDistance is non-zero, and illumination is allowed only from
        /// CT_PCB_MC_DIG_LIGHT to CT_PCB_GIB_1MPIX_54. Every other class allows a single Manip
        /// node.
        /// </summary>
        private bool isConversionPossible(XmlNodeList elemFeatures, int nCamClass, CamType eSSTFrom, CamType eSSTTo)
        {
            if (nCamClass == 8) //PCBCameras
            {
                var enumerator = elemFeatures.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    XmlNode ourNode = ((XmlNode)enumerator.Current).Clone();
                    XmlAttribute xmlat = (XmlAttribute)ourNode.Attributes.GetNamedItem("SobRef");
                    if (xmlat != null)
                    {
                        if (xmlat.Value.Contains("manipIllum") || xmlat.Value.Equals("manipLookupTable") || xmlat.Value.Equals("manipSfParams"))
                        {
                            if (xmlat.Value.Equals("manipSfParams") && ourNode.HasChildNodes)
                            {
                                for(int iChilds = 0; iChilds < ourNode.ChildNodes.Count; iChilds++)
                                {
                                    if(ourNode.ChildNodes[iChilds].Name.Equals("ReductionFactor") ||
                                        ourNode.ChildNodes[iChilds].Name.Equals("PointPairDistance"))
                                    {
                                        if (ourNode.ChildNodes[iChilds].FirstChild != null)
                                        {
                                            if (Convert.ToDouble(ourNode.ChildNodes[iChilds].FirstChild.Value) != 0)
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }

                            if (xmlat.Value.Contains("manipIllum"))
                            {
                                if (eSSTFrom != CamType.CT_PCB_MC_DIG_LIGHT || eSSTTo != CamType.CT_PCB_GIB_1MPIX_54)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false; // xmlat.Value is not what we need
                        }
                    }
                    else
                    {
                        return false; // xmlat not found
                    }
                }
            }
            else
            {
                // Zero nodes never reach here, because the caller already returns NO_MANIP_DATA
                // for them.
                if (elemFeatures.Count > 1)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Only nodes that have a Type attribute are copied into the new root; nodes without one
        /// are dropped. A node whose Type equals "ManipIllum" plus the source type's numeric value,
        /// compared without regard to case, gets every occurrence of that number in Type and SobRef
        /// replaced by the target number. If the source value were 5 and the target 6,
        /// "ManipIllum5" would become "ManipIllum6".
        /// </summary>
        private bool generateNewManip(XmlNodeList elemFeatures, CamType eSSTFrom, CamType eSSTTo, out XmlNode newRootNode)
        {
            string baseIllumName = "ManipIllum" + ((int)eSSTFrom).ToString();
            XmlDocument xmlDoc = new XmlDocument();
            // The root belongs to the local xmlDoc, so nodes taken from the input document must be
            // imported before they can be appended.
            newRootNode = xmlDoc.CreateNode("element", "Manipulated", "");
            XmlAttribute nodeProperty = xmlDoc.CreateAttribute("SST");
            nodeProperty.Value = ((int)eSSTTo).ToString();
            newRootNode.Attributes.Append(nodeProperty);
            int i = 0;
            int j = 0;
            var enumerator = elemFeatures.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlNode ourNode = ((XmlNode)enumerator.Current).Clone();
                XmlAttribute xmlat = (XmlAttribute)ourNode.Attributes.GetNamedItem("Type");
                if (xmlat != null)
                {                    
                    if(xmlat.Value.ToLower() == baseIllumName.ToLower())
                    { // conversion for lights
                        xmlat = (XmlAttribute)ourNode.Attributes.GetNamedItem("Type");
                        xmlat.Value = xmlat.Value.Replace(((int)eSSTFrom).ToString(), ((int)eSSTTo).ToString());
                        xmlat = (XmlAttribute)ourNode.Attributes.GetNamedItem("SobRef");
                        xmlat.Value = xmlat.Value.Replace(((int)eSSTFrom).ToString(), ((int)eSSTTo).ToString());

                        if (eSSTFrom == CamType.CT_PCB_MC_DIG_LIGHT && eSSTTo == CamType.CT_PCB_GIB_1MPIX_54)
                        { // ILLUM
                            // An Illum text such as "{100,52,40}" is rebuilt as ten values.
                            // Positions 0 and 1 take the first two values divided by 5, position 4
                            // takes the third, and the rest are zero. With integer division this
                            // gives "{20,10,0,0,8,0,0,0,0,0}". Values after the third are ignored.
                            for (i = 0; i < ourNode.ChildNodes.Count; i++)
                            {
                                if (ourNode.ChildNodes[i].Name.Equals("Illum"))
                                {
                                    var temp = ourNode.ChildNodes[i].InnerXml;
                                    temp = temp.TrimStart(new Char[] { '{' });
                                    temp = temp.TrimEnd(new Char[] { '}' });
                                    string[] stringArr = temp.Split(',');
                                    Array illumArr = Array.CreateInstance(typeof(Int32), 10);
                                    string illumData = "{";
                                    // Fewer than three values ends generation with false, which
                                    // the caller reports as MANIP_CONVERSION_NOT_POSSIBLE.
                                    if (stringArr.GetLength(0) >= 3)
                                    {
                                        for (j = 0; j < illumArr.GetLength(0); j++)
                                        {
                                            if (j == 0 || j == 1)
                                            {
                                                illumArr.SetValue(Convert.ToInt32(stringArr[j]) / 5, j);
                                            }
                                            else if (j == 4)
                                            {
                                                illumArr.SetValue(Convert.ToInt32(stringArr[2]) / 5, j);
                                            }
                                            else
                                            {
                                                illumArr.SetValue(0, j);
                                            }
                                            illumData += illumArr.GetValue(j).ToString();
                                            if (j < illumArr.GetLength(0) - 1)
                                            {
                                                illumData += ",";
                                            }
                                        }
                                        illumData += "}";
                                        ourNode.ChildNodes[i].InnerXml = illumData;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            } // end ILLUM
                        }
                    }

                    // let's create the node and add it to a new node
                    XmlNode importNode = xmlDoc.ImportNode(ourNode, true);
                    // importNode is a deep copy owned by xmlDoc, made from the clone so the input
                    // document stays unchanged.
                    newRootNode.AppendChild(importNode);
                }
            }
            return true;
        }


    	/// <summary>
    	/// The checks run in this order: both camera types known, classes equal, at least one
    	/// Manip, content compatible, generation succeeds. The first check that fails decides the
    	/// result. strManipOut stays empty on any failure.
    	/// </summary>
    	public ManipConvertRes CheckAndConvertManipData(string strManipIn, CamType eSSTFrom, CamType eSSTTo, bool bCheckOnly, out string strManipOut)
		{
			/* result see parameter type description */
			ManipConvertRes eRetVal = ManipConvertRes.MANIP_CONVERSION_INVALID_CAM_TYPE;
			strManipOut = ""; // set default in case of unsuccessul operation

            int nCamClassFrom, nCamClassTo;
            Dictionary<CamType, int> dictCamTypes = new Dictionary<CamType, int>();
            createCamTypeDictionary(ref dictCamTypes);

            if (!dictCamTypes.TryGetValue(eSSTFrom, out nCamClassFrom))
            {
                return ManipConvertRes.MANIP_CONVERSION_INVALID_CAM_TYPE;
            }

            if (!dictCamTypes.TryGetValue(eSSTTo, out nCamClassTo))
            {
                return ManipConvertRes.MANIP_CONVERSION_INVALID_CAM_TYPE;
            }

            // A CT_BE_VHS_6 source (class 1) with a CT_BE_HS_STANDARD_X target (class 6) stops
            // here.
            if (nCamClassFrom != nCamClassTo)
            {
                return ManipConvertRes.MANIP_CONVERSION_CAM_TYPES_DONT_MATCH;
            }

            XmlDocument xmlLoadedManipDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources referenced by the input.
            // Malformed XML throws XmlException, which is not caught here.
            xmlLoadedManipDoc.XmlResolver = null;
            xmlLoadedManipDoc.LoadXml(strManipIn);
            // Finds Manip elements at any depth, in document order.
            XmlNodeList elemFeatures = xmlLoadedManipDoc.GetElementsByTagName("Manip");

            if (elemFeatures.Count < 1)
            {
                return ManipConvertRes.MANIP_CONVERSION_NO_MANIP_DATA;
            }

            if (!isConversionPossible(elemFeatures, nCamClassFrom, eSSTFrom, eSSTTo))
            {
                return ManipConvertRes.MANIP_CONVERSION_INCOMPATIBLE_MANIP_DATA;
            }

            if (!generateNewManip(elemFeatures, eSSTFrom, eSSTTo, out XmlNode xmlRootNode))
            {
                return ManipConvertRes.MANIP_CONVERSION_NOT_POSSIBLE;
            }

            // Check-only mode still runs the full generation, so it reports the same result codes
            // as a real conversion and only skips writing the output.
            if (!bCheckOnly)
            {
                strManipOut = xmlRootNode.OuterXml;
            }

			eRetVal = ManipConvertRes.MANIP_CONVERSION_SUCCESSFUL;
			return eRetVal;
		} // end of ManipConvertRes CheckAndConvertManipData()

	} // end of ConvertManipData class
} // end of namespace VTCMDLL
