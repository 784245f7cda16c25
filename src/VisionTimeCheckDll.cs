using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Xml;
using System.Threading;
using System.Runtime.Caching;


namespace VTCMDLL 
{
    /// <summary> 
    /// 	Class implements calculation of measurement times using SiplaceVision Dipf data. 
    /// </summary> 
    public class VisionTimeCheckDll : IVisionTimeCheckDll
    {
        /// <summary>... reserve for component border for gray scaling (in µm)</summary>
        public const double ALGO_BORDER_RESERVE = 20;

        /// <summary>
        /// Wrapper for loading a library from our application...
        /// </summary>
        /// <param name="lpLibFileName">filename</param>
        /// <returns>errorcode</returns> 
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LoadLibraryA")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        extern private static int LoadLibrary(string lpLibFileName);

        /// <summary>
        /// Each call overwrites this with the parameters of its camera type. DoesCameraFit and the
        /// debug logging read whatever the last call or SetCameraParams left behind.
        /// </summary>
        private CamParams m_CamParams;
        private CamParamManager m_SensorData;
        private bool m_bLogToFile;
        private string m_strFileName;
        private string m_strErrorFileName;
        private string m_strFeatureRules;

        /// <summary>
        /// Constructor, initializes Logging in case of existing log directory 
        /// "VTCMLog" in Temp-Directory ("%TEMP%\VTCMLog\")
        /// At first every instance tries to load AddOn DLLs from Program Files dir, if they are not present in process anyway
        /// If log directory exists log file will created in it, taking process ID and thread ID in the file name
        /// </summary>
        public VisionTimeCheckDll()
        {
            m_bLogToFile = false;
            m_strFileName = null;
            m_strErrorFileName = null;
            try
            {
                m_bLogToFile = false;
                //error file will be created in Temp path anyway
                string strLogPath = System.IO.Path.GetTempPath();
                // If the temp directory is missing, m_strErrorFileName stays null and
                // logSevereError writes nothing at all.
                if (System.IO.Directory.Exists(strLogPath))
                {
                    m_strErrorFileName = strLogPath + @"VTCMErrorLogging.txt";
                }

                //log directory has to exist in windows temp directory!
                if (System.IO.Directory.Exists(strLogPath + @"VTCMLog"))
                {
                    m_bLogToFile = true;
                    System.Diagnostics.Process proc;
                    System.Threading.Thread thread;
                    proc = System.Diagnostics.Process.GetCurrentProcess();
                    thread = System.Threading.Thread.CurrentThread;
                    // Process ID and managed thread ID go into the name, so each instance created
                    // on a different thread or process writes to its own file.
                    m_strFileName = strLogPath + @"VTCMLog\VTCMLogging_PID" + proc.Id.ToString() + "_TID" + thread.ManagedThreadId.ToString() + ".txt";
                }

                //log only if we should log anyway

                if (m_bLogToFile == true)
                {
                    //check the file size, if > 8 MB -> clear the file!
                    System.IO.FileInfo fileInfoLog = new System.IO.FileInfo(m_strFileName);
                    // Here 8000000 is bytes. The file is deleted once it exceeds that size, and
                    // the AppendText below then starts a fresh one.
                    if((fileInfoLog.Exists) && (fileInfoLog.Length > 8000000))
                    {
                        System.IO.File.Delete(m_strFileName); //ensure new file is generated later
                    }


                    //first part in constructor: init logging
                    StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("VTCM Version: " + Assembly.GetExecutingAssembly().GetName().Version);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.Close();
                }
            }
            catch
            {
                // A failure here leaves m_bLogToFile in whatever state it had reached, while the
                // error file path is still set if the temp directory existed.
                logSevereError("SEVERE ERROR: Init of Logging failed");
            }

            
            //load AddOn DLLs from Program Files dir, if they are not present in process anyway
            //because VTCMDLL might be used by other code than VTCMWrapper, too
            //refer to FunctionalImproveInfo_VTCM_NoInit_Here.txt!
            String[] saDLLs = { "YatsUtils.dll", "SvCommon.dll", "SvDipf.dll", "SvDipfCom.dll"};
            // The DLLs are looked for first next to the main executable of the process, not next
            // to this assembly.
            String strModDir = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                         

            for (Int32 i = 0; i < saDLLs.Length; i++)
            {
                String strDLL = saDLLs[i].ToUpper();

                bool bFoundAlready = false;
                // The module list is re-read for every DLL name, so a library loaded earlier in
                // this loop counts as present.
                foreach (ProcessModule prModule in Process.GetCurrentProcess().Modules)
                {
                    String strModule = prModule.ModuleName.ToUpper();
                    // Names are upper-cased on both sides, so the prefix match ignores case.
                    if (strModule.StartsWith(strDLL))
                    {
                        bFoundAlready = true;
                        break;
                    }
                }

                if (!bFoundAlready)
                {
                    //this is NOT a default call (VTCMWrapper initialize AddOn DLLs at start), CAUTION!

                    //inform about that error with detail
                    if (m_bLogToFile == true)
                    {
                        StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                        sw.WriteLine("-------------------------------------------------------------");
                        sw.WriteLine("CAUTION: dlls are loaded within VTCMDLL, not VTCMWrapper!");
                        sw.WriteLine("-------------------------------------------------------------");
                        sw.Close();
                    }
                    
                    try
                    {
                        //first try to load from starting application path...
                        String strDLLPath = strModDir + "\\" + saDLLs[i];
                        //if VTCMWrapper (and so all AddOn DLLs) reside at a different location? then 
                        if (!System.IO.File.Exists(strDLLPath))
                        {
                            // This is the fallback location under ProgramFiles. If the file is
                            // missing there too, nothing is loaded and no error is logged.
                            strDLLPath = Environment.GetEnvironmentVariable("ProgramFiles") + "\\CYRETIX\\SIPLACE Pro\\" + saDLLs[i];
                        }
                        
                        //only DLLs might be loaded in process...
                        if (System.IO.File.Exists(strDLLPath))
                        {
                            // The returned handle is ignored. A load that fails without throwing
                            // goes unnoticed here.
                            LoadLibrary(strDLLPath);
                        }
                    }
                    catch
                    {
                        // Exceptions while loading one DLL are caught inside the loop, so the
                        // remaining DLLs are still attempted.
                        logSevereError("SEVERE ERROR: Couldn't load SiplaceVision DLLs!");
                    }
                }
            }
            
            
            //second part in constructor: read sensor data from resources
            try
            {
                m_CamParams = new CamParams();
                // The feature rules and the sensor data both come from the embedded resource
                // "VTCMDLL.SensorData" in this assembly.
                ResourceManager resManager = new ResourceManager("VTCMDLL.SensorData", Assembly.GetExecutingAssembly());
                //first read feature rules to xml file - these will be available all the time!
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(resManager.GetString("FeatureRules"));
                XmlNodeList FeatureDocList = xmlDoc.GetElementsByTagName("Features");
                // Only the inner XML of the first node is kept. This string is later passed to
                // every consistency check and minimum-version check.
                m_strFeatureRules = xmlDoc.FirstChild.InnerXml; //create again the DIPF-subsection!
                //make some basic tests to ensure string is usable
                if ((m_strFeatureRules.IndexOf("/Rules") <= 0) || (FeatureDocList[0] == null))
                {
                    logSevereError("SEVERE ERROR: couldn´t read feature rules from resource data");
                }

                //get a "copy" of the sensor data to id object and pass the reference 
                string xmlDataMemory = resManager.GetString("Sensordata");
                m_SensorData = new CamParamManager();
                // The parsed rules node is handed over together with the raw sensor data string. A
                // false result is logged, and later getCamParams calls can then fail per camera
                // type.
                if (!m_SensorData.parseStringResource(xmlDoc, xmlDataMemory, FeatureDocList[0]))
                {
                    logSevereError("SEVERE ERROR: couldn´t read sensor data from resource data");
                }
            }
            catch
            {
                // If anything here throws, m_SensorData may be null, and every later call that
                // uses it ends in its own catch and returns the error value.
                logSevereError("SEVERE ERROR: couldn´t load resource data!");
            }
        }

        
        /// <summary>
        /// statis function: convert enumeration vision config into string (format "x.x.x")
        /// </summary>
        /// <param name="eVisConfig">vision config type (enumeration)</param>
        /// <returns>vision config type (string)</returns> 
        internal static String getVersionString(VisionConfig eVisConfig)
        {
            String strVersion;
            switch (eVisConfig)
            {
                case VisionConfig.PCVISION_V301:
                    strVersion = "3.0.1";
                    break;
                case VisionConfig.PCVISION_V302:
                    strVersion = "3.0.2";
                    break;
                case VisionConfig.PCVISION_V311:
                    strVersion = "3.1.1";
                    break;
                case VisionConfig.PCVISION_V321:
                    strVersion = "3.2.1";
                    break;
                case VisionConfig.PCVISION_V331:
                    strVersion = "3.3.1";
                    break;
                case VisionConfig.PCVISION_V341:
                    strVersion = "3.4.1";
                    break;
                case VisionConfig.PCVISION_V351:
                    strVersion = "3.5.1";
                    break;
                case VisionConfig.PCVISION_V401:
                    strVersion = "4.0.1";
                    break;
                case VisionConfig.PCVISION_V411:
                    strVersion = "4.1.1";
                    break;
                case VisionConfig.PCVISION_V412:
                    strVersion = "4.1.2";
                    break;
                case VisionConfig.PCVISION_V421:
                    strVersion = "4.2.1";
                    break;
                case VisionConfig.PCVISION_V413:
                    strVersion = "4.1.3";
                    break;
                case VisionConfig.PCVISION_V431:
                    strVersion = "4.3.1";
                    break;
                case VisionConfig.PCVISION_V432:
                    strVersion = "4.3.2";
                    break;
                case VisionConfig.PCVISION_V414:
                    strVersion = "4.1.4";
                    break;
                case VisionConfig.PCVISION_V501:
                    strVersion = "5.0.1";
                    break;
                case VisionConfig.PCVISION_V502:
                    strVersion = "5.0.2";
                    break;   
                case VisionConfig.PCVISION_V511:
                    strVersion = "5.1.1";
                    break;
                case VisionConfig.PCVISION_V512:
                    strVersion = "5.1.2";
                    break;
                case VisionConfig.PCVISION_V521:
                    strVersion = "5.2.1";
                    break;
                case VisionConfig.PCVISION_V522:
                    strVersion = "5.2.2";
                    break;
                case VisionConfig.PCVISION_V531:
                    strVersion = "5.3.1";
                    break;
                case VisionConfig.PCVISION_V532:
                    strVersion = "5.3.2";
                    break;
                case VisionConfig.PCVISION_V541:
                    strVersion = "5.4.1";
                    break;   
                case VisionConfig.PCVISION_V542:
                    strVersion = "5.4.2";
                    break;   
                case VisionConfig.PCVISION_V551:
                    strVersion = "5.5.1";
                    break;
                case VisionConfig.PCVISION_V552:
                    strVersion = "5.5.2";
                    break;
                case VisionConfig.PCVISION_V561:
                    strVersion = "5.6.1";
                    break;
                case VisionConfig.PCVISION_V562:
                    strVersion = "5.6.2";
                    break;
                case VisionConfig.PCVISION_V571:
                    strVersion = "5.7.1";
                    break;
                case VisionConfig.PCVISION_V572:
                    strVersion = "5.7.2";
                    break;
                case VisionConfig.PCVISION_V600:
                    strVersion = "6.0.0";
                    break;
                default:
                    // Unknown enum values map to "3.0.1". getVisionConfig maps unknown strings to
                    // UNDEFINED instead, so the two are not inverse for unknown input.
                    strVersion = "3.0.1";
                    break;
            }
            return strVersion;
        }


        /// <summary>
        /// statis function: convert string ("x.x.x" format) into enumeration vision config 
        /// </summary>
        /// <param name="strVersion">vision config type (string)</param>
        /// <returns>vision config type (enumeration)</returns>
        internal static VisionConfig getVisionConfig(String strVersion)
        {
            // Matching is exact and case-sensitive. Forms like "5.1" or " 5.1.1" give UNDEFINED.
            VisionConfig eVisConfig;

            switch (strVersion)
            {
                case "3.0.1":
                    eVisConfig = VisionConfig.PCVISION_V301;
                    break;
                case "3.0.2":
                    eVisConfig = VisionConfig.PCVISION_V302;
                    break;
                case "3.1.1":
                    eVisConfig = VisionConfig.PCVISION_V311;
                    break;
                case "3.2.1":
                    eVisConfig = VisionConfig.PCVISION_V321;
                    break;
                case "3.3.1":
                    eVisConfig = VisionConfig.PCVISION_V331;
                    break;
                case "3.4.1":
                    eVisConfig = VisionConfig.PCVISION_V341;
                    break;
                case "3.5.1":
                    eVisConfig = VisionConfig.PCVISION_V351;
                    break;
                case "4.0.1":
                    eVisConfig = VisionConfig.PCVISION_V401;
                    break;
                case "4.1.1":
                    eVisConfig = VisionConfig.PCVISION_V411;
                    break;
                case "4.1.2":
                    eVisConfig = VisionConfig.PCVISION_V412;
                    break;
                case "4.2.1":
                    eVisConfig = VisionConfig.PCVISION_V421;
                    break;
                case "4.1.3":
                    eVisConfig = VisionConfig.PCVISION_V413;
                    break;
                case "4.3.1":
                    eVisConfig = VisionConfig.PCVISION_V431;
                    break;
                case "4.3.2":
                    eVisConfig = VisionConfig.PCVISION_V432;
                    break;
                case "5.0.1":
                    eVisConfig = VisionConfig.PCVISION_V501;
                    break;
                case "4.1.4":
                    eVisConfig = VisionConfig.PCVISION_V414;
                    break;
                case "5.0.2":
                    eVisConfig = VisionConfig.PCVISION_V502;
                    break;
                case "5.1.1":
                    eVisConfig = VisionConfig.PCVISION_V511;
                    break;
                case "5.1.2":
                    eVisConfig = VisionConfig.PCVISION_V512;
                    break;
                case "5.2.1":
                    eVisConfig = VisionConfig.PCVISION_V521;
                    break;
                case "5.2.2":
                    eVisConfig = VisionConfig.PCVISION_V522;
                    break;
                case "5.3.1":
                    eVisConfig = VisionConfig.PCVISION_V531;
                    break;
                case "5.3.2":
                    eVisConfig = VisionConfig.PCVISION_V532;
                    break;
                case "5.4.1":
                    eVisConfig = VisionConfig.PCVISION_V541;
                    break;
                case "5.4.2":
                    eVisConfig = VisionConfig.PCVISION_V542;
                    break;
                case "5.5.1":
                    eVisConfig = VisionConfig.PCVISION_V551;
                    break;
                case "5.5.2":
                    eVisConfig = VisionConfig.PCVISION_V552;
                    break;
                case "5.6.1":
                    eVisConfig = VisionConfig.PCVISION_V561;
                    break;
                case "5.6.2":
                    eVisConfig = VisionConfig.PCVISION_V562;
                    break;
                case "5.7.1":
                    eVisConfig = VisionConfig.PCVISION_V571;
                    break;
                case "5.7.2":
                    eVisConfig = VisionConfig.PCVISION_V572;
                    break;
                case "6.0.0":
                    eVisConfig = VisionConfig.PCVISION_V600;
                    break;
                default:
                    eVisConfig = VisionConfig.UNDEFINED;
                    break;
            }
            return eVisConfig;
        }


        /// <summary> 
        /// logs severe, DLL initialisation related errors in a separate textfile in Temp-Directory ("%TEMP%\VTCMErrorLogging.txt")
        /// </summary>
        /// <param name="strErrorText">Text to write in error file</param>
        /// <returns/>
        internal void logSevereError(String strErrorText)
        {
            //create an error log in Temp-Directory only!
            if (m_strErrorFileName != null)
            {
                // Logging failures are swallowed, so this method never throws.
                try
                {
                    StreamWriter sw = System.IO.File.AppendText(m_strErrorFileName); 
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine(strErrorText);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.Close();
                }
                catch 
                {
                    // Nothing is possible here....
                }
            }
        }


        /// <summary> 
        /// Determination of total component measurement time for a given sensor system and a given image processing core version
        /// on traditional heads - time model referred to project V4i known as PCVision-2
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eSST">SensorSystemType</param>
        /// <param name="eVisConfig">VisionConfig</param>
        /// <param name="eHWConfig">hardware configuration of head</param>
        /// <param name="dXTol">X-Tolerance</param>
        /// <param name="dYTol">Y-Tolerance</param>
        /// <param name="dAngleTol">Angle-Tolerance</param>
        /// <returns>Time</returns>
        public double GetMeasureTime(String strDipf, CamType eSST, VisionConfig eVisConfig, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol)
        {
            double dRes = -1;
            CalcMeasureTime calcMT;
            double dHWSpeedFactor = 1.0;
            
            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETMEASURETIME");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strDipf);
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("Vision System: " + eVisConfig);
                sw.WriteLine("Hardware Config: " + eHWConfig);
                sw.WriteLine("X Tolerance: " + dXTol);
                sw.WriteLine("Y Tolerance: " + dYTol);
                sw.WriteLine("Angle Tolerance[°]: " + dAngleTol);
                sw.Close();
                
            }
            
            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    // The remap happens before the cache lookup, so both the cache entry and the
                    // camera parameters use CT_FC_STAT_DIG_XF.
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                // This literal is compared exactly and short-circuits with a fixed 0.1 s, without
                // parsing anything or touching the sensor data.
                if (strDipf == "DEFAULT_FIDUCIAL")
                {
                    dRes = 0.1;
                }
                else
                {
                    SvDipfCom.ISvDipf dipf = new SvDipfCom.CSvDipfComImpl();
                    // This path always parses anew and passes no manip data, so manip settings do
                    // not affect GetMeasureTime.
                    streamInDipf(strDipf, dipf);

                    // getCamParams replaces m_CamParams with the resource data for this camera
                    // type; any values set through SetCameraParams are lost.
                    if (!m_SensorData.getCamParams(eSST, out m_CamParams))
                    {
                        CalcMTException e = new CalcMTException();
                        e.m_strInfo = "No data in resources available for selected Camera Type!";
                        throw e;
                    }

                    //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                    if (eSST == CamType.CT_BE_DOM_5MPIX)
                    {
                        // The camera parameters were loaded for CT_BE_DOM_5MPIX and are then
                        // relabelled as CT_BE_CPP_5MPIX. The relabelling must come after
                        // getCamParams or the DOM data would not be used.
                        eSST = CamType.CT_BE_CPP_5MPIX;
                        m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                    }

                    // ICOS configurations use the PII model with a speed factor of 1.0. All other
                    // configurations use PIII with a hardware factor.
                    if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                    {
                        calcMT = new CalcMTPII();
                    }
                    else
                    {
                        calcMT = new CalcMTPIII();
                        dHWSpeedFactor = getHWSpeedFactor(eHWConfig, dipf, null);
                    }

                    // The second-to-last argument is false here, whereas the GetImgProcAlgoTime
                    // variants pass true.
                    dRes = calcMT.GetMeasureTime(dipf, null, m_CamParams, eVisConfig, MeasurementMode.MM_POSITION, dXTol, dYTol, dAngleTol, dHWSpeedFactor, false, eHWConfig);
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                // -1 is the error value. The log below also flags 0 as an error, because every
                // result of 0 or less is treated as failed.
                dRes = -1; 
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Measurement Time [sec]: " + dRes);
                if (dRes <= 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }
            return dRes;
        }


        /// <summary> 
        /// Determination of the processing time for a given sensor system and a given image processing core version
        /// on traditional heads - time model referred to project V4i known as PCVision-2
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eSST">SensorSystemType</param>
        /// <param name="eVisConfig">VisionConfig</param>
        /// <param name="eHWConfig">hardware configuration of head</param>
        /// <param name="dXTol">X-Tolerance</param>
        /// <param name="dYTol">Y-Tolerance</param>
        /// <param name="dAngleTol">Angle-Tolerance</param>
        /// <returns> Time</returns>
        public double GetImgProcAlgoTime(String strDipf, CamType eSST, VisionConfig eVisConfig, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol)
        {
            double dRes = -1;
            CalcMeasureTime calcMT;
            double dHWSpeedFactor = 1.0;

            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETIMGPROCALGOTIME");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strDipf);
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("Vision System: " + eVisConfig);
                sw.WriteLine("Hardware Config: " + eHWConfig);
                sw.WriteLine("X Tolerance: " + dXTol);
                sw.WriteLine("Y Tolerance: " + dYTol);
                sw.WriteLine("Angle Tolerance[°]: " + dAngleTol);
                sw.Close();

            }


            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                if (strDipf == "DEFAULT_FIDUCIAL")
                {
                    dRes = 0.1;
                }
                else
                {
                    SvDipfCom.ISvDipf dipf = null;
                    ManipDataInfo manipInfo = null;
                    // On a cache miss the string is parsed directly into new objects. Those
                    // objects are not put into the cache by this path.
                    if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                    {
                        dipf = new SvDipfCom.CSvDipfComImpl();
                        manipInfo = new ManipDataInfo();
                        streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                    }

                    if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                    {
                        CalcMTException e = new CalcMTException();
                        e.m_strInfo = "No data in resources available for selected Camera Type!";
                        throw e;
                    }

                    //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                    if (eSST == CamType.CT_BE_DOM_5MPIX)
                    {
                        eSST = CamType.CT_BE_CPP_5MPIX;
                        m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                    }

                    if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                    {
                        calcMT = new CalcMTPII();
                    }
                    else
                    {
                        calcMT = new CalcMTPIII();
                        // manipInfo is passed so pattern matching settings can override the
                        // factor; PII keeps 1.0.
                        dHWSpeedFactor = getHWSpeedFactor(eHWConfig, dipf, manipInfo);
                    }

                    dRes = calcMT.GetMeasureTime(dipf, manipInfo, m_CamParams, eVisConfig, MeasurementMode.MM_POSITION, dXTol, dYTol, dAngleTol, dHWSpeedFactor, true, eHWConfig);
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                dRes = -1; 
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Image Processing Algorithm Time [sec]: " + dRes);
                if (dRes <= 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }
            return dRes;
        }


        /// <summary> 
        /// Determination of the processing time for a given sensor systen and a given image processing core version
        /// on traditional heads - time model referred to project V4i known as PCVision-2
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eSST">SensorSystemType</param>
        /// <param name="eVisConfig">VisionConfig</param>
        /// <param name="eMeasureMode">Measurement Mode</param>
        /// <param name="eHWConfig">hardware configuration of head</param>
        /// <param name="dXTol">X-Tolerance</param>
        /// <param name="dYTol">Y-Tolerance</param>
        /// <param name="dAngleTol">Angle-Tolerance</param>
        /// <returns> Time</returns>
        public double GetImgProcAlgoTime2(String strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, HWConfig eHWConfig, double dXTol, double dYTol, double dAngleTol)
        {
            double dRes = -1;
            CalcMeasureTime calcMT;
            double dHWSpeedFactor = 1.0;
            
            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETIMGPROCALGOTIME2");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strDipf);
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("Vision System: " + eVisConfig);
                sw.WriteLine("Measurement Mode: " + eMeasureMode);
                sw.WriteLine("Hardware Config: " + eHWConfig);
                sw.WriteLine("X Tolerance: " + dXTol);
                sw.WriteLine("Y Tolerance: " + dYTol);
                sw.WriteLine("Angle Tolerance[°]: " + dAngleTol);
                sw.Close();
            }

            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                if (strDipf == "DEFAULT_FIDUCIAL")
                {
                    dRes = 0.1;
                }
                else
                {
                    SvDipfCom.ISvDipf dipf = null;
                    ManipDataInfo manipInfo = null;
                    if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                    {
                        dipf = new SvDipfCom.CSvDipfComImpl();
                        manipInfo = new ManipDataInfo();
                        streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                    }

                    if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                    {
                        CalcMTException e = new CalcMTException();
                        e.m_strInfo = "No data in resources available for selected Camera Type!";
                        throw e;
                    }

                    //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                    if (eSST == CamType.CT_BE_DOM_5MPIX)
                    {
                        eSST = CamType.CT_BE_CPP_5MPIX;
                        m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                    }

                    if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                    {
                        calcMT = new CalcMTPII();
                    }
                    else
                    {
                        calcMT = new CalcMTPIII();
                        dHWSpeedFactor = getHWSpeedFactor(eHWConfig, dipf, manipInfo);
                    }

                    // This is the same as GetImgProcAlgoTime except that the measurement mode is
                    // the caller's, not MM_POSITION.
                    dRes = calcMT.GetMeasureTime(dipf, manipInfo, m_CamParams, eVisConfig, eMeasureMode, dXTol, dYTol, dAngleTol, dHWSpeedFactor, true, eHWConfig);
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                dRes = -1; 
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Image Processing Algorithm Time [sec]: " + dRes);
                if (dRes <= 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }
            return dRes;
        }


        /// <summary> 
        /// Determination of the image input time for a given sensor system and a given image processing core version
        /// on traditional heads - time model referred to project V4i known as PCVision-2
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eSST">SensorSystemType</param>
        /// <param name="eVisConfig">VisionConfig</param>
        /// <param name="dXTol">X-Tolerance</param>
        /// <param name="dYTol">Y-Tolerance</param>
        /// <returns>Time</returns>
        public double GetImageInputTime(String strDipf, CamType eSST, VisionConfig eVisConfig, double dXTol, double dYTol)
        {
            double dRes = -1;
            CalcMeasureTime calcMT;
            
            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETIMAGEINPUTTIME");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strDipf);
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("Vision System: " + eVisConfig);
                sw.WriteLine("X Tolerance: " + dXTol);
                sw.WriteLine("Y Tolerance: " + dYTol);
                sw.Close();

            }


            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                if (strDipf == "DEFAULT_FIDUCIAL")
                {
                    // The fiducial shortcut here is a fixed 0.02 s for image input.
                    dRes = 0.02;
                }
                else
                {
                    SvDipfCom.ISvDipf dipf = null;
                    ManipDataInfo manipInfo = null;
                    if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                    {
                        dipf = new SvDipfCom.CSvDipfComImpl();
                        manipInfo = new ManipDataInfo();
                        streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                    }

                    // dOutTime is produced by the calculator but discarded here.
                    double dOutTime;
                    if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                    {
                        CalcMTException e = new CalcMTException();
                        e.m_strInfo = "No data in resources available for selected Camera Type!";
                        throw e;
                    }

                    //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                    if (eSST == CamType.CT_BE_DOM_5MPIX)
                    {
                        eSST = CamType.CT_BE_CPP_5MPIX;
                        m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                    }

                    if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                    {
                        calcMT = new CalcMTPII();
                    }
                    else
                    {
                        calcMT = new CalcMTPIII();
                    }

                    dRes = calcMT.calcImageInputTime(dipf, manipInfo, m_CamParams, dXTol, dYTol, out dOutTime);
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                dRes = -1; 
            }
            

            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Image Input Time [sec]: " + dRes);
                if (dRes <= 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }

            return dRes;
        }


        /// <summary>
        /// calculation of HW specific speed factor
        /// </summary>
        /// <param name="eHWConfig">hardware configuration of head</param>        
        /// <param name="dipf">Dipf structure of component</param>
        /// <param name="manipInfo">Container of manip settings for all camera types</param>        
        private double getHWSpeedFactor(HWConfig eHWConfig, SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo)
        {
            double dOutput;

            //Neither here nor in getCPUFactorWRTBase & getCPUBenchmarkVal: The AlgoTest of CPU 427D2 is substituted by CPU 827C2[Celeron] at the moment

            if (((eHWConfig == HWConfig.HW_DUAL_APB402A_CELERON) || (eHWConfig == HWConfig.HW_DUAL_427D_i3)))
            {
                //HW_DUAL_427D_i3 and HW_DUAL_APB402A_CELERON are the same...
                eHWConfig = HWConfig.HW_DUAL_827C_i3;
            }

            // The remap above runs first, so HW_DUAL_APB402A_CELERON and HW_DUAL_427D_i3 always
            // use the HW_DUAL_827C_i3 table here, and also in the pattern matching switch below.
            switch (eHWConfig)
            {
                case HWConfig.HW_CPU086:
                    //"refrence CPU" for component geometry dependent cpu factor   	
                    dOutput = 1.0;
                    break;
                case HWConfig.HW_BOXPC_627:
                    //original on VTCM V4.15.0, updated to V5.2.0
                    SvDipfCom.SvDipfPackageFormType pckgFormBOXPC627;
                    // Reading dipf.PackageFormType here requires a non-null dipf for these
                    // configurations. HW_CPU086 and the default branch never touch dipf.
                    pckgFormBOXPC627 = dipf.PackageFormType;
                    switch (pckgFormBOXPC627)
                    {
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_BALLGRID_ARRAY:
                            dOutput = 1.12;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_DRY_BGA:
                            dOutput = 1.30;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_FLIP_CHIP_BGA:
                            dOutput = 1.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_CHIP_SHAPE_COMPONENT:
                            dOutput = 1.18;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TALL_CHIP_SHAPE_COMPONENT:
                            dOutput = 1.18;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TANTALUM:
                            dOutput = 1.18;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_ALUTANTALUM:
                            dOutput = 1.18;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_MELF:
                            dOutput = 1.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOT:
                            dOutput = 1.2;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOP:
                            dOutput = 1.07;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QUAD:
                            dOutput = 1.48;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QFP_BGA:
                            dOutput = 1.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_VQFP_BGA:
                            dOutput = 1.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TSOP:
                            dOutput = 1.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SSOP:
                            dOutput = 1.3;
                            break;
                        default:
                            dOutput = 1.3;
                            break;
                    }
                    break;


                case HWConfig.HW_DUAL_627B_827B:
                    //original on VTCM V4.15.0, updated to V5.2.0
                    SvDipfCom.SvDipfPackageFormType pckgFormDUAL627BC80;
                    pckgFormDUAL627BC80 = dipf.PackageFormType;
                    switch (pckgFormDUAL627BC80)
                    {
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_BALLGRID_ARRAY:
                            dOutput = 2.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_DRY_BGA:
                            dOutput = 1.7;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_FLIP_CHIP_BGA:
                            dOutput = 1.7;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_CHIP_SHAPE_COMPONENT:
                            dOutput = 2.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TALL_CHIP_SHAPE_COMPONENT:
                            dOutput = 1.77;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TANTALUM:
                            dOutput = 1.77;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_ALUTANTALUM:
                            dOutput = 1.77;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_MELF:
                            dOutput = 1.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOT:
                            dOutput = 2.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOP:
                            dOutput = 1.45;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QUAD:
                            dOutput = 1.4;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QFP_BGA:
                            dOutput = 2.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_VQFP_BGA:
                            dOutput = 1.45;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TSOP:
                            dOutput = 1.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SSOP:
                            dOutput = 1.3;
                            break;
                        default:
                            dOutput = 1.5;
                            break;
                    }
                    break;
                case HWConfig.HW_DUAL_627C_CELERON:
                    //original on VTCM V4.15.0, updated to V5.2.0
                    SvDipfCom.SvDipfPackageFormType pckgFormDUAL627C;
                    pckgFormDUAL627C = dipf.PackageFormType;
                    switch (pckgFormDUAL627C)
                    {
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_BALLGRID_ARRAY:
                            dOutput = 3.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_DRY_BGA:
                            dOutput = 1.15;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_FLIP_CHIP_BGA:
                            dOutput = 1.15;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_CHIP_SHAPE_COMPONENT:
                            dOutput = 3.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TALL_CHIP_SHAPE_COMPONENT:
                            dOutput = 1.45;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TANTALUM:
                            dOutput = 1.45;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_POCKET_SHAPE_COMPONENT:
                            dOutput = 1.45;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_MELF:
                            dOutput = 1.6;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOT:
                            dOutput = 3.5;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOP:
                            dOutput = 1.3;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QUAD:
                            dOutput = 1.7;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QFP_BGA:
                            dOutput = 2.65;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_VQFP_BGA:
                            dOutput = 1.15;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TSOP:
                            dOutput = 1.15;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SSOP:
                            dOutput = 1.15;
                            break;
                        default:
                            dOutput = 1.5;
                            break;
                    }
                    break;
                
                case HWConfig.HW_DUAL_827C_i3:
                    switch (dipf.PackageFormType)
                    {
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_BALLGRID_ARRAY:
                            dOutput = 4.00;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_DRY_BGA:
                            dOutput = 1.30;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_FLIP_CHIP_BGA:
                            dOutput = 1.30;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_CHIP_SHAPE_COMPONENT:
                            dOutput = 4.00;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TALL_CHIP_SHAPE_COMPONENT:
                            dOutput = 1.60;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TANTALUM:
                            dOutput = 1.60;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_POCKET_SHAPE_COMPONENT:
                            dOutput = 1.60;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_MELF:
                            dOutput = 1.80;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOT:
                            dOutput = 4.00;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SOP:
                            dOutput = 1.45;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QUAD:
                            dOutput = 1.80;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_QFP_BGA:
                            dOutput = 3.10;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_VQFP_BGA:
                            dOutput = 1.30;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_TSOP:
                            dOutput = 1.30;
                            break;
                        case SvDipfCom.SvDipfPackageFormType.SVDPF_SSOP:
                            dOutput = 1.30;
                            break;
                        default:
                            dOutput = 1.60;
                            break;
                    }
                    break;
                
                // This value applies to every package form type.
                case HWConfig.HW_QUAD_427D_i7:
                    //use 5.0 for averaging cause we don't have a PC yet
                    dOutput = 5.0;
                    break;
                
                // An unlisted or undefined configuration gets the neutral factor 1.0.
                default:
                    //else: another project (for that architecture) or undefined
                    dOutput = 1.0;
                    break;
            }

            //ATTENTION: manipInfo accepts null. In that case, only previous switch...case should take place only!
            if ((manipInfo != null) && (manipInfo.isEmpty() == false))
            {
                // m_CamParams must already hold the camera parameters for this call. Every caller
                // loads them through getCamParams before calling this method.
                if ((manipInfo.checkManipUsePatternMatching() == true) ||
                    ((m_CamParams.isLPCamType() == true) && (manipInfo.containsPatternMatchModels() == true)))
                {
                    //pattern matching factors
                    switch (eHWConfig)
                    {
                        case HWConfig.HW_CPU086:
                            dOutput = 0.6;
                            break;
                        case HWConfig.HW_BOXPC_627:
                            dOutput = 0.8;
                            break;
                        case HWConfig.HW_DUAL_627B_827B:
                            dOutput = 0.9;
                            break;
                        case HWConfig.HW_DUAL_627C_CELERON:
                            dOutput = 1.0;
                            break;
                        case HWConfig.HW_DUAL_827C_i3:
                            dOutput = 1.0;
                            break;
                        default:
                            dOutput = 1.0;
                            break;
                    }
                }                

            }            

            return dOutput;
        }



        /// <summary>
        /// getBenchmarkValue
        /// [both here only: 
        /// The AlgoTest of CPU 427D2 is substituted by CPU 827C2[Celeron] at the moment...]
        /// </summary>
        /// <param name="eHWConfig">hardware configuration of head</param>
        private static double getCPUBenchmarkVal(HWConfig eHWConfig)
        {
           // Unknown configurations fall back to 1000, so their factor against an unknown base is
           // 1.0.
           double dOutput;
            //Neither here nor in getHWSpeedFactor: The AlgoTest of CPU 427D2 is substituted by CPU 827C2[Celeron] at the moment
            switch (eHWConfig)
            {
                case HWConfig.HW_DUAL_627B_827B:
                    //[853B_3], [597B_1]
                    dOutput = 1243.0;
                    break;
                case HWConfig.HW_DUAL_627C_CELERON:
                    //[848B_7], [534B_3], [536B_7], [874B_3]
                    dOutput = 1139.0;
                    break;
                case HWConfig.HW_DUAL_827C_i3:
                    //[685B], [987B_2]
                    dOutput = 1935.0;
                    break;
                case HWConfig.HW_DUAL_427D_i3:
                    dOutput = 2300.0;
                    break;
                case HWConfig.HW_DUAL_APB402A_CELERON:
                    //[666B]
                    dOutput = 2232.0;
                    break;
                case HWConfig.HW_QUAD_427D_i7:
                    //[870B]
                    dOutput = 3323.0;
                    break;
                default:
                    dOutput = 1000.0;
                    break;
            }
            return dOutput;              
        }

        /// <summary>
        /// getCPUFactorWRTBase
        /// </summary>
        /// <param name="eHWConfigUsed">used hardware configuration of head</param>
        /// <param name="eHWConfigBase">hardware configuration of head for base measurements</param>
        public static double getCPUFactorWRTBase(HWConfig eHWConfigUsed, HWConfig eHWConfigBase)
        {
            // This is the ratio of benchmark values, base over used. Math.Max keeps the divisor at
            // 1 or more. Example: base HW_DUAL_827C_i3 (1935) and used HW_DUAL_627C_CELERON (1139)
            // give 1935 / 1139 ≈ 1.70.
            return getCPUBenchmarkVal(eHWConfigBase) / Math.Max(1.0, getCPUBenchmarkVal(eHWConfigUsed));
        }


        /// <summary> 
        /// Determination of the waiting time for a given sensor system and a given image processing core version
        /// on traditional heads - time model referred to project V4i known as PCVision-2
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eSST">SensorSystemType</param>
        /// <param name="eVisConfig">VisionConfig</param>        
        /// <param name="dXTol">X-Tolerance</param>
        /// <param name="dYTol">Y-Tolerance</param>
        /// <returns>Time</returns>
        public double GetWaitingTime(String strDipf, CamType eSST, VisionConfig eVisConfig, double dXTol, double dYTol)
        {
            double dRes = -1;
            CalcMeasureTime calcMT;
            
            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETWAITINGTIME");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strDipf);
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("Vision System: " + eVisConfig);
                sw.WriteLine("X Tolerance: " + dXTol);
                sw.WriteLine("Y Tolerance: " + dYTol);
                sw.Close();

            }
            
            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                if (strDipf == "DEFAULT_FIDUCIAL")
                {
                    // The fiducial shortcut here is a fixed 0.008 s of waiting time.
                    dRes = 0.008;
                }
                else
                {
                    SvDipfCom.ISvDipf dipf = new SvDipfCom.CSvDipfComImpl();
                    streamInDipf(strDipf, dipf);

                    if (!m_SensorData.getCamParams(eSST, out m_CamParams))
                    {
                        CalcMTException e = new CalcMTException();
                        e.m_strInfo = "No data in resources available for selected Camera Type!";
                        throw e;
                    }

                    //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                    if (eSST == CamType.CT_BE_DOM_5MPIX)
                    {
                        eSST = CamType.CT_BE_CPP_5MPIX;
                        m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                    }

                    if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                    {
                        calcMT = new CalcMTPII();
                    }
                    else
                    {
                        calcMT = new CalcMTPIII();
                    }

                    // No manip data is passed, so only the component description affects this
                    // waiting time.
                    dRes = calcMT.GetWaitingTime(dipf, null, eVisConfig, m_CamParams, MeasurementMode.MM_POSITION, dXTol, dYTol);
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                dRes = -1; 
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Waiting Time [sec]: " + dRes);
                if (dRes <= 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }
            return dRes;
        }        


        /// <summary> 
        /// Determination of the waiting time for a given sensor systen and a given image processing core version
        /// on traditional heads - time model referred to project V4i known as PCVision-2
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eSST">SensorSystemType</param>
        /// <param name="eVisConfig">VisionConfig</param>
        /// <param name="eMeasureMode">Measurement Mode</param>        
        /// <param name="dXTol">X-Tolerance</param>
        /// <param name="dYTol">Y-Tolerance</param>
        /// <returns> Time</returns>
        public double GetWaitingTime2(String strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol)
        {
            double dRes = -1;
            CalcMeasureTime calcMT;
            
            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETWAITINGTIME2");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strDipf);
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("Vision System: " + eVisConfig);
                sw.WriteLine("Measaurement Mode: " + eMeasureMode);
                sw.WriteLine("X Tolerance: " + dXTol);
                sw.WriteLine("Y Tolerance: " + dYTol);
                sw.Close();

            }
            
            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                if (strDipf == "DEFAULT_FIDUCIAL")
                {
                    dRes = 0.008;
                }
                else
                {
                    SvDipfCom.ISvDipf dipf = null;
                    ManipDataInfo manipInfo = null;
                    if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                    {
                        dipf = new SvDipfCom.CSvDipfComImpl();
                        manipInfo = new ManipDataInfo();
                        streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                    }

                    if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                    {
                        CalcMTException e = new CalcMTException();
                        e.m_strInfo = "No data in resources available for selected Camera Type!";
                        throw e;
                    }

                    //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                    if (eSST == CamType.CT_BE_DOM_5MPIX)
                    {
                        eSST = CamType.CT_BE_CPP_5MPIX;
                        m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                    }

                    if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                    {
                        calcMT = new CalcMTPII();
                    }
                    else
                    {
                        calcMT = new CalcMTPIII();
                    }

                    dRes = calcMT.GetWaitingTime(dipf, manipInfo, eVisConfig, m_CamParams, eMeasureMode, dXTol, dYTol);
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                dRes = -1; 
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Waiting Time [sec]: " + dRes);
                if (dRes <= 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }
            return dRes;
        }


        /// <summary> 
        /// set camera parameters...
        /// </summary>
        /// <param name="eSST">sensor system type</param>
        /// <param name="dResX">resolution x</param>
        /// <param name="dResY">resolution y</param>
        /// <param name="dMinBallSize">Min. Ball Size</param>
        /// <param name="dMinLeadWidth">Min. Lead Width</param>
        /// <param name="dMinBallPitch">Min. Ball Pitch</param>
        /// <param name="dMinLeadPitch">Min. Lead Pitch</param>
        /// <param name="dFOVX">Field of View X</param>
        /// <param name="dFOVY">Field of View Y</param>
        /// <returns/>
        public void SetCameraParams(CamType eSST, double dResX, double dResY, double dMinBallSize, double dMinLeadWidth, double dMinBallPitch, double dMinLeadPitch, double dFOVX, double dFOVY)
        {
            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of SETCAMERAPARAMS");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Camera Type: " + eSST);
                sw.WriteLine("X Resolution: " + dResX);
                sw.WriteLine("Y Resolution: " + dResY);
                sw.WriteLine("Min. Ball Size: " + dMinBallSize);
                sw.WriteLine("Min. Lead Width: " + dMinLeadWidth);
                sw.WriteLine("Min. Ball Pitch: " + dMinBallPitch);
                sw.WriteLine("Min. Lead Pitch: " + dMinLeadPitch);
                sw.WriteLine("X Field of View: " + dFOVX);
                sw.WriteLine("Y Field of View: " + dFOVY);
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }

            // This replaces m_CamParams. The next call that loads parameters by camera type
            // overwrites it again; only DoesCameraFit uses it as it stands.
            m_CamParams = new CamParams(eSST, dResX, dResY, dMinBallSize, dMinLeadWidth, dMinBallPitch, dMinLeadPitch, dFOVX, dFOVY);
        }


        /// <summary> 
        /// for a given component/movement the constraints of the used vision algorithms are checked...
        /// </summary>
        /// <param name="strDipf">dipf structure</param>
        /// <param name="eVisConfig">vision config</param>
        /// <param name="dXTol">X tolerance</param>
        /// <param name="dYTol">Y tolerance</param>
        /// <param name="dPickupPointX">absolute pickup point X</param>
        /// <param name="dPickupPointY">absolute pickup point Y</param>
        /// <param name="nGroupIndex">group index assigned to error returned</param>
        /// <param name="dValue">actual value</param>
        /// <param name="dThreshold">threshold value</param>
        /// <returns> check result</returns>
        public CameraCheckRes DoesCameraFit(String strDipf, VisionConfig eVisConfig, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out Int32 nGroupIndex, out double dValue , out double dThreshold)
        {
            CameraCheckRes eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            CheckCamera calg;
            
            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of DOESCAMERAFIT");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model: " + strDipf);
                    sw.WriteLine("Camera Type: " + m_CamParams.camType);
                    sw.WriteLine("Vision System: " + eVisConfig);
                    sw.WriteLine("X Tolerance: " + dXTol);
                    sw.WriteLine("Y Tolerance: " + dYTol);
                    sw.WriteLine("Pickup Point X: " + dPickupPointX);
                    sw.WriteLine("Pickup Point Y: " + dPickupPointY);
                sw.Close(); 
            }

            //set default values for output params...
            nGroupIndex = -1;
            // These output values are set before the try block so they are defined even when an
            // exception occurs. -1 marks "no value".
            dValue = dThreshold = -1;

            try
            {
                // The camera type is taken from m_CamParams, so this method depends on an earlier
                // SetCameraParams or another call having set it; no resource lookup is done.
                CamType eSST = m_CamParams.camType;
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }

                SvDipfCom.ISvDipf dipf = null;
                ManipDataInfo manipInfo = null;                                    
                if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                {                    
                    dipf = new SvDipfCom.CSvDipfComImpl();
                    manipInfo = new ManipDataInfo();
                    streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                }
                
                //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                if (eSST == CamType.CT_BE_DOM_5MPIX)
                {
                    eSST = CamType.CT_BE_CPP_5MPIX;
                    // This changes the camera type stored on the instance, which later
                    // DoesCameraFit calls will then see.
                    m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                }
                                
                if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                {
                    calg = new CheckCamPII(); 
                }
                else
                {
                    calg = new CheckCamPIII(); 
                }

                
                eChkRes = calg.DoesCameraFit(dipf, manipInfo, m_CamParams, eVisConfig, dXTol, dYTol, dPickupPointX, dPickupPointY, out nGroupIndex, out dValue, out dThreshold);
            }
            
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Check Result: " + eChkRes);
                //also log further output parameters in error case
                if (eChkRes != CameraCheckRes.CAMERA_CHECK_OK)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                    sw.WriteLine("Group Index: " + nGroupIndex);
                    sw.WriteLine("Current Value: " + dValue);
                    sw.WriteLine("Threshold Value: " + dThreshold);
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }

            return eChkRes;
        }


        /// <summary> 
        /// for a given component/movement the constraints of the used vision algorithms are checked...
        /// </summary>
        /// <param name="strDipf">dipf structure</param>
        /// <param name="eSST">sensor system type</param>
        /// <param name="eVisConfig">vision config</param>
        /// <param name="dXTol">X tolerance</param>
        /// <param name="dYTol">Y tolerance</param>
        /// <param name="dPickupPointX">absolute pickup point X</param>
        /// <param name="dPickupPointY">absolute pickup point Y</param>
        /// <param name="nGroupIndex">group index assigned to error returned</param>
        /// <param name="dValue">actual value</param>
        /// <param name="dThreshold">threshold value</param>
        /// <param name="bWarningOnly">warning only flag</param>
        /// <returns> check result</returns>
        public CameraCheckRes DoesCameraFit2(String strDipf, CamType eSST, VisionConfig eVisConfig, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out Int32 nGroupIndex, out double dValue , out double dThreshold, out bool bWarningOnly)
        {
            CameraCheckRes eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            CheckCamera calg;
            
            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of DOESCAMERAFIT2");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model: " + strDipf);
                    sw.WriteLine("Camera Type: " + eSST);
                    sw.WriteLine("Vision System: " + eVisConfig);
                    sw.WriteLine("X Tolerance: " + dXTol);
                    sw.WriteLine("Y Tolerance: " + dYTol);
                    sw.WriteLine("Pickup Point X: " + dPickupPointX);
                    sw.WriteLine("Pickup Point Y: " + dPickupPointY);
                sw.Close(); 
            }

            //set default values for output params...
            nGroupIndex = -1;
            dValue = dThreshold = -1;
            // bWarningOnly stays false on any exception.
            bWarningOnly = false;

            try
            {

                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }


                SvDipfCom.ISvDipf dipf = null;
                ManipDataInfo manipInfo = null;
                if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                {                    
                    dipf = new SvDipfCom.CSvDipfComImpl();
                    manipInfo = new ManipDataInfo();
                    streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                }              

                // This lookup happens after the cache access, so an unknown camera type still
                // parses and caches the component first.
                if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                {
                    CheckCamException e = new CheckCamException();
                    e.m_strInfo = "No data in resources available for selected Camera Type!";
                    throw e;
                }
                
                
                
                //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                if (eSST == CamType.CT_BE_DOM_5MPIX)
                {
                    eSST = CamType.CT_BE_CPP_5MPIX;
                    m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                }
                
                
                if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                {
                    calg = new CheckCamPII(); 
                }
                else
                {
                    calg = new CheckCamPIII(); 
                }

                
                eChkRes = calg.DoesCameraFit2(dipf, manipInfo, m_CamParams, eVisConfig, MeasurementMode.MM_POSITION, dXTol, dYTol, dPickupPointX, dPickupPointY, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            }
            
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Check Result: " + eChkRes);
                //also log further output parameters in error case
                if (eChkRes != CameraCheckRes.CAMERA_CHECK_OK)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                    sw.WriteLine("Group Index: " + nGroupIndex);
                    sw.WriteLine("Current Value: " + dValue);
                    sw.WriteLine("Threshold Value: " + dThreshold);
                    sw.WriteLine("Warning only flag: " + bWarningOnly);
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }

            return eChkRes;
        }

        
        /// <summary>
        /// for a given component/movement the constraints of the used vision algorithms are checked...
        /// </summary>
        /// <param name="strDipf">dipf structure</param>
        /// <param name="eSST">sensor system type</param>
        /// <param name="eVisConfig">vision config</param>
        /// <param name="eMeasureMode">measurement mode</param>
        /// <param name="dXTol">X tolerance</param>
        /// <param name="dYTol">Y tolerance</param>
        /// <param name="dPickupPointX">absolute pickup point X</param>
        /// <param name="dPickupPointY">absolute pickup point Y</param>
        /// <param name="nGroupIndex">group index assigned to error returned</param>
        /// <param name="dValue">actual value</param>
        /// <param name="dThreshold">threshold value</param>
        /// <param name="bWarningOnly">warning only flag</param>
        /// <returns> check result</returns>
        public CameraCheckRes DoesCameraFit3(String strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out Int32 nGroupIndex, out double dValue , out double dThreshold, out bool bWarningOnly)
        {
            CameraCheckRes eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            CheckCamera calg;
            
            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of DOESCAMERAFIT3");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model: " + strDipf);
                    sw.WriteLine("Camera Type: " + eSST);
                    sw.WriteLine("Vision System: " + eVisConfig);
                    sw.WriteLine("Measaurement Mode: " + eMeasureMode);
                    sw.WriteLine("X Tolerance: " + dXTol);
                    sw.WriteLine("Y Tolerance: " + dYTol);
                    sw.WriteLine("Pickup Point X: " + dPickupPointX);
                    sw.WriteLine("Pickup Point Y: " + dPickupPointY);
                sw.Close(); 
            }

            
            //set default values for output params...
            nGroupIndex = -1;
            dValue = dThreshold = -1;
            bWarningOnly = false;

            try
            {

                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }


                SvDipfCom.ISvDipf dipf = null;
                ManipDataInfo manipInfo = null;
                if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                {                    
                    dipf = new SvDipfCom.CSvDipfComImpl();
                    manipInfo = new ManipDataInfo();
                    streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                }             

                if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                {
                    CheckCamException e = new CheckCamException();
                    e.m_strInfo = "No data in resources available for selected Camera Type!";
                    throw e;
                }
                
                

                //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                if (eSST == CamType.CT_BE_DOM_5MPIX)
                {
                    eSST = CamType.CT_BE_CPP_5MPIX;
                    m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                }
                
                
                if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                {
                    calg = new CheckCamPII(); 
                }
                else
                {
                    calg = new CheckCamPIII(); 
                }

                
                eChkRes = calg.DoesCameraFit2(dipf, manipInfo, m_CamParams, eVisConfig, eMeasureMode, dXTol, dYTol, dPickupPointX, dPickupPointY, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
            }
            
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Check Result: " + eChkRes);
                //also log further output parameters in error case
                if (eChkRes != CameraCheckRes.CAMERA_CHECK_OK)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                    sw.WriteLine("Group Index: " + nGroupIndex);
                    sw.WriteLine("Current Value: " + dValue);
                    sw.WriteLine("Threshold Value: " + dThreshold);
                    sw.WriteLine("Warning only flag: " + bWarningOnly);
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }
            return eChkRes;
        }


        /// <summary>
        /// for a given component/movement the constraints of the used vision algorithms are checked...
        /// </summary>
        /// <param name="strDipf">dipf structure</param>
        /// <param name="eSST">sensor system type</param>
        /// <param name="eVisConfig">vision config</param>
        /// <param name="eMeasureMode">measurement mode</param>
        /// <param name="dXTol">X tolerance</param>
        /// <param name="dYTol">Y tolerance</param>
        /// <param name="dPickupPointX">absolute pickup point X</param>
        /// <param name="dPickupPointY">absolute pickup point Y</param>
        /// <param name="nGroupIndex">group index assigned to error returned</param>
        /// <param name="dValue">actual value</param>
        /// <param name="dThreshold">threshold value</param>
        /// <param name="bWarningOnly">warning only flag</param>
        /// <param name="dFocusRange">measured focus range</param>
        /// <returns>check result</returns> 
        public CameraCheckRes DoesCameraFit4(String strDipf, CamType eSST, VisionConfig eVisConfig, MeasurementMode eMeasureMode, double dXTol, double dYTol, double dPickupPointX, double dPickupPointY, out Int32 nGroupIndex, out double dValue , out double dThreshold, out bool bWarningOnly, out double dFocusRange)
        {
            CameraCheckRes eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            CheckCamera calg;
            
            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of DOESCAMERAFIT4");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model: " + strDipf);
                    sw.WriteLine("Camera Type: " + eSST);
                    sw.WriteLine("Vision System: " + eVisConfig);
                    sw.WriteLine("Measaurement Mode: " + eMeasureMode);
                    sw.WriteLine("X Tolerance: " + dXTol);
                    sw.WriteLine("Y Tolerance: " + dYTol);
                    sw.WriteLine("Pickup Point X: " + dPickupPointX);
                    sw.WriteLine("Pickup Point Y: " + dPickupPointY);
                sw.Close(); 
            }

            //set default values for output params...
            nGroupIndex = -1;
            dValue = dThreshold = -1;
            bWarningOnly = false;
            // 0 is also the value returned by GetFocusRange on error, so 0 cannot tell "no range"
            // apart from failure.
            dFocusRange = 0;

            try
            {
                //for the offset camtype the object oriented algo is not applicable, so set it to LP camtype 
                if (eSST == CamType.CT_FC_BE_OFFSET)
                {
                    eSST = CamType.CT_FC_STAT_DIG_XF;
                }


                SvDipfCom.ISvDipf dipf = null;
                ManipDataInfo manipInfo = null;
                if (getDipfManipFromCache(strDipf, eSST, ref dipf, ref manipInfo) == false)
                {                    
                    dipf = new SvDipfCom.CSvDipfComImpl();
                    manipInfo = new ManipDataInfo();
                    streamInDipfAndManip(strDipf, eSST, dipf, manipInfo);
                }             

                if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                {
                    CheckCamException e = new CheckCamException();
                    e.m_strInfo = "No data in resources available for selected Camera Type!";
                    throw e;
                }
                
                
                //for Classic-Vision the object oriented algo is not applicable, so set it to LP camtype (hint: CT_FC_BE_OFFSET)
                if (eSST == CamType.CT_BE_DOM_5MPIX)
                {
                    eSST = CamType.CT_BE_CPP_5MPIX;
                    m_CamParams.camType = CamType.CT_BE_CPP_5MPIX;
                }
                
                
                if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                {
                    calg = new CheckCamPII(); 
                }
                else
                {
                    calg = new CheckCamPIII(); 
                }
                
                
                eChkRes = calg.DoesCameraFit2(dipf, manipInfo, m_CamParams, eVisConfig, eMeasureMode, dXTol, dYTol, dPickupPointX, dPickupPointY, out nGroupIndex, out dValue, out dThreshold, out bWarningOnly);
                // The focus range is read only after the fit check succeeds without throwing. If
                // the check throws, it stays 0.
                dFocusRange = dipf.GetFocusRange(); //does return 0 in case of error                
            }
            
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Check Result: " + eChkRes);
                //also log further output parameters in error case
                if (eChkRes != CameraCheckRes.CAMERA_CHECK_OK)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                    sw.WriteLine("Group Index: " + nGroupIndex);
                    sw.WriteLine("Current Value: " + dValue);
                    sw.WriteLine("Threshold Value: " + dThreshold);
                    sw.WriteLine("Warning only flag: " + bWarningOnly);
                }
                sw.WriteLine("Focus Range: " + dFocusRange);
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }
            return eChkRes;
        }
        

        /// <summary>
        /// gets the maximum PCB size that can be processed with the used inspection model...
        /// </summary>
        /// <param name="strModel">dipf structure</param>
        /// <param name="eSST">camera type</param>
        /// <param name="dSizeX">size in X direction</param>
        /// <param name="dSizeY">size in Y direction</param>
        /// <param name="dOffsetX">image offset relative to home pos in X in mm</param>
        /// <param name="dOffsetY">image offset relative to home pos in Y in mm</param>
        /// <returns>valid flag</returns> 
        public bool GetPCBInspectModelSizeOffset(String strModel, CamType eSST, out double dSizeX, out double dSizeY, out double dOffsetX, out double dOffsetY)
        {
            bool bValid;

            //Logging: write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("-------------------------------------------------------------");
                sw.WriteLine("Call of GETPCBINSPECTMODELSIZEOFFSET");
                sw.WriteLine("PARAMETERS:");
                sw.WriteLine("Model: " + strModel);
                sw.WriteLine("Camera Type: " + eSST);               
                sw.Close();

            }

            
            bValid = false;
            dSizeX = dSizeY = -1;
            // The offsets default to 0 and the sizes to -1, so a caller seeing -1 sizes knows
            // there was no result.
            dOffsetX = dOffsetY = 0;

            try
            {
                SvDipfCom.ISvDipf dipf;
                ManipDataInfo manipInfo;

                //get camera parameters
                if (!m_SensorData.getCamParams(eSST, out m_CamParams)) //included in cache
                {
                    CalcMTException e = new CalcMTException();
                    e.m_strInfo = "No data in resources available for selected Camera Type!";
                    throw e;
                }

                dipf = null;
                manipInfo = null;
                if (getDipfManipFromCache(strModel, eSST, ref dipf, ref manipInfo) == false)
                {                    
                    dipf = new SvDipfCom.CSvDipfComImpl();
                    manipInfo = new ManipDataInfo();
                    streamInDipfAndManip(strModel, eSST, dipf, manipInfo);

                }
                
                //all additional data are only allowed to be returned if Inspect Camera Type is used...
                if (m_CamParams.isLPCamTypeForPCBInspect() == true)
                {
                    //try to get user defined values from DIPF
                    bValid = manipInfo.getPCBInspectModelUserdefRegSize(out dSizeX, out dSizeY, out dOffsetX, out dOffsetY);

                }

                if (bValid == false)
                {
                    //Get look up camera size in mm then
                    dSizeX = dipf.X1WithTol - dipf.X0WithTol;
                    dSizeY = dipf.Y1WithTol - dipf.Y0WithTol;
                    //User defined is not given or valid -> offset is 0 in that case!
                    dOffsetX = dOffsetY = 0;
                    // Both sizes must be positive; a degenerate box leaves bValid false but keeps
                    // the computed sizes.
                    if ((dSizeX > 0) && (dSizeY > 0))
                    {
                        bValid = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                dSizeX = dSizeY = -1;
                dOffsetX = dOffsetY = 0;
                bValid = false;
            }

            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("X-Size: " + dSizeX);
                sw.WriteLine("Y-Size: " + dSizeY);
                sw.WriteLine("X-Offset: " + dOffsetX);
                sw.WriteLine("Y-Offset: " + dOffsetY);
                if (!bValid)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("Valid flag: " + bValid);
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close();
            }
            return bValid;
        }
        

        /// <summary> 
        /// checks consistency of the Dipf...
        /// </summary> 
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eVisConfig">Vision Config type</param>
        /// <param name="nErrorTypeAttributes">returns error type attributes (mask of features)</param>
        /// <param name="strDipfType">results type string (for log)</param>
        /// <param name="nGroupIndex">group index assigned to error returned</param>
        /// <param name="dValue">value that's out of boundaries</param>
        /// <param name="dLimit">boundary value</param>
        /// <param name="bWarningOnly">warning only flag</param>
        /// <returns>consistency check result</returns> 
        public Int32 CheckConsistency(string strDipf, VisionConfig eVisConfig, out Int32 nErrorTypeAttributes, out string strDipfType, out Int32 nGroupIndex, out double dValue, out double dLimit, out bool bWarningOnly)
        {
            Int32 ret = 0;
            CheckDipfConsistency chkDipfCons;

            
            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of CHECKCONSISTENCY");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model: " + strDipf);
                    sw.WriteLine("Vision System: " + eVisConfig);
                sw.Close(); 
            }

            //set default values for output parameters...
            nGroupIndex = nErrorTypeAttributes = -1;
            dValue = dLimit = -1;
            strDipfType = "UNDEFINED";
            bWarningOnly = false;

            try
            {
                SvDipfCom.ISvDipf dipf = new SvDipfCom.CSvDipfComImpl();
                // Consistency checks always parse anew and bypass the object cache.
                streamInDipf(strDipf, dipf);            

                if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                {
                    chkDipfCons = new CheckDipfConsistPII(); 
                }
                else
                {
                    chkDipfCons = new CheckDipfConsistPIII(); 
                }
                
                ret = chkDipfCons.CheckConsistency(dipf, eVisConfig, m_strFeatureRules, out nErrorTypeAttributes, out strDipfType, out nGroupIndex, out dValue, out dLimit, out bWarningOnly);
            }
            
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                // 1 is the error code for exceptions; the calculators' own codes pass through
                // unchanged otherwise.
                ret = 1;                
            }

            //group index only valid in case of a real error
            if (ret == 0)
            {
                // When the result is 0, the group index is forced to -1 whatever the checker
                // returned.
                nGroupIndex = -1;
            }
                        
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Error Code: " + ret);
                //also log further output parameters in error case
                if (ret > 0)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                    sw.WriteLine("Error Type Flags: " + nErrorTypeAttributes);
                    sw.WriteLine("Dipf Type: " + strDipfType);
                    sw.WriteLine("Group Index: " + nGroupIndex);
                    sw.WriteLine("Value: " + dValue);
                    sw.WriteLine("Threshold/Limit: " + dLimit);
                    sw.WriteLine("Warning Only Flag: " + bWarningOnly);
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }

            return ret;
        }

        /// <summary> 
        /// checks if a pocket movement of the given component can be measured
        /// with Mega Vision
        /// </summary>
        /// <param name="strDipf">Dipfstruct</param>
        /// <param name="eVisConfig">Vision Config type</param>
        /// <returns>result of pocket measureability check</returns>  
        public CameraCheckRes IsPocketMeasureable(string strDipf, VisionConfig eVisConfig)
        {
            CameraCheckRes eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            CheckCamPIII calg;

            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of ISPOCKETMEASUREABLE");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model (Component): " + strDipf);
                    sw.WriteLine("Vision System: " + eVisConfig);
                sw.Close(); 
            }

            try
            {            
                /*
                * the PFC serializer has to be used to de-serialize the string...
                */
                PackageFormContainer device = new PackageFormContainer();
                // The string is parsed through the container, not streamInDipf, so the outer
                // format it expects may differ from a bare DIPF string.
                device.deserialize(strDipf);
                SvDipfCom.ISvDipf dipf = device.Dipf;
                if (dipf.PackageFormType != SvDipfCom.SvDipfPackageFormType.SVDPF_POCKET_SHAPE_COMPONENT)
                {
                    //test with any pocket package form type!
                    dipf.PackageFormType = SvDipfCom.SvDipfPackageFormType.SVDPF_POCKET_SHAPE_COMPONENT;
                    String strXML = dipf.GetDipfAsXML();
                    streamInDipf(strXML, dipf);

                }


                // The check always uses CT_PCB_MC_DIG_LIGHT parameters; the caller cannot choose a
                // camera.
                if (!m_SensorData.getCamParams(CamType.CT_PCB_MC_DIG_LIGHT, out m_CamParams))
                {
                    CheckCamException e = new CheckCamException();
                    e.m_strInfo = "No data in resources available for selected Camera Type!";
                    throw e;
                }



                //this is not possible with ICOS
                if ((eVisConfig == VisionConfig.ICOS_MVS200) || (eVisConfig == VisionConfig.ICOS_MVS340))
                {
                    // With ICOS the result is this fixed code and no camera check runs.
                    eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_NO_POCKET_WITH_ICOS;//has to be caught before
                }
                else
                {
                    calg = new CheckCamPIII();
                    eChkRes = calg.IsPocketMeasureable(dipf, eVisConfig, m_CamParams);
                }
            }
            
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                eChkRes = CameraCheckRes.CAMERA_CHECK_ERROR_UNDEFINED;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Check Result: " + eChkRes);
                //also log further output parameters in error case
                if (eChkRes != CameraCheckRes.CAMERA_CHECK_OK)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }

            return eChkRes;
        }


        /// <summary> 
        /// gets the minimum Siplace Vision version that is needed to process the given DIPF file
        /// </summary> 
        /// <param name="strDipf">Dipfstruct</param>
        /// <returns>result of minimum version check</returns>  
        public VisionConfig GetMinSVVersion(string strDipf)
        {
            VisionConfig eVisConfig = VisionConfig.UNDEFINED;
            CheckDipfConsistPIII chkDipfCons;

            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of GETMINSVVERSION");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Model (Component): " + strDipf);
                sw.Close(); 
            }
            try
            {
                /*
                 * the PFC serializer has to be used to de-serialize the string...
                 */
                PackageFormContainer device = new PackageFormContainer();
                device.deserialize(strDipf);
                SvDipfCom.ISvDipf dipf = device.Dipf;

                //by now, only PIII version does know minimum SV version...
                chkDipfCons = new CheckDipfConsistPIII();
                // The PIII checker returns a version string. Anything getVisionConfig does not
                // know becomes UNDEFINED, which the log flags as an error.
                eVisConfig = getVisionConfig(chkDipfCons.GetMinSVVersion(dipf, m_strFeatureRules));
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                eVisConfig = VisionConfig.UNDEFINED;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Minimum Siplace Vision Version for DIPF: " + eVisConfig);
                if (eVisConfig == VisionConfig.UNDEFINED)
                {
                    sw.WriteLine("----------   ERROR !!!   ----------");
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }

            return eVisConfig;
        }




        /// <summary> 
        /// Check if manipulator data section of DIPF has to be converted and do that in this case...
        /// </summary> 
        /// <param name="strManipIn">input manipulator section</param>
        /// <param name="eSSTFrom">source sensor system type</param>
        /// <param name="eSSTTo">destination sensor system type</param>
        /// <param name="bCheckOnly">only check or convert flag</param>
        /// <param name="strManipOut">output manipulator section</param>
        /// <returns>manipulator conversion result</returns> 
        public ManipConvertRes CheckAndConvertManipData(String strManipIn, CamType eSSTFrom, CamType eSSTTo, bool bCheckOnly, out String strManipOut)
        {
            ManipConvertRes eRes;

            //Logging: Write function call with parameters to log file
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("-------------------------------------------------------------");
                    sw.WriteLine("Call of CHECKANDCONVERTMANIPDATA");
                    sw.WriteLine("PARAMETERS:");
                    sw.WriteLine("Manip data section: " + strManipIn);
                    sw.WriteLine("source camera type: " + eSSTFrom);
                    sw.WriteLine("destination camera type: " + eSSTTo);
                    sw.WriteLine("check only flag: " + bCheckOnly);
                sw.Close(); 
            }

            eRes = ManipConvertRes.MANIP_CONVERSION_NOT_POSSIBLE;
            // The output starts as an empty string rather than null, and the result log below
            // relies on that to skip printing.
            strManipOut = "";

            try
            {
                ConvertManipData convmanip = new ConvertManipData();
                eRes = convmanip.CheckAndConvertManipData(strManipIn, eSSTFrom, eSSTTo, bCheckOnly, out strManipOut);                
            }
            catch (Exception Ex)
            {
                logSevereError("EXCEPTION:" + Ex.ToString());
                // Exceptions leave strManipOut as whatever the converter had assigned before
                // throwing, while the result is set to "not possible".
                eRes = ManipConvertRes.MANIP_CONVERSION_NOT_POSSIBLE;
            }
            
            if (m_bLogToFile == true)
            {
                //Logging Part...
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                sw.WriteLine("RESULTS:");
                sw.WriteLine("Check Result: " + eRes);                
                if (strManipOut != "")
                {
                    sw.WriteLine("Converted manip data section: " + strManipOut);
                }
                sw.WriteLine("-------------------------------------------------------------");
                sw.Close(); 
            }
            return eRes;
        }



        /// <summary> 
        /// stream in dipf
        /// </summary> 
        /// <param name="strXML">xml string</param>
        /// <param name="dipf">dipfobject</param>       
        /// <returns/>          
        private void streamInDipf(string strXML, SvDipfCom.ISvDipf dipf) 
        {
            int iStart, iEnd;
            string strError;
            
            if (dipf == null)
            {
                DipfParseException e = new DipfParseException();
                e.m_strInfo = "No DIPF";
                throw e;
            }
        

            // In PCVISION 2.0.1 (and possibly other versions) the dipf string to be parsed was preceded
            // by a complete dataset (dcml header, GUI-version, TimeStamp, SW-Version...), the string
            // therefore needs to be cut to dipf only
            iStart = strXML.IndexOf("<DIPF");
            // IndexOf returns -1 when the closing tag is missing, so iEnd becomes 6; any value
            // below 7 therefore means "no end tag". Example: an end tag found at index 120 gives
            // iEnd 127, which is just past the '>' of the 7-character "</DIPF>".
            iEnd = strXML.IndexOf("</DIPF>") + 7;
            // Both tags must be present. The slice below runs from the start of "<DIPF" up to and
            // including "</DIPF>", so any text before or after it is dropped.
            if ((iStart < 0) || (iEnd < 7))
            {
                DipfParseException e = new DipfParseException();
                e.m_strInfo = "No DIPF-Subsection in string!";
                throw e;
            }
            // This assumes the end tag comes after the start tag. If "</DIPF>" appeared before
            // "<DIPF", the length would be negative and Substring would throw.
            string strDipf = strXML.Substring(iStart, iEnd - iStart);

        
            // LoadDipfAsXML reports failure by returning a non-null message rather than by
            // throwing. That message becomes the text of the exception.
            strError = dipf.LoadDipfAsXML(strDipf);

            if (strError != null)
            {
                //log parse error, but carefully
                DipfParseException e = new DipfParseException();
                e.m_strInfo = strError;
                throw e;
            }
        }        


        /// <summary> 
        /// stream in dipf AND manip (for a SPECIFIC camtype)...
        /// </summary> 
        /// <param name="strXML">xml string</param>
        /// <param name="eCamType">camera type</param>
        /// <param name="dipf">dipfobject</param>   
        /// <param name="manipInfo">container for all manip settings (all cameras)</param>   
        /// <returns/>          
        private void streamInDipfAndManip(string strXML, CamType eCamType, SvDipfCom.ISvDipf dipf, ManipDataInfo manipInfo) 
        {
            int iStart, iEnd;
            string strDipf;
            string strError;
            
            if (dipf == null)
            {
                DipfParseException e = new DipfParseException();
                e.m_strInfo = "No DIPF";
                throw e;
            }
        

            // In PCVISION 2.0.1 (and possibly other versions) the dipf string to be parsed was preceded
            // by a complete dataset (dcml header, GUI-version, TimeStamp, SW-Version...), the string
            // therefore needs to be cut to dipf only
            iStart = strXML.IndexOf("<DIPF");
            // This works as in streamInDipf: a missing "</DIPF>" gives 6, which fails the check
            // for values below 7.
            iEnd = strXML.IndexOf("</DIPF>") + 7;
            if ((iStart < 0) || (iEnd < 7))
            {
                DipfParseException e = new DipfParseException();
                e.m_strInfo = "No DIPF-Subsection in string!";
                throw e;
            }
            strDipf = strXML.Substring(iStart, iEnd - iStart);

            //deserialize component
            strError = dipf.LoadDipfAsXML(strDipf);
            if (strError != null)
            {
                //log parse error, but carefully
                DipfParseException e = new DipfParseException();
                e.m_strInfo = strError;
                throw e;
            }

            //deserialize manip now...
            iStart = strXML.IndexOf("<SOBList");
            // 10 is the length of "</SOBList>". A missing end tag gives 9, which can never exceed
            // iStart+10, so the manip section is skipped.
            iEnd = strXML.IndexOf("</SOBList>") + 10;
            // The manip section is optional. Without it, manipInfo keeps whatever it held before
            // and the call still succeeds, because only the DIPF part is mandatory.
            if ((manipInfo != null) && (iStart >= 0) && (iEnd > iStart+10))
            {
                //always clear manip data, if there are manip data...
                manipInfo.clear();

                try
                {
                    string strManipSection = strXML.Substring(iStart, iEnd - iStart);
                    
                    XmlDocument xmlDoc = new XmlDocument();                    
                    //XML Document expects a valid UTF-8 string -> use System.Net.WebUtility.HtmlDecode!
                    xmlDoc.LoadXml(System.Net.WebUtility.HtmlDecode(strManipSection));
                    XmlNodeList oManipList = xmlDoc.GetElementsByTagName("Manipulated");


                    //start looking for matching camera type (group)
                    
                    foreach (XmlNode oManip in oManipList)
                    {
                        // Entries without an "SST" attribute are ignored.
                        XmlAttribute oGrp = (XmlAttribute)oManip.Attributes.GetNamedItem("SST");
                        // SST is compared as a number with the integer value of the enum. A
                        // non-numeric attribute makes Convert throw, which lands in the catch
                        // below and leaves manipInfo empty.
                        if ((oGrp != null) && (System.Convert.ToInt64(oGrp.Value) == System.Convert.ToInt64(eCamType)))
                        {
                            //store data in info class...
                            manipInfo.deserializeManipString(oManip);
                        }
                    }
                }
                catch (Exception)
                {
                    //rather clear it...
                    manipInfo.clear();
                }

            }
        }


        /// <summary> 
        /// Get dipf and manip data from object cache, if not there put them in cache before...
        /// </summary> 
        /// <param name="strKey">xml string (used as key by hash)</param>
        /// <param name="eCamType">camera type</param>
        /// <param name="dipf">dipfobject</param>   
        /// <param name="manipInfo">container for all manip settings (all cameras)</param>   
        /// <returns>get successful flag</returns>          
        private bool getDipfManipFromCache(string strKey, CamType eCamType, ref SvDipfCom.ISvDipf dipf, ref ManipDataInfo manipInfo) 
        {
            //get access to cache
            MemoryCache cache = MemoryCache.Default;
            //get desired data by (component) key from cache, if not get string and add it to cache after
            PackageFormContainer pckgForm = (PackageFormContainer)cache.Get(strKey);
            // The cache key is the complete component XML string. Two strings that differ only in
            // whitespace are cached as separate entries.
            bool bCachehit = true;
            if (pckgForm == null)
            {
                bCachehit = false;
                pckgForm = new PackageFormContainer();
                // On a miss the whole string is parsed once, and the parsed container then serves
                // every camera type for that component.
                pckgForm.deserialize(strKey);

                CacheItemPolicy policy = new CacheItemPolicy();
                // The entry is dropped after 300 s without access; each hit restarts the 300 s
                // window. MemoryCache.Default is process-wide, so all instances of this class
                // share these entries.
                policy.SlidingExpiration = TimeSpan.FromSeconds(300);
                cache.Set(strKey, pckgForm, policy);
            }
            //get according data...
            pckgForm.getDipfAndManip(eCamType, ref dipf, ref manipInfo);

            // The cache status is logged on every lookup, including misses and failed gets.
            logCacheSatus(ref cache, bCachehit, (dipf != null));

            if (dipf == null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// internal helper function: Log cache status to logfile
        /// </summary>
        /// <param name="cache">cache object</param>
        /// <param name="bCacheHit">cache hit flag</param>
        /// <param name="bGetSuccess">get successful flag</param>
        /// <returns> </returns>
        internal void logCacheSatus(ref MemoryCache cache, bool bCacheHit, bool bGetSuccess)
        {
            //Logging...
            if (m_bLogToFile == true)
            {
                StreamWriter sw = System.IO.File.AppendText(m_strFileName);
                    sw.WriteLine("Cache Status: cache count: " + cache.GetCount() + "; cache hit cur PF: " + 
                        bCacheHit + "; successful get of PF: " + bGetSuccess);
                sw.Close();
            }
        }


    }
}
