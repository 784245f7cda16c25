/*
 * Splits one XML string into a DIPF part and a SOBList part. The DIPF part is loaded into a single
 * SvDipfCom object. Each Manipulated element in the SOBList part becomes a ManipDataInfo stored
 * under its integer SST attribute. deserialize clears the map first, and a failure in the SOBList
 * part leaves the map empty while the already loaded DIPF stays in place. getDipfAndManip then
 * hands out that shared object together with the entry for one camera type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;

namespace VTCMDLL
{
    internal class PackageFormContainer
    {
        public PackageFormContainer()
        {
            m_dipf = new SvDipfCom.CSvDipfComImpl();
            m_mapManipSections = new Dictionary<int, ManipDataInfo>();
            clear();
        }
        public void clear()
        {
            if (m_mapManipSections != null)
            {
                m_mapManipSections.Clear();
            }
        }

        
        public void deserialize(string strXML)
        {
            clear();
            int iDipfStart = strXML.IndexOf("<DIPF");
            // Seven is the length of "</DIPF>", so the cut ends after the first closing tag. When
            // the tag is missing, IndexOf gives -1 and the sum of 6 fails the check.
            int iDipfEnd = strXML.IndexOf("</DIPF>") + 7;
            if (iDipfStart < 0 || iDipfEnd < 7)
            {
                DipfParseException dpe = new DipfParseException();
                dpe.m_strInfo = "No DIPF-Subsection in string!";
                throw dpe;
            }

            string strDipf = strXML.Substring(iDipfStart, iDipfEnd - iDipfStart);
            // A null result is taken as success; any returned string is treated as error text and
            // thrown inside a DipfParseException.
            string strCallRes = m_dipf.LoadDipfAsXML(strDipf);

            if (strCallRes != null)
            {
                DipfParseException dpe = new DipfParseException();
                dpe.m_strInfo = strCallRes;
                throw dpe;
            }
            // Ende dipf init

            int iSobStart = strXML.IndexOf("<SOBList");
            // Ten is the length of "</SOBList>". The range test rejects a missing closing tag (sum
            // 9) or one placed before the opening tag, and a string without a SOBList simply
            // leaves the map empty.
            int iSobEnd = strXML.IndexOf("</SOBList>") + 10;
            if (iSobStart >= 0 && iSobEnd > iSobStart + 10)
            {
                try
                {
                    string strSob = strXML.Substring(iSobStart, iSobEnd - iSobStart);

                    XmlDocument doc = new XmlDocument();
                    // The SOBList text is HTML-decoded before parsing, so entity-escaped markup
                    // inside it becomes real elements.
                    doc.LoadXml(WebUtility.HtmlDecode(strSob));
                    XmlNodeList manipsections = doc.GetElementsByTagName("Manipulated");
                    foreach (XmlNode curMS in manipsections)
                    {
                        XmlAttribute sst = (XmlAttribute)curMS.Attributes.GetNamedItem("SST");
                        if (sst != null)
                        {
                            int key = Convert.ToInt32(sst.Value);
                            ManipDataInfo curManip = new ManipDataInfo();
                            // The return value is ignored, so a Manipulated element without Manip
                            // children still gets an entry, and that entry reports empty.
                            curManip.deserializeManipString(curMS);
                            // Dictionary.Add throws on a repeated SST value, and Convert throws on
                            // a non-numeric one; both reach the catch, which empties the map and
                            // rethrows.
                            m_mapManipSections.Add(key, curManip);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_mapManipSections.Clear();
                    throw ex;
                }
            }
            else
            {
                m_mapManipSections.Clear();
            }
        }
        /// <summary>
        /// CT_UNDEFINED leaves manipInfo as it is; an unknown type keeps the caller's object, or
        /// gives an empty one when it was null, so callers get a ManipDataInfo for every other
        /// type.
        /// </summary>
        public void getDipfAndManip(CamType eCamType, ref SvDipfCom.ISvDipf dipf, ref ManipDataInfo manipInfo)
        {
            // The same dipf instance is handed out for every camera type, including CT_UNDEFINED.
            dipf = m_dipf;
            if (eCamType != CamType.CT_UNDEFINED)
            {
                ManipDataInfo outManip = null;
                if (m_mapManipSections.TryGetValue(
                                Convert.ToInt32(eCamType), out outManip))
                {
                    manipInfo = outManip;
                }
                else
                {
                    if (manipInfo == null)
                        manipInfo = new ManipDataInfo();
                }
            }
        }
        public SvDipfCom.ISvDipf Dipf
        {
            get { return m_dipf; }
        }
        private SvDipfCom.ISvDipf m_dipf;
        private Dictionary<int, ManipDataInfo> m_mapManipSections;
    }
}
