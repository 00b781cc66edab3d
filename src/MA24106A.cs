/*
 * Drives a power sensor over a serial port with line-based text commands: each query writes one
 * command line, sometimes sleeps so the sensor can answer, then reads one reply line. The
 * constructor creates the port, SerialConnectionOpen must open it before any command, and
 * SerialConnectionClose or Dispose releases it, both leaving the port field null. ReadIDN fills
 * the identity fields, RequestPower formats a reading for display, and the other commands hand the
 * raw reply back through a ref string. Failures are mostly caught rather than thrown: they show as
 * imAlive turning false or as the strings "No Sensor", "ERROR" or "CATCH_ERR".
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.Globalization;

namespace FalconPowerMeter
{
    class MA24106A 
    {
        public int myID;
        /// <summary>
        /// Along with serialNo, moduleSerialNo and firmwareVersionNo, this is filled only by a
        /// successful ReadIDN.
        /// </summary>
        public string modelNo;
        public string serialNo;
        private string moduleSerialNo;
        public string firmwareVersionNo;
        public string comPort;
        public SerialPort serialPortControl;
        private bool ok;

        /// <summary>
        /// Shared object for callers to lock on; Dispose sets it to null.
        /// </summary>
        public Object strPowerLock = new Object();
        /// <summary>
        /// Cleared by a failed constructor, open or power request and by every close; it stays true
        /// after the parameterless constructor.
        /// </summary>
        public bool imAlive = true;

       public MA24106A(string portName)
        {
            try
            {
                // Constructing does not open the port; SerialConnectionOpen must run before any
                // command is sent.
                serialPortControl = new SerialPort(portName);
                // Every ReadLine in this class waits at most 500 ms before throwing a
                // TimeoutException.
                this.serialPortControl.ReadTimeout = 500;
                comPort = portName;
                imAlive = true;
            }
            catch (Exception exp)
            {               
                serialPortControl = null;                
                imAlive = false;
            }
        }

       /// <summary>
       /// Leaves serialPortControl null, so every command on such an instance falls into its catch
       /// path.
       /// </summary>
       public MA24106A()
       {
       }
                       
       ~MA24106A()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called by the finalizer with disposing false and by callers with true; both paths clear
        /// the lock object and the port field.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (strPowerLock != null)
            {
                strPowerLock = null;
            }

            if (serialPortControl != null)
            {
                // The port is closed only on an explicit dispose: a finalizer leaves it to the
                // port's own finalizer.
                if (disposing)
                {
                    serialPortControl.Close();
                }
                serialPortControl = null;
            }

            GC.Collect();
        }

        public void CommandManager(Object msg)
        {
        }

        public bool SerialConnectionOpen()
        {
            try
            {
                serialPortControl.Open();
                return true;
            }
            catch (Exception)
            {                
                // After a failed open the port and its name are dropped, so this instance cannot
                // be reopened and a new one is needed.
                serialPortControl = null;
                comPort = null;
                imAlive = false;
                return false;
            }
        }

        public bool SerialConnectionClose()
        {
            try
            {
                serialPortControl.Close();       
                ok = true;
            }
            catch
            {
                // These ignore a missing port, as after a failed open or an earlier close.
                CleanOutgoingBuffer();
                CleanIncomingBuffer();
                // The retry runs on its own thread, and Join blocks until it ends, so ok is set
                // before this method returns.
                Thread serialClose = new Thread(new ThreadStart(CloseSerialOnExit));
                serialClose.Start();
                serialClose.Join();
            }
            finally
            {
                // Runs after success and failure alike, so no close leaves this instance holding a
                // port.
                serialPortControl = null;
                comPort = null;
                imAlive = false;
            }

            // ok tells whether the direct Close or the retry succeeded.
            return ok;
        }

        private void CloseSerialOnExit()
        {
            try
            {
                // Sets the shared ok field that SerialConnectionClose reads once Join returns.
                serialPortControl.Close();
                ok = true;
            }
            catch (Exception e)
            {
                ok=false;
            }
        }

        public void CleanIncomingBuffer()
        {
            try { serialPortControl.DiscardInBuffer(); }
            catch {}
        }

        public void CleanOutgoingBuffer()
        {
            try { serialPortControl.DiscardOutBuffer(); }
            catch { }
        }


        public void ReadIDN()
        {
            try
            {
                SendCommand("IDN?");
                Thread.Sleep(150);
                string readIDN = serialPortControl.ReadLine();

                string[] IDNSubString = readIDN.Split(',');


                // Field 0 is skipped, so the reply needs at least five comma-separated fields;
                // "a,b,c,d,e" gives modelNo "b" and firmwareVersionNo "e", while fewer fields
                // throw and the connection is closed.
                modelNo = IDNSubString[1];
                serialNo = IDNSubString[2];
                moduleSerialNo = IDNSubString[3];
                firmwareVersionNo = IDNSubString[4];
                
            }
            catch (Exception e)
            {          
                this.SerialConnectionClose();
            }
        }

        public string RequestPower()
        {
            string sResult;
            try
            {                
                // Discarding first keeps a stale line left by an earlier command from being parsed
                // as this reading.
                serialPortControl.DiscardInBuffer();
                this.SendCommand("PWR?");
                Thread.Sleep(80);
                // ReadLine already removes the default "\n" terminator. The sensor's '.' is swapped
                // for the current culture's separator, and "0.00" rounds, so a reply of -12.3456
                // becomes "-12.35 dBm".
                double dbmPower = double.Parse(serialPortControl.ReadLine().TrimEnd('\n').Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                sResult = dbmPower.ToString("0.00")+" dBm";
            }
            catch (Exception e)
            {
                // Any failure, whether a timeout, a missing port or a reply that will not parse,
                // marks the sensor as gone.
                imAlive = false; 
                sResult = "No Sensor";
            }
            return sResult;
        }
       
        public bool ZeroSensor(ref string sResult)
        {
            bool bReturn = true;
            return bReturn;
        }

        public void ReadFrequency(ref string sResult)
        {
            this.SendCommand("FREQ?");
            sResult = this.ReceiveReply();
        }

        public bool SetFrequency(ref string sResult, string sFreq)
        {
            bool bReturn = true;
            return bReturn;
        }

        public void ReadTemperature(ref string sResult)
        {
            this.SendCommand("TMP?");
            sResult = this.ReceiveReply();
        }

        public string SendStart()
        {
            try
            {
                SendCommand("START");
                Thread.Sleep(50);
                // Checking BytesToRead after the 50 ms wait avoids blocking for the full read
                // timeout when the sensor sends nothing; an empty string is returned then.
                if (serialPortControl.BytesToRead != 0)
                    return serialPortControl.ReadLine() + "\n";
                else return "";
            }
            catch { return "ERROR"; }
            
        }

        public string SendStop()
        {
            try
            {
                SendCommand("STOP");
                Thread.Sleep(50);
                // Unlike SendStart, a failed read here comes back from ReceiveReply as
                // "CATCH_ERR\n" rather than "ERROR".
                if (serialPortControl.BytesToRead != 0)
                    return ReceiveReply() + "\n";
                else return "";
            }
            catch { return "ERROR"; }
        }
 
        public void SetHAT(ref string sResult)
        {
            this.SendCommand("HAT");
            // HAT gets a 1000 ms wait before its reply is read, against 100 ms for LAT.
            Thread.Sleep(1000);
            sResult = this.ReceiveReply();
        }
 
        public void SetLAT(ref string sResult)
        {
            this.SendCommand("LAT");
            Thread.Sleep(100);
            sResult = this.ReceiveReply();
        }

        public void VersionNO(ref string sResult)
        {
            this.SendCommand("VER?");
            sResult = this.ReceiveReply();
        }

        public void ReadDetectorVoltages(ref string sResult)
        {
            this.SendCommand("MAB");
            sResult = this.ReceiveReply();
        }

        public void UpgradeFirmware(ref string sResult)
        {
            this.SendCommand("UPGRADE");
            Thread.Sleep(50);
            sResult = this.ReceiveReply();
        }
        public void RetriveErrorCodeAndSetSensorErrors(ref string sResult)
        {
            string sErrorDescription = "";
            string sSensorErrorCode = "";
            int iZeroAccessFlag = 0;

            this.SendCommand("STATUS?");
            Thread.Sleep(50);
            sResult = this.ReceiveReply();
            sErrorDescription = sResult;

            if (sErrorDescription.Length > 0)
            {
                // Drops the reply's last character; the first remaining character is then tested
                // as a bit field.
                sErrorDescription = sErrorDescription.Substring(0, sErrorDescription.Length - 1);
                char[] arrayErrorDesp = sErrorDescription.ToCharArray();

                if (arrayErrorDesp.Length >= 1)
                {
                    char errorCode = arrayErrorDesp[0];
                    sSensorErrorCode = "";

                    // Each set bit of that character appends its own text; a character of value
                    // 0x41 sets bits 0x01 and 0x40 and yields the temperature-change and
                    // out-of-range messages.
                    if ((errorCode & 0x01) == 0x01)
                        sSensorErrorCode += " Zero invalid as temperature changed by more than 10" + Convert.ToChar(0xB0).ToString() + "C.";
                    if ((errorCode & 0x02) == 0x02)
                        sSensorErrorCode += " UNUSED_ERROR_BIT";
                    if ((errorCode & 0x04) == 0x04)
                        sSensorErrorCode += " ADC_TEMP_OVERRNGE";
                    if ((errorCode & 0x08) == 0x08)
                        sSensorErrorCode += " Input power exceeds max limit.";
                    // Bits 0x10 and 0x20 share one message, added once even when both are set.
                    if ((errorCode & 0x10) == 0x10 || (errorCode & 0x20) == 0x20)
                    {
                        sSensorErrorCode += " ZERO_ERROR";
                        iZeroAccessFlag++;
                        if (iZeroAccessFlag == 1)
                            iZeroAccessFlag++;
                    }
                    if ((errorCode & 0x40) == 0x40)
                        sSensorErrorCode += " Temperature out of operating range.";
                    if ((errorCode & 0x80) == 0x80)
                        sSensorErrorCode += " UNAVAILABLE_ERROR_BIT";
                }
            }
        }


        public void SendCommand(string str)
        {
            // WriteLine appends the port's NewLine, "\n" by default; write errors are swallowed,
            // so a failed send shows only when the following read times out or fails.
            try { serialPortControl.WriteLine(str); }
            catch (Exception e) { }
        }

        public string ReceiveReply()
        {
            string sReply;

            try
            {
                sReply = serialPortControl.ReadLine();
            }
            catch (Exception e)
            {
                // A timeout, a closed port or a null port all turn into this marker instead of an
                // exception.
                sReply = "CATCH_ERR";
            }

            return sReply;
        }
    }       
}
