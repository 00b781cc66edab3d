/*
 * Drives a power sensor over a serial port using line-based text commands. Most setters write a
 * keyword and a value, read one reply line and return it, or return "A_ERR" when the port call
 * throws. CommandManager unpacks a MainForm.cmdParam, switches on its cmdCode to one of these
 * setters and mirrors some values into public fields. It passes every exact "OK" reply to
 * SettingsStorage.UpdateMyNewSetting. GetAllSettings works the other way: it queries each setting
 * and stores it. RequestPower and RequestBuffer read measurements, fetch a status number when a
 * reply starts with 'e', and write timestamped rows to the log file that SetDataLogging opens.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace FalconPowerMeter
{
    /// <summary>
    /// One instance wraps one serial port, and its public fields hold the sensor's last known
    /// identity and settings, so callers can read them without a query. Every method shares
    /// serialPortControl and its single reply stream. A line read by one method is therefore gone
    /// for the others, and calls that overlap on the same instance can take each other's replies.
    /// SerialConnectionOpen has to succeed before any command can reach the sensor.
    /// </summary>
    class MA24118A 
    {
        #region Constant controll commands
        /// <summary>
        /// These codes travel in MainForm.cmdParam.cmdCode, and CommandManager switches on them.
        /// </summary>
        public const int CHMOD          = 1; //& Change mode
        /// <summary>
        /// CHOLD, BUFFLEN, AUTORNG, TWKRNG, CHRES and several later codes have no case in
        /// CommandManager. A message carrying one of them gets "Default Error" back, and nothing is
        /// stored.
        /// </summary>
        public const int CHOLD          = 2;
        public const int CHAPERT        = 3; //Set or read aperture
        public const int BUFFLEN        = 4;
        public const int AUTORNG        = 5;
        public const int SETRNG         = 6;
        public const int TWKRNG         = 7;
        public const int CHRES          = 8;
        public const int TSLTPARAMS     = 9; //Set time slot parameters
        public const int SCOPEPARAMS    = 10; //Set scope parameters
        public const int AVGTYP         = 11; //Change averaging type
        public const int AUTOAVGMOD     = 12;
        public const int AVGCNT         = 13; //Set no of averages
        public const int TRCCNT         = 14; //Set trace averaging count
        public const int AUTOAVG        = 15;
        public const int AUTOAVGSRC     = 16;
        public const int AUTOAVGRES     = 17;
        public const int AUTOAVGSNR     = 18;
        public const int TRGSRC         = 19; //Change trigger source
        public const int TRGARMTYP      = 20; //Change arming type
        public const int TRGLVL         = 21; //Change trigger level
        public const int TRGEDG         = 22; //Change trigger edge (rising or falling)
        public const int TRGDLY         = 23; //Change trigger delay
        public const int TRGFLEV        = 24;
        public const int TRGFTIM        = 25;
        public const int TRGHLDOFF      = 26;
        public const int TRGSTLDLY      = 27;
        public const int TRGNOISE       = 28; //Change trigger noise
        public const int TRGNOISEALG    = 29;
        public const int CWDUTY         = 30; //Set duty cycle
        public const int CWREL          = 31; //Change relative calibration status
        public const int FIXOFF         = 32; //Change/Turn Off Fixed Offset
        public const int FREQ           = 33; //Change Frequency
        public const int CFCAL          = 34;
        public const int CHUNIT         = 35;
        public const int OFFTBL         = 36;
        public const int CFTBLNUM       = 37;
        public const int TRGSWLVL       = 38;
        public const int SAVE           = 39; //Save to internal memory
        public const int RECALL         = 40; //Recall from internal memory
        public const int EAVG           = 41;
        public const int PAGEREAD       = 42;
        public const int PAGEWRITE      = 43;
        public const int ZERO           = 44; //Zero the sensor
        public const int DATALOG        = 45;
        public const int ABORTTRG       = 46;
        public const int GENABLE        = 47;
        public const int GATEPARAMS     = 48;
        public const int STOP           = 49;
        public const int RST            = 50; //Reset
        public const int GETALLSETTINGS = 51;
        public const int UPGRADE        = 52;
        public const int UNIT           = 53;
        public const int KILL           = 54;
        #endregion

        /// <summary>
        /// The command methods return this when the port call throws. CommandManager treats it like
        /// any other reply that is not "OK", so nothing is stored.
        /// </summary>
        private const string APPLICATION_ERR = "A_ERR";       //No error, but normal operation is over
        /// <summary>
        /// Only SetFixedOffset and GetAllSettings write this value (GetAllSettings resets it to 0).
        /// No command sends it to the sensor. It appears in the log header.
        /// </summary>
        public double dOffset;          //Offset
        /// <summary>
        /// Seconds between logged readings in RequestPower, where 0 means every reading is logged.
        /// It is set from integerParam when logging starts.
        /// </summary>
        public int iLoggingInterval;    //Logging interval
        /// <summary>
        /// This starts as DateTime.MinValue, so the first interval-based reading is always logged.
        /// It is not reset when logging is restarted, so a restart measures from the last row
        /// logged in the earlier run.
        /// </summary>
        DateTime oldtimestamp;          //Initial time stamp

        /// <summary>
        /// Set by the UNIT command and reset to 0 by GetAllSettings. It is never sent to the sensor
        /// in this class.
        /// </summary>
        public int iUnit;               //Unit Type
        public int myID;                // ID No
        public bool bLogging;           // Logging is ON or OFF
        public bool bZero;              // Zero at start or not
        /// <summary>
        /// Zero after a normal reading. Otherwise it holds the number parsed from the STATUS? reply
        /// that follows a reading starting with 'e'. A STATUS? reply that is not a short makes the
        /// whole reading fail.
        /// </summary>
        public short status;            // To check over temperature
        public string modelNo;          // Sensor model  No 
        public string serialNo;         // Sensor serial No 
        public string moduleSerialNo;   // Sensor module serial No
        public string firmwareVersionNo; // Sensor firmware version No
        public string comPort;          // Current connection number
        public SerialPort serialPortControl; // Current serial port connection
        /// <summary>
        /// CommandManager updates this from CHMOD whatever the sensor answers. GetAllSettings sets
        /// it only after the reply passes its 0 to 2 check.
        /// </summary>
        public int mode;                // Mode
        public int nSlots;              // Number of time slots
        /// <summary>
        /// Selects the unit column in power log rows: dB when set, dBm otherwise. CommandManager
        /// can only clear it. GetAllSettings sets it from the CWREL? reply, where any nonzero value
        /// means true.
        /// </summary>
        public bool bRelative;          // Relative status 
        public double dRelativeOffset;  // Relative offset
        /// <summary>
        /// Taken from doubleParam on SCOPEPARAMS, or from the first field of the SCOPEPARAMS? reply
        /// in GetAllSettings.
        /// </summary>
        public double dblScopePeriod;   // Scope period
        /// <summary>
        /// Takes the requested GENABLE value even when the sensor rejects it.
        /// </summary>
        public int iGateEnable;         // Gate Enable Info

        // for stabilizing
        public int trgsrc;              // Trigger source
        /// <summary>
        /// trgsrc, trgdly, nAverages, iAveragetype and iAutoAveragetype change only after an exact
        /// "OK" or a parsed query reply. iArmtyp is the exception: it takes the requested arm type
        /// even when every retry fails.
        /// </summary>
        public double trgdly;           // Delay
        public int nAverages;           // Number of averages
        public int iAutoAveragetype;    // Auto Averagetype
        public int iAveragetype;        // Averaging Type
        public int iArmtyp;             // Arm type
        /// <summary>
        /// Set by the direct Close in SerialConnectionClose and by CloseSerialOnExit.
        /// SerialConnectionClose returns it.
        /// </summary>
        bool ok = false;                // To check success of command
        #region for log file - default values
        /// <summary>
        /// Internal switch read by RequestPower and RequestBuffer. Only SetDataLogging changes it,
        /// separately from the public bLogging that CommandManager sets.
        /// </summary>
        bool bDataLogging = false;
        /// <summary>
        /// Writer for the data log. SetDataLogging creates it with AutoFlush on. It is closed when
        /// logging stops, when logging restarts, or on Dispose(true).
        /// </summary>
        StreamWriter sw;
        /// <summary>
        /// Written into the log header. FREQ updates it with the requested value even when the
        /// sensor refuses the value, and GetAllSettings replaces it with the sensor's answer.
        /// </summary>
        public double dFreq = 0.01;
        #endregion
        double [] newCmd = new double[2];
        /// <summary>
        /// Holds the last message CommandManager received. GetAllSettings fills a local variable of
        /// the same name instead, so a settings read leaves this field unchanged.
        /// </summary>
        MainForm.cmdParam commandStruct = new MainForm.cmdParam();
        public object strPowerLock = new object();  // Lock used in RequestPower()
        /// <summary>
        /// Cleared when the port cannot be created or opened, on close, on a power read timeout, on
        /// any buffer read failure, and when arm-type retries run out. Only the constructor sets it
        /// back to true.
        /// </summary>
        public bool imAlive = true;

        #region Power Request Rate Control
        /// <summary>
        /// Spacing between PWR? queries is measured from this time. It starts at construction, so a
        /// very new instance may wait up to 46 ms before its first query.
        /// </summary>
        DateTime lastpower = DateTime.Now;
        DateTime lastbuffer = DateTime.Now;
        #endregion

        // Constructor Sets defalt port and COM-Name
        public MA24118A(string portName)
        {
            // Creating a SerialPort only records its settings; the port is opened later by
            // SerialConnectionOpen. If construction throws, serialPortControl stays null, and
            // later commands fail into their own catch blocks.
            try
            {
                serialPortControl = new SerialPort(portName);
                // Every ReadLine waits at most 2000 ms. That limit bounds each command's wait and
                // is what produces the TimeoutException that RequestPower and AbortTrigger handle
                // on their own.
                serialPortControl.ReadTimeout = 2000;
                serialPortControl.BaudRate = 115000;
                comPort = portName;
                imAlive = true;
            }
            catch
            {
                serialPortControl = null;
                imAlive = false;
            }
        }
        /// <summary>
        /// Leaves serialPortControl null while imAlive keeps its initial true. Port methods with a
        /// catch then return their error text, but CheckInputBuffer throws.
        /// </summary>
        public MA24118A()
        {
        }
        ~MA24118A()
        {
            // The false argument means the finalizer still closes the serial port but leaves the
            // log writer alone, for the reason given in Dispose.
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        // Dispose
        public virtual void Dispose(bool disposing)
        {
            // Each step checks for null before acting, so a second call has nothing left to close.
            // Once strPowerLock is null, a later lock statement on it throws
            // ArgumentNullException.
            if (strPowerLock != null)
            {
                strPowerLock = null;
            }
            if (serialPortControl != null)
            {
                serialPortControl.Close();
                serialPortControl = null;
            }
            // The log is closed only on an explicit dispose: a finalizer may run after its file's.
            if (disposing && sw != null)
            {
                sw.Close();
                sw = null;
            }
            GC.Collect();
        }


        /// <summary>
        /// The cast throws when msg is not a MainForm.cmdParam, and that exception is not caught
        /// here. The result is "OK", the sensor's other reply text, "A_ERR", "TIMED_OUT" or
        /// "Default Error". Only an exact "OK" leads to the stored-setting update at the end, and
        /// some cases also copy the parameter into a public field.
        /// </summary>
        public string CommandManager(object msg)
        {
            // Retry budget for the arm-type retries (TRGARMTYP, KILL, UPGRADE) and the ABORTTRG
            // retries: 10 attempts after the first.
            int count = 10;
            string reply = "";                  //To save the reply string
            commandStruct = (MainForm.cmdParam)msg;

            switch (commandStruct.cmdCode)
            {
                case KILL:
                    // This loop ends when the sensor answers "OK" to the arm-type command or the
                    // retry budget runs out. The reset and stop replies are ignored, and reply is
                    // forced to "OK" so that the KILL request is stored.
                    reply = SetTriggerArmTyp(commandStruct.integerParam);   //Set Arm Type
                    while (reply != "OK" && count-- > 0)
                    {
                        reply = SetTriggerArmTyp(commandStruct.integerParam);
                    }
                    reply = SendReset();                                    //Reset Device
                    reply = SendStop();                                     //Send Stop
                    reply = "OK";
                    break;

                // ZeroSensor writes without reading a reply, so reply stays "" and the ZERO
                // request is never stored. bZero is set whatever happened on the port.
                case ZERO:      //Zero command
                    ZeroSensor();
                    bZero = true;
                    break;

                // dFreq takes the requested value even when the sensor answers with something
                // other than "OK", so later log headers show the request.
                case FREQ:
                    reply = SetFrequency(commandStruct.doubleParam);
                    dFreq = commandStruct.doubleParam;
                    break;

                // Nothing reaches the sensor here. SetFixedOffset only records dOffset and returns
                // "OK", so the offset is stored unless its log statement throws.
                case FIXOFF:
                    reply = SetFixedOffset(commandStruct.doubleParam);
                    break;

                case UPGRADE:
                    // Arm type 3 must be accepted before UPGRADE is sent. Like the KILL loop, this
                    // loop ends when the retry budget runs out; the failed reply is then returned.
                    reply = SetTriggerArmTyp(3);
                    while (reply != "OK" && count-- > 0)
                    {
                        reply = SetTriggerArmTyp(3);
                    }
                    if (reply == "OK")
                    {
                        // UPGRADE is written without reading an answer. reply still holds the
                        // arm-type "OK", so the UPGRADE request is then passed to SettingsStorage.
                        serialPortControl.WriteLine("UPGRADE");
                    }
                    break;

                case CHMOD:
                    // Change Mode Command
                    reply = SetMode(commandStruct.integerParam);
                    // mode changes even on a rejected reply. GetAllSettings is what brings it back
                    // in line with the sensor.
                    mode = commandStruct.integerParam;
                    break;

                case AUTOAVG:
                    // Set Auto averaging status
                    reply = SetAutoAveraging(commandStruct.integerParam);
                    if (reply == "OK")
                    {
                        iAutoAveragetype = commandStruct.integerParam;
                    }
                    break;

                case AUTOAVGRES:
                    // Set Auto Averaging resolution
                    reply = SetAutoAverageResolution(commandStruct.integerParam);
                    break;

                case AUTOAVGSRC:
                    // Set Auto Averaing source
                    reply = SetAutoAverageSource(commandStruct.integerParam);
                    break;
                case TSLTPARAMS:
                    // Set time slot parameters
                    reply = SetTslotParameters(commandStruct.stringParam);
                    // stringParam goes to the sensor, while nSlots comes from integerParam, so the
                    // caller has to fill both. GetAllSettings reads nSlots from the first
                    // comma-separated field of the reply, and integerParam is expected to match
                    // it. nSlots changes even when the reply is not "OK".
                    nSlots = commandStruct.integerParam;
                    break;

                case SCOPEPARAMS:
                    // Set scope parameters
                    reply = SetScopeParameters(commandStruct.stringParam);
                    // As with time slots, the period comes from doubleParam rather than the string
                    // that was sent. GetAllSettings later takes it from the first field of the
                    // reply.
                    dblScopePeriod = commandStruct.doubleParam;
                    break;

                case CHAPERT:
                    // Change Aperture time
                    reply = SetApertureTime(commandStruct.doubleParam);
                    break;

                case CWDUTY:
                    // Change Duty Cycle;
                    reply = SetDutyCycle(commandStruct.doubleParam);
                    break;

                case CWREL:
                    // Turn Relative mode on or off
                    reply = SetRelativeNormalCycle(commandStruct.integerParam);
                    // Only switching relative mode off is mirrored. A value of 1 leaves bRelative
                    // as it was until the next GetAllSettings.
                    if (commandStruct.integerParam == 0)
                    {
                        bRelative = false;
                    }
                    break;

                case AVGCNT:
                    // Change number of averages
                    reply = SetAverageCount(commandStruct.integerParam);
                    if (reply == "OK")
                    {
                        nAverages = commandStruct.integerParam;
                    }
                    break;

                case AVGTYP:
                    // Change averaging type
                    reply = SetAverageType(commandStruct.integerParam);
                    if (reply == "OK")
                    {
                        iAveragetype = commandStruct.integerParam;
                    }
                    break;

                case TRGSRC:
                    // Change trigger source
                    reply = SetTriggerSource(commandStruct.integerParam);
                    if (reply == "OK")
                    {
                        trgsrc = commandStruct.integerParam;
                    }
                    break;

                case TRGLVL:
                    // Change Trigger level
                    reply = SetTriggerLevel(commandStruct.doubleParam);
                    break;

                case TRGNOISE:
                    // Change trigger noise
                    reply = SetTriggerNoise(commandStruct.integerParam);
                    break;

                case TRGARMTYP:
                    // Change Trigger arm type
                    reply = SetTriggerArmTyp(commandStruct.integerParam);
                    // Unlike KILL, count is checked only after a retry. After ten failed retries,
                    // eleven attempts in all, imAlive is cleared and the loop ends. The failed
                    // reply is returned, and iArmtyp still takes the requested value below.
                    while (reply != "OK")
                    {
                        count--;
                        reply = SetTriggerArmTyp(commandStruct.integerParam);
                        if (count == 0 && reply != "OK")
                        {
                            imAlive = false;
                            break;
                        }
                    }
                    iArmtyp = commandStruct.integerParam;
                    break;

                case TRGDLY:
                    // Change trigger delay
                    reply = SetTriggerDelay(commandStruct.doubleParam);
                    if (reply == "OK")
                    {
                        trgdly = commandStruct.doubleParam;
                    }
                    break;

                case TRGEDG:
                    // Change Tigger edge
                    reply = SetTriggerEdge(commandStruct.integerParam);
                    break;

                case TRGFLEV:
                    // Change frame level
                    reply = SetTriggerFrameLvl(commandStruct.doubleParam);
                    break;

                case TRGFTIM:
                    reply = SetTriggerFrameDuration(commandStruct.doubleParam);
                    break;

                case TRGHLDOFF:
                    // Change Holdoff
                    reply = SetTriggerHoldOff(commandStruct.doubleParam);
                    break;

                case TRGSTLDLY:
                    // Change Settle delay
                    reply = SetTriggerSettleDelay(commandStruct.doubleParam);
                    break;

                case DATALOG:
                    // Initiate data logging
                    reply = SetDataLogging(commandStruct);
                    // Any non-zero doubleParam that SetDataLogging accepts marks logging as on
                    // here. SetDataLogging itself opens the file only for exactly 1.
                    bLogging = (commandStruct.doubleParam == 0 || reply != "OK") ? false : true;
                    break;

                case UNIT:
                    reply = "OK";
                    // No sensor call is made. The unit is only recorded, and because reply is "OK"
                    // it is always stored.
                    iUnit = commandStruct.integerParam;
                    break;

                case ABORTTRG:
                    // Initiate Abort Trigger
                    reply = AbortTrigger();
                    // AbortTrigger returns "Again" only on a read timeout. The loop retries every
                    // 50 ms until the sensor answers, another error occurs or the retry budget runs
                    // out.
                    while (reply == "Again" && count-- > 0)
                    {
                        Thread.Sleep(50);
                        reply = AbortTrigger();
                    }
                    // Gives the sensor another 50 ms after the abort before the next command.
                    Thread.Sleep(50);
                    break;

                case GENABLE:
                    reply = GateEnable(commandStruct.integerParam);
                    // iGateEnable takes the requested value whatever GateEnable returns.
                    iGateEnable = commandStruct.integerParam;
                    break;

                case GATEPARAMS:
                    reply = SetGateParams(commandStruct.stringParam);
                    break;

                case STOP:
                    reply = SendStop();
                    break;

                case RST:
                    reply = SendReset();
                    break;

                case SETRNG:
                    reply = SetRange(commandStruct.integerParam);
                    break;

                case SAVE:
                    reply = Save(commandStruct.integerParam);
                    break;

                case RECALL:
                    reply = Recall(commandStruct.integerParam);
                    // CommandManager returns only after a further one-second pause following the
                    // recall. Recall(0) sends RST instead of RECALL.
                    Thread.Sleep(1000);
                    break;
                case GETALLSETTINGS:
                    // GetAllSettings stores each setting itself. Its "OK" also leads to one more
                    // UpdateMyNewSetting call carrying the GETALLSETTINGS code.
                    reply = GetAllSettings();
                    break;
                default:
                    reply = "Default Error";
                    break;
            }
            if (reply == "OK")
            {
                // Update setting
                SettingsStorage.UpdateMyNewSetting(commandStruct);
            }
            return reply;
        }


        public bool SerialConnectionOpen()
        {
            try
            {
                // On failure the port object is dropped and comPort cleared, so opening again
                // needs a new instance built with the port name.
                serialPortControl.Open();
                return true;
            }
            catch
            {
                serialPortControl = null;
                comPort = null;
                imAlive = false;
                return false;
            }
        }

        /// <summary>
        /// If Close throws, a second Close is attempted on a separate thread, and this method waits
        /// for it. The port is released in every case. The return value tells whether the direct
        /// Close or that second attempt succeeded.
        /// </summary>
        public bool SerialConnectionClose()
        {
            try
            {
                serialPortControl.Close();
                ok = true;
            }
            catch
            {
                Thread tcloser = new Thread(new ThreadStart(CloseSerialOnExit));
                tcloser.Start();
                tcloser.Join();
            }
            finally
            {
                serialPortControl = null;
                comPort = null;
                imAlive = false;
            }
            // A second call finds serialPortControl null. Both Close attempts then throw
            // NullReferenceException, CloseSerialOnExit sets ok to false, and false is returned.
            return ok;
        }

        //To clean in buffer
        public void CleanIncomingBuffer()
        {
            try
            {
                // Any exception, such as one from a closed or null port, is swallowed, so the call
                // does nothing in that case.
                serialPortControl.DiscardInBuffer();
            }
            catch
            {
            }
        }
        //To clean Out-going buffer
        public void CleanOutgoingBuffer()
        {
            try
            {
                // Same rule as CleanIncomingBuffer: exceptions are swallowed and pending output
                // stays as it was.
                serialPortControl.DiscardOutBuffer();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the thread started by SerialConnectionClose and reports its result only through
        /// the shared ok field, which that method returns after Join.
        /// </summary>
        void CloseSerialOnExit()
        {
            try
            {
                serialPortControl.Close();
                ok = true;
            }
            catch (Exception e)
            {
                ok = false;
            }
        }

        /// <summary>
        /// Queries each setting in a fixed order and stores each one as soon as it is parsed. If a
        /// reply fails to parse or times out, the settings before it stay stored, the later ones
        /// are left untouched, and "A_ERR" is returned. The sensor writes numbers with '.', which
        /// is replaced by the current culture's separator before double.Parse.
        /// </summary>
        public string GetAllSettings()
        {
            string tempString;
            string[] strResults;
            MainForm.cmdParam commandStruct = new MainForm.cmdParam();
            string rs;
            try
            {
                LogForm.LogStatement("Retrieving settings...");
                commandStruct.cmdCode = CHMOD;
                serialPortControl.WriteLine("CHMOD?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                // Only modes 0, 1 and 2 pass. Any other reply throws, which abandons the rest of
                // the read.
                if ((commandStruct.integerParam != 0) && (commandStruct.integerParam != 1))
                {
                    if (commandStruct.integerParam != 2)
                    {
                        throw new Exception();
                    }
                }
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                mode = commandStruct.integerParam;
           
                commandStruct.cmdCode = CHAPERT;
                serialPortControl.WriteLine("CHAPERT?");
                // In a culture whose separator is ',', a reply of "12.5" becomes "12,5", which
                // double.Parse then reads as 12.5.
                tempString = serialPortControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = double.Parse(tempString);
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                Thread.Sleep(50);
                commandStruct.cmdCode = CWDUTY;
                serialPortControl.WriteLine("CWDUTY?");
                tempString = serialPortControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = double.Parse(tempString);
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                Thread.Sleep(50);
                commandStruct.cmdCode = CWREL;
                serialPortControl.WriteLine("CWREL?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                // Any nonzero CWREL? reply turns relative mode on, which switches log rows to dB.
                bRelative = (commandStruct.integerParam == 0) ? false : true;
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                Thread.Sleep(50);
                commandStruct.cmdCode = TSLTPARAMS;
                serialPortControl.WriteLine("TSLTPARAMS?");
                commandStruct.stringParam = serialPortControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                strResults = commandStruct.stringParam.Split(',');
                // A reply beginning "4," gives nSlots 4. A first field that is not an integer
                // throws and ends the read as "A_ERR".
                nSlots = int.Parse(strResults[0]);

                Thread.Sleep(50);
                commandStruct.cmdCode = SCOPEPARAMS;
                serialPortControl.WriteLine("SCOPEPARAMS?");
                commandStruct.stringParam = serialPortControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                strResults = commandStruct.stringParam.Split(',');
                // The scope period is the first comma-separated field, converted to the current
                // culture's separator before parsing, just like the single-value replies.
                dblScopePeriod = double.Parse(strResults[0].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                commandStruct.cmdCode = FREQ;
                serialPortControl.WriteLine("FREQ?");
                tempString = serialPortControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = double.Parse(tempString);
                dFreq = commandStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = AVGCNT;
                serialPortControl.WriteLine("AVGCNT?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                nAverages = commandStruct.integerParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = AVGTYP;
                serialPortControl.WriteLine("AVGTYP?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = AUTOAVG;
                serialPortControl.WriteLine("AUTOAVG?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                iAutoAveragetype = commandStruct.integerParam;

                commandStruct.cmdCode = AUTOAVGRES;
                serialPortControl.WriteLine("AUTOAVGRES?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = GATEPARAMS;
                serialPortControl.WriteLine("GATEPARAMS?");
                commandStruct.stringParam = serialPortControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = SETRNG;
                serialPortControl.WriteLine("SETRNG?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);


                commandStruct.cmdCode = GENABLE;
                serialPortControl.WriteLine("GENABLE?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                iGateEnable = commandStruct.integerParam;

                commandStruct.cmdCode = TRGSRC;
                serialPortControl.WriteLine("TRGSRC?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                trgsrc = commandStruct.integerParam;

                commandStruct.cmdCode = TRGARMTYP;
                serialPortControl.WriteLine("TRGARMTYP?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = TRGLVL;
                serialPortControl.WriteLine("TRGLVL?");
                tempString = serialPortControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = double.Parse(tempString);
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = TRGDLY;
                serialPortControl.WriteLine("TRGDLY?");
                tempString = serialPortControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = double.Parse(tempString);
                trgdly = commandStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = TRGNOISE;
                serialPortControl.WriteLine("TRGNOISE?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = TRGEDG;
                serialPortControl.WriteLine("TRGEDG?");
                commandStruct.integerParam = int.Parse(serialPortControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                // Offset and unit are not queried. Both are reset to 0 locally and stored as 0,
                // replacing any earlier FIXOFF or UNIT value.
                commandStruct.cmdCode = FIXOFF;
                commandStruct.doubleParam = 0;
                dOffset = 0;
                SettingsStorage.UpdateMyNewSetting(commandStruct);

                commandStruct.cmdCode = UNIT;
                commandStruct.integerParam = 0;
                iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(commandStruct);
                rs = "OK";
            }
            catch (Exception e)
            {
                rs = APPLICATION_ERR;
            }
            return rs;
        }

        /// <summary>
        /// To store settings
        /// </summary>
        /// <param name="setup">Slot no</param>
        /// <returns>Status</returns>
        public string Save(int setup)
        {
            // The slot number is sent as is, and the reply comes through ReceiveReply, so empty
            // lines are skipped and a timeout gives "TIMED_OUT".
            try
            {
                LogForm.LogStatement(serialNo + ": SAVE " + setup.ToString());
                serialPortControl.WriteLine("SAVE " + setup.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// To recall stored settings
        /// </summary>
        /// <param name="setup">slot no</param>
        /// <returns>status</returns>
        public string Recall(int setup)
        {
            try
            {
                // Slot 0 is treated as a reset: RST is sent and "OK" returned without reading any
                // answer. The RECALL path in CommandManager therefore stores slot 0 right away.
                if (setup == 0)
                {
                    serialPortControl.WriteLine("RST");
                    return "OK";
                }
                else
                {
                    LogForm.LogStatement(serialNo + ": RECALL " + setup.ToString());
                    serialPortControl.WriteLine("RECALL " + setup.ToString());
                    return ReceiveReply();
                }
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// To get factory settings.
        /// </summary>
        public void GetFactorySettings()
        {
        }

        /// <summary>
        /// The reply is split on commas. Fields 1 to 4 fill the model, serial, module serial and
        /// firmware numbers, and field 0 is not kept. A reply with fewer than five fields, or a
        /// timeout, closes the connection, and fields assigned before the failure keep their new
        /// values.
        /// </summary>
        public void ReadIDN()
        {
            try
            {
                SendCommand("IDN?");
                Thread.Sleep(150);
                string temp = serialPortControl.ReadLine();

                string[] strResults = temp.Split(',');
                modelNo = strResults[1];
                serialNo = strResults[2];
                moduleSerialNo = strResults[3];
                firmwareVersionNo = strResults[4];
            }
            catch
            {
                SerialConnectionClose();
            }
        }

        #region Commands start from here...........
        /// <summary>
        /// Returns the reading formatted with two decimals in the current culture, or "No Sensor"
        /// on any failure. Only a read timeout also clears imAlive. A failed read leaves lastpower
        /// unchanged, so the next call can query without waiting.
        /// </summary>
        public string RequestPower()
        {
            string strTest, temp_status;
            double power;
            DateTime currentTime;
            string timeStamp;

            DateTime newtimestamp;
            TimeSpan timeElapsed;
            string power_result, CurrentTimeStamp;
            try
            {
                // Lines left over from earlier commands are dropped, so the next ReadLine answers
                // this PWR? query.
                serialPortControl.DiscardInBuffer();
                serialPortControl.DiscardOutBuffer();
                // Keeps at least 46 ms between power queries.
                while ((DateTime.Now - lastpower).TotalMilliseconds < 46)
                {
                    Thread.Sleep(1);
                }
                SendCommand("PWR?");

                strTest = serialPortControl.ReadLine().TrimEnd(new char[] { '\n' });
                // A leading 'e' flags a status condition. The status is fetched with STATUS? and
                // the 'e' removed, so "e-12.3" still parses as -12.3. An empty reply throws here
                // and ends as "No Sensor".
                if (strTest[0] == 'e')
                {
                    serialPortControl.DiscardInBuffer();
                    SendCommand("STATUS?");
                    temp_status = serialPortControl.ReadLine().TrimEnd(new char[] { '\n' });
                    status = short.Parse(temp_status);
                    strTest = strTest.TrimStart(new char[] { 'e' });
                }
                else
                {
                    status = 0;
                }
                strTest = strTest.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                power = double.Parse(strTest);
                // With interval 0 every reading is logged. Otherwise a row is written only when at
                // least iLoggingInterval seconds have passed since the last logged one. With an
                // interval of 5, a reading 4 s after the last logged row is skipped, and the first
                // one 5 s or more after it is logged and becomes the new reference.
                if ((bDataLogging == true) && (iLoggingInterval == 0))
                {
                    currentTime = System.DateTime.Now;
                    // Hour, minute and second are joined without padding, so a reading at 9:05:07
                    // is written as "9:5:7".
                    timeStamp = currentTime.Hour.ToString() + ":" + currentTime.Minute.ToString() + ":" + currentTime.Second.ToString();
                    if (bRelative == false)
                    {
                        LogDataPoint(timeStamp + ", " + power.ToString() + " ,dBm");
                    }
                    else
                    {
                        LogDataPoint(timeStamp + ", " + power.ToString() + " ,dB");
                    }
                }
                else if (bDataLogging == true)
                {
                    newtimestamp = DateTime.Now;
                    timeElapsed = newtimestamp - oldtimestamp;
                    if (timeElapsed.TotalSeconds >= iLoggingInterval)
                    {
                        CurrentTimeStamp = System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString();
                        if (bRelative == false)
                        {
                            LogDataPoint(CurrentTimeStamp + ", " + power.ToString() + " ,dBm");
                        }
                        else
                        {
                            LogDataPoint(CurrentTimeStamp + ", " + power.ToString() + " ,dB");
                        }
                        oldtimestamp = newtimestamp;
                    }
                }
                // The 46 ms spacing counts from here, the end of a successful read, not from when
                // PWR? was sent.
                lastpower = DateTime.Now;
                // For example, -12.3 is returned as "-12.30", using the current culture's decimal
                // separator.
                power_result = power.ToString("0.00");
            }
            catch (TimeoutException e)
            {
                imAlive = false;
                LogForm.LogStatement("Power timeout!");
                power_result = "No Sensor";
            }
            catch (Exception e)
            {
                LogForm.LogStatement("Power failure!");
                power_result = "No Sensor";
            }
            return power_result;
        }

        /// <summary>
        /// Returns the buffer line as text, with any leading 'e' removed and without parsing it.
        /// Any failure, a timeout included, clears imAlive and returns "No Sensor". Unlike
        /// RequestPower it enforces no spacing between calls and does not discard the output
        /// buffer.
        /// </summary>
        public string RequestBuffer()
        {
            string temp_status;
            int i;
            string strres;
            DateTime currentTime;
            string timeStamp;

            try
            {
                serialPortControl.DiscardInBuffer();
                SendCommand("RDBUF");
                // 8 passes of 10 ms each give about 80 ms for the buffer to
                // arrive.
                for (i = 0; i < 8; i++)
                {
                    Thread.Sleep(10);
                }
                strres = serialPortControl.ReadLine().TrimEnd(new char[] { '\n' });

                if (strres[0] == 'e')
                {
                    serialPortControl.DiscardInBuffer();
                    SendCommand("STATUS?");
                    temp_status = serialPortControl.ReadLine().TrimEnd(new char[] { '\n' });
                    status = short.Parse(temp_status);
                    strres = strres.TrimStart(new char[] { 'e' });
                }
                else
                {
                    status = 0;
                }
                // When logging is on, every buffer read is logged. iLoggingInterval is not
                // checked, and no unit column is added.
                if (bDataLogging == true)
                {
                    currentTime = System.DateTime.Now;
                    timeStamp = currentTime.Hour.ToString() + ":" +
                                        currentTime.Minute.ToString() + ":" +
                                        currentTime.Second.ToString();
                    LogDataPoint(timeStamp + ", " + strres.ToString());
                }
            }
            catch
            {
                imAlive = false;
                LogForm.LogStatement("Rdbuf query failure!");
                strres = "No Sensor";
            }
            return strres;
        }

        /// <summary>
        /// The value is always sent with '.' as the decimal point. In a ',' culture, 2,4 goes out
        /// as "FREQ 2.4", while the log statement shows the culture's own format.
        /// </summary>
        public string SetFrequency(double freq)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": FREQ " + freq.ToString());
                serialPortControl.WriteLine("FREQ " + freq.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Stores the offset locally and answers "OK" without any port traffic. The offset is
        /// written to the log header but not applied to readings here.
        /// </summary>
        public string SetFixedOffset(double offset)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": OFFSET " + offset.ToString());
                dOffset = offset;
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The range number is sent unchanged, and ReceiveReply gives the reply or "TIMED_OUT".
        /// </summary>
        public string SetRange(int range)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": SETRNG " + range.ToString());
                serialPortControl.WriteLine("SETRNG " + range.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Waits 50 ms, then returns the first pending line with "\n" appended, or "" when
        /// nothing has arrived. Callers therefore never see a bare "OK" from this method.
        /// </summary>
        public string SendStart()
        {
            try
            {
                SendCommand("START");
                Thread.Sleep(50);
                if (serialPortControl.BytesToRead != 0)
                {
                    return serialPortControl.ReadLine() + "\n";
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Waits only 2 ms before checking for a reply. A later answer stays in the input buffer
        /// for the next reader, and "" is returned when nothing has arrived.
        /// </summary>
        public string SendStop()
        {
            try
            {
                SendCommand("STOP");
                Thread.Sleep(2);
                if (serialPortControl.BytesToRead != 0)
                {
                    return serialPortControl.ReadLine() + "\n";
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Checks for a reply right after writing, with no pause. It returns "" unless bytes are
        /// already waiting, and those bytes may belong to an earlier command.
        /// </summary>
        public string SendReset()
        {
            try
            {
                SendCommand("RST");
                if (serialPortControl.BytesToRead != 0)
                {
                    return serialPortControl.ReadLine() + "\n";
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Reads one raw line and appends "\n", so the result is never exactly "OK".
        /// </summary>
        public string SetHold(int chold)
        {
            try
            {
                SendCommand("CHOLD " + chold.ToString());
                return serialPortControl.ReadLine() + "\n";
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// No reply is read. Whatever the sensor sends back stays in the input buffer until a later
        /// read or discard removes it.
        /// </summary>
        public void ZeroSensor()
        {
            try
            {
                SendCommand("ZERO");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Uses ReceiveReply, so its result can be compared directly with "OK" in CommandManager.
        /// </summary>
        public string SetMode(int newMode)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHMOD " + newMode.ToString());
                SendCommand("CHMOD " + newMode.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Returns the raw mode text. GetAllSettings parses the mode itself instead of calling this
        /// method.
        /// </summary>
        public string GetMode()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHMOD?");
                SendCommand("CHMOD?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetAutoAveraging(int newOnOffOnce)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVG " + newOnOffOnce.ToString());
                SendCommand("AUTOAVG " + newOnOffOnce.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetAutoAverageResolution(int newResolution)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVGRES " + newResolution.ToString());
                SendCommand("AUTOAVGRES " + newResolution.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetAutoAverageSource(int newSource)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVGSRC " + newSource.ToString());
                SendCommand("AUTOAVGSRC " + newSource.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Write failures, including a null port, are swallowed. A failure shows up only at the
        /// caller's next ReadLine, as a timeout or an exception.
        /// </summary>
        public void SendCommand(string str)
        {
            try
            {
                serialPortControl.WriteLine(str);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Skips empty lines, then strips leading NUL characters, so "\0\0OK" becomes "OK". Any
        /// exception, the 2 s read timeout included, becomes "TIMED_OUT". The loop ends only on a
        /// non-empty line or an exception.
        /// </summary>
        public string ReceiveReply()
        {
            string tempString;
            string result;
            try
            {
                tempString = serialPortControl.ReadLine();
                while (tempString == "")
                {
                    tempString = serialPortControl.ReadLine();
                }

                result = tempString.TrimStart(new char[] { '\0' });
            }
            catch
            {
                result = "TIMED_OUT";
            }
            return result;
        }

        /// <summary>
        /// Unlike the other port methods it has no try/catch, so on a null or closed port the
        /// exception reaches the caller.
        /// </summary>
        public bool CheckInputBuffer()
        {
            if (serialPortControl.BytesToRead != 0) return true; else return false;
        }

        /// <summary>
        /// To set aperture time
        /// </summary>
        /// <param name="aperture">Value</param>
        /// <returns>Status</returns>
        public string SetApertureTime(double aperture)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHAPERT " + aperture.ToString());
                serialPortControl.WriteLine("CHAPERT " + aperture.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                // The reply is returned exactly as read. Unlike the ReceiveReply setters, an empty
                // line is not skipped and leading NULs are kept.
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetApertureTime()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHAPERT?");
                serialPortControl.WriteLine("CHAPERT?");
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sent with '.' as the decimal point, like the other double setters. The reply is a raw
        /// ReadLine, as in SetApertureTime.
        /// </summary>
        public string SetDutyCycle(double duty)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWDUTY " + duty.ToString());
                serialPortControl.WriteLine("CWDUTY " + duty.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetDutyCycle()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWDUTY?");
                serialPortControl.WriteLine("CWDUTY?");
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The mode number goes out unchanged, and the raw reply line is returned without
        /// empty-line skipping.
        /// </summary>
        public string SetRelativeNormalCycle(int rMode)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWREL " + rMode.ToString());
                serialPortControl.WriteLine("CWREL " + rMode.ToString());
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The parameter string is sent verbatim, so the caller must already format it as the
        /// sensor expects, decimal points included.
        /// </summary>
        public string SetTslotParameters(string tsltparams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TSLTPARAMS " + tsltparams);
                serialPortControl.WriteLine("TSLTPARAMS " + tsltparams);
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sent verbatim like the time-slot string, but the reply goes through ReceiveReply.
        /// </summary>
        public string SetScopeParameters(string scpParams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": SCOPEPARAMS " + scpParams);
                serialPortControl.WriteLine("SCOPEPARAMS " + scpParams);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetAverageCount(int avgCnt)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGCNT " + avgCnt.ToString());
                serialPortControl.WriteLine("AVGCNT " + avgCnt.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetAverageCount()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGCNT?");
                serialPortControl.WriteLine("AVGCNT?");
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        /// <summary>
        /// Returns a raw ReadLine, so the AVGTYP case in CommandManager compares unfiltered text
        /// with "OK".
        /// </summary>
        public string SetAverageType(int avgType)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGTYP " + avgType.ToString());
                serialPortControl.WriteLine("AVGTYP " + avgType.ToString());
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetAverageType()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGTYP?");
                serialPortControl.WriteLine("AVGTYP?");
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerSource(int srcTyp)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSRC " + srcTyp.ToString());
                serialPortControl.WriteLine("TRGSRC " + srcTyp.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerSource()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSRC?");
                serialPortControl.WriteLine("TRGSRC?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerLevel(double trglvl)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGLVL " + trglvl.ToString());
                // Uses the same '.' conversion as SetFrequency, so a culture with a ',' separator
                // still sends a value the sensor can parse.
                serialPortControl.WriteLine("TRGLVL " + trglvl.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerLevel()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGLVL?");
                serialPortControl.WriteLine("TRGLVL?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerEdge(int trgedge)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGEDG " + trgedge.ToString());
                serialPortControl.WriteLine("TRGEDG " + trgedge.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerEdge()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGEDG?");
                serialPortControl.WriteLine("TRGEDG?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The 5 ms pause comes between the write and a raw ReadLine. A timeout ends here as
        /// "A_ERR", which the retry loops in CommandManager count as a failed attempt.
        /// </summary>
        public string SetTriggerArmTyp(int trgarmtyp)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGARMTYP " + trgarmtyp.ToString());
                serialPortControl.WriteLine("TRGARMTYP " + trgarmtyp.ToString());
                Thread.Sleep(5);
                return serialPortControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerArmTyp()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGARMTYP?");
                serialPortControl.WriteLine("TRGARMTYP?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerDelay(double trgdelay)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGDLY " + trgdelay.ToString());
                serialPortControl.WriteLine("TRGDLY " + trgdelay.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        public string GetTriggerDelay()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGDLY?");
                serialPortControl.WriteLine("TRGDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerFrameLvl(double trgflvl)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFLEV " + trgflvl.ToString());
                serialPortControl.WriteLine("TRGFLEV " + trgflvl.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerFrameLvl()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFLEV?");
                serialPortControl.WriteLine("TRGFLEV?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerFrameDuration(double trgftim)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFTIM " + trgftim.ToString());
                serialPortControl.WriteLine("TRGFTIM " + trgftim.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        public string GetTriggerFrameDuration()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFTIM?");
                serialPortControl.WriteLine("TRGFTIM?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
      
        public string SetTriggerHoldOff(double trghldoff)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHLDOFF " + trghldoff.ToString());
                serialPortControl.WriteLine("TRGHLDOFF " + trghldoff.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerHoldOff()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHLDOFF?");
                serialPortControl.WriteLine("TRGHLDOFF?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerSettleDelay(double trgstldly)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSTLDLY " + trgstldly.ToString());
                serialPortControl.WriteLine("TRGSTLDLY " + trgstldly.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerSettleDelay()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSTLDLY?");
                serialPortControl.WriteLine("TRGSTLDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerNoise(int trgnoise)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGNOISE " + trgnoise.ToString());
                serialPortControl.WriteLine("TRGNOISE " + trgnoise.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerNoise()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGNOISE?");
                serialPortControl.WriteLine("TRGNOISE?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// doubleParam selects the action. 0 stops logging and closes the file. 1 starts logging,
        /// with stringParam as the file path and integerParam as the interval in seconds. Any other
        /// value changes nothing but still returns "OK".
        /// </summary>
        public string SetDataLogging(object dataInfo)
        {
            try
            {
                MainForm.cmdParam dataInfo1 = (MainForm.cmdParam)dataInfo;

                if (dataInfo1.doubleParam == 0)
                {
                    bDataLogging = false;
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
                else if (dataInfo1.doubleParam == 1)
                {
                    bDataLogging = true;

                    #region stream write settup
                    // CreateText overwrites an existing file at this path. If logging was already
                    // running, the earlier writer is closed first. Each point is flushed as it is
                    // written, so a log that is never stopped keeps every point.
                    if (sw != null)
                    {
                        sw.Close();
                    }
                    // bDataLogging is already true here. If CreateText throws, the catch clears
                    // it, so the readers never write to a missing file.
                    sw = File.CreateText(dataInfo1.stringParam);
                    sw.AutoFlush = true;
                    LogDataPoint("Initial setup information");
                    LogDataPoint("Sensor Model, " + modelNo);
                    LogDataPoint("Sensor Serial No, " + serialNo);
                    // dFreq and dOffset are written in the current culture's format and can differ
                    // from what was sent to the sensor.
                    LogDataPoint("Frequency, " + dFreq + ", GHz");
                    LogDataPoint("Fixed Offset, " + dOffset + ", dB");
                    if (dataInfo1.integerParam == 0)
                    {
                        LogDataPoint("Sample Interval, Full Speed");
                    }
                    else
                    {
                        LogDataPoint("Sample Interval, " + dataInfo1.integerParam + "secs");
                    }
                    // The interval is recorded after the header. An interval of 0 is reported as
                    // "Full Speed" and logs every reading.
                    iLoggingInterval = dataInfo1.integerParam;
                    LogDataPoint("Any setup information is not updated during data logging.");
                    #endregion
                }
                return "OK";
            }
            catch (Exception e)
            {
                // With no log to write to, readings are not logged.
                bDataLogging = false;
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Assumes sw is open. RequestPower and RequestBuffer call it only while bDataLogging is
        /// set, and SetDataLogging clears that flag when opening the file fails.
        /// </summary>
        private void LogDataPoint(string newPwrPoint)
        {
            sw.WriteLine(newPwrPoint);
        }

        /// <summary>
        /// Keeps timeouts apart from other errors. "Again" drives the retry loop in CommandManager,
        /// while any other exception is logged by its message and returns "A_ERR", which ends the
        /// retries.
        /// </summary>
        public string AbortTrigger()
        {
            try
            {
                serialPortControl.WriteLine("ABT");
                return serialPortControl.ReadLine();
            }
            catch (TimeoutException e)
            {
                LogForm.LogStatement("Trying to abort!");
                return "Again";
            }
            catch (Exception e)
            {
               LogForm.LogStatement(e.Message);
               return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The flag value is sent unchanged. CommandManager records it in iGateEnable whatever this
        /// method returns.
        /// </summary>
        public string GateEnable(int genable)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": GENABLE " + genable.ToString());
                serialPortControl.WriteLine("GENABLE " + genable.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The gate parameter string is sent verbatim, and ReceiveReply gives the reply or
        /// "TIMED_OUT".
        /// </summary>
        public string SetGateParams(string gateparams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": GATEPARAMS " + gateparams);
                serialPortControl.WriteLine("GATEPARAMS " + gateparams);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        #endregion
    }
}
