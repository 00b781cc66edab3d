/*
 * Runs the main window of a power sensor application and one background thread per connected
 * sensor. A WMI watcher and a scan at load find serial ports whose Plug and Play ids match
 * SENSOR_VID and SENSOR_PID, test-open them, and start CreateMA24118AThread for each until
 * MAX_SENSORS threads exist. Each thread owns its MA24118A object: on a pass where its Qcontroller
 * queue has a command it handles that one command, and otherwise it reads data and shows it on the
 * digital displays and the waveform graph. Threads reach controls only through Update methods that
 * re-post themselves with BeginInvoke, using delegate fields set in the constructor. Display
 * ownership is kept per thread as BitVector32 bits (display 1, display 2, internal graph, external
 * graph), handed out and returned through Display, and OldID and OldFlags record the last release.
 * Menu, toolbar and setup-control handlers build cmdParam values and queue them for the sensor
 * whose tree node is selected.
 */
namespace FalconPowerMeter
{
    // References to Namespaces - Local and Third Party
    using System;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Management;
    using System.Diagnostics;
    using Falcon.Windows.Forms;
    using NationalInstruments.UI;
    using DigitalDisplay.Windows.Forms;
    using NationalInstruments.UI.WindowsForms;


    public class MainForm : System.Windows.Forms.Form
    {
        // Constants
        public const string COMPANY_CAPTION     = "Rendalor PowerXpert";
        /// <summary>
        /// Form1_Load appends this to the designer title, so the leading space keeps the revision
        /// apart from the title text.
        /// </summary>
        public const string CURRENT_REVISION    = " 1.0";

        /// <summary>
        /// Caps the number of sensor threads. CheckForNewSensors starts no thread once
        /// sensorThreadList holds this many, and CreateContextID only hands out ids from 0 to
        /// MAX_SENSORS - 1, so with 1 the only id is 0 and the only thread name is "thread0".
        /// </summary>
        public const int MAX_SENSORS = 1;
        private const int OPEN_SPLIT_DIST  = 544;
        private const int CLOSE_SPLIT_DIST = 90;

        // Command codes that SettingsStorage switches on, and the dialogs' commands
        public enum cmd : uint
        {
            /// <summary>
            /// Each member takes its value from the matching MA24118A code, so a command built from
            /// this enum compares equal to the code the sensor object handles.
            /// </summary>
            StartDataLogging    = MA24118A.DATALOG,
            SelectPage          = MA24118A.PAGEWRITE,
            SaveRecall          = MA24118A.SAVE,
            LoadRecall          = MA24118A.RECALL
        }
        /// <summary>
        /// These aliases let the handlers and the sensor thread compare cmdParam.cmdCode with
        /// MA24118A codes under a local name. cmdTriggerArmType with integerParam 3 is the disarm
        /// command, which the read loop, form closing and factory reset all send.
        /// </summary>
        public const uint cmdMode               = MA24118A.CHMOD;
        public const uint cmdAperture           = MA24118A.CHAPERT;
        public const uint cmdTslt               = MA24118A.TSLTPARAMS;
        public const uint cmdScope              = MA24118A.SCOPEPARAMS;
        public const uint cmdAverageType        = MA24118A.AVGTYP;
        public const uint cmdAverageAutoType    = MA24118A.AUTOAVG;
        public const uint cmdAverageCount       = MA24118A.AVGCNT;
        public const uint cmdAverageAutoSrc     = MA24118A.AUTOAVGSRC;
        public const uint cmdAverageAutoRes     = MA24118A.AUTOAVGRES;
        public const uint cmdTriggerSource      = MA24118A.TRGSRC;
        public const uint cmdTriggerArmType     = MA24118A.TRGARMTYP;
        public const uint cmdTriggerLevel       = MA24118A.TRGLVL;
        public const uint cmdTriggerEdge        = MA24118A.TRGEDG;
        public const uint cmdTriggerDelay       = MA24118A.TRGDLY;
        public const uint cmdTriggerNoise       = MA24118A.TRGNOISE;
        public const uint cmdCwduty             = MA24118A.CWDUTY;
        public const uint cmdRelative           = MA24118A.CWREL;
        public const uint cmdOffset             = MA24118A.FIXOFF;
        public const uint cmdFrequency          = MA24118A.FREQ;
        public const uint cmdTriggerAuto        = MA24118A.ABORTTRG;
        public const uint cmdTriggerGateEnable  = MA24118A.GENABLE;
        public const uint cmdTriggerGateValues  = MA24118A.GATEPARAMS;
        public const uint cmdUnits              = MA24118A.UNIT;
        public const uint cmdRange              = MA24118A.SETRNG;

        /// <summary>
        /// InitializeApplicationInformation fills both arrays and FindSensors reads them, testing
        /// every SENSOR_PID entry but only SENSOR_VID[0]. Dispose sets both back to null, and the
        /// next form construction rebuilds them because they are static.
        /// </summary>
        private static string[] SENSOR_VID;
        private static string[] SENSOR_PID;

        // Delegates
        public delegate void UpdateDigitalDisplayDelegate(Label lbl, string str);
        public delegate void UpdateDigitalDisplayDelegateVisible(Label lbl, bool bVisible);
        public delegate void UpdateDigitalDisplayDelegateAlign(Label lbl, ContentAlignment align);
        public delegate void UpdateInternalGraphDelegate(object newInfo);
        public delegate void UpdateMainFormDelegate(string str);
        public delegate void UpdateCursorDelegate(NationalInstruments.UI.XYCursor Cursor, double dNum);
        public delegate void AddToTreeListDelegate(string myThreadName, string model, string serial, string port, string fwVersion);
        public delegate void RemoveFromTreeListDelegate(string myThreadName);
        public delegate void ActiveSettingsUpdateDelegate();
        
        // Instance Variables
        private event EventHandler UpgradeGraphEvent;

        private System.Drawing.Point mouse_offset;
        private AboutForm frmAbout;
        private LogForm frmSessionLog;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Maps each context id to its sensor thread. CheckForNewSensors adds the entry, the
        /// thread's finally removes it, CreateContextID picks the lowest id that is not yet a key,
        /// and Form1_FormClosing waits until the list is empty.
        /// </summary>
        public SortedList<int, System.Threading.Thread> sensorThreadList    = new SortedList<int, System.Threading.Thread>();
        /// <summary>
        /// Timestamps for continuous plotting: UpdateInternalGraph sets dt1 to now and measures
        /// from dt2, and it moves dt2 forward only when it appends a point, so dropped readings do
        /// not reset the interval.
        /// </summary>
        public DateTime dt2, dt1;
        private TimeSpan ts;
        /// <summary>
        /// Sensor id and flags saved when a thread gives up display 1 or 2 that it held, and set
        /// again by the display menu handlers. An ASSIGN_DISPLAY branch or a menu handler compares
        /// against them to decide whether to blank or copy the other display.
        /// </summary>
        public int OldID;
        public BitVector32 OldFlags = new BitVector32(0);
        public static string logString;
        /// <summary>
        /// selectedNodeID is the sensor that menu commands are queued for. readPowerType 0 means
        /// single power readings and 1 means buffers (slot or scope). internalGraphMode starts at
        /// -1, for which SetupWaveForm changes nothing until a mode of 0, 1 or 2 is set.
        /// </summary>
        public int selectedNodeID, readPowerType = 0, internalGraphMode = -1;

        /// <summary>
        /// Every sensor thread checks bSendManualCommand at the top of each pass. The thread that
        /// acts clears the flag, sends sManualCommand, logs the reply and empties the string.
        /// </summary>
        public bool ok, bSendManualCommand;

        /// <summary>
        /// Only FilterUnAvailablePorts uses this port, to test-open each candidate before a sensor
        /// thread is given it.
        /// </summary>
        public SerialPort testSP = new SerialPort();
        /// <summary>
        /// The constructor overwrites this with the culture's decimal separator.
        /// UpdateInternalGraph puts it in place of '.' in each buffer sample before double.Parse,
        /// so "1.5" becomes "1,5" under a culture that writes a comma.
        /// </summary>
        public string DELIMITER = ".", sManualCommand = "";
        /// <summary>
        /// Seconds a triggered sensor may go without data before its thread disarms it and reports
        /// a time-out. setSensorTimeOutToolStripMenuItem_Click changes it.
        /// </summary>
        public int TimeOut = 10;
        /// <summary>
        /// Static settings that UpdateActiveSettings, the mode menu handlers, cursor snapping and
        /// scope plotting read. This file never assigns the field after construction; it only reads
        /// its members.
        /// </summary>
        public static ActiveSettings ActiveSensorSettings = new ActiveSettings();

        /// <summary>
        /// Modal progress window: UpdateMainForm("WAIT") opens it with ShowDialog and "DONE" hides
        /// it.
        /// </summary>
        private Form frmProgressBar = new progressbar();
        private DatalogDialog DatalogDialog1 = new DatalogDialog();
        private SaveRecallDialog SaveRecallDialog1 = new SaveRecallDialog();
        private Object logQueue = new Object();

        /// <summary>
        /// Wrap Display's static flag methods. A sensor thread passes its BitVector32 to
        /// assignDelegate at startup and to releaseDelegate in its finally, and keeps the value
        /// each one returns.
        /// </summary>
        private DisplayDelegate assignDelegate  = new DisplayDelegate(Display.AssignAvailableDisplayFlags);
        private DisplayDelegate releaseDelegate = new DisplayDelegate(Display.ReleaseDisplayFlags);
        private RequestDelegate requestDelegate = new RequestDelegate(Display.RequestDisplayFlags);

        // Graphical User Interface Delegates
        private ActiveSettingsUpdateDelegate activeSettingsUpdate;
        /// <summary>
        /// Each delegate below points back at the method it is named for, so that method can post
        /// itself to the UI thread with BeginInvoke when a sensor thread calls it.
        /// </summary>
        private UpdateDigitalDisplayDelegate pwrResult;
        private UpdateDigitalDisplayDelegateVisible pwrVisible;
        private UpdateDigitalDisplayDelegateAlign pwrAlign;
        private UpdateInternalGraphDelegate internalPwrGraph;
        private UpdateMainFormDelegate updateMainForm;
        private UpdateCursorDelegate updateCursor;
        private AddToTreeListDelegate addNode;
        private RemoveFromTreeListDelegate removeNode;
        /// <summary>
        /// WMI watcher for new Win32_SerialPort instances, which the query checks every second
        /// through WITHIN 1. Arrived stops it while a scan runs and then restarts it, and Dispose
        /// stops it.
        /// </summary>
        private System.Management.ManagementEventWatcher watcher;

        // Structures
        public struct cmdParam
        {
            /// <summary>
            /// Selects the action. The sensor loop tests it against Port, Display and MA24118A
            /// codes in one if-else chain. The struct travels boxed as object through Qcontroller
            /// and as the sender of UpgradeGraphEvent and UpgradeMainFormEvent, and each receiver
            /// casts it back.
            /// </summary>
            public uint cmdCode;
            /// <summary>
            /// Meaning depends on cmdCode: a mode of 0, 1 or 2, a trigger source, arm type 3 to
            /// disarm, 0 for a factory reset against nonzero for a recall, or 0 and 1 for Y minimum
            /// and maximum.
            /// </summary>
            public int integerParam;
            public double doubleParam;
            public string stringParam;
        };
        
        /// <summary>
        /// Passed from a sensor thread to UpdateInternalGraph. In mode 0 stringParam holds one
        /// power reading; in modes 1 and 2 it holds a comma list that starts with "$". An empty
        /// GatePower tells the graph to hide the gate and fence cursors.
        /// </summary>
        public struct graphDisplayInfo
        {
            public int mode;
            public string stringParam;
            public string GatePower;
            /// <summary>
            /// dB added to every plotted value. In relative continuous mode it is dOffset minus
            /// dRelativeOffset; otherwise it is dOffset.
            /// </summary>
            public double Offset;
            public bool bRelative;
        };

        /// <summary>
        /// Thread start argument. sPort is the COM port name from FindSensors and sid is the
        /// context id, which is also the thread name suffix and the key for Qcontroller,
        /// SettingsStorage and sensorThreadList.
        /// </summary>
        public struct threadFlags
        {
            public string sPort;
            public int sid;
        };

        // Constructors
        public MainForm()
        {
            // Controls must exist before anything below touches them, including the handler wiring
            // and the tree's image list.
            InitializeComponent();
           
            // Assignments
            UpgradeGraphEvent += new EventHandler(ctrlGraphMenu_UpgradeGraphEvent);
            // Setup-control changes reach ctrlSetupMenu_UpgradeMainFormEvent through this event,
            // with a boxed cmdParam as the sender.
            ctrlSetupMenu.UpgradeMainFormEvent += new EventHandler(ctrlSetupMenu_UpgradeMainFormEvent);

            // Function calls
            InitializeApplicationInformation();
            // Runs after InitializeComponent, so the tree's ImageList is already attached when the
            // default image indexes are set.
            initializeImageIndex(falconTreeView1);

            // Delegage Assignments
            pwrResult = new UpdateDigitalDisplayDelegate(UpdateDigitalDisplay);
            // Every delegate must exist before a sensor thread can call an Update method, because
            // those methods post them with BeginInvoke. The watcher is started only after all of
            // them are assigned.
            pwrVisible = new UpdateDigitalDisplayDelegateVisible(UpdateDigitalDisplayVisible);
            pwrAlign = new UpdateDigitalDisplayDelegateAlign(UpdateDigitalDisplayAlign);
            updateMainForm = new UpdateMainFormDelegate(UpdateMainForm);
            internalPwrGraph = new UpdateInternalGraphDelegate(UpdateInternalGraph);
            updateCursor = new UpdateCursorDelegate(UpdateGraphCursor);
            addNode = new AddToTreeListDelegate(AddNodeToTreeList);
            removeNode = new RemoveFromTreeListDelegate(RemoveNodeFromTreeList);
            activeSettingsUpdate = new ActiveSettingsUpdateDelegate(UpdateActiveSettings);

            // get culture separator
            DELIMITER = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Used to watch serial port creation events
            watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_SerialPort'"));
            // Arrived runs on a WMI thread, not the UI thread, so the scan it starts also runs
            // there.
            watcher.EventArrived += new EventArrivedEventHandler(Arrived);
            watcher.Start();
            // Setting index 0 raises cmbScale_SelectedIndexChanged, which sends the first
            // axis-range mode through UpgradeGraphEvent. The item texts come from the resource
            // file.
            cmbScale.SelectedIndex = 0;
        }

        /// <summary>
        /// Acts on setup-control changes for the selected sensor only. Mode changes retune the
        /// graph or move display ownership, trigger-source changes enable the trigger menu or
        /// resend the source, and trigger-level changes shift the level and its cursor.
        /// </summary>
        private void ctrlSetupMenu_UpgradeMainFormEvent(object sender, EventArgs e)
        {
            // Unboxing throws InvalidCastException for any sender that is not a cmdParam, and that
            // exception reaches the code that raised the event.
            cmdParam newCommand = (cmdParam)sender;

            //Ignore If not the selected node
            if (ctrlSetupMenu.currentSensorID != selectedNodeID)
            {
                // Commands for any sensor other than the selected one are dropped here, before any
                // graph or menu change.
                return;
            }

            // The compiler requires every case label to be a distinct constant, so Port.PORT_MODE,
            // the trigger codes and cmdTriggerArmType cannot share a value.
            switch (newCommand.cmdCode)
            {
                case Port.PORT_MODE:
                    {
                        // Continuous
                        if (newCommand.integerParam == 0)
                        {
                            // Continuous mode writes 1 into the X-axis box, and SetupWaveForm
                            // reads it back through XAxis as a span of one unit.
                            XAxis = 1;
                            // internalGraphMode has to be set before SetupWaveForm, which branches
                            // on it.
                            internalGraphMode = newCommand.integerParam;
                            SetupWaveForm();
                        }
                        // Time Slot
                        else if (newCommand.integerParam == 1)
                        {
                            // Slot mode uses one axis unit per slot: 8 slots give an axis from 0
                            // to 8.
                            XAxis = ctrlSetupMenu.TslotNumSlots;
                            internalGraphMode = newCommand.integerParam;
                            SetupWaveForm();
                        }
                        // Scope
                        else if (newCommand.integerParam == 2)
                        {
                            // Scope mode spans the capture period: a period of 20 gives an axis
                            // from 0 to 20.
                            XAxis = ctrlSetupMenu.ScopePeriod;
                            internalGraphMode = newCommand.integerParam;
                            SetupWaveForm();
                        }
                        // Display 1
                        else if (newCommand.integerParam == 3)
                        {
                            // The first CreateMask call returns 1, the display 1 bit, which is the
                            // same value the sensor threads use for D1_MaskP.
                            BitVector32 bvTemp = new BitVector32(0);
                            int D1_Mask = BitVector32.CreateMask();
                            bvTemp[D1_Mask] = true;
                            if (falconTreeView1.SelectedNode == null)
                                return;
                            // GetSelectedSensorID also saves and reloads settings when the
                            // selected id has changed.
                            int newID = GetSelectedSensorID();
                            Display.IssueDisplayOwnershipSwitchRequest(newID, bvTemp);
                        }
                        // Display 2
                        else if (newCommand.integerParam == 4)
                        {
                            BitVector32 bvTemp = new BitVector32(0);
                            int D1_Mask = BitVector32.CreateMask();
                            // CreateMask(1) returns 2, the display 2 bit.
                            int D2_Mask = BitVector32.CreateMask(D1_Mask);
                            bvTemp[D2_Mask] = true;
                            string prefix = "thread";
                            TreeNode selectedNode = falconTreeView1.SelectedNode;
                            if (selectedNode == null)
                                return;
                            string name = selectedNode.Name;    // thread1
                            // Node keys are "thread" plus the id, so "thread0" gives 0. int.Parse
                            // throws when the key has no number after the prefix.
                            int newID = int.Parse(name.Substring(prefix.Length));
                            Display.IssueDisplayOwnershipSwitchRequest(newID, bvTemp);
                        }

                        // Apply is disabled after every mode value except a display request made
                        // with no node selected, which returns above.
                        UpdateMainForm("DISABLE_APPLY");
                        break;
                    }

                case Port.PORT_TRIGGER_SOURCE:
                    {
                        // 0 disables the trigger menu, 1 enables it, and 2 resends the trigger
                        // menu's current source to the sensor.
                        if (newCommand.integerParam == 0)
                        {
                            ctrlTriggerMenu.Enabled = false;
                        }
                        else if (newCommand.integerParam == 1)
                        {
                            ctrlTriggerMenu.Enabled = true;
                        }
                        else if (newCommand.integerParam == 2)
                        {
                            // The incoming command is reused for the outgoing one; only the
                            // trigger menu's source value is sent.
                            newCommand.cmdCode = Port.PORT_TRIGGER_SOURCE;
                            newCommand.integerParam = ctrlTriggerMenu.TrigSource;
                            newCommand.doubleParam = 0;
                            newCommand.stringParam = "";
                            Qcontroller.EnqueueToSensor(ctrlSetupMenu.currentSensorID, newCommand);
                            // Any source other than continuous leaves the menu armed; continuous
                            // disarms it.
                            if (ctrlTriggerMenu.TrigSource != ctrlTriggerMenu.CONTINUOUS_TRG)
                            {
                                UpdateMainForm("ARM");
                            }
                            else
                            {
                                UpdateMainForm("DISARM");
                            }
                        }
                        break;
                    }
                case Port.PORT_TRIGGER_LEVEL:
                    {
                        // doubleParam is a change, not a new level: a level of -10 with -2 becomes
                        // -12.
                        ctrlTriggerMenu.TrigLevel = ctrlTriggerMenu.TrigLevel + newCommand.doubleParam;
                        // The message is skipped in mode 0.
                        if (ctrlSetupMenu.Mode != 0) UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Trigger level updated!");
                        // XTrigger is the horizontal trigger cursor, so its Y position shows the
                        // new level on the graph.
                        XTrigger.YPosition = ctrlTriggerMenu.TrigLevel;
                        UpdateMainForm("DISARM");                        
                        break;
                    }
                case cmdTriggerArmType:
                    {
                        // Arm-type changes need no main-form action here.
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// This function just initializes the information structures.
        /// </summary>
        private void InitializeApplicationInformation()
        {
            // Set application load information
            SENSOR_PID     = new string[3];
            // The arrays are rebuilt each time the form is constructed. FindSensors reads them in
            // this order.
            SENSOR_VID     = new string[1];
            SENSOR_VID[0]  = "VID_0B5B";
            SENSOR_PID[0]  = "PID_FFCB";
            SENSOR_PID[1]  = "PID_FFCE";
            SENSOR_PID[2]  = "PID_FFC9"; //This is the Loader PID. 

            // Initialize Graph Docking Style
            waveForm.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Adds a node to the device tree.
        /// </summary>
        private void AddToTree(string key, string model, string serialNum, string port, string fwVersion, int imageIdx, int selectImgIdx)
        {
            // BeginUpdate and EndUpdate stop the tree from repainting while the parent and its
            // three child nodes are added.
            falconTreeView1.BeginUpdate();
            // The key is the thread name, such as "thread0". RemoveFromTree, GetSelectedSensorID
            // and the click handler all depend on it, while the text shows the model and serial.
            TreeNode newNode = falconTreeView1.Nodes.Add(key, model + ", " + serialNum, imageIdx, selectImgIdx);
            // Child nodes use the keys serial, port and fw and have no images.
            // falconTreeView1_NodeMouseClick ignores them because their names do not start with
            // "thread".
            newNode.Nodes.Add("serial", "S/N: "     + serialNum, -1, -1);
            newNode.Nodes.Add("port",   port,                    -1, -1);
            newNode.Nodes.Add("fw",     "FW: "      + fwVersion, -1, -1);
            ctrlSetupMenu.UpdateSensorName(model);
            ctrlTriggerMenu.UpdateSensorName(model);
            falconTreeView1.EndUpdate();

            // If first node in tree, update display
            if (falconTreeView1.Nodes.Count == 1)
            {
                // The first sensor becomes the selection on its own and the setup, trigger and
                // datalog controls get its id, so menu commands have a target before any click.
                falconTreeView1.SelectedNode = falconTreeView1.TopNode;
                int newID = GetSelectedSensorID();
                ctrlSetupMenu.UpdateSensorName(falconTreeView1.SelectedNode.Text);
                ctrlSetupMenu.UpdateSensorID(newID);
                ctrlTriggerMenu.UpdateSensorID(newID);
                DatalogDialog1.UpdateSensorID(newID);
                UpdateActiveSettings();
            }
        }

        /// <summary>
        /// Removes a node from a device tree.
        /// </summary>
        /// <param name="myKey">Key of the node to remove.</param>
        private void RemoveFromTree(string myKey)
        {
            falconTreeView1.BeginUpdate();
            falconTreeView1.Nodes.RemoveByKey(myKey);
            falconTreeView1.EndUpdate();

            // Update display
            if (falconTreeView1.Nodes.Count == 1)
            {
                // When exactly one node remains, it becomes the selection and the controls point
                // at it. With none left, the selection is not changed.
                falconTreeView1.SelectedNode = falconTreeView1.TopNode;
                int newID = GetSelectedSensorID();
                ctrlSetupMenu.UpdateSensorName(falconTreeView1.SelectedNode.Text);
                ctrlSetupMenu.UpdateSensorID(newID);
                ctrlTriggerMenu.UpdateSensorID(newID);
                DatalogDialog1.UpdateSensorID(newID);
                UpdateActiveSettings();
            }
            // Every removal stops the data log and then gives the datalog dialog id -1, even after
            // the branch above has passed it the id of a remaining node.
            DatalogDialog1.btnStop_Click(new object(), new EventArgs()); 
            DatalogDialog1.UpdateSensorID(-1);
        }

        /// <summary>
        /// Sets the default and selected image index to one past the last image, so with 3 images
        /// both become 3. AddToTree passes index 0 explicitly for sensor nodes.
        /// </summary>
        private void initializeImageIndex(TreeView sensorTree)
        {
            if (sensorTree.ImageList != null)
            {
                sensorTree.ImageIndex = sensorTree.ImageList.Images.Count;
                sensorTree.SelectedImageIndex = sensorTree.ImageList.Images.Count;
            }
        }

        /// <summary>
        /// Adds a node to device tree.
        /// </summary>
        private void AddNodeToTreeList(string myThreadName, string model, string serial, string port, string fwVersion)
        {
            // Sensor threads call this. Off the UI thread it posts itself through addNode and
            // returns at once, so the node appears later; any exception, including one from
            // BeginInvoke, is swallowed.
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[5] { myThreadName, model, serial, port, fwVersion };
                    this.BeginInvoke(addNode, arguments);
                }
                else
                {
                    AddToTree(myThreadName, model, serial, port, fwVersion, 0, 0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes a node from the device tree.
        /// </summary>
        private void RemoveNodeFromTreeList(string myThreadName)
        {
            // Same posting pattern as AddNodeToTreeList, through removeNode. A sensor thread's
            // finally calls it while it is shutting down.
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[1] { myThreadName };
                    this.BeginInvoke(removeNode, arguments);
                }
                else
                {
                    RemoveFromTree(myThreadName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method is used to interact with a MA24118A sensor.
        /// </summary>
        public void CreateMA24118AThread(object sensorInfo)
        {
            // Body of each sensor thread. It opens the port, reads the settings and identity, adds
            // its tree node and claims displays, then loops until imAlive is cleared. On each pass
            // it handles one queued command or else reads and shows data, and its finally gives
            // back displays and removes every registration for its id.
            Label Hotspot           = new Label();
            String results          = null;
            String[] errorTest      = null;
            // Kept across passes, so a later display reassignment shows the last averaging
            // setting.
            String avgString        = "1 Avgs";
            object cmd;
            cmdParam newCmd         = new cmdParam();
            // true while the thread polls the sensor on each idle pass; false while it waits for
            // data the sensor sends after a trigger.
            bool bContinuousMode    = true;
            // iTriggerState holds the last accepted trigger source and iSetAvgTrigState the last
            // accepted arm type. The read branch compares the arm type with ARM_SINGLE and
            // ARM_MULTI.
            int iTriggerState       = 0;
            int iSetAvgTrigState    = 0;
            // Counts multi-arm readings. When it reaches nAverages the sensor is disarmed and the
            // count goes back to 0.
            int AvgCnt              = 0;
            // Time of the last reading or request. The trigger time-out is measured from it.
            DateTime endTime        = DateTime.Now;
            bool bInputBufferHasData = false;
            MA24118A myMA24118A     = null;
            graphDisplayInfo GraphObj          = new graphDisplayInfo();
            threadFlags TheadControl = new threadFlags();
            BitVector32 bvDisplayControl = new BitVector32(0); // private var to control display ownership of sensor
            // Chained CreateMask calls give 1, 2, 4 and 8 for display 1, display 2, internal graph
            // and external graph. The UI handlers build the same values, so the bit order has to
            // match in both places.
            int D1_MaskP = BitVector32.CreateMask();
            int D2_MaskP = BitVector32.CreateMask(D1_MaskP);
            int BG_MaskP = BitVector32.CreateMask(D2_MaskP);
            int Ext_MaskP = BitVector32.CreateMask(BG_MaskP);

            try
            {                
                // Extract thread information
                TheadControl = (threadFlags)sensorInfo;
                // The sensor object is created for the port name found by the probe. Any exception
                // from here on goes to the catch blocks, and the finally still runs.
                myMA24118A = new MA24118A(TheadControl.sPort);

                // Open Port
                myMA24118A.serialPortControl.Open();
                // Short pauses after opening the port and after ReadIDN space out the first
                // exchanges with the device.
                Thread.Sleep(25);
                // The call only posts WAIT, so the progress window opens on the UI thread while
                // this thread carries on. DONE further down hides it.
                UpdateMainForm("WAIT");

                // Get current settings           
                if (myMA24118A.GetAllSettings() == "OK")
                {
                    // The controls are refreshed from ActiveSensorSettings only when
                    // GetAllSettings answers "OK".
                    UpdateActiveSettings();
                }
                myMA24118A.SendStart();
                myMA24118A.ReadIDN();
                Thread.Sleep(100);
                // The thread name passed as the node key is "thread" plus sid, the form
                // CheckForNewSensors gives it.
                AddNodeToTreeList(Thread.CurrentThread.Name, myMA24118A.modelNo, myMA24118A.serialNo, myMA24118A.comPort, myMA24118A.firmwareVersionNo);
                LogForm.LogStatement(Thread.CurrentThread.Name + " started");

                // Get Display Assignment
                bvDisplayControl = this.assignDelegate(bvDisplayControl);
                
                // 1st sensor connected gets Internal Graph Access
                if (Thread.CurrentThread.Name == "thread0")
                {   
                    // The first thread also claims the internal graph and asks Display to move
                    // graph ownership to its id.
                    bvDisplayControl[BG_MaskP] = true;
                    Display.IssueDisplayOwnershipSwitchRequest(TheadControl.sid, bvDisplayControl);
                }
                LogForm.LogStatement(Thread.CurrentThread.Name + ": " + bvDisplayControl.ToString());

                // Assign Display Control 
                if (bvDisplayControl[D1_MaskP])
                {
                    // Display 1 takes priority when both bits are set. These labels are defaults
                    // until commands or readings replace them.
                    UpdateDigitalDisplay(digitalDisplay1.lblComPort,        myMA24118A.comPort);
                    UpdateDigitalDisplay(digitalDisplay1.lblLogging,        "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblZero,           "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay1.lblAverages,       "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency,      "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay1.lblOffset,         "Offset");
                    UpdateDigitalDisplay(digitalDisplay1.lblSensorModel,    myMA24118A.modelNo);
                    UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber,   myMA24118A.serialNo);
                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight,    "");
                    UpdateDigitalDisplay(digitalDisplay1.lblWarnTopCenter,  "");
                }
                else if (bvDisplayControl[D2_MaskP])
                {
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort,        myMA24118A.comPort);
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging,        "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero,           "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages,       "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency,      "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset,         "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel,    myMA24118A.modelNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber,   myMA24118A.serialNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight,    "");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTopCenter,  "");
                }

                // Hides the progress window that WAIT opened.
                UpdateMainForm("DONE");

                // A SHUTDOWN command clears imAlive and ends the loop. Every other way out goes
                // through the catch blocks.
                while (myMA24118A.imAlive)
                {
                    // Dequeue Requests
                    cmd = Qcontroller.DequeueFromMain(TheadControl.sid);
                    // Handle manual commands here
                    if (bSendManualCommand)
                    {
                        // The flag is cleared before the text is sent, and the reply is read 10 ms
                        // after sending.
                        bSendManualCommand = false;
                        LogForm.LogStatement(sManualCommand);
                        myMA24118A.SendCommand(sManualCommand);
                        Thread.Sleep(10);
                        LogForm.LogStatement(myMA24118A.ReceiveReply());
                        sManualCommand = "";
                    }

                    // Each pass handles at most one queued command. The read-and-display branch
                    // runs only on passes where the queue returned null.
                    if (cmd != null) // Command received
                    {
                        //-----------------------------------------//
                        // Determine Sensor Commands               //
                        //-----------------------------------------//
                        newCmd = (cmdParam)cmd;
                        // Sensor shut-down procedure
                        if (newCmd.cmdCode == Port.SHUTDOWN)
                        {
                            // The chain below starts with a new if, so the SHUTDOWN command is
                            // also tested against it after imAlive is cleared.
                            bContinuousMode = false;
                            myMA24118A.imAlive = false;
                        }
                        //---------------------------//
                        //  Manual Command Handling  //
                        //---------------------------//
                       
                        // Trigger Zero Command
                        if (newCmd.cmdCode == Port.ZERO)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                // After "OK", one reply is read here and a second one, the zero
                                // result, after the countdown.
                                string returnResult = myMA24118A.ReceiveReply(); // Receive zero response
                                LogForm.LogStatement("OK received: " + returnResult);
                            }

                            // The progress window stays up during the 20 second countdown.
                            UpdateMainForm("WAIT");
                            //
                            // Count down display
                            //
                            for (int i = 20; i > 0; i--)
                            {
                                // Counts down from 20 to 1 at one second per step on the display
                                // this sensor owns. The thread handles nothing else during that
                                // time.
                                if (bvDisplayControl[D1_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, "Zeroing " + i.ToString());
                                }
                                else if (bvDisplayControl[D2_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "Zeroing " + i.ToString());
                                }
                                Thread.Sleep(1000);
                            }
                            
                            UpdateMainForm("DONE");

                            // Only an exact "OK" counts as a successful zero.
                            string result = myMA24118A.ReceiveReply(); // Receive zero response
                            LogForm.LogStatement(result);
                            //
                            // At end of count down
                            //
                            if (result == "OK") // Zero OK?
                            {
                                // Resetting endTime keeps the seconds spent zeroing from counting
                                // toward the trigger time-out.
                                endTime = DateTime.Now;
                                if (bvDisplayControl[D1_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero,       "Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero successful!");
                                }
                                else if (bvDisplayControl[D2_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero,       "Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero successful!");
                                }
                            }
                            else                       // Zero NOT OK?
                            {
                                if (bvDisplayControl[D1_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero,           "Not Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight,    "Zero failed!");
                                }
                                else if (bvDisplayControl[D2_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero,           "Not Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight,    "Zero failed!");
                                   
                                }
                            }
                            // The trigger menu is re-armed whatever the zero result.
                            UpdateMainForm("ARM");

                        }
                        // Trigger Control Command set
                        else if (newCmd.cmdCode == Port.PORT_TRIGGER_SOURCE)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");

                                // Update local trigger arming state
                                iTriggerState = newCmd.integerParam;

                                if (iTriggerState == 0)
                                {
                                    bContinuousMode = true;
                                    XTrigger.Visible = false;
                                    YTrigger.Visible = false;
                                }
                                else
                                {
                                    XTrigger.Visible = true;
                                    YTrigger.Visible = true;
                                    bContinuousMode = false;

                                    // Does the Y-axis of the graph need to be updated with trigger delay information?
                                    if (myMA24118A.trgdly < 0)
                                    {
                                        // A negative trigger delay is drawn as a vertical cursor
                                        // at its magnitude, so a delay of -0.5 puts YTrigger at
                                        // 0.5. A delay of zero or more hides it.
                                        YTrigger.XPosition = -1 * myMA24118A.trgdly;
                                        YTrigger.Visible = true;
                                    }
                                    else
                                    {
                                        YTrigger.Visible = false;
                                    }
                                    // The level cursor takes its value from the stored settings.
                                    XTrigger.YPosition = ActiveSensorSettings.trglvl;
                                }

                                if (iTriggerState == 2)
                                {
                                    XTrigger.Visible = false;
                                }
                            }
                        }
                        // Trigger Delay
                        else if (newCmd.cmdCode == Port.PORT_TRIGGER_DELAY)
                        {
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            { 
                                LogForm.LogStatement("OK");
                                if (myMA24118A.trgdly < 0)
                                {
                                    YTrigger.XPosition = -1 * myMA24118A.trgdly;
                                    YTrigger.Visible = true;
                                }
                                else
                                {
                                    YTrigger.Visible = false;
                                }
                            }
                        }
                        // Gating commands
                        else if (newCmd.cmdCode == Port.PORT_GATE_ENABLE)
                        {
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // The four cursors are snapped to the stored gate and fence
                                // positions only when gating is on after the command.
                                if (myMA24118A.iGateEnable == 1)
                                {
                                    // updateCursor posts to the UI thread, where each position is
                                    // rounded to the scope sample grid and copied into the setup
                                    // control.
                                    this.updateCursor(cursorGateStart, ActiveSensorSettings.gatestart);
                                    this.updateCursor(cursorGateEnd, ActiveSensorSettings.gateend);
                                    this.updateCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
                                    this.updateCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);
                                }
                            }
                        }
                        else if (newCmd.cmdCode == Port.PORT_TRIGGER_LEVEL)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                // The level cursor shows the level that was sent plus the sensor's
                                // dB offset: a level of -10 with an offset of 3 gives -7.
                                XTrigger.YPosition = newCmd.doubleParam + myMA24118A.dOffset ;
                                LogForm.LogStatement("OK");
                            }
                        }
                        // Set Frequency command
                        else if (newCmd.cmdCode == Port.PORT_FREQUENCY_CAL)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // Both displays are tested separately here, so a sensor holding
                                // both bits updates both labels.
                                if (bvDisplayControl[D1_MaskP])
                                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, newCmd.doubleParam.ToString() + " GHz");
                                if (bvDisplayControl[D2_MaskP])
                                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, newCmd.doubleParam.ToString() + " GHz");
                            }
                        }  
                        // Set auto average command
                        else if (newCmd.cmdCode == Port.PORT_AUTO_AVERAGE)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // avgString becomes "AutoAvg" after any accepted auto-average
                                // command, but a display shows it only when integerParam is 1.
                                avgString = "AutoAvg";
                                if (newCmd.integerParam == 1)
                                {
                                    if (bvDisplayControl[D1_MaskP])
                                        UpdateDigitalDisplay(digitalDisplay1.lblAverages, avgString);
                                    if (bvDisplayControl[D2_MaskP])
                                        UpdateDigitalDisplay(digitalDisplay2.lblAverages, avgString);
                                }
                            }
                        }
                        // Set average command
                        else if (newCmd.cmdCode == Port.PORT_AVERAGE)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                // integerParam 16 shows "16 Avgs", and later reassignments repeat
                                // it.
                                avgString = newCmd.integerParam.ToString() + " Avgs";
                                LogForm.LogStatement("OK");
                                if (bvDisplayControl[D1_MaskP])
                                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, avgString);
                                if (bvDisplayControl[D2_MaskP])
                                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, avgString);
                            }
                        }
                        // Log Data
                        else if (newCmd.cmdCode == Port.PORT_DATA_LOGGING)
                        {
                        
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // doubleParam 0 shows logging off; any other value shows it on.
                                if (newCmd.doubleParam == 0)
                                {
                                    if (bvDisplayControl[D1_MaskP])
                                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                                    if (bvDisplayControl[D2_MaskP])
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                                }
                                else
                                {
                                    if (bvDisplayControl[D1_MaskP])
                                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: ON");
                                    if (bvDisplayControl[D2_MaskP])
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: ON");
                                }
                            }                            
                        }
                        // Set arming type
                        else if (newCmd.cmdCode == cmdTriggerArmType)
                        {
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // The stored arm type drives the single and multi handling in the
                                // read branch. Type 3 with a non-zero trigger source also stops
                                // polling.
                                iSetAvgTrigState = newCmd.integerParam;
                                if (iSetAvgTrigState == 3 && myMA24118A.trgsrc != 0)
                                {
                                    bContinuousMode = false;
                                }
                            }
                        }
                        // Set gating value 
                        else if (newCmd.cmdCode == Port.PORT_GATE_PARAM)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                try
                                {
                                    LogForm.LogStatement("OK");
                                    // The cursors move only when integerParam is 1.
                                    if (newCmd.integerParam == 1)
                                    {
                                        updateCursor(cursorGateStart, ActiveSensorSettings.gatestart);
                                        updateCursor(cursorGateEnd, ActiveSensorSettings.gateend);
                                        updateCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
                                        updateCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);
                                    }
                                }
                                catch
                                {
                                    MessageBox.Show("Exception - Cross thread graph");
                                }
                            }
                        }
                        // Reset Factory Settings or Recall setup
                        else if (newCmd.cmdCode == Port.RESET_FACTORY_SETTINGS)
                        {
                            // The progress window covers the command. Both outcomes post DONE
                            // afterwards.
                            UpdateMainForm("WAIT");

                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                // Get current settings
                                myMA24118A.CleanIncomingBuffer();
                                Thread.Sleep(10);
                                // The incoming buffer is cleared first, so this read fills the
                                // sensor object from the new settings alone, before the controls
                                // and local flags are refreshed.
                                results = myMA24118A.GetAllSettings();
                              
                                UpdateActiveSettings();
                                // Rebuilds avgString, the read type and polling from the sensor's
                                // new state. For example, mode 2 gives readPowerType 1, and trgsrc
                                // 0 turns polling back on.
                                if (myMA24118A.iAutoAveragetype == 0)
                                {
                                    avgString = myMA24118A.nAverages.ToString() + " Avgs";
                                }
                                else
                                {
                                    avgString = "AutoAvg";
                                }

                                if (myMA24118A.mode == 0)
                                {
                                    readPowerType = 0;
                                }
                                else
                                {
                                    readPowerType = 1;
                                }

                                if (myMA24118A.trgsrc == 0)
                                {
                                    bContinuousMode = true;
                                }
                                else
                                {
                                    bContinuousMode = false;
                                }

                                // integerParam 0 shows a reset message and any other value a
                                // recall message. Display 2 is checked first here.
                                if (newCmd.integerParam == 0)
                                {
                                    if (bvDisplayControl[D2_MaskP])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Reset successful!");
                                    }
                                    else if (bvDisplayControl[D1_MaskP])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Reset successful!");
                                    }
                                }
                                else
                                {
                                    if (bvDisplayControl[D2_MaskP])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Recall successful!");
                                    }
                                    else if (bvDisplayControl[D1_MaskP])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Recall successful!");
                                    }
                                }

                                // The same command is reused with an ASSIGN_DISPLAY code and
                                // queued for this sensor's id through Qcontroller, asking the
                                // ASSIGN_DISPLAY branch to rewrite the owned display with the new
                                // settings.
                                if (bvDisplayControl[D1_MaskP])
                                {
                                    newCmd.cmdCode = Display.ASSIGN_DISPLAY_1;
                                }
                                else if (bvDisplayControl[D2_MaskP])
                                {
                                    newCmd.cmdCode = Display.ASSIGN_DISPLAY_2;
                                }

                                Qcontroller.EnqueueToSensor(myMA24118A.myID, newCmd);
                                UpdateMainForm("DISABLE_APPLY");
                                UpdateMainForm("DONE");
                            }
                            else
                            {
                                // Any answer other than "OK" is reported as a missing setup.
                                MessageBox.Show("Setup not found!");
                                UpdateMainForm("DONE");
                            }
                        }
                        else if (newCmd.cmdCode == Port.SAVE_FACTORY_SETTINGS)
                        {
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                if (bvDisplayControl[D2_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Save successful!");
                                }
                                else if (bvDisplayControl[D1_MaskP])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Save successful!");
                                }
                                // updateMainForm is the delegate field. Invoking it directly from
                                // this thread runs UpdateMainForm here, which then posts itself to
                                // the UI thread.
                                updateMainForm("ARM");
                                LogForm.LogStatement("OK");
                            }
                        }
                        else if (newCmd.cmdCode == Port.BOOTLOADER)
                        {
                            // After "OK" the user is asked to reconnect the sensor, and then the
                            // firmware upgrade utility is started from its install path. If
                            // starting it throws, the user is offered the installer shipped beside
                            // the application.
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                // MessageBox.Show blocks this sensor thread until the user presses
                                // OK.
                                MessageBox.Show("Please follow the instructions carefully.\r1. Disconnect the sensor\r2. Re-connect the sensor\r3. Press OK");
                                try
                                {
                                    System.Diagnostics.Process.Start(@"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12\SAM-BA v2.8\SAM-BA.exe"); // start utility
                                }
                                catch
                                {
                                    if (MessageBox.Show("The firmware upgrade utility is not installed. Do you want to install it now?",
                                        "Install firmware upgrade utility",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question,
                                        MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                    {
                                        System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "AT91-ISP.exe"));
                                    }
                                    else
                                    {
                                        MessageBox.Show("Please install the firmware upgrade utitlity and upgrade the firmware before continuing.");
                                    }
                                }
                            }
                        }
                        else if (newCmd.cmdCode == Port.PORT_RELATIVE)
                        {
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                // Turning relative on stores the current offset as the reference,
                                // and readings then shift by dOffset - dRelativeOffset: a
                                // reference of 3 dB and a later offset of 5 dB add 2 dB.
                                if (newCmd.integerParam == 1)
                                {
                                    myMA24118A.dRelativeOffset = myMA24118A.dOffset;
                                    myMA24118A.bRelative = true;
                                }
                                else
                                {
                                    myMA24118A.bRelative = false;
                                }
                            }
                        }
                        else if (newCmd.cmdCode == Port.PORT_MODE)
                        {
                            // Request the response
                            if (myMA24118A.CommandManager(cmd) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // Mode 0 reads single power values; modes 1 and 2 read buffers.
                                if (newCmd.integerParam == 0)
                                {
                                    readPowerType = 0;
                                }
                                else
                                {
                                    readPowerType = 1;
                                }
                            }
                        }
                        
                        //-----------------------//
                        //  Display Handling     //
                        //-----------------------//

                        // Assign Display 1
                        else if (newCmd.cmdCode == Display.ASSIGN_DISPLAY_1)
                        {                            
                            // Rewrites every display 1 label from the sensor object's cached
                            // state, because the display may still show another sensor's values.
                            UpdateDigitalDisplay(digitalDisplay1.lblOffset,         myMA24118A.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(digitalDisplay1.lblComPort,        myMA24118A.comPort);
                            UpdateDigitalDisplay(digitalDisplay1.lblLogging,        (myMA24118A.bLogging ? "Log Data: ON" : "Log Data: OFF"));
                            UpdateDigitalDisplay(digitalDisplay1.lblZero,           (myMA24118A.bZero ? "Zeroed" : "Not Zeroed"));
                            UpdateDigitalDisplay(digitalDisplay1.lblAverages,       avgString);
                            UpdateDigitalDisplay(digitalDisplay1.lblFrequency,      myMA24118A.dFreq.ToString() + " GHz");
                            UpdateDigitalDisplay(digitalDisplay1.lblSensorModel,    myMA24118A.modelNo);
                            UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber,   myMA24118A.moduleSerialNo);

                            // Update Display 2 if switching ownership from 2 -> 1
                            if (OldFlags[D2_MaskP] && TheadControl.sid == OldID)
                            {
                                // If this sensor last gave up display 2, display 2 goes back to
                                // its placeholder labels so it does not keep this sensor's old
                                // values.
                                UpdateDigitalDisplayAlign(digitalDisplay2.lblMain, ContentAlignment.MiddleCenter);
                                UpdateDigitalDisplay(digitalDisplay2.lblComPort,        "Port Num");
                                UpdateDigitalDisplay(digitalDisplay2.lblLogging,        "Log Data: OFF");
                                UpdateDigitalDisplay(digitalDisplay2.lblZero,           "Not Zeroed");
                                UpdateDigitalDisplay(digitalDisplay2.lblAverages,       "Avgs");
                                UpdateDigitalDisplay(digitalDisplay2.lblFrequency,      "Cal Freq");
                                UpdateDigitalDisplay(digitalDisplay2.lblOffset,         "Offset");
                                UpdateDigitalDisplay(digitalDisplay2.lblSensorModel,    "Model");
                                UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber,   "SerialNo");
                                UpdateDigitalDisplay(digitalDisplay2.lblMain,           "No Sensor");
                                UpdateDigitalDisplay(digitalDisplay2.lblWarnTopCenter,  "");
                            }
                            
                            // The local flags change only after the labels are written, so the
                            // read branch writes to display 1 from the next pass on.
                            bvDisplayControl[D1_MaskP] = true;
                            bvDisplayControl[D2_MaskP] = false;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Release Display 1
                        else if (newCmd.cmdCode == Display.RELEASE_DISPLAY_1)
                        {
                            if (bvDisplayControl[D1_MaskP])
                            {
                                // The release is recorded only if this thread held display 1.
                                // BitVector32 is a struct, so OldFlags keeps a copy taken before
                                // the bit is cleared below.
                                OldID    = TheadControl.sid;
                                OldFlags = bvDisplayControl;
                            }
                            bvDisplayControl[D1_MaskP] = false;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Assign Display 2
                        else if (newCmd.cmdCode == Display.ASSIGN_DISPLAY_2)
                        {                            
                            UpdateDigitalDisplay(digitalDisplay2.lblOffset,         myMA24118A.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(digitalDisplay2.lblComPort,        myMA24118A.comPort);
                            UpdateDigitalDisplay(digitalDisplay2.lblLogging,        (myMA24118A.bLogging ? "Log Data: ON" : "Log Data: OFF"));
                            UpdateDigitalDisplay(digitalDisplay2.lblZero,           (myMA24118A.bZero ? "Zeroed" : "Not Zeroed"));
                            UpdateDigitalDisplay(digitalDisplay2.lblAverages,       avgString);
                            UpdateDigitalDisplay(digitalDisplay2.lblFrequency,      myMA24118A.dFreq.ToString() + " GHz");
                            UpdateDigitalDisplay(digitalDisplay2.lblSensorModel,    myMA24118A.modelNo);
                            UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber,   myMA24118A.moduleSerialNo);
                            // Update Display 1 if switching ownership from 1 -> 2
                            if (OldFlags[D1_MaskP] && TheadControl.sid == OldID)
                            {
                                UpdateDigitalDisplay(digitalDisplay1.lblComPort,        "Port Num");
                                UpdateDigitalDisplay(digitalDisplay1.lblLogging,        "Log Data: OFF");
                                UpdateDigitalDisplay(digitalDisplay1.lblZero,           "Not Zeroed");
                                UpdateDigitalDisplay(digitalDisplay1.lblAverages,       "Avgs");
                                UpdateDigitalDisplay(digitalDisplay1.lblFrequency,      "Cal Freq");
                                UpdateDigitalDisplay(digitalDisplay1.lblOffset,         "Offset");
                                UpdateDigitalDisplay(digitalDisplay1.lblSensorModel,    "Model");
                                UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber,   "SerialNo");
                                UpdateDigitalDisplay(digitalDisplay1.lblMain,           "No Sensor");
                                UpdateDigitalDisplay(digitalDisplay1.lblWarnTopCenter,  "");
                                UpdateDigitalDisplayAlign(digitalDisplay1.lblMain, ContentAlignment.MiddleCenter);
                            }

                            bvDisplayControl[D2_MaskP] = true;
                            bvDisplayControl[D1_MaskP] = false;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Release Display 2
                        else if (newCmd.cmdCode == Display.RELEASE_DISPLAY_2)
                        {
                            if (bvDisplayControl[D2_MaskP])
                            {
                                OldID    = TheadControl.sid;
                                OldFlags = bvDisplayControl;
                            }
                            bvDisplayControl[D2_MaskP] = false;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Release Internal Graph Ownership
                        else if (newCmd.cmdCode == Display.RELEASE_INTERNAL_GRAPH)
                        {
                            // The internal graph bit only decides whether readings are sent to the
                            // graph; nothing is redrawn when it changes.
                            bvDisplayControl[BG_MaskP] = false;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Assign Internal Graph Ownership
                        else if (newCmd.cmdCode == Display.ASSIGN_INTERNAL_GRAPH)
                        {
                            bvDisplayControl[BG_MaskP] = true;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Release External Graph Ownership
                        else if (newCmd.cmdCode == Display.RELEASE_EXTERNAL_GRAPH)
                        {
                            bvDisplayControl[Ext_MaskP] = false;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // Assign External Graph Ownership
                        else if (newCmd.cmdCode == Display.ASSIGN_EXTERNAL_GRAPH)
                        {
                            bvDisplayControl[Ext_MaskP] = true;
                            LogForm.LogStatement("Update Flags - " + TheadControl.sid.ToString());
                            LogForm.LogStatement(bvDisplayControl.ToString());
                        }
                        // command not handled
                        else
                        {
                            // Request the response

                            results = myMA24118A.CommandManager(cmd);
                            // Any code not matched above goes straight to CommandManager. "ERR"
                            // and "A_ERR" open message boxes on this thread; other answers are
                            // only logged.
                            if (results == "ERR")
                                MessageBox.Show(@"Command failed! Check log for details.", @"Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else if (results == "A_ERR")
                                MessageBox.Show(@"Command failed! Sensor did not respond in time.", @"Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            
                            LogForm.LogStatement(results);
                        }
                    }
                    // No command received -> assume default operation
                    else
                    {
                        // Request data
                        if (bContinuousMode)
                        {
                            // In polling mode each idle pass requests one value in mode 0 or one
                            // buffer in modes 1 and 2.
                            if (readPowerType == 0)
                            {
                                results = myMA24118A.RequestPower();
                            }
                            else if (readPowerType == 1)
                            {
                                results = myMA24118A.RequestBuffer();
                            }
                            // A request counts as activity for the time-out.
                            endTime = DateTime.Now;
                        }
                        else
                        {
                            // If input buffer has data, read it
                            if (myMA24118A.CheckInputBuffer())
                            {
                                // In triggered mode the sensor sends data without a request. One
                                // reply is read and the rest of the input buffer discarded, so a
                                // pass handles one reading.
                                try
                                {
                                    endTime = DateTime.Now;
                                    results = myMA24118A.ReceiveReply();
                                    myMA24118A.CleanIncomingBuffer();
                                    // A reply that starts with 'e' carries a status number before
                                    // the '$': "e5$,x," gives status 5 and results "$,x,". A reply
                                    // without 'e' sets status back to 0.
                                    if (results[0] == 'e')
                                    {
                                        results = results.TrimStart('e');
                                        errorTest = results.Split('$');
                                        myMA24118A.status = short.Parse(errorTest[0]);
                                        results = results.Substring(results.IndexOf("$"));
                                    }
                                    else
                                    {
                                        myMA24118A.status = 0;
                                    }

                                    // If single mode, disarm the trigger once data arrives
                                    if ((iSetAvgTrigState == ctrlTriggerMenu.ARM_SINGLE) && (results != "OK"))
                                    {
                                        // Single arm disarms after the first reading that is not
                                        // just "OK". Arm type 3 goes straight to CommandManager
                                        // rather than through the queue.
                                        newCmd              = new cmdParam();
                                        newCmd.cmdCode      = cmdTriggerArmType;
                                        newCmd.integerParam = 3;
                                        myMA24118A.CommandManager(newCmd);
                                        UpdateMainForm("ARM");
                                    }
                                    
                                    if ((iSetAvgTrigState == ctrlTriggerMenu.ARM_MULTI) && (results != "OK") && (myMA24118A.iAveragetype == 1))
                                    {
                                        // Multi arm with average type 1 disarms after one reading.
                                        // With any other average type each reading raises AvgCnt
                                        // instead.
                                        newCmd = new cmdParam();
                                        newCmd.cmdCode = cmdTriggerArmType;
                                        newCmd.integerParam = 3;
                                        myMA24118A.CommandManager(newCmd);
                                        UpdateMainForm("ARM");
                                    }
                                    else if ((iSetAvgTrigState == ctrlTriggerMenu.ARM_MULTI) && (results != "OK"))
                                    {
                                        AvgCnt++;
                                        
                                    }
                                }
                                catch
                                {
                                    // An empty reply fails at results[0] and also lands here.
                                    LogForm.LogStatement("Bad input to graph");
                                    // continue skips the display step for this pass and the 2 ms
                                    // sleep at the end of the loop.
                                    continue;
                                }
                            }
                            else
                            {
                    
                                // Check for time out
                                TimeSpan ts = DateTime.Now - endTime;

                                // Disarm multi mode after the set number of averages
                                if ((iSetAvgTrigState == ctrlTriggerMenu.ARM_MULTI) && (AvgCnt == myMA24118A.nAverages))
                                {
                                    // Multi arm ends when AvgCnt equals nAverages exactly: with 4
                                    // averages, the idle pass after the fourth reading disarms and
                                    // AvgCnt starts again from 0.
                                    newCmd = new cmdParam();
                                    newCmd.cmdCode = cmdTriggerArmType;
                                    newCmd.integerParam = 3;
                                    myMA24118A.CommandManager(newCmd);
                                    UpdateMainForm("ARM");
                                    AvgCnt = 0;

                                }
                                // With TimeOut at 10, more than 10 seconds since endTime without
                                // data sets this off. The message shows only in buffer modes, the
                                // sensor is disarmed, and endTime is reset so the next time-out
                                // needs another full period.
                                if (ts.TotalSeconds > TimeOut)
                                {
                                    if (bvDisplayControl[D1_MaskP] && readPowerType != 0)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Trigger time out!");
                                    }
                                    else if (bvDisplayControl[D2_MaskP] && readPowerType != 0) UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Trigger time out!");

                                    //Disarm sensor on communication timeout
                                    newCmd = new cmdParam();
                                    newCmd.cmdCode = cmdTriggerArmType;
                                    newCmd.integerParam = 3;
                                    myMA24118A.CommandManager(newCmd);
                                    // TIMEOUT opens a message box on the UI thread, and ARM then
                                    // sets the trigger menu armed again.
                                    updateMainForm("TIMEOUT");
                                    updateMainForm("ARM");
                                    endTime = DateTime.Now;
                                }
                                GC.Collect();
                            }
                        }

                        // Re-query averages
                        if ((myMA24118A.iArmtyp == ctrlTriggerMenu.ARM_STANDBY) && (myMA24118A.trgsrc != 0))
                        {
                            // In standby arm type with a non-zero trigger source, a buffer is
                            // requested on each idle pass. Its reply is not kept here, and endTime
                            // is refreshed.
                            myMA24118A.RequestBuffer();
                            endTime = DateTime.Now;
                        }

                        // Need to flag incoming string as valid
                        if ((results == "ERR") || (results == "") || (results == "TIMED_OUT") || results.IndexOf("Aborted!") >= 0 || results.IndexOf("OK") >= 0)
                        {
                            // Error, empty, timed-out, aborted and acknowledgement replies are
                            // marked as not data, so gate parsing and the graph skip them. Any
                            // other reply counts as data.
                            bInputBufferHasData = false;
                        }
                        else
                        {
                            bInputBufferHasData = true;
                        }

                        // Gated power is read only in mode 2 with gating on.
                        if (myMA24118A.iGateEnable == 1 && myMA24118A.mode == 2)
                        {
                            // Parse results - gated power is at the end of the buffer
                            if (bInputBufferHasData)
                            {
                                // Gated power occupies the last 10 characters of the reply.
                                // Only those 10 are removed, so the separator after the last
                                // sample stays. For example, "$,a,b,0000012345" keeps "$,a,b," and
                                // "0000012345".
                                string gateResult = results.Substring(results.Length - 10, 10);
                                results = results.Remove(results.Length - 10);
                                try
                                {
                                    // Once the gate value is cut off, the rest has to start with
                                    // "$". Otherwise the input buffer is cleared and the samples
                                    // dropped, but the gate value is still shown.
                                    if (results != "" && results[0] != '$')
                                    {
                                        myMA24118A.CleanIncomingBuffer();
                                        results = "";
                                        bInputBufferHasData = false;
                                    }

                                    // The gate value uses '.' as its decimal point, so it is
                                    // switched to the culture's separator before double.Parse.
                                    gateResult = gateResult.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                    // A gate value of exactly 0 shows "--.--". Otherwise 10·log10
                                    // of its magnitude plus the offset is shown in dBm: 0.001 with
                                    // an offset of 3 gives -30 + 3 = -27.00 dBm.
                                    if (double.Parse(gateResult) == 0)
                                    {
                                        GraphObj.GatePower = "--.--";
                                    }
                                    else
                                    {
                                        double gatePower = 10 * Math.Log10(Math.Abs(double.Parse(gateResult)));
                                        GraphObj.GatePower = (gatePower + myMA24118A.dOffset).ToString("0.00") + " dBm";
                                    }
                                    UpdateDigitalDisplay(lblAverage, "Gated Average Power = " + GraphObj.GatePower);
                                    UpdateDigitalDisplayVisible(lblAverage, true);
                                }
                                catch
                                {
                                    // A gate value that double.Parse cannot read lands here.
                                    MessageBox.Show("Empty string passed!");
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // Outside gated scope mode, a non-empty reply in mode 1 or 2 that
                                // does not start with "$" is dropped the same way. Mode 0 readings
                                // have no "$" and are kept.
                                if (results != "" && results[0] != '$' && myMA24118A.mode != 0)
                                {
                                    myMA24118A.CleanIncomingBuffer();
                                    results = "";
                                    bInputBufferHasData = false;
                                }

                                // Hides the gated-average label. The empty GatePower makes
                                // UpdateInternalGraph hide the gate and fence cursors.
                                UpdateDigitalDisplayVisible(lblAverage, false);
                                GraphObj.GatePower = "";
                            }
                            catch
                            {
                                MessageBox.Show("Empty string passed!");
                            }
                        }
                        
                        // update graph
                        if (bvDisplayControl[BG_MaskP])
                        {
                            // Only the thread holding the internal graph bit plots, and only when
                            // the reply counts as data.
                            if (bInputBufferHasData)
                            {
                                GraphObj.mode           = myMA24118A.mode;
                                GraphObj.stringParam    = results;
                                // The relative reference applies only in mode 0; buffer modes use
                                // the plain offset.
                                GraphObj.Offset         = (myMA24118A.bRelative && myMA24118A.mode == 0) ? myMA24118A.dOffset - myMA24118A.dRelativeOffset : myMA24118A.dOffset;
                                GraphObj.bRelative      = myMA24118A.bRelative;
                                // internalPwrGraph is the delegate for UpdateInternalGraph, which
                                // posts itself to the UI thread.
                                this.internalPwrGraph(GraphObj);
                            }
                        }

                        // Update external graph UI
                        if (myMA24118A.bRelative && myMA24118A.iUnit != 0 && myMA24118A.mode == 0)
                        {
                            // Relative with a linear unit shows a percentage, 100·10^(dB/10), so a
                            // relative -3.00 dB reads 50.12%.
                            double res = 100 * Math.Pow(10, (double.Parse(results) + (myMA24118A.dOffset - myMA24118A.dRelativeOffset)) / 10);
                            if (bvDisplayControl[D1_MaskP] && readPowerType == 0)
                            {
                                UpdateDigitalDisplay(digitalDisplay1.lblMain, res.ToString("0.00") + "%");
                            }
                            else if (bvDisplayControl[D2_MaskP] && readPowerType == 0)
                            {
                                UpdateDigitalDisplay(digitalDisplay2.lblMain, res.ToString("0.00") + "%");
                            }
                        }
                        else if (myMA24118A.bRelative && myMA24118A.iUnit == 0 && myMA24118A.mode == 0)
                        {
                            if (bvDisplayControl[D1_MaskP] && readPowerType == 0)
                            {
                                // Relative in the dBm unit shows the dB difference: a reading of
                                // -10 with offset 5 and reference 3 shows -8.00 dB.
                                UpdateDigitalDisplay(digitalDisplay1.lblMain, (double.Parse(results) + (myMA24118A.dOffset - myMA24118A.dRelativeOffset)).ToString("0.00") + " dB");
                            }
                            else if (bvDisplayControl[D2_MaskP] && readPowerType == 0)
                            {
                                UpdateDigitalDisplay(digitalDisplay2.lblMain, (double.Parse(results) + (myMA24118A.dOffset - myMA24118A.dRelativeOffset)).ToString("0.00") + " dB");
                            }
                        }
                        else
                        {
                            // Update power display
                            switch (myMA24118A.iUnit)
                            {
                                // Absolute readings add the offset: -20 with an offset of 3 shows
                                // -17.00 dBm.
                                case 0: // dBm
                                    {
                                        if (bvDisplayControl[D1_MaskP] && readPowerType == 0)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, (double.Parse(results) + myMA24118A.dOffset).ToString("0.00") + " dBm");
                                        }
                                        else if (bvDisplayControl[D2_MaskP] && readPowerType == 0)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, (double.Parse(results) + myMA24118A.dOffset).ToString("0.00") + " dBm");
                                        }
                                        break;
                                    }
                                case 1: // uW
                                    {
                                        if (bvDisplayControl[D1_MaskP] && readPowerType == 0)
                                        {
                                            // Microwatts are 1000·10^(dBm/10), so -10 dBm shows
                                            // 100.00 uW. At 0 dBm the value is exactly 1000 and
                                            // the ">1000uW" text appears.
                                            if ((1000 * Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10)) >= 1000)
                                            {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, ">1000uW");
                                            }
                                            else
                                            {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, (1000 * Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10)).ToString("0.00") + " uW");
                                            }
                                        }
                                        else if (bvDisplayControl[D2_MaskP] && readPowerType == 0)
                                        {
                                            if ((1000 * Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10)) >= 1000)
                                            {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, ">1000uW");
                                            }
                                            else
                                            {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, (1000 * Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10)).ToString("0.00") + " uW");
                                            }
                                        }
                                        break;
                                    }
                                case 2: // mW
                                    {
                                        if (bvDisplayControl[D1_MaskP] && readPowerType == 0)
                                        {
                                            // Milliwatts are 10^(dBm/10): 10 dBm shows 10.00mW,
                                            // and 30 dBm gives 1000 and shows ">1000mW".
                                            if (Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10) >= 1000)
                                            {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, ">1000mW");
                                            }
                                            else
                                            {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10).ToString("0.00") + "mW");
                                            }
                                        }
                                        else if (bvDisplayControl[D2_MaskP] && readPowerType == 0)
                                        {
                                            if (Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10) >= 1000)
                                            {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, ">1000mW");
                                            }
                                            else
                                            {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10).ToString("0.00") + "mW");
                                            }
                                        }
                                        break;
                                    }
                                case 3: // W
                                    {
                                        if (bvDisplayControl[D1_MaskP] && readPowerType == 0)
                                        {
                                            // Watts divide milliwatts by 1000: 30 dBm shows 1.00
                                            // W, and the ">1000W" text needs 60 dBm.
                                            if (Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10) / 1000 >= 1000)
                                            {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, ">1000W");
                                            }
                                            else
                                            {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, (Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10) / 1000).ToString("0.00") + " W");
                                            }
                                        }
                                        else if (bvDisplayControl[D2_MaskP] && readPowerType == 0)
                                        {
                                            if (Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10) / 1000 >= 1000)
                                            {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, ">1000W");
                                            }
                                            else
                                            {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, (Math.Pow(10, (double.Parse(results) + myMA24118A.dOffset) / 10) / 1000).ToString("0.00") + " W");
                                            }
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }

                        // Update Data display
                        if (bvDisplayControl[D1_MaskP] && readPowerType == 1)
                        {
                            // Buffer modes show only a mode name, while the values go to the
                            // graph. Mode 1 is labelled slot and any other buffer mode scope.
                            if (myMA24118A.mode == 1)
                            {
                                UpdateDigitalDisplay(digitalDisplay1.lblMain, "Slot mode");
                            }
                            else
                            {
                                UpdateDigitalDisplay(digitalDisplay1.lblMain, "Scope mode");
                            }
                        }
                        else if (bvDisplayControl[D2_MaskP] && readPowerType == 1)
                        {
                            if (myMA24118A.mode == 1)
                            {
                                UpdateDigitalDisplay(digitalDisplay2.lblMain, "Slot mode");
                            }
                            else
                            {
                                UpdateDigitalDisplay(digitalDisplay2.lblMain, "Scope mode");
                            }
                        }

                        // Builds the warning text from status bits 16, 4, 8, 2 and 1 in that
                        // order. Status 20 (16 + 4) gives the over-range line and then the range 1
                        // zeroing line.
                        string warningMessage = "";
                        if(myMA24118A.status != 0)
                        {
                            if ((myMA24118A.status & 16) == 16)
                                warningMessage = "Range 1 over range\n";
                            if ((myMA24118A.status & 4) == 4)
                                warningMessage = warningMessage + "Range 1 zeroing error\n";
                            if ((myMA24118A.status & 8) == 8)
                                warningMessage = warningMessage + "Range 2 zeroing error\n";
                            if ((myMA24118A.status & 2) == 2)
                                warningMessage = warningMessage + "Temp over range\n";
                            if ((myMA24118A.status & 1) == 1)
                                warningMessage = warningMessage + "Temp change > 10C\n";
                        }

                        // When there is a warning the main value is aligned right, otherwise
                        // centered. The offset label is rewritten on every idle pass.
                        if (bvDisplayControl[D2_MaskP])
                        {
                            if (warningMessage != ""){
                                 UpdateDigitalDisplayAlign(digitalDisplay2.lblMain, ContentAlignment.MiddleRight);
                            }else{
                                 UpdateDigitalDisplayAlign(digitalDisplay2.lblMain, ContentAlignment.MiddleCenter);
                            }
                            UpdateDigitalDisplay(digitalDisplay2.lblWarnTopCenter, warningMessage);
                            UpdateDigitalDisplay(digitalDisplay2.lblOffset, myMA24118A.dOffset.ToString("0.00") + " dB");
                        }
                         
                        if(bvDisplayControl[D1_MaskP])
                        {
                            if (warningMessage != "")
                            {
                                UpdateDigitalDisplayAlign(digitalDisplay1.lblMain, ContentAlignment.MiddleRight);
                            }
                            else
                            {
                                UpdateDigitalDisplayAlign(digitalDisplay1.lblMain, ContentAlignment.MiddleCenter);
                            }
                            UpdateDigitalDisplay(digitalDisplay1.lblWarnTopCenter, warningMessage);
                            UpdateDigitalDisplay(digitalDisplay1.lblOffset, myMA24118A.dOffset.ToString("0.00") + " dB");
                        }

                        // Reset
                        results = "";
                    }

                    // The 2 ms pause runs after every pass except those that end with continue.
                    Thread.Sleep(2);
                }

                // Normal exit after SHUTDOWN: the port is closed here, and the finally then closes
                // it again and removes every registration.
                Thread.Sleep(50);
                
                myMA24118A.SerialConnectionClose();
                UpdateMainForm("DONE");
            }
            catch (ThreadAbortException)
            {
                // User error - disconnected device w/ the same thread name
                UpdateMainForm("DONE");
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (myMA24118A != null)
                {
                    myMA24118A.SerialConnectionClose();
                }
                Hotspot = null;
            }
            catch (FormatException)
            {
                // A FormatException, for example from double.Parse on a reply in the display step,
                // ends the thread with only a log line. The finally then cleans up.
                UpdateMainForm("DONE");
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (myMA24118A != null)
                {
                    myMA24118A.SerialConnectionClose();
                }
            }
            catch (Exception exc)
            {
                // Any other exception, including a failure to open the port, opens a reconnect
                // message box on this thread.
                UpdateDigitalDisplay(Hotspot, "No Sensor");
                LogForm.LogStatement(exc.Message);
                MessageBox.Show("Press OK, disconnect the sensor and re-connect after a pause.", "Connection Error");
                Hotspot = null;
                if (myMA24118A != null)
                {
                    myMA24118A.SerialConnectionClose();
                }
            }
            finally
            {
                // Runs on every exit path. Placeholder labels go back on the owned display, the
                // display flags return to Display, the port is closed, and the id is removed from
                // Qcontroller, SettingsStorage, the tree and sensorThreadList.
                bContinuousMode = false;
                UpdateMainForm("DONE");
                if (bvDisplayControl[D1_MaskP])
                {
                    UpdateDigitalDisplay(digitalDisplay1.lblComPort,        "Port Num");
                    UpdateDigitalDisplay(digitalDisplay1.lblLogging,        "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblZero,           "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay1.lblAverages,       "Avgs");
                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency,      "Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay1.lblOffset,         "Offset");
                    UpdateDigitalDisplay(digitalDisplay1.lblSensorModel,    "Model");
                    UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber,   "SerialNo");
                    UpdateDigitalDisplay(digitalDisplay1.lblMain,           "No Sensor");
                    UpdateDigitalDisplayAlign(digitalDisplay1.lblMain, ContentAlignment.MiddleCenter);
                    UpdateDigitalDisplay(digitalDisplay1.lblWarnTopCenter, "");
                }
                else if (bvDisplayControl[D2_MaskP])
                {
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, "Port Num");
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, "Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, "Model");
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, "SerialNo");
                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "No Sensor");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTopCenter, "");
                    UpdateDigitalDisplayAlign(digitalDisplay2.lblMain, ContentAlignment.MiddleCenter);
                }
                // Release Display Ownership
                bvDisplayControl = this.releaseDelegate(bvDisplayControl);
                              
                if (myMA24118A != null)
                {
                    myMA24118A.SerialConnectionClose();
                }
                
                // These removals use sid, the same key given to Qcontroller.Add and
                // SettingsStorage.Add when the thread was started.
                Qcontroller.Remove(TheadControl.sid);
                SettingsStorage.Remove(TheadControl.sid);
                LogForm.LogStatement("Removing " + Thread.CurrentThread.Name);
                RemoveNodeFromTreeList(Thread.CurrentThread.Name);                

                // The id leaves sensorThreadList last, so the wait in Form1_FormClosing ends only
                // after the rest of the cleanup has run, and CheckForNewSensors can then reuse the
                // id.
                sensorThreadList.Remove(TheadControl.sid);
            }
        }

        /// <summary>
        /// Event handler receives new graph parameters.
        /// Modifies graph variables to update graph.
        /// </summary>
        public void ctrlGraphMenu_UpgradeGraphEvent(object newMsg, EventArgs e)
        {
            // Receives graph commands from the toolbar handlers as a boxed cmdParam sender. Axis
            // range mode, Y limits and time span are applied straight to the graph axes on the
            // calling thread.
            cmdParam newCommand = (cmdParam)newMsg;
                
            // Case labels must be distinct constants, so neither GraphPlot code equals 1.
            switch (newCommand.cmdCode)
            {
                // For standard manual gridlines, min and max need to be manually set
                case GraphPlot.PORT_AXIS_RANGE:
                    {
                        // Auto gridlines
                        if (newCommand.integerParam == 0)
                        {
                            // Auto mode lets the graph choose a loose Y range from the visible
                            // data.
                            this.internalYAxis.Mode = NationalInstruments.UI.AxisMode.AutoScaleVisibleLoose;
                        }
                        // Manual gridlines - set range min, max values
                        else if (newCommand.integerParam == 1)
                        {
                            // Manual mode fixes the current range and copies its limits into the
                            // text boxes. The delay cursor's marker moves to the top of the range.
                            this.internalYAxis.Mode = NationalInstruments.UI.AxisMode.Fixed;
                            MinYAxis = this.internalYAxis.Range.Minimum;
                            MaxYAxis = this.internalYAxis.Range.Maximum;
                            YTrigger.YPosition = internalYAxis.Range.Maximum;
                        }
                        else { }
                        break;
                    }
                // Y-axis limits: integerParam 0 = minimum, 1 = maximum
                case 1:
                    {
                        if (newCommand.integerParam == 0)
                        {
                            // The MinYAxis and MaxYAxis setters write only the text boxes, to two
                            // decimals. The axis range itself changes in the KeyPress handlers.
                            MinYAxis = newCommand.doubleParam;
                        }
                        else if (newCommand.integerParam == 1)
                        {
                            MaxYAxis = newCommand.doubleParam;
                            YTrigger.YPosition = internalYAxis.Range.Maximum;
                        }
                        break;
                    }
                case GraphPlot.PORT_TIME_SPAN:
                    {
                        // For continuous mode, clear the graph
                        if (internalGraphMode == 0)
                        {
                            // In continuous mode the value is in minutes and the plotted history
                            // is cleared: a span of 5 gives 0 to 5 with a grid line every 0.5.
                            this.waveForm.ClearData();
                            internalXAxis.Range = new NationalInstruments.UI.Range(0, newCommand.doubleParam);
                            internalXAxis.AutoSpacing = false; 
                            internalXAxis.MajorDivisions.Interval = (newCommand.doubleParam) / 10.0;
                        }
                        else
                        {
                            // Other modes multiply by 60: a value of 5 gives 0 to 300 with a grid
                            // line every 30.
                            internalXAxis.Range = new NationalInstruments.UI.Range(0, newCommand.doubleParam * 60);
                            internalXAxis.AutoSpacing = false; 
                            internalXAxis.MajorDivisions.Interval = (newCommand.doubleParam * 60.0) / 10.0;
                        }
                        GC.Collect();
                        break;
                    }
                default:
                    break;
            }
        }

        //----------------------//
        // Graphical User Interface Updates
        //----------------------//

        /// <summary>
        /// Updates a power display.
        /// </summary>
        private void UpdateDigitalDisplay(Label lbl, String str)
        {
            // Sensor and UI threads both call this. Off the UI thread it posts itself through
            // pwrResult and returns without waiting; on the UI thread it sets the text.
            // Exceptions, such as BeginInvoke before the form has a handle, are swallowed.
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[2] { lbl, str };
                    this.BeginInvoke(pwrResult, arguments);
                }
                else
                {
                    lbl.Text = str;
                }
            }
            catch
            {
               
            }
        }
        /// <summary>
        /// Shows or hides a power display label.
        /// </summary>
        private void UpdateDigitalDisplayVisible(Label lbl, bool bVisible)
        {
            // Same posting pattern as UpdateDigitalDisplay, through pwrVisible, for a label's
            // visibility.
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[2] { lbl, bVisible };
                    this.BeginInvoke(pwrVisible, arguments);
                }
                else
                {
                    lbl.Visible = bVisible;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Aligns a power display label.
        /// </summary>
        private void UpdateDigitalDisplayAlign(Label lbl, ContentAlignment align)
        {
            // Same posting pattern as UpdateDigitalDisplay, through pwrAlign, for a label's text
            // alignment.
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[2] { lbl, align };
                    this.BeginInvoke(pwrAlign, arguments);
                }
                else
                {
                    lbl.TextAlign = align;
                }
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Query manager delegate.
        /// </summary>
        private void UpdateMainForm(String str)
        {
            // Off the UI thread it posts itself and returns, so WAIT never blocks a sensor thread.
            // On the UI thread, WAIT's ShowDialog holds this call while later posted calls run
            // inside the modal loop, and a later DONE hides the window so ShowDialog returns.
            // Unknown strings are ignored.
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[1] { str };
                    this.BeginInvoke(updateMainForm, arguments);
                }
                else
                {
                    switch (str)
                    {
                        case "ARM":
                            {
                                ctrlTriggerMenu.Arm = true;
                                break;
                            }
                        case "DISARM":
                            {
                                ctrlTriggerMenu.Arm = false;
                                break;
                            }
                        case "WAIT":
                            {
                                this.frmProgressBar.StartPosition = FormStartPosition.CenterScreen;
                                this.frmProgressBar.ShowDialog();
                                break;
                            }
                        case "DONE":
                            {
                                this.frmProgressBar.Hide();
                                break;
                            }
                        case "DISABLE_APPLY":
                            {
                                ctrlSetupMenu.btnApplyChanges.Enabled = false;
                                break;
                            }
                        case "TIMEOUT":
                            {
                                MessageBox.Show("Trigger timed out. Check trigger settings and re-arm the trigger.");
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Updates cursor locations.
        /// </summary>
        private void UpdateGraphCursor(NationalInstruments.UI.XYCursor Cursor, double Num)
        {
            // Snaps a gate or fence cursor to the scope sample grid and copies the snapped value
            // into the matching setup-control field.
            double dEnd = 0;
            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[2] { Cursor, Num };
                    this.BeginInvoke(updateCursor, arguments);
                }
                else
                {
                    // Rounds to the nearest multiple of period/numScopePoints: a period of 20 with
                    // 200 points gives a 0.1 step, so 4.27 becomes 4.3.
                    dEnd = Math.Round((Num * ActiveSensorSettings.numScopePoints / ActiveSensorSettings.period))* (ActiveSensorSettings.period / ActiveSensorSettings.numScopePoints);
                    // Cursors are compared by reference. Any other cursor is rounded but neither
                    // moved nor copied.
                    if (Cursor == cursorGateStart)
                    {
                        ctrlSetupMenu.GateStart = dEnd;
                        Cursor.XPosition = dEnd;
                    }
                    else if (Cursor == cursorGateEnd)
                    {
                        ctrlSetupMenu.GateEnd = dEnd;
                        Cursor.XPosition = dEnd;
                    }
                    else if (Cursor == cursorFenceStart)
                    {
                        ctrlSetupMenu.FenceStart = dEnd;
                        Cursor.XPosition = dEnd;
                    }
                    else if (Cursor == cursorFenceEnd)
                    {
                        ctrlSetupMenu.FenceEnd = dEnd;
                        Cursor.XPosition = dEnd;
                    }
                 
                   
                    // Every snap disables Apply, through a direct call on the UI thread.
                    updateMainForm.Invoke("DISABLE_APPLY");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates User Interface from active settings structure.
        /// </summary>
        private void UpdateActiveSettings()
        {
            // Off the UI thread it posts itself with no arguments, and the posted call reads
            // ActiveSensorSettings again when it runs.
            ActiveSettings activeBuffer = ActiveSensorSettings;
            

            try
            {
                // Invoke if from other thread
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(activeSettingsUpdate, null);
                }
                else
                {
                    ctrlSetupMenu.Unit              = activeBuffer.unit;
                    ctrlSetupMenu.Chapert           = activeBuffer.aperture;
                    ctrlSetupMenu.DutyCycle         = activeBuffer.cwduty;
                    ctrlSetupMenu.FixedOffset       = activeBuffer.cwduty;
                    ctrlSetupMenu.Relative          = activeBuffer.relative;
                    ctrlSetupMenu.TslotNumSlots     = activeBuffer.tsltnum;
                    ctrlSetupMenu.TslotWidth        = activeBuffer.tsltwdth;
                    ctrlSetupMenu.TslotExclusionStart= activeBuffer.tsltexs;
                    ctrlSetupMenu.TslotExclusionEnd = activeBuffer.tsltexe;
                    ctrlSetupMenu.ScopePeriod       = activeBuffer.period;
                    ctrlSetupMenu.ScopeNumPoints    = activeBuffer.numScopePoints;
                    ctrlSetupMenu.CalFrequency      = activeBuffer.frequency;
                    ctrlSetupMenu.AverageCount      = activeBuffer.averages;
                    ctrlSetupMenu.AverageType       = activeBuffer.avgType;
                    ctrlSetupMenu.AutoAverageType   = activeBuffer.autoAvgType;
                    // With auto-average type 1 the count shows 1, whatever count is stored.
                    if (ctrlSetupMenu.AutoAverageType == 1)
                    {
                        ctrlSetupMenu.AverageCount = 1;
                    }
                    ctrlSetupMenu.AutoAvgResolution = activeBuffer.autoAvgRes;
                    ctrlSetupMenu.AutoAvgSrc        = activeBuffer.autoAvgSrc;
                    ctrlSetupMenu.Range             = activeBuffer.range;
                    ctrlSetupMenu.GateStart         = activeBuffer.gatestart;
                    ctrlSetupMenu.GateEnd           = activeBuffer.gateend;
                    ctrlSetupMenu.FenceStart        = activeBuffer.fencestart;
                    ctrlSetupMenu.FenceEnd          = activeBuffer.fenceend; 
                    ctrlSetupMenu.GateEnable        = activeBuffer.gateEnable;
                    // The cursors are snapped through the delegate; on the UI thread that runs
                    // UpdateGraphCursor directly, which also writes the gate and fence fields
                    // again.
                    updateCursor(cursorGateStart,   activeBuffer.gatestart);                   
                    updateCursor(cursorFenceStart,  activeBuffer.fencestart);
                    updateCursor(cursorGateEnd,     activeBuffer.gateend);
                    updateCursor(cursorFenceEnd,    activeBuffer.fenceend);
                    if (activeBuffer.gateEnable)
                    {
                        cursorGateStart.Visible = true; 
                        // Fence cursors both at 0 mean no fence, so they stay hidden while the
                        // gate cursors show.
                        if (cursorFenceStart.XPosition == 0 && cursorFenceEnd.XPosition == 0)
                        {
                            cursorFenceEnd.Visible = false;
                            cursorFenceStart.Visible = false;
                        }
                        else
                        {
                            cursorFenceEnd.Visible = true;
                            cursorFenceStart.Visible = true;
                        }
                        cursorGateEnd.Visible = true;
                    }
                    else
                    {
                        cursorGateStart.Visible = false;
                        cursorFenceEnd.Visible = false;
                        cursorFenceStart.Visible = false;
                        cursorGateEnd.Visible   = false;
                    }

                    ctrlSetupMenu.Range             = activeBuffer.range;
                    ctrlSetupMenu.FixedOffset       = activeBuffer.offset;
                    // The shown and drawn trigger level includes the offset: a stored level of -10
                    // with an offset of 3 gives -7.
                    ctrlTriggerMenu.TrigLevel       = activeBuffer.trglvl + activeBuffer.offset;
                    XTrigger.YPosition              = activeBuffer.trglvl + activeBuffer.offset;
                    // Only a negative delay places the delay cursor, at its magnitude. Otherwise
                    // the cursor stays at 0 and is hidden below.
                    YTrigger.XPosition              = activeBuffer.trgdly < 0 ? activeBuffer.trgdly * -1 : 0;
                    ctrlTriggerMenu.TrigSource      = activeBuffer.trgsrc;
                    ctrlTriggerMenu.TrigEdge        = activeBuffer.trgedg;
                    ctrlTriggerMenu.TrigNoise       = activeBuffer.trgnoise;
                    ctrlTriggerMenu.TrigDelay       = activeBuffer.trgdly;

                    // The delay cursor's marker sits at the top of the Y range.
                    YTrigger.YPosition              = internalYAxis.Range.Maximum;
                    if (activeBuffer.trgdly < 0)
                    {
                        YTrigger.Visible = true;
                    }
                    else
                    {
                        YTrigger.Visible = false;
                    }

                    // The mode sets the menus, the X-axis box and the highlighted menu item. Only
                    // continuous mode allows data logging and editing the time span.
                    ctrlSetupMenu.Mode = activeBuffer.mode;
                    if (activeBuffer.mode == ctrlSetupMenu.CONTINUOUS_AVG_MODE)
                    {
                        logDataToolStripMenuItem.Enabled = true;
                        txtXAxis.Enabled = true;
                        ctrlSetupMenu.Visible           = true;
                        ctrlTriggerMenu.Visible         = true;
                        ctrlTriggerMenu.Enabled         = false;
                        spltCntrMenues.Panel2Collapsed = false;
                        ctrlSetupMenu.setContinuousMode();
                        lblXaxis.Text                   = "Time span (min)";
                        lblXaxis.Enabled = true;
                        continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                        scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                        txtXAxis.Enabled = true;
                        // Only the continuous branch calls SetupWaveForm here. The other branches
                        // set XAxis and leave the graph settings alone.
                        XAxis                           = 1;
                        SetupWaveForm();
                        
                    }
                    else if (activeBuffer.mode == ctrlSetupMenu.TIME_SLOT_MODE)
                    {
                        // Slot and scope modes stop any running data log first.
                        DatalogDialog1.btnStop_Click(new object(), new EventArgs()); 
                        logDataToolStripMenuItem.Enabled = false;
                        txtXAxis.Enabled = false;
                        lblXaxis.Enabled = false;
                        ctrlTriggerMenu.Visible         = true;
                        ctrlTriggerMenu.Enabled = true;
                        ctrlSetupMenu.Visible           = true;
                        spltCntrMenues.Panel2Collapsed = false;
                        ctrlSetupMenu.setSlotMode();
                        lblXaxis.Text                   = "Number of slots";
                        continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                        timeSlotToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                        txtXAxis.Enabled = false;
                        XAxis                           = ctrlSetupMenu.TslotNumSlots;
                    }
                    else if (activeBuffer.mode == ctrlSetupMenu.SCOPE_MODE)
                    {
                        logDataToolStripMenuItem.Enabled = false;
                        txtXAxis.Enabled = false;
                        lblXaxis.Enabled = false;
                        ctrlSetupMenu.Visible           = true;
                        ctrlTriggerMenu.Visible         = true;
                        ctrlTriggerMenu.Enabled = true;
                        spltCntrMenues.Panel2Collapsed = false;
                        DatalogDialog1.btnStop_Click(new object(), new EventArgs());
                        ctrlSetupMenu.setScopeMode();
                        lblXaxis.Text                   = "Capture time (ms)";
                        continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                        timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                        scopeToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        txtXAxis.Enabled = false;
                        XAxis                           = ctrlSetupMenu.ScopePeriod;
                    }

                    // Finally, shut off 'Apply' button until new setup demands its use
                    ctrlSetupMenu.btnApplyChanges.Enabled = false;

                    // Lastly, update arming state
                    ctrlTriggerMenu.TrigArmType = activeBuffer.armtyp;
                    // The arm state follows the trigger source last: continuous disarms, anything
                    // else arms.
                    if (ctrlTriggerMenu.TrigSource == ctrlTriggerMenu.CONTINUOUS_TRG)
                    {
                        UpdateMainForm("DISARM");
                    }
                    else
                    {
                        UpdateMainForm("ARM");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets up initial graph configuration.
        /// </summary>
        private void SetupWaveForm()
        {
            // continuous display mode
            if (internalGraphMode == 0)
            {
                // Configures the axes and plot style for internalGraphMode. Continuous is a
                // scrolling chart in minutes, slot a filled stepped plot with one bar per slot,
                // and scope a chart in milliseconds. Any other value only reaches the final
                // GC.Collect.
                this.waveForm.ClearData();                

                // Axis info
                this.internalXAxis.MajorDivisions.GridVisible   = true;
                this.internalXAxis.Mode                         = AxisMode.ScopeChart;
                this.internalXAxis.MajorDivisions.LabelFormat   = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F2");
                this.internalXAxis.Range                        = new NationalInstruments.UI.Range(0, XAxis);
                this.waveformPlot1.DefaultStart                 = 0;
                this.internalXAxis.AutoSpacing                  = false;
                // XAxis / 10 gives ten grid divisions. XAxis parses txtXAxis, so a non-numeric box
                // throws FormatException to the caller.
                this.internalXAxis.MajorDivisions.Interval      = XAxis / 10;
                this.xyCursor1.LabelXFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F2");
                this.internalXAxis.Caption = "Time span (minutes)";
                this.internalXAxis.MajorDivisions.Base = this.internalXAxis.Range.Minimum;
                
                
                this.waveformPlot1.LineStep                     = LineStep.None;
                this.waveformPlot1.FillMode                     = PlotFillMode.None;
                // Y-axis info
                this.internalYAxis.MajorDivisions.GridVisible   = true;
                this.internalXAxis.MajorDivisions.LabelVisible  = true;
                // A Y axis in auto mode is left as it is; any other mode becomes fixed.
                if (this.internalYAxis.Mode != AxisMode.AutoScaleVisibleLoose)
                {
                    this.internalYAxis.Mode = AxisMode.Fixed;
                }
                this.waveformPlot1.LineColor                    = Color.Yellow;

                this.waveformPlot1.BaseYValue                   = 0.0;
            }
            // Time slot display mode
            else if (internalGraphMode == 1)
            {
                // X-axis display settings
                this.internalXAxis.Caption                          = "Number of Slots";
                this.internalXAxis.AutoSpacing                      = false;
                // One grid line per slot, with labels that have no decimals.
                this.internalXAxis.MajorDivisions.Interval          = 1;
                this.internalXAxis.MajorDivisions.Base              = this.internalXAxis.Range.Minimum;
                this.internalXAxis.MajorDivisions.GridVisible       = true;

                this.internalXAxis.MinorDivisions.GridVisible       = false;
                this.internalXAxis.Range                            = new NationalInstruments.UI.Range(0, XAxis);
                this.internalXAxis.MajorDivisions.LabelVisible      = true;
                this.internalXAxis.MajorDivisions.LabelFormat       = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F0");
                
                // Ensure best display quality
                this.waveformPlot1.FillMode                         = PlotFillMode.FillFromBase;
                this.waveformPlot1.LineColor                        = Color.BurlyWood;
                this.waveformPlot1.LineStep                         = LineStep.CenteredXYStep;
                this.xyCursor1.LabelXFormat                         = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F0");
            }
            // Burst/scope display mode
            else if (internalGraphMode == 2)
            {
                this.internalXAxis.MajorDivisions.LabelVisible      = true;
                this.internalXAxis.MajorDivisions.GridVisible       = true;
                this.internalXAxis.Mode                             = AxisMode.ScopeChart;
                this.internalXAxis.Range                            = new NationalInstruments.UI.Range(0, XAxis);
                this.internalXAxis.AutoSpacing                      = false;
                internalXAxis.MajorDivisions.Interval = internalXAxis.Range.Maximum / 10;
                this.internalXAxis.MajorDivisions.Base              = internalXAxis.Range.Minimum;
                this.internalXAxis.Caption                          = "Capture time (milliseconds)";
                this.internalXAxis.MajorDivisions.LabelFormat       = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
                this.xyCursor1.LabelXFormat                         = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
                this.internalYAxis.MajorDivisions.GridVisible = true;
                if (this.internalYAxis.Mode != AxisMode.AutoScaleVisibleLoose)
                {

                    this.internalYAxis.Mode = AxisMode.Fixed;
                }
                this.waveformPlot1.FillMode                         = PlotFillMode.None;
                // Up to 100 points are drawn as centered steps, so each sample shows as a flat
                // segment. More points are joined with plain lines.
                if (ActiveSensorSettings.numScopePoints <= 100)
                {
                    this.waveformPlot1.LineStep = LineStep.CenteredXYStep;
                }
                else
                {
                    this.waveformPlot1.LineStep = LineStep.None;
                }

                this.waveformPlot1.LineColor                        = Color.Yellow;

                this.waveformPlot1.BaseYValue                       = 0.0;
            }

            GC.Collect();
        }

        /// <summary>
        /// Updates graph screen.
        /// </summary>
        private void UpdateInternalGraph(object newInfo)
        {
            // Runs on the UI thread, posting itself when called from elsewhere. It sets the Y
            // captions for relative or absolute power, shows or hides the gate cursors, and then
            // either appends one point in continuous mode or redraws the whole buffer in slot and
            // scope modes. Any failure is logged.
            try
            {
                if (this.InvokeRequired)
                {
                    object[] arguments = new object[1] { newInfo };
                    this.BeginInvoke(internalPwrGraph, arguments);
                }
                else
                {
                    graphDisplayInfo NewGraphInfo = (graphDisplayInfo)newInfo;
                    if (NewGraphInfo.bRelative && NewGraphInfo.mode == 0)
                    {
                        this.internalYAxis.Caption = "Relative Power (dB)";
                        lblYaxisMax.Text = "Power Max (dB)";
                        lblYaxisMin.Text = "Power Min (dB)";
                    }
                    else 
                    { 
                        this.internalYAxis.Caption = "Power (dBm)"; 
                        lblYaxisMax.Text = "Power Max (dBm)";
                        lblYaxisMin.Text = "Power Min (dBm)";
                    }
                    // An empty GatePower comes from the sensor thread's non-gated path.
                    if (NewGraphInfo.GatePower == "")
                    {
                        cursorFenceEnd.Visible = false;
                        cursorFenceStart.Visible = false;
                        cursorGateEnd.Visible = false;
                        cursorGateStart.Visible = false;
                    }
                    else
                    {
                        cursorGateStart.Visible = true;
                        if (cursorFenceStart.XPosition == 0 && cursorFenceEnd.XPosition == 0)
                        {
                            cursorFenceEnd.Visible = false;
                            cursorFenceStart.Visible = false;
                        }
                        else
                        {
                            cursorFenceEnd.Visible = true;
                            cursorFenceStart.Visible = true;
                        }
                        cursorGateEnd.Visible = true;
                    }

                    // Slot and scope modes
                    if (NewGraphInfo.mode == 1 ||
                        NewGraphInfo.mode == 2)
                    {
                        // Slot and scope rebuild their axis settings for every buffer.
                        this.SetupWaveForm();
                    }

                    // Continuous mode
                    if (this.internalGraphMode == 0)
                    {

                        // A point is appended only once half a thousandth of the span, counted in
                        // minutes, has passed: a 10 minute span needs 0.005 minutes, or 0.3 s.
                        // Faster readings are dropped.
                        dt1 = DateTime.Now;
                        ts = dt1 - dt2;
                        if (ts.TotalMinutes >= (Math.Round((this.internalXAxis.Range.Maximum - this.internalXAxis.Range.Minimum), 2)/2)/1000)
                        {
                            // The reading plus the offset is appended along with the minutes
                            // elapsed since the last appended point.
                            this.waveForm.PlotYAppend(double.Parse(NewGraphInfo.stringParam) + NewGraphInfo.Offset, ts.TotalMinutes);
                            dt2 = DateTime.Now;
                        }
                        else
                        {
                            // This early return also skips the Y grid and trigger cursor updates
                            // below.
                            return;
                        }

                        // Ten Y divisions, starting at the range minimum.
                        this.internalYAxis.MajorDivisions.Base = this.internalYAxis.Range.Minimum;
                        this.internalYAxis.MajorDivisions.Interval = (this.internalYAxis.Range.Maximum - this.internalYAxis.Range.Minimum) / 10; 
                    }
                    // Time slot and scope
                    else
                    {
                        // Buffer replies look like "$,v1,v2,...,". The first and last fields are
                        // dropped, so "$,a,b,c," yields three numbers.
                        string[] results = NewGraphInfo.stringParam.Split(',');

                        if (results[0] == "$")    // valid result
                        {
                            double[] numbers = new double[results.Length - 2];

                            try
                            {
                                for (int i = 1; i < results.Length - 1; i++)
                                {
                                    // Each sample's '.' is switched to the culture separator
                                    // before parsing.
                                    results[i] = results[i].Replace(".", this.DELIMITER);

                                    // A zero sample has no logarithm, so it is drawn at
                                    // 10·log10(0.9e-6) ≈ -60.46 plus the offset. Other samples are
                                    // drawn at 10·log10 of their magnitude plus the offset.
                                    if (Math.Abs(Double.Parse(results[i])) == 0)
                                    {
                                        numbers[i - 1] = (10 * Math.Log10(0.9 * Math.Pow(10, -6))) + NewGraphInfo.Offset;
                                    }
                                    else
                                    {
                                        numbers[i - 1] = (10 * Math.Log10(Math.Abs(Double.Parse(results[i])))) + NewGraphInfo.Offset;
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // After a parse failure the later entries stay 0, and the plot
                                // still redraws.
                                LogForm.LogStatement("Log conversion problem:\n" + exc.Message);
                            }
                            this.waveForm.ClearData();

                            // slot mode
                            if (this.internalGraphMode == 1)
                            {
                                // The marker cursor's X is saved and restored around PlotY so that
                                // replotting does not move it.
                                double xpos = xyCursor1.XPosition;
                                // Slots are centered at 0.5, 1.5, and so on, one per axis unit.
                                this.waveForm.PlotY(numbers, 0.5, 1);
                                xyCursor1.XPosition = xpos;
                            }
                            // scope mode
                            else
                            {
                                double xpos = xyCursor1.XPosition;
                                if (ActiveSensorSettings.numScopePoints > 100)
                                {
                                    // More than 100 points start at 0 with a step of
                                    // period/points. Up to 100 start half a step in, so a period
                                    // of 20 with 50 points plots at 0.2, 0.6, 1.0, and so on.
                                    this.waveForm.PlotY(numbers, 0, ActiveSensorSettings.period / ActiveSensorSettings.numScopePoints);
                                }
                                else
                                {
                                    this.waveForm.PlotY(numbers, (ActiveSensorSettings.period) / (2 * ActiveSensorSettings.numScopePoints), ActiveSensorSettings.period / ActiveSensorSettings.numScopePoints);
                                }
                                xyCursor1.XPosition = xpos;
                            }

                            this.internalYAxis.MajorDivisions.Base = this.internalYAxis.Range.Minimum;
                            this.internalYAxis.MajorDivisions.Interval = (this.internalYAxis.Range.Maximum - this.internalYAxis.Range.Minimum) / 10; 
                            numbers = null;
                        }
                        else    // Flat-line the graph - non valid result
                        {
                            // Without a leading "$" the graph shows a falling ramp -2, -4, -6, and
                            // so on, one value per field between the first and the last.
                            double[] numbers = new double[results.Length - 2];

                            for (int i = 1; i < results.Length - 1; i++)
                            {
                                numbers[i - 1] = -2 * i;
                            }

                            this.waveForm.ClearData();

                            if (this.internalGraphMode == 1)
                            {
                                
                                this.waveForm.PlotY(numbers, 0.5, 1);
                            }
                            else
                            {
                                if (ActiveSensorSettings.numScopePoints > 100)
                                {
                                    this.waveForm.PlotY(numbers, 0, ActiveSensorSettings.period / ActiveSensorSettings.numScopePoints);
                                }
                                else
                                {
                                    this.waveForm.PlotY(numbers, (ActiveSensorSettings.period) / (2 * ActiveSensorSettings.numScopePoints), ActiveSensorSettings.period / ActiveSensorSettings.numScopePoints);
                                }
                            }
                            numbers = null;
                        }
                    }

                    // In auto scale the delay cursor follows the new top of the range.
                    if (internalYAxis.Mode == AxisMode.AutoScaleVisibleLoose)
                    {
                        YTrigger.YPosition = internalYAxis.Range.Maximum;
                    }
                    if (internalGraphMode == 1)
                    {
                        // Slot bars fill from the bottom of the Y range.
                        this.waveformPlot1.BaseYValue = this.internalYAxis.Range.Minimum;
                    }
                }
            }
            catch
            {
                LogForm.LogStatement("BAD DATA PASSED TO GRAPH");
            }
        }

        /// <summary>
        /// Looks for newly connected sensors and starts a thread for each one found.
        /// </summary>
        private void CheckForNewSensors()
        {
            // Scans for matching ports, test-opens them and starts one sensor thread per port
            // until MAX_SENSORS threads exist. Form1_Load calls it on the UI thread and Arrived on
            // the watcher's thread. Any exception ends the scan without a message.
            SortedList<string, string> foundPorts       = new SortedList<string, string>();
            SortedList<string, string> matchedServices  = new SortedList<string, string>();
            Thread sensorThread;
            int numSensors = 0;

            try
            {
                // With MAX_SENSORS at 1 and one thread running, the scan is skipped and only
                // logged.
                if(sensorThreadList.Count < MAX_SENSORS )
                {
                    foundPorts         = FindSensors();
                    // FilterUnAvailablePorts returns only the ports that opened, each with its
                    // matched PID value.
                    matchedServices    = FilterUnAvailablePorts(foundPorts);
                    IList<string> data = matchedServices.Keys ;
                    threadFlags TheadControl;

                    foreach (string s in data)
                    {
                        if(numSensors >= MAX_SENSORS ) break;

                        // Both listed product ids start the same thread body. Any other matched id
                        // throws, the empty catch takes it, and no further ports are started in
                        // this scan.
                        if (matchedServices[s] == "PID_FFCB")
                        {
                            sensorThread = new Thread(CreateMA24118AThread);
                            ++numSensors;
                        }
                        else if (matchedServices[s] == "PID_FFCE")
                        {
                            sensorThread = new Thread(CreateMA24118AThread);
                            ++numSensors;
                        }
                        else
                        {
                            
                            throw new Exception();
                        }

                        // Sensor made it to this point must be compatible, start it's thread.
                        sensorThread.IsBackground   = true;
                        // The id is the thread name suffix and the key for Qcontroller,
                        // SettingsStorage and sensorThreadList.
                        int id                      = CreateContextID();
                        sensorThread.Name           = "thread" + id.ToString(); // create individual thread name
                        TheadControl.sid            = id;
                        TheadControl.sPort          = s;
                        // The thread is listed before it starts, so its finally, which removes the
                        // same key, runs after this Add even when the thread fails at once.
                        sensorThreadList.Add(id, sensorThread);
                        // Adds each sensor to a queue
                        Qcontroller.Add(id);
                        // The queue and settings entries are created before Start, so they exist
                        // when the thread begins dequeuing for its id.
                        SettingsStorage.Add(id);                       
                        // The threadFlags struct is boxed as the start argument, and the thread
                        // unboxes it.
                        sensorThread.Start(TheadControl);
                        
                    }
                }
                else
                {
                    LogForm.LogStatement("Maximum # of connections reached!");
                }
                foundPorts.Clear();
                foundPorts = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Event handler for serial port arrived event.
        /// </summary>
        void Arrived(object sender, EventArrivedEventArgs e)
        {
            // Stop
            watcher.Stop();

            // Wait for all possible instances of this event
            Thread.Sleep(100);
            // CheckForNewSensors runs on the watcher's thread, so the port probing, with a 500 ms
            // pause per port, and any failure message box hold up the restart of the watcher until
            // the scan returns.
            LogForm.LogStatement("Sensor Detected.");
            CheckForNewSensors();

            // Restart
            watcher.Start();

        }

        /// <summary>
        /// Method creates sequential thread ID's and finds an avaiable one.
        /// </summary>
        private int CreateContextID()
        {
            // Returns the lowest id from 0 to MAX_SENSORS - 1 that is not a key in
            // sensorThreadList, or 0 when every id is taken. With keys {0} and MAX_SENSORS 3 it
            // would return 1.
            int index           = 0;
            IList<int> idList   = sensorThreadList.Keys;

            for (int i = 0; i < MAX_SENSORS; i++)
            {
                // if index is not found, found it! and return it.
                if (idList.Contains(i) == false)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// A method used to removed an ID that was previously used with a sensor instance.
        /// </summary>
        private void ReleaseContextID(int myID)
        {
            // Removes the id if it is a key; an absent id changes nothing.
            try
            {
                if (sensorThreadList.ContainsKey(myID))
                {
                    sensorThreadList.Remove(myID);
                }
            }
            catch (Exception exc)
            {
                LogForm.LogStatement("Failed to Release Context ID; " + exc.Message);
            }
        }

        /// <summary>
        /// This functions filters out ports that cannot be opened.
        /// </summary>
        /// <param name="portList">List of currently available ports.</param>
        /// <returns>Returns the ports that could be opened, else it returns null.</returns>
        private SortedList<string, string> FilterUnAvailablePorts(SortedList<string, string> portList)
        {

            // Opens and closes each port once with testSP. A port that fails is logged, reported
            // in a message box and left out, and each port that opens keeps its PID value in the
            // result.
            SortedList<string, string> retPortList = new SortedList<string, string>();

            System.Threading.Thread.Sleep(10);
            IList<string> data = portList.Keys;

            try
            {
                foreach (string s in data)
                {
                    try
                    {
                        testSP.PortName = s;
                        // The 500 ms pause before each open and 25 ms after opening and after
                        // closing space out the probes, so three ports take about 1.65 s.
                        Thread.Sleep(500);
                        testSP.Open();
                        Thread.Sleep(25);
                        testSP.Close();
                        Thread.Sleep(25);
                        retPortList.Add(s, portList[s]);   // Good port found here!
                    }
                    catch
                    {
                        LogForm.LogStatement("COM Port test failed");
                        MessageBox.Show("Press OK, disconnect the sensor and re-connect after a pause.", "Connection failure");
                    }
                }
                return retPortList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Get Port names and descrptions of possible power sensors connected to system.
        /// </summary>
        /// <returns>Returns a sortedList of port names (K)and sensor PID's (V) that match the sensor specifications.</returns>
        private static SortedList<string, string> FindSensors()
        {
            // Lists Win32_SerialPort instances through WMI and keeps each one whose PNPDeviceID
            // contains SENSOR_VID[0] and a SENSOR_PID entry somewhere after its first character,
            // mapping the DeviceID port name to the PID. Any exception returns whatever was found
            // so far.
            SortedList<string, string> portList = new SortedList<string, string>();
            ManagementClass searcher;
            ManagementObjectCollection classObjects;
            EnumerationOptions options;
            try
            {
                // Customize default WMI query
                options                 = new EnumerationOptions();
                options.ReturnImmediately = false;
                options.Rewindable      = true;
                options.Timeout         = new TimeSpan(0, 0, 10);  // Timeout in 10 seconds
                options.EnumerateDeep   = true;
                searcher                = new ManagementClass("Win32_SerialPort");
                classObjects            = searcher.GetInstances();

                foreach (ManagementObject proc in classObjects)
                {
                    // A missing PNPDeviceID makes ToString throw here, which ends the whole search
                    // through the catch.
                    string pnpDeviceID = proc["PNPDeviceID"].ToString();
                    foreach (string pID in SENSOR_PID)
                    {
                        if (pnpDeviceID.IndexOf(SENSOR_VID[0]) > 0 && pnpDeviceID.IndexOf(pID) > 0)
                        {
                            string pnpDeviceName = proc["DeviceID"].ToString();
                            portList.Add(pnpDeviceName, pID);
                        }
                    }
                }

                searcher        = null;
                classObjects    = null;
                options         = null;
                GC.Collect();
            }
            catch (Exception)
            {
                searcher        = null;
                classObjects    = null;
                options         = null;
                GC.Collect();
            }

            return portList;
        }

        #region GRAPHICAL USER INTERFACE EVENTS

        //----------------------//
        // Graphical User Interface Events
        //----------------------//
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            // Calculate offset from the location of mouse
            mouse_offset = new Point(-e.X, -e.Y);
        }

        /// <summary>
        /// Dragging with the left button moves the window. The saved negative click offset is added
        /// to the cursor's screen position, so a click at (10, 5) with the cursor at (300, 200)
        /// puts the form at (290, 195).
        /// </summary>
        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouse_offset.X, mouse_offset.Y);
                Location = mousePos;
            }
        }

        /// <summary>
        /// The move cursor shows while the pointer is over the form's own surface.
        /// </summary>
        private void Form1_MouseEnter(object sender, EventArgs e)
        {
            Cursor = System.Windows.Forms.Cursors.SizeAll;
        }

        private void Form1_MouseLeave(object sender, EventArgs e)
        {
            Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void btnMaximize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Switches between maximized and normal.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
                WindowState = FormWindowState.Normal;
            else
                WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Adds the revision to the title, docks both menu controls with the trigger menu disabled,
        /// opens the session log and runs the first sensor scan on the UI thread. If the log form
        /// cannot be created the form is closed, but the lines after the try still run.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Set Title of application.
            this.Text = this.Text + CURRENT_REVISION;

            ctrlSetupMenu.Visible = true;
            ctrlSetupMenu.Dock = DockStyle.Fill;
            ctrlTriggerMenu.Visible = true;
            ctrlTriggerMenu.Dock = DockStyle.Fill;
            ctrlTriggerMenu.Enabled = false;

            // Activate the session log
            try
            {
                frmSessionLog = new LogForm();
            }
            catch
            {
                Close();
            }

            LogForm.LogStatement("New Application");
            CheckForNewSensors();
        }

        /// <summary>
        /// Zero the selected sensor.
        /// </summary>
        private void zeroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The zero command is queued for the selected sensor, whose thread runs the 20 second
            // countdown.
            cmdParam newCommand;
            newCommand = new cmdParam();
            newCommand.cmdCode = Port.ZERO;
            newCommand.integerParam = 0;
            newCommand.doubleParam = 0;
            newCommand.stringParam = "";
            Qcontroller.EnqueueToSensor(selectedNodeID, newCommand);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Before closing, every sensor gets arm type 3 and then SHUTDOWN twice through
        /// Qcontroller, the watcher is stopped, and the UI thread waits until each sensor thread's
        /// finally has removed its id from sensorThreadList.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                cmdParam newCmd     = new cmdParam();
                newCmd.cmdCode      = cmdTriggerArmType;
                newCmd.integerParam = 3;

                // Disarm all connected sensors
                Qcontroller.BroadcastRequestToAllSensors(newCmd);
               
                // Signal to shutdown all connected sensors
                newCmd.cmdCode = Port.SHUTDOWN;
                Qcontroller.BroadcastRequestToAllSensors(newCmd);
                newCmd.cmdCode = Port.SHUTDOWN;
                Qcontroller.BroadcastRequestToAllSensors(newCmd);
                // Stop searching for new hardware
                watcher.Stop();

                // Wait until threads clean up
                IList<int> sensorsBeingWatched = sensorThreadList.Keys;

                // Keys is a live view of sensorThreadList, so its Count drops as each thread
                // finishes.
                do
                { }while (sensorsBeingWatched.Count != 0);
                
                sensorThreadList.Clear();
                sensorThreadList = null;
            }
            catch 
            {

            }
        }
        
        /// <summary>
        /// Node selected from treeview - packages sensor parameter information for GUI.
        /// </summary>
        /// <returns>Returns node id.</returns>
        private int GetSelectedSensorID()
        {
            // Reads the id from the selected node's key, such as "thread0" giving 0. A null
            // selection throws to the caller.
            string prefix   = "thread";  
            string name     = falconTreeView1.SelectedNode.Name;    // thread1

            // Do nothing
            if (int.Parse(name.Substring(prefix.Length)) == selectedNodeID)
            {
                return selectedNodeID;
            }

            // A change of selection saves the old sensor's settings before loading the new one's,
            // then refreshes every control from ActiveSensorSettings.
            SettingsStorage.Save(selectedNodeID);
            try
            {               
                // If parsing fails the old id stays selected, but its settings are still saved and
                // loaded again.
                selectedNodeID = int.Parse(name.Substring(prefix.Length));
            }
            catch (Exception exc)
            {
                LogForm.LogStatement("Tree view :\n" + exc.Message);
            }
            SettingsStorage.Load(selectedNodeID);

            // Only need to update the GUI once
            ctrlSetupMenu.UpdateSensorName(falconTreeView1.SelectedNode.Text);
            ctrlSetupMenu.UpdateSensorID(selectedNodeID);
            ctrlTriggerMenu.UpdateSensorID(selectedNodeID);
            DatalogDialog1.UpdateSensorID(selectedNodeID);
            UpdateActiveSettings();
            LogForm.LogStatement("Selection ID changed: " + selectedNodeID.ToString());
            return selectedNodeID;                
        }

        /// <summary>
        /// Node clicked in treeview.
        /// </summary>
        private void falconTreeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only left clicks on sensor nodes count. Child nodes fail the prefix check: "serial"
            // is compared and skipped, while "port" and "fw" are too short for Substring and throw
            // into the empty catch.
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (e.Node.Name.Substring(0, 6) == "thread")
                    {
                        String prefix = "thread";
                        falconTreeView1.SelectedNode = e.Node;
                        // Do nothing
                        if (int.Parse(falconTreeView1.SelectedNode.Name.Substring(prefix.Length)) == selectedNodeID)
                        {
                            return;
                        }

                        // The newly selected sensor takes the internal graph: the plot is cleared
                        // and Display is asked to move the graph bit to its id.
                        selectedNodeID = GetSelectedSensorID();

                        // Masks 1, 2 and 4 match D1_MaskP, D2_MaskP and BG_MaskP in the sensor
                        // thread.
                        BitVector32 bvTemp = new BitVector32();
                        int D1_Mask = BitVector32.CreateMask();
                        int D2_Mask = BitVector32.CreateMask(D1_Mask);
                        int BG_Mask = BitVector32.CreateMask(D2_Mask);
                        bvTemp[BG_Mask] = true;
                        this.waveForm.ClearData();
                        Display.IssueDisplayOwnershipSwitchRequest(selectedNodeID, bvTemp);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Display1 Settig.
        /// </summary>
        private void display1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Moves display 1 to the selected sensor. If that sensor last gave up display 2,
            // display 2's labels are copied over first, so display 1 has values before the thread
            // rewrites them.
            BitVector32 bvTemp = new BitVector32();
            int D1_Mask = BitVector32.CreateMask();
            bvTemp[D1_Mask] = true;
            int D2_Mask = BitVector32.CreateMask(D1_Mask);
            int newID = GetSelectedSensorID();
            if (OldFlags[D2_Mask] && newID == OldID)
            {
                digitalDisplay1.lblComPort.Text = digitalDisplay2.lblComPort.Text;
                digitalDisplay1.lblLogging.Text = digitalDisplay2.lblLogging.Text;
                digitalDisplay1.lblZero.Text = digitalDisplay2.lblZero.Text;
                digitalDisplay1.lblAverages.Text = digitalDisplay2.lblAverages.Text;
                digitalDisplay1.lblFrequency.Text = digitalDisplay2.lblFrequency.Text;
                digitalDisplay1.lblOffset.Text = digitalDisplay2.lblOffset.Text;
                digitalDisplay1.lblSensorModel.Text = digitalDisplay2.lblSensorModel.Text;
                digitalDisplay1.lblSerialNumber.Text = digitalDisplay2.lblSerialNumber.Text;
            }
            // Recorded before the switch request, so the thread's ASSIGN_DISPLAY branch can
            // compare against it.
            OldID = newID;
            OldFlags = bvTemp;
            Display.IssueDisplayOwnershipSwitchRequest(newID, bvTemp);
        }

        /// <summary>
        /// Display2 Settig.
        /// </summary>
        private void display2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Moves display 2 to the selected sensor, copying display 1's labels when that sensor
            // last gave up display 1. It returns when no node is selected.
            BitVector32 bvTemp = new BitVector32();
            int D1_Mask = BitVector32.CreateMask();
            int D2_Mask = BitVector32.CreateMask(D1_Mask);
            bvTemp[D2_Mask] = true;
            string prefix = "thread";
            TreeNode selectedNode = falconTreeView1.SelectedNode;
            if (selectedNode == null)
                return;
            string name = selectedNode.Name;    // thread1
            int newID = int.Parse(name.Substring(prefix.Length));
            if (OldFlags[D1_Mask] && newID == OldID)
            {
                digitalDisplay2.lblComPort.Text = digitalDisplay1.lblComPort.Text;
                digitalDisplay2.lblLogging.Text = digitalDisplay1.lblLogging.Text;
                digitalDisplay2.lblZero.Text = digitalDisplay1.lblZero.Text;
                digitalDisplay2.lblAverages.Text = digitalDisplay1.lblAverages.Text;
                digitalDisplay2.lblFrequency.Text = digitalDisplay1.lblFrequency.Text;
                digitalDisplay2.lblOffset.Text = digitalDisplay1.lblOffset.Text;
                digitalDisplay2.lblSensorModel.Text = digitalDisplay1.lblSensorModel.Text;
                digitalDisplay2.lblSerialNumber.Text = digitalDisplay1.lblSerialNumber.Text;
            }
            OldID = newID;
            OldFlags = bvTemp;
            Display.IssueDisplayOwnershipSwitchRequest(newID, bvTemp);
        }

        private void addToGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks Display to move the internal graph bit (mask 4) to the selected sensor, without
            // clearing the plot.
            BitVector32 bvTemp = new BitVector32();
            int D1_Mask = BitVector32.CreateMask();
            int D2_Mask = BitVector32.CreateMask(D1_Mask);
            int BG_Mask = BitVector32.CreateMask(D2_Mask);
            bvTemp[BG_Mask] = true;
            string prefix = "thread";
            TreeNode selectedNode = falconTreeView1.SelectedNode;
            if (selectedNode == null)
                return;
            string name = selectedNode.Name;    // thread1
            int newID = int.Parse(name.Substring(prefix.Length));
            Display.IssueDisplayOwnershipSwitchRequest(newID, bvTemp);
        }

        private void btnHoldRun_Click(object sender, EventArgs e)
        {
        }

        private void tabGraph_Click(object sender, EventArgs e)
        {

        }

        private void btnSetupMenu_Click(object sender, EventArgs e)
        {
   
            ctrlSetupMenu.Visible = true;
        }

        private void btnTriggerMenu_Click(object sender, EventArgs e)
        {
            ctrlTriggerMenu.Visible = true;
        }

        private void btnGraphMenu_Click(object sender, EventArgs e)
        {
        
        }

        private void btnDataLoggingMenu_Click(object sender, EventArgs e)
        {
        
        }

        private void digitalDisplay1_Load(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Only the menus and controls change here; no command is sent to the sensor. Clicking the
        /// mode already active returns at once.
        /// </summary>
        private void continuousToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveSensorSettings.mode == 0)
                return;
            ctrlSetupMenu.Chapert           = ActiveSensorSettings.aperture;
            ctrlSetupMenu.DutyCycle         = ActiveSensorSettings.cwduty;
            ctrlSetupMenu.Unit              = ActiveSensorSettings.unit;
            ctrlSetupMenu.Relative          = ActiveSensorSettings.relative;
            logDataToolStripMenuItem.Enabled = true;
            txtXAxis.Enabled = true;
            ctrlSetupMenu.Visible           = true;
            ctrlTriggerMenu.Visible         = true;
            ctrlTriggerMenu.Enabled = false;
            spltCntrMenues.Panel2Collapsed = false;
            ctrlSetupMenu.setContinuousMode();
            lblXaxis.Text                   = "Time span (min)";
            lblXaxis.Enabled = true;
            continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
            timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
            scopeToolStripMenuItem.BackColor = Color.Gainsboro;
        }

        private void timeSlotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches the menus to slot mode without sending a command, stopping the data log and
            // disabling the time-span box. It returns if mode 1 is already stored.
            if (ActiveSensorSettings.mode == 1)
                return;
            ctrlSetupMenu.TslotNumSlots         = ActiveSensorSettings.tsltnum;
            ctrlSetupMenu.TslotWidth            = ActiveSensorSettings.tsltwdth;
            ctrlSetupMenu.TslotExclusionStart = ActiveSensorSettings.tsltexs;
            ctrlSetupMenu.TslotExclusionEnd = ActiveSensorSettings.tsltexe;
            DatalogDialog1.btnStop_Click(new object(), new EventArgs());
            logDataToolStripMenuItem.Enabled = false;
            txtXAxis.Enabled = false;
            lblXaxis.Enabled = false;
            ctrlTriggerMenu.Visible         = true;
            ctrlTriggerMenu.Enabled = true;
            ctrlSetupMenu.Visible           = true;
            spltCntrMenues.Panel2Collapsed = false;
            ctrlSetupMenu.setSlotMode();
            lblXaxis.Text                   = "Number of slots";
            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            timeSlotToolStripMenuItem.BackColor = Color.DarkSeaGreen;
            scopeToolStripMenuItem.BackColor = Color.Gainsboro;
        }

        private void scopeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches the menus to scope mode and loads the scope and gate fields, without
            // sending a command. It returns if mode 2 is already stored.
            if (ActiveSensorSettings.mode == 2)
                return;
            
            ctrlSetupMenu.ScopePeriod       = ActiveSensorSettings.period;
            ctrlSetupMenu.ScopeNumPoints    = ActiveSensorSettings.numScopePoints;
            ctrlSetupMenu.GateStart = ActiveSensorSettings.gatestart;
            ctrlSetupMenu.GateEnd = ActiveSensorSettings.gateend;
            ctrlSetupMenu.FenceStart = ActiveSensorSettings.fencestart;
            ctrlSetupMenu.FenceEnd = ActiveSensorSettings.fenceend;
            ctrlSetupMenu.GateEnable = ActiveSensorSettings.gateEnable;
            logDataToolStripMenuItem.Enabled = false;
            txtXAxis.Enabled = false;
            lblXaxis.Enabled = false;
            ctrlSetupMenu.Visible           = true;
            ctrlTriggerMenu.Visible         = true;
            ctrlTriggerMenu.Enabled = true;
            spltCntrMenues.Panel2Collapsed = false;
            DatalogDialog1.btnStop_Click(new object(), new EventArgs());
            ctrlSetupMenu.setScopeMode();
            lblXaxis.Text                   = "Capture time (ms)";
            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
            scopeToolStripMenuItem.BackColor = Color.DarkSeaGreen;
        }

        private void spltcntrMain_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void ctrlSetupMenu_Load(object sender, EventArgs e)
        {

        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void spltcntrOutput_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
        }

        private void falconTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void splitContMainDisplay_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void splitContDisplays_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {

        }

        private void toolStripLabel1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Acts only on Enter (char 13). The minimum must not exceed the maximum; a parse failure
        /// or an inverted pair refills both boxes from the axis and selects the text for retyping.
        /// </summary>
        private void txtMinYAxis_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 13)
            {
                return;
            }

            try
            {
                if (Double.Parse(txtMinYAxis.Text) > Double.Parse(txtMaxYaxis.Text)) throw new Exception();
                internalYAxis.Range = new NationalInstruments.UI.Range(Double.Parse(txtMinYAxis.Text), Double.Parse(txtMaxYaxis.Text));
                YTrigger.YPosition = internalYAxis.Range.Maximum;
            }
            catch
            {
                txtMinYAxis.Focus();
                MinYAxis = internalYAxis.Range.Minimum;
                MaxYAxis = internalYAxis.Range.Maximum;
                if (!String.IsNullOrEmpty(txtMinYAxis.Text))
                {
                    txtMinYAxis.SelectionStart = 0;
                    txtMinYAxis.SelectionLength = txtMinYAxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// Mirror of the minimum handler. It also shows the delay cursor for a negative delay and
        /// puts its marker at the new maximum.
        /// </summary>
        private void txtMaxYaxis_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 13)
            {
                return;
            }
            try
            {

                if (Double.Parse(txtMaxYaxis.Text) < Double.Parse(txtMinYAxis.Text)) throw new Exception();
                internalYAxis.Range = new NationalInstruments.UI.Range(Double.Parse(txtMinYAxis.Text), Double.Parse(txtMaxYaxis.Text));
                if (ActiveSensorSettings.trgdly < 0)
                {
                    YTrigger.Visible = true;
                }
                else
                {
                    YTrigger.Visible = false;
                }
                YTrigger.YPosition = Double.Parse(txtMaxYaxis.Text);
            }
            catch
            {
                txtMaxYaxis.Focus();
                MinYAxis = internalYAxis.Range.Minimum;
                MaxYAxis = internalYAxis.Range.Maximum;
                if (!String.IsNullOrEmpty(txtMaxYaxis.Text))
                {
                    txtMaxYaxis.SelectionStart = 0;
                    txtMaxYaxis.SelectionLength = txtMaxYaxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// On Enter, a span that differs from the current one, rounded to 2 decimals, is clamped to
        /// 0.1 through 1440 and sent as PORT_TIME_SPAN. 2000 becomes 1440 and 0.05 becomes 0.1.
        /// </summary>
        private void txtXAxis_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == 13 && Math.Round((this.internalXAxis.Range.Maximum - this.internalXAxis.Range.Minimum), 2) != Double.Parse(txtXAxis.Text))
                {
                    double minimum = .1;
                    double maximum = 1440;
                    if (Double.Parse(txtXAxis.Text) < minimum)
                    {
                        txtXAxis.Text = minimum.ToString();
                    }
                    if (Double.Parse(txtXAxis.Text) > maximum)
                    {
                        txtXAxis.Text = maximum.ToString();
                    }
                    if (UpgradeGraphEvent != null)
                    {
                        cmdParam newCommand;
                        newCommand = new cmdParam();
                        newCommand.cmdCode = GraphPlot.PORT_TIME_SPAN;
                        newCommand.doubleParam = Double.Parse(txtXAxis.Text);
                        newCommand.integerParam = 0;
                        newCommand.stringParam = "";
                        UpgradeGraphEvent.Invoke(newCommand, e);
                    }
                }
            }
            catch
            {
                txtXAxis.Focus();
                
                XAxis = Math.Round(internalXAxis.Range.Maximum - internalXAxis.Range.Minimum, 2);
                if (!String.IsNullOrEmpty(txtXAxis.Text))
                {
                    txtXAxis.SelectionStart = 0;
                    txtXAxis.SelectionLength = txtXAxis.Text.Length;
                }
            }
        }
        
        /// <summary>
        /// Runs the same check as the Enter handler on any click in the box.
        /// </summary>
        private void txtXAxis_Click(object sender, EventArgs e)
        {
            try
            {
                if (Math.Round((this.internalXAxis.Range.Maximum - this.internalXAxis.Range.Minimum), 2) != Double.Parse(txtXAxis.Text))
                {
                    double minimum = .1;
                    double maximum = 1440;
                    if (Double.Parse(txtXAxis.Text) < minimum)
                    {
                        txtXAxis.Text = minimum.ToString();
                    }
                    if (Double.Parse(txtXAxis.Text) > maximum)
                    {
                        txtXAxis.Text = maximum.ToString();

                    }
                    if (UpgradeGraphEvent != null)
                    {
                        cmdParam newCommand;
                        newCommand = new cmdParam();
                        newCommand.cmdCode = GraphPlot.PORT_TIME_SPAN;
                        newCommand.doubleParam = Double.Parse(txtXAxis.Text);
                        newCommand.integerParam = 0;
                        newCommand.stringParam = "";
                        UpgradeGraphEvent.Invoke(newCommand, e);
                    }
                }
            }
            catch
            {
                txtXAxis.Focus();
                XAxis = Math.Round(internalXAxis.Range.Maximum - internalXAxis.Range.Minimum, 2);
                if (!String.IsNullOrEmpty(txtXAxis.Text))
                {
                    txtXAxis.SelectionStart = 0;
                    txtXAxis.SelectionLength = txtXAxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// A click resends the maximum as a Y-limit command (code 1, integerParam 1) and moves the
        /// delay cursor's marker to it.
        /// </summary>
        private void txtMaxYaxis_Click(object sender, EventArgs e)
        {
            try
            {

                if (Double.Parse(txtMaxYaxis.Text) < Double.Parse(txtMinYAxis.Text)) throw new Exception();
                if (UpgradeGraphEvent != null)
                {
                    YTrigger.YPosition = Double.Parse(txtMaxYaxis.Text);
                    if (ActiveSensorSettings.trgdly < 0)
                    {
                        YTrigger.Visible = true;
                    }
                    else
                    {
                        YTrigger.Visible = false;
                    }
                    cmdParam newCommand;
                    newCommand = new cmdParam();
                    newCommand.cmdCode = 1;
                    newCommand.doubleParam = Double.Parse(txtMaxYaxis.Text);
                    newCommand.integerParam = 1;
                    UpgradeGraphEvent.Invoke(newCommand, e);
                }
            }
            catch
            {
                txtMaxYaxis.Focus();
                MinYAxis = internalYAxis.Range.Minimum;
                MaxYAxis = internalYAxis.Range.Maximum;
                if (!String.IsNullOrEmpty(txtMaxYaxis.Text))
                {
                    txtMaxYaxis.SelectionStart = 0;
                    txtMaxYaxis.SelectionLength = txtMaxYaxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// A click resends the minimum as a Y-limit command (code 1, integerParam 0), after
        /// checking that it does not exceed the maximum.
        /// </summary>
        private void txtMinYAxis_Click(object sender, EventArgs e)
        {
            try
            {

                if (Double.Parse(txtMinYAxis.Text) > Double.Parse(txtMaxYaxis.Text)) throw new Exception();
                if (UpgradeGraphEvent != null)
                {
                    cmdParam newCommand;
                    newCommand = new cmdParam();
                    newCommand.cmdCode = 1;
                    newCommand.doubleParam = Double.Parse(txtMinYAxis.Text);
                    newCommand.integerParam = 0;
                    UpgradeGraphEvent.Invoke(newCommand, e);
                }
            }
            catch
            {
                txtMinYAxis.Focus();
                MinYAxis = internalYAxis.Range.Minimum;
                MaxYAxis = internalYAxis.Range.Maximum;
                if (!String.IsNullOrEmpty(txtMinYAxis.Text))
                {
                    txtMinYAxis.SelectionStart = 0;
                    txtMinYAxis.SelectionLength = txtMinYAxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// Backed by the text of txtXAxis. The getter parses with the current culture and throws on
        /// text that is not a number; the setter writes the default ToString.
        /// </summary>
        private double XAxis
        {
            get
            {
                return double.Parse(txtXAxis.Text);
            }
            set
            {
                txtXAxis.Text = value.ToString();
            }
        }

        /// <summary>
        /// The Y limits go through the text boxes with two decimals, so -12.3456 is stored as
        /// "-12.35".
        /// </summary>
        private double MinYAxis
        {
            get
            {
                return double.Parse(txtMinYAxis.Text);
            }
            set
            {
                txtMinYAxis.Text = value.ToString("0.00");
            }
        }

        private double MaxYAxis
        {
            get
            {
                return double.Parse(txtMaxYaxis.Text);
            }
            set
            {
                txtMaxYaxis.Text = value.ToString("0.00");
            }
        }

        /// <summary>
        /// Auto disables the Y boxes and sends axis mode 0; Manual enables them and sends 1, which
        /// fixes the current range. The item texts come from resources, so they have to read
        /// exactly "Auto" and "Manual".
        /// </summary>
        private void cmbScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            cmdParam newCommand;
            newCommand = new cmdParam();
            if (cmbScale.Text == "Auto")
            {
                txtMinYAxis.Enabled = false;
                txtMaxYaxis.Enabled = false;
                if (UpgradeGraphEvent != null)
                {
                    newCommand.cmdCode = GraphPlot.PORT_AXIS_RANGE;
                    newCommand.doubleParam = double.Parse(txtXAxis.Text) * 60;
                    newCommand.integerParam = 0;
                    newCommand.stringParam = "";
                    UpgradeGraphEvent.Invoke(newCommand, e);
                    return;
                }
            }
            else if (cmbScale.Text == "Manual")
            {
                txtMinYAxis.Enabled = true;
                txtMaxYaxis.Enabled = true;
                if (UpgradeGraphEvent != null)
                {
                    newCommand.cmdCode = GraphPlot.PORT_AXIS_RANGE;
                    newCommand.doubleParam = 0;
                    newCommand.integerParam = 1;
                    newCommand.stringParam = "";
                    UpgradeGraphEvent.Invoke(newCommand, e);
                }
            }
        }

        /// <summary>
        /// Collapsing the display panel leaves the whole area to the graph.
        /// </summary>
        private void toolStripZoomIn_Click(object sender, EventArgs e)
        {
            splitContMainDisplay.Panel1Collapsed = true;
        }
        
        private void toolStripZoomOut_Click(object sender, EventArgs e)
        {
            splitContMainDisplay.Panel1Collapsed = false;
        }

        /// <summary>
        /// Asks for confirmation and checks that the firmware upgrade utility is installed; if it
        /// is not, the form offers the installer shipped beside the application and closes when it
        /// is run. It then copies the support files into the utility's lib folder once and queues
        /// BOOTLOADER for the selected sensor.
        /// </summary>
        private void firmwareUpgradeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to upgrade the firmware?",
                "Warning",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            // ATMEL program, have other libraries/supporting data files been uninstalled?
            if (!File.Exists(@"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12\SAM-BA v2.8\SAM-BA.exe"))
            {
                if (MessageBox.Show("The firmware utility is not installed. Please install the utility before updating the firmware. Do you want to install it now?",
                        "Install firmware upgrade utility",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, @"AT91-ISP.exe"));
                    Close();
                }
                return;
            }

    
            string file = "boards.tcl";
            string sourceFileDir = Application.StartupPath;
            string destination = @"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12\SAM-BA v2.8\lib";
            string sourcePath = Path.Combine(sourceFileDir, file);
            string destPath = Path.Combine(destination, file);

            // Move support driver files if they exist
            if (!Directory.Exists(@"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12\SAM-BA v2.8\lib\USB_POWER_SENSOR") &&
                Directory.Exists(@"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12"))
            {
                // The copy runs only when the target folder is missing and the install folder
                // exists, so later upgrades reuse the first copy.
                File.Copy(sourcePath, destPath, true);
                Directory.CreateDirectory(@"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12\SAM-BA v2.8\lib\USB_POWER_SENSOR");
                string[] fileList = Directory.GetFiles(Path.Combine(sourceFileDir, "USB_POWER_SENSOR"));
                foreach (string s in fileList)
                {
                    file = Path.GetFileName(s);
                    destPath = Path.Combine(@"C:\Program Files\ATMEL Corporation\AT91-ISP v1.12\SAM-BA v2.8\lib\USB_POWER_SENSOR", file);
                    File.Copy(s, destPath, true);
                }
            }

            // Send bootloader command
            {
                cmdParam newCommand;
                newCommand = new cmdParam();
                newCommand.cmdCode = Port.BOOTLOADER;
                newCommand.integerParam = 0;
                newCommand.doubleParam = 0;
                newCommand.stringParam = "";
                Qcontroller.EnqueueToSensor(this.selectedNodeID, newCommand);
            }
        }
        private void launchFirmwareUpgradeUtilityToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void instrCtrlStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void ctrlSetupMenu_Load_1(object sender, EventArgs e)
        {

        }

        private void ExittoolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Puts the marker cursor at the middle of the X range: 0 to 60 gives 30.
        /// </summary>
        private void toolStripCenterMarker_Click(object sender, EventArgs e)
        {
            xyCursor1.XPosition = internalXAxis.Range.Minimum + (internalXAxis.Range.Maximum - internalXAxis.Range.Minimum) / 2;
        }

        /// <summary>
        /// The dialog opens again for as long as it closes with Retry. OK applies the new value to
        /// the trigger menu and to TimeOut; anything else puts the old value back into the dialog.
        /// </summary>
        private void setSensorTimeOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TimeOut toDialog = new TimeOut();
            toDialog.MyParentForm   = this;
            toDialog.SensorTimeOut  = TimeOut;
            toDialog.ShowDialog();

            // Reset dialog
            while (toDialog.DialogResult == DialogResult.Retry)
            {
                toDialog.ShowDialog();
            }

            if (toDialog.DialogResult == DialogResult.OK)
            {
                ctrlTriggerMenu.UpdateTimeout(toDialog.SensorTimeOut);
                this.TimeOut = toDialog.SensorTimeOut;
            }
            else
            {
                toDialog.SensorTimeOut = this.TimeOut;
            }
        }

        /// <summary>
        /// Arm type 3 is queued before RESET_FACTORY_SETTINGS. integerParam 0 makes the sensor
        /// thread report a reset rather than a recall.
        /// </summary>
        private void resetToFactorySettingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            cmdParam newCommand;

            // Turn off trigger before receiving settings if sensor is currently triggered
            newCommand = new cmdParam();
            newCommand.cmdCode = cmdTriggerArmType;
            newCommand.integerParam = 3;
            newCommand.doubleParam = 0;
            newCommand.stringParam = "";
            Qcontroller.EnqueueToSensor(selectedNodeID, newCommand);


            newCommand = new cmdParam();
            newCommand.cmdCode = Port.RESET_FACTORY_SETTINGS;
            newCommand.integerParam = 0;
            newCommand.doubleParam = 0;
            newCommand.stringParam = "";
            Qcontroller.EnqueueToSensor(selectedNodeID, newCommand);

        }

        /// <summary>
        /// The dialog gets the selected id before it opens.
        /// </summary>
        private void saveRecallSetupToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            
            SaveRecallDialog1.UpdateSensorID(selectedNodeID);

            SaveRecallDialog1.ShowDialog();
        }

        /// <summary>
        /// Each click makes a new About form and shows it modally.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (frmAbout != null)
            {
                frmAbout = null;
            }
            frmAbout = new AboutForm();
            frmAbout.ShowDialog();
        }

        private void logDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DatalogDialog1.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Disposes the designer components first, then drops the log form, the static id arrays,
        /// the thread map and the watcher.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            // The session log is disposed after the base dispose, so its last entries and the
            // writer are flushed when the form goes away.
            if (frmSessionLog != null)
            {
                frmSessionLog.Dispose();
                frmSessionLog = null;
            }

            if (SENSOR_PID != null)
            {
                SENSOR_PID = null;
            }
            
            if (SENSOR_VID != null)
            {
                SENSOR_VID = null;
            }
            
            if (sensorThreadList != null)
            {
                sensorThreadList = null;
            }
                        
            if (frmAbout != null)
            {
                frmAbout = null;
            }

            if (watcher != null)
            {
                // Stops WMI event delivery before the field is cleared.
                watcher.Stop();
                watcher = null;
            }
        }
    
        /// <summary>
        /// Builds the designer layout: the graph with its seven cursors, one plot and two axes; the
        /// toolbar of axis controls; two digital displays, the second in a collapsed panel; the
        /// sensor tree; the menu strip; and both menu controls. It also wires their events, and
        /// texts and sizes come from the form's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContMainDisplay = new System.Windows.Forms.SplitContainer();
            this.splitContDisplays = new System.Windows.Forms.SplitContainer();
            this.splitContPowerDisplay = new System.Windows.Forms.SplitContainer();
            this.digitalDisplay1 = new DigitalDisplay.Windows.Forms.DigitalDisplay();
            this.digitalDisplay2 = new DigitalDisplay.Windows.Forms.DigitalDisplay();
            this.falconTreeView1 = new Falcon.Windows.Forms.FalconTreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContGraph = new System.Windows.Forms.SplitContainer();
            this.lblAverage = new System.Windows.Forms.Label();
            this.waveForm = new NationalInstruments.UI.WindowsForms.WaveformGraph();
            this.xyCursor1 = new NationalInstruments.UI.XYCursor();
            this.waveformPlot1 = new NationalInstruments.UI.WaveformPlot();
            this.internalXAxis = new NationalInstruments.UI.XAxis();
            this.internalYAxis = new NationalInstruments.UI.YAxis();
            this.XTrigger = new NationalInstruments.UI.XYCursor();
            this.YTrigger = new NationalInstruments.UI.XYCursor();
            this.cursorGateStart = new NationalInstruments.UI.XYCursor();
            this.cursorGateEnd = new NationalInstruments.UI.XYCursor();
            this.cursorFenceStart = new NationalInstruments.UI.XYCursor();
            this.cursorFenceEnd = new NationalInstruments.UI.XYCursor();
            this.instrCtrlStrip = new NationalInstruments.UI.WindowsForms.InstrumentControlStrip();
            this.lblXaxis = new System.Windows.Forms.ToolStripLabel();
            this.txtXAxis = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lblYaxisMax = new System.Windows.Forms.ToolStripLabel();
            this.txtMaxYaxis = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblYaxisMin = new System.Windows.Forms.ToolStripLabel();
            this.txtMinYAxis = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblScaleMode = new System.Windows.Forms.ToolStripLabel();
            this.cmbScale = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCenterMarker = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.spltCntrMenues = new System.Windows.Forms.SplitContainer();
            this.ctrlSetupMenu = new SetupMenuControl();
            this.ctrlTriggerMenu = new TriggerMenuControl();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.continuousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.utilitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareUpgradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zeroToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveRecallSetupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToFactorySettingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.setSensorTimeOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsAndIndexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExittoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radioButtonFrameArm = new System.Windows.Forms.RadioButton();
            this.radioButtonSingleArm = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoArm = new System.Windows.Forms.RadioButton();
            this.radioButtonExternalTrigger = new System.Windows.Forms.RadioButton();
            this.radioButtonInternalTrigger = new System.Windows.Forms.RadioButton();
            this.radioButtonContTrigger = new System.Windows.Forms.RadioButton();
            this.externalGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.splitContMainDisplay.Panel1.SuspendLayout();
            this.splitContMainDisplay.Panel2.SuspendLayout();
            this.splitContMainDisplay.SuspendLayout();
            this.splitContDisplays.Panel1.SuspendLayout();
            this.splitContDisplays.Panel2.SuspendLayout();
            this.splitContDisplays.SuspendLayout();
            this.splitContPowerDisplay.Panel1.SuspendLayout();
            this.splitContPowerDisplay.Panel2.SuspendLayout();
            this.splitContPowerDisplay.SuspendLayout();
            this.splitContGraph.Panel1.SuspendLayout();
            this.splitContGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.waveForm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xyCursor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XTrigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YTrigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorGateStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorGateEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorFenceStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorFenceEnd)).BeginInit();
            this.instrCtrlStrip.SuspendLayout();
            this.spltCntrMenues.Panel1.SuspendLayout();
            this.spltCntrMenues.Panel2.SuspendLayout();
            this.spltCntrMenues.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContMainDisplay
            // 
            this.splitContMainDisplay.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.splitContMainDisplay, "splitContMainDisplay");
            this.splitContMainDisplay.Name = "splitContMainDisplay";
            // 
            // splitContMainDisplay.Panel1
            // 
            this.splitContMainDisplay.Panel1.Controls.Add(this.splitContDisplays);
            resources.ApplyResources(this.splitContMainDisplay.Panel1, "splitContMainDisplay.Panel1");
            this.splitContMainDisplay.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContMainDisplay_Panel1_Paint);
            // 
            // splitContMainDisplay.Panel2
            // 
            this.splitContMainDisplay.Panel2.Controls.Add(this.splitContGraph);
            resources.ApplyResources(this.splitContMainDisplay.Panel2, "splitContMainDisplay.Panel2");
            // 
            // splitContDisplays
            // 
            this.splitContDisplays.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitContDisplays.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContDisplays, "splitContDisplays");
            this.splitContDisplays.Name = "splitContDisplays";
            // 
            // splitContDisplays.Panel1
            // 
            this.splitContDisplays.Panel1.Controls.Add(this.splitContPowerDisplay);
            resources.ApplyResources(this.splitContDisplays.Panel1, "splitContDisplays.Panel1");
            this.splitContDisplays.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContDisplays_Panel1_Paint);
            // 
            // splitContDisplays.Panel2
            // 
            this.splitContDisplays.Panel2.Controls.Add(this.falconTreeView1);
            this.splitContDisplays.Panel2.Controls.Add(this.label1);
            resources.ApplyResources(this.splitContDisplays.Panel2, "splitContDisplays.Panel2");
            // 
            // splitContPowerDisplay
            // 
            this.splitContPowerDisplay.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContPowerDisplay, "splitContPowerDisplay");
            this.splitContPowerDisplay.Name = "splitContPowerDisplay";
            // 
            // splitContPowerDisplay.Panel1
            // 
            this.splitContPowerDisplay.Panel1.Controls.Add(this.digitalDisplay1);
            resources.ApplyResources(this.splitContPowerDisplay.Panel1, "splitContPowerDisplay.Panel1");
            // 
            // splitContPowerDisplay.Panel2
            // 
            this.splitContPowerDisplay.Panel2.Controls.Add(this.digitalDisplay2);
            resources.ApplyResources(this.splitContPowerDisplay.Panel2, "splitContPowerDisplay.Panel2");
            this.splitContPowerDisplay.Panel2Collapsed = true;
            // 
            // digitalDisplay1
            // 
            this.digitalDisplay1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.digitalDisplay1, "digitalDisplay1");
            this.digitalDisplay1.Name = "digitalDisplay1";
            // 
            // digitalDisplay2
            // 
            this.digitalDisplay2.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.digitalDisplay2, "digitalDisplay2");
            this.digitalDisplay2.Name = "digitalDisplay2";
            // 
            // falconTreeView1
            // 
            this.falconTreeView1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.falconTreeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.falconTreeView1.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.falconTreeView1, "falconTreeView1");
            this.falconTreeView1.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.falconTreeView1.ForeColor = System.Drawing.Color.Black;
            this.falconTreeView1.FullRowSelect = true;
            this.falconTreeView1.HideSelection = false;
            this.falconTreeView1.ItemHeight = 20;
            this.falconTreeView1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(168)))), ((int)(((byte)(153)))));
            this.falconTreeView1.Name = "falconTreeView1";
            this.falconTreeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.falconTreeView1_NodeMouseClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // splitContGraph
            // 
            resources.ApplyResources(this.splitContGraph, "splitContGraph");
            this.splitContGraph.Name = "splitContGraph";
            // 
            // splitContGraph.Panel1
            // 
            this.splitContGraph.Panel1.Controls.Add(this.lblAverage);
            this.splitContGraph.Panel1.Controls.Add(this.waveForm);
            this.splitContGraph.Panel1.Controls.Add(this.instrCtrlStrip);
            resources.ApplyResources(this.splitContGraph.Panel1, "splitContGraph.Panel1");
            // 
            // splitContGraph.Panel2
            // 
            resources.ApplyResources(this.splitContGraph.Panel2, "splitContGraph.Panel2");
            this.splitContGraph.Panel2Collapsed = true;
            // 
            // lblAverage
            // 
            resources.ApplyResources(this.lblAverage, "lblAverage");
            this.lblAverage.BackColor = System.Drawing.Color.Black;
            this.lblAverage.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAverage.Name = "lblAverage";
            // 
            // waveForm
            // 
            this.waveForm.BackColor = System.Drawing.Color.Black;
            this.waveForm.Border = NationalInstruments.UI.Border.None;
            this.waveForm.Caption = "Power versus Time";
            this.waveForm.CaptionBackColor = System.Drawing.Color.Black;
            this.waveForm.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 16F);
            this.waveForm.CaptionForeColor = System.Drawing.Color.WhiteSmoke;
            this.waveForm.Cursor = System.Windows.Forms.Cursors.Cross;
            this.waveForm.Cursors.AddRange(new NationalInstruments.UI.XYCursor[] {
            this.xyCursor1,
            this.XTrigger,
            this.YTrigger,
            this.cursorGateStart,
            this.cursorGateEnd,
            this.cursorFenceStart,
            this.cursorFenceEnd});
            resources.ApplyResources(this.waveForm, "waveForm");
            this.waveForm.InteractionMode = NationalInstruments.UI.GraphInteractionModes.DragCursor;
            this.waveForm.Name = "waveForm";
            this.waveForm.Plots.AddRange(new NationalInstruments.UI.WaveformPlot[] {
            this.waveformPlot1});
            this.waveForm.SelectionColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.waveForm.XAxes.AddRange(new NationalInstruments.UI.XAxis[] {
            this.internalXAxis});
            this.waveForm.YAxes.AddRange(new NationalInstruments.UI.YAxis[] {
            this.internalYAxis});
            this.waveForm.ZoomAnimation = false;
            // 
            // xyCursor1
            // 
            this.xyCursor1.Color = System.Drawing.Color.CornflowerBlue;
            this.xyCursor1.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.xyCursor1.LabelForeColor = System.Drawing.Color.CornflowerBlue;
            this.xyCursor1.LabelVisible = true;
            this.xyCursor1.LabelXFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "h:mm:ss");
            this.xyCursor1.LabelYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "0.##");
            this.xyCursor1.Plot = this.waveformPlot1;
            this.xyCursor1.PointSize = new System.Drawing.Size(10, 10);
            this.xyCursor1.PointStyle = NationalInstruments.UI.PointStyle.Cross;
            this.xyCursor1.XPosition = 2D;
            this.xyCursor1.YPosition = 2D;
            // 
            // waveformPlot1
            // 
            this.waveformPlot1.DefaultIncrement = 0D;
            this.waveformPlot1.DefaultWaveformPlotOptions = new NationalInstruments.UI.AnalogWaveformPlotOptions(NationalInstruments.UI.AnalogWaveformPlotDisplayMode.Line, NationalInstruments.UI.AnalogWaveformPlotScaleMode.Raw, NationalInstruments.UI.AnalogWaveformPlotTimingMode.TimeScaled);
            this.waveformPlot1.HistoryCapacity = 2000;
            this.waveformPlot1.LineColor = System.Drawing.Color.Yellow;
            this.waveformPlot1.ToolTipXFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "hh:mm:ss");
            this.waveformPlot1.XAxis = this.internalXAxis;
            this.waveformPlot1.XErrorHighLineColor = System.Drawing.Color.Black;
            this.waveformPlot1.YAxis = this.internalYAxis;
            // 
            // internalXAxis
            // 
            this.internalXAxis.AutoSpacing = false;
            this.internalXAxis.BaseLineColor = System.Drawing.SystemColors.ControlDarkDark;
            this.internalXAxis.Caption = "Time (Minutes)";
            this.internalXAxis.CaptionForeColor = System.Drawing.Color.WhiteSmoke;
            this.internalXAxis.InteractionMode = NationalInstruments.UI.ScaleInteractionMode.None;
            this.internalXAxis.MajorDivisions.GridColor = System.Drawing.Color.DimGray;
            this.internalXAxis.MajorDivisions.GridVisible = true;
            this.internalXAxis.MajorDivisions.Interval = 60D;
            this.internalXAxis.MajorDivisions.LabelFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.internalXAxis.MajorDivisions.LabelForeColor = System.Drawing.Color.WhiteSmoke;
            this.internalXAxis.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "m:ss");
            this.internalXAxis.MajorDivisions.TickColor = System.Drawing.Color.WhiteSmoke;
            this.internalXAxis.Mode = NationalInstruments.UI.AxisMode.ScopeChart;
            this.internalXAxis.Range = new NationalInstruments.UI.Range(0D, 60D);
            this.internalXAxis.Tag = "";
            // 
            // internalYAxis
            // 
            this.internalYAxis.AutoSpacing = false;
            this.internalYAxis.BaseLineColor = System.Drawing.SystemColors.ControlDarkDark;
            this.internalYAxis.Caption = "Power (dBm)";
            this.internalYAxis.CaptionForeColor = System.Drawing.Color.WhiteSmoke;
            this.internalYAxis.InteractionMode = NationalInstruments.UI.ScaleInteractionMode.None;
            this.internalYAxis.MajorDivisions.GridColor = System.Drawing.Color.DimGray;
            this.internalYAxis.MajorDivisions.GridVisible = true;
            this.internalYAxis.MajorDivisions.LabelFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.internalYAxis.MajorDivisions.LabelForeColor = System.Drawing.Color.WhiteSmoke;
            this.internalYAxis.MajorDivisions.TickColor = System.Drawing.Color.WhiteSmoke;
            this.internalYAxis.Mode = NationalInstruments.UI.AxisMode.Fixed;
            this.internalYAxis.Range = new NationalInstruments.UI.Range(-50D, 20D);
            // 
            // XTrigger
            // 
            this.XTrigger.Color = System.Drawing.Color.Red;
            this.XTrigger.HorizontalCrosshairLength = 5F;
            this.XTrigger.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.Full;
            this.XTrigger.LabelDisplay = NationalInstruments.UI.XYCursorLabelDisplay.YLabel;
            this.XTrigger.LineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.XTrigger.Plot = this.waveformPlot1;
            this.XTrigger.PointSize = new System.Drawing.Size(20, 20);
            this.XTrigger.PointStyle = NationalInstruments.UI.PointStyle.SolidTriangleRight;
            this.XTrigger.SnapMode = NationalInstruments.UI.CursorSnapMode.Floating;
            this.XTrigger.Tag = "Trigger";
            this.XTrigger.VerticalCrosshairLength = 4F;
            this.XTrigger.VerticalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.XTrigger.XPosition = 0D;
            // 
            // YTrigger
            // 
            this.YTrigger.Color = System.Drawing.Color.Red;
            this.YTrigger.HorizontalCrosshairLength = 4F;
            this.YTrigger.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.YTrigger.LabelDisplay = NationalInstruments.UI.XYCursorLabelDisplay.None;
            this.YTrigger.LineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.YTrigger.Plot = this.waveformPlot1;
            this.YTrigger.PointSize = new System.Drawing.Size(20, 20);
            this.YTrigger.PointStyle = NationalInstruments.UI.PointStyle.SolidTriangleDown;
            this.YTrigger.SnapMode = NationalInstruments.UI.CursorSnapMode.Floating;
            this.YTrigger.VerticalCrosshairLength = 5F;
            this.YTrigger.VerticalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.Full;
            this.YTrigger.XPosition = 0D;
            this.YTrigger.YPosition = 20D;
            // 
            // cursorGateStart
            // 
            this.cursorGateStart.Color = System.Drawing.Color.DarkOrange;
            this.cursorGateStart.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.cursorGateStart.LabelDisplay = NationalInstruments.UI.XYCursorLabelDisplay.YLabel;
            this.cursorGateStart.Plot = this.waveformPlot1;
            this.cursorGateStart.PointSize = new System.Drawing.Size(0, 0);
            this.cursorGateStart.PointStyle = NationalInstruments.UI.PointStyle.None;
            this.cursorGateStart.SnapMode = NationalInstruments.UI.CursorSnapMode.Floating;
            this.cursorGateStart.Visible = false;
            this.cursorGateStart.XPosition = 4D;
            // 
            // cursorGateEnd
            // 
            this.cursorGateEnd.Color = System.Drawing.Color.DarkOrange;
            this.cursorGateEnd.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.cursorGateEnd.LabelDisplay = NationalInstruments.UI.XYCursorLabelDisplay.YLabel;
            this.cursorGateEnd.Plot = this.waveformPlot1;
            this.cursorGateEnd.PointSize = new System.Drawing.Size(0, 0);
            this.cursorGateEnd.PointStyle = NationalInstruments.UI.PointStyle.None;
            this.cursorGateEnd.SnapMode = NationalInstruments.UI.CursorSnapMode.Floating;
            this.cursorGateEnd.Visible = false;
            this.cursorGateEnd.XPosition = 60D;
            // 
            // cursorFenceStart
            // 
            this.cursorFenceStart.Color = System.Drawing.Color.YellowGreen;
            this.cursorFenceStart.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.cursorFenceStart.LabelDisplay = NationalInstruments.UI.XYCursorLabelDisplay.YLabel;
            this.cursorFenceStart.LineStyle = NationalInstruments.UI.LineStyle.Dash;
            this.cursorFenceStart.Plot = this.waveformPlot1;
            this.cursorFenceStart.PointSize = new System.Drawing.Size(0, 0);
            this.cursorFenceStart.PointStyle = NationalInstruments.UI.PointStyle.None;
            this.cursorFenceStart.SnapMode = NationalInstruments.UI.CursorSnapMode.Floating;
            this.cursorFenceStart.Visible = false;
            this.cursorFenceStart.XPosition = 1D;
            // 
            // cursorFenceEnd
            // 
            this.cursorFenceEnd.Color = System.Drawing.Color.YellowGreen;
            this.cursorFenceEnd.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.cursorFenceEnd.LabelDisplay = NationalInstruments.UI.XYCursorLabelDisplay.YLabel;
            this.cursorFenceEnd.LineStyle = NationalInstruments.UI.LineStyle.Dash;
            this.cursorFenceEnd.Plot = this.waveformPlot1;
            this.cursorFenceEnd.PointSize = new System.Drawing.Size(0, 0);
            this.cursorFenceEnd.PointStyle = NationalInstruments.UI.PointStyle.None;
            this.cursorFenceEnd.SnapMode = NationalInstruments.UI.CursorSnapMode.Floating;
            this.cursorFenceEnd.Visible = false;
            this.cursorFenceEnd.XPosition = 1D;
            // 
            // instrCtrlStrip
            // 
            this.instrCtrlStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.instrCtrlStrip, "instrCtrlStrip");
            this.instrCtrlStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.instrCtrlStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblXaxis,
            this.txtXAxis,
            this.toolStripSeparator2,
            this.lblYaxisMax,
            this.txtMaxYaxis,
            this.toolStripSeparator1,
            this.lblYaxisMin,
            this.txtMinYAxis,
            this.toolStripSeparator3,
            this.lblScaleMode,
            this.cmbScale,
            this.toolStripSeparator4,
            this.toolStripCenterMarker,
            this.toolStripSeparator6,
            this.toolStripZoomIn,
            this.toolStripSeparator5,
            this.toolStripZoomOut,
            this.toolStripSeparator7});
            this.instrCtrlStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.instrCtrlStrip.Name = "instrCtrlStrip";
            this.instrCtrlStrip.Stretch = true;
            this.instrCtrlStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.instrCtrlStrip_ItemClicked);
            // 
            // lblXaxis
            // 
            this.lblXaxis.Name = "lblXaxis";
            resources.ApplyResources(this.lblXaxis, "lblXaxis");
            this.lblXaxis.Click += new System.EventHandler(this.toolStripLabel1_Click);
            // 
            // txtXAxis
            // 
            this.txtXAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAxis.Name = "txtXAxis";
            resources.ApplyResources(this.txtXAxis, "txtXAxis");
            this.txtXAxis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtXAxis_KeyPress);
            this.txtXAxis.Click += new System.EventHandler(this.txtXAxis_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // lblYaxisMax
            // 
            this.lblYaxisMax.Name = "lblYaxisMax";
            resources.ApplyResources(this.lblYaxisMax, "lblYaxisMax");
            // 
            // txtMaxYaxis
            // 
            this.txtMaxYaxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMaxYaxis.Name = "txtMaxYaxis";
            resources.ApplyResources(this.txtMaxYaxis, "txtMaxYaxis");
            this.txtMaxYaxis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMaxYaxis_KeyPress);
            this.txtMaxYaxis.Click += new System.EventHandler(this.txtMaxYaxis_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // lblYaxisMin
            // 
            this.lblYaxisMin.Name = "lblYaxisMin";
            resources.ApplyResources(this.lblYaxisMin, "lblYaxisMin");
            // 
            // txtMinYAxis
            // 
            this.txtMinYAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMinYAxis.Name = "txtMinYAxis";
            resources.ApplyResources(this.txtMinYAxis, "txtMinYAxis");
            this.txtMinYAxis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMinYAxis_KeyPress);
            this.txtMinYAxis.Click += new System.EventHandler(this.txtMinYAxis_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // lblScaleMode
            // 
            this.lblScaleMode.Name = "lblScaleMode";
            resources.ApplyResources(this.lblScaleMode, "lblScaleMode");
            // 
            // cmbScale
            // 
            this.cmbScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbScale, "cmbScale");
            this.cmbScale.Items.AddRange(new object[] {
            resources.GetString("cmbScale.Items"),
            resources.GetString("cmbScale.Items1")});
            this.cmbScale.Name = "cmbScale";
            this.cmbScale.SelectedIndexChanged += new System.EventHandler(this.cmbScale_SelectedIndexChanged);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripCenterMarker
            // 
            this.toolStripCenterMarker.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripCenterMarker, "toolStripCenterMarker");
            this.toolStripCenterMarker.Name = "toolStripCenterMarker";
            this.toolStripCenterMarker.Click += new System.EventHandler(this.toolStripCenterMarker_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripZoomIn
            // 
            this.toolStripZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripZoomIn, "toolStripZoomIn");
            this.toolStripZoomIn.Name = "toolStripZoomIn";
            this.toolStripZoomIn.Click += new System.EventHandler(this.toolStripZoomIn_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripZoomOut
            // 
            this.toolStripZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripZoomOut, "toolStripZoomOut");
            this.toolStripZoomOut.Name = "toolStripZoomOut";
            this.toolStripZoomOut.Click += new System.EventHandler(this.toolStripZoomOut_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // spltCntrMenues
            // 
            this.spltCntrMenues.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.spltCntrMenues, "spltCntrMenues");
            this.spltCntrMenues.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spltCntrMenues.Name = "spltCntrMenues";
            // 
            // spltCntrMenues.Panel1
            // 
            this.spltCntrMenues.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.spltCntrMenues.Panel1.Controls.Add(this.ctrlSetupMenu);
            resources.ApplyResources(this.spltCntrMenues.Panel1, "spltCntrMenues.Panel1");
            // 
            // spltCntrMenues.Panel2
            // 
            resources.ApplyResources(this.spltCntrMenues.Panel2, "spltCntrMenues.Panel2");
            this.spltCntrMenues.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.spltCntrMenues.Panel2.Controls.Add(this.ctrlTriggerMenu);
            // 
            // ctrlSetupMenu
            // 
            this.ctrlSetupMenu.AutoAverageType = 0;
            this.ctrlSetupMenu.AutoAvgResolution = -1;
            this.ctrlSetupMenu.AutoAvgSrc = 1;
            this.ctrlSetupMenu.AverageCount = 1;
            this.ctrlSetupMenu.AverageType = 0;
            this.ctrlSetupMenu.BackColor = System.Drawing.Color.Gainsboro;
            this.ctrlSetupMenu.CalFrequency = 0.05D;
            this.ctrlSetupMenu.Chapert = 20D;
            resources.ApplyResources(this.ctrlSetupMenu, "ctrlSetupMenu");
            this.ctrlSetupMenu.DutyCycle = 100D;
            this.ctrlSetupMenu.FenceEnd = 0D;
            this.ctrlSetupMenu.FenceStart = 0D;
            this.ctrlSetupMenu.FixedOffset = 0D;
            this.ctrlSetupMenu.GateEnable = false;
            this.ctrlSetupMenu.GateEnd = 20D;
            this.ctrlSetupMenu.GateStart = 0D;
            this.ctrlSetupMenu.Mode = 0;
            this.ctrlSetupMenu.Name = "ctrlSetupMenu";
            this.ctrlSetupMenu.Range = 0;
            this.ctrlSetupMenu.Relative = 0;
            this.ctrlSetupMenu.ScopeNumPoints = 200;
            this.ctrlSetupMenu.ScopePeriod = 20D;
            this.ctrlSetupMenu.TslotExclusionEnd = 0.02D;
            this.ctrlSetupMenu.TslotExclusionStart = 0.02D;
            this.ctrlSetupMenu.TslotNumSlots = 8;
            this.ctrlSetupMenu.TslotWidth = 10D;
            this.ctrlSetupMenu.Unit = 0;
            this.ctrlSetupMenu.Load += new System.EventHandler(this.ctrlSetupMenu_Load);
            // 
            // ctrlTriggerMenu
            // 
            this.ctrlTriggerMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.ctrlTriggerMenu, "ctrlTriggerMenu");
            this.ctrlTriggerMenu.Name = "ctrlTriggerMenu";
            this.ctrlTriggerMenu.TrigArmType = 3;
            this.ctrlTriggerMenu.TrigDelay = 0D;
            this.ctrlTriggerMenu.TrigEdge = 0;
            this.ctrlTriggerMenu.TrigLevel = 0D;
            this.ctrlTriggerMenu.TrigNoise = 1;
            this.ctrlTriggerMenu.TrigSource = 0;
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackColor = System.Drawing.Color.Gainsboro;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.continuousToolStripMenuItem,
            this.timeSlotToolStripMenuItem,
            this.scopeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.utilitiesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.helpToolStripMenuItem,
            this.ExittoolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // continuousToolStripMenuItem
            // 
            resources.ApplyResources(this.continuousToolStripMenuItem, "continuousToolStripMenuItem");
            this.continuousToolStripMenuItem.BackColor = System.Drawing.Color.Transparent;
            this.continuousToolStripMenuItem.MergeIndex = 1;
            this.continuousToolStripMenuItem.Name = "continuousToolStripMenuItem";
            this.continuousToolStripMenuItem.Click += new System.EventHandler(this.continuousToolStripMenuItem_Click);
            // 
            // timeSlotToolStripMenuItem
            // 
            resources.ApplyResources(this.timeSlotToolStripMenuItem, "timeSlotToolStripMenuItem");
            this.timeSlotToolStripMenuItem.BackColor = System.Drawing.Color.Gainsboro;
            this.timeSlotToolStripMenuItem.CheckOnClick = true;
            this.timeSlotToolStripMenuItem.MergeIndex = 1;
            this.timeSlotToolStripMenuItem.Name = "timeSlotToolStripMenuItem";
            this.timeSlotToolStripMenuItem.Click += new System.EventHandler(this.timeSlotToolStripMenuItem_Click);
            // 
            // scopeToolStripMenuItem
            // 
            resources.ApplyResources(this.scopeToolStripMenuItem, "scopeToolStripMenuItem");
            this.scopeToolStripMenuItem.BackColor = System.Drawing.Color.Gainsboro;
            this.scopeToolStripMenuItem.CheckOnClick = true;
            this.scopeToolStripMenuItem.Name = "scopeToolStripMenuItem";
            this.scopeToolStripMenuItem.Click += new System.EventHandler(this.scopeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMenuItem2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripMenuItem2.Image = global::FalconPowerMeter.Properties.Resources.Copy_of_line1;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Padding = new System.Windows.Forms.Padding(0);
            // 
            // utilitiesToolStripMenuItem
            // 
            resources.ApplyResources(this.utilitiesToolStripMenuItem, "utilitiesToolStripMenuItem");
            this.utilitiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logDataToolStripMenuItem,
            this.zeroToolStripMenuItem,
            this.firmwareUpgradeToolStripMenuItem});
            this.utilitiesToolStripMenuItem.Name = "utilitiesToolStripMenuItem";
            // 
            // logDataToolStripMenuItem
            // 
            this.logDataToolStripMenuItem.Name = "logDataToolStripMenuItem";
            resources.ApplyResources(this.logDataToolStripMenuItem, "logDataToolStripMenuItem");
            this.logDataToolStripMenuItem.Click += new System.EventHandler(this.logDataToolStripMenuItem_Click);
            // 
            // zeroToolStripMenuItem
            // 
            this.zeroToolStripMenuItem.Name = "zeroToolStripMenuItem";
            resources.ApplyResources(this.zeroToolStripMenuItem, "zeroToolStripMenuItem");
            this.zeroToolStripMenuItem.Click += new System.EventHandler(this.zeroToolStripMenuItem_Click);
            // 
            // firmwareUpgradeToolStripMenuItem
            // 
            this.firmwareUpgradeToolStripMenuItem.Name = "firmwareUpgradeToolStripMenuItem";
            resources.ApplyResources(this.firmwareUpgradeToolStripMenuItem, "firmwareUpgradeToolStripMenuItem");
            this.firmwareUpgradeToolStripMenuItem.Click += new System.EventHandler(this.firmwareUpgradeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveRecallSetupToolStripMenuItem1,
            this.resetToFactorySettingsToolStripMenuItem1,
            this.setSensorTimeOutToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // saveRecallSetupToolStripMenuItem1
            // 
            this.saveRecallSetupToolStripMenuItem1.Name = "saveRecallSetupToolStripMenuItem1";
            resources.ApplyResources(this.saveRecallSetupToolStripMenuItem1, "saveRecallSetupToolStripMenuItem1");
            this.saveRecallSetupToolStripMenuItem1.Click += new System.EventHandler(this.saveRecallSetupToolStripMenuItem1_Click);
            // 
            // resetToFactorySettingsToolStripMenuItem1
            // 
            this.resetToFactorySettingsToolStripMenuItem1.Name = "resetToFactorySettingsToolStripMenuItem1";
            resources.ApplyResources(this.resetToFactorySettingsToolStripMenuItem1, "resetToFactorySettingsToolStripMenuItem1");
            this.resetToFactorySettingsToolStripMenuItem1.Click += new System.EventHandler(this.resetToFactorySettingsToolStripMenuItem1_Click);
            // 
            // setSensorTimeOutToolStripMenuItem
            // 
            this.setSensorTimeOutToolStripMenuItem.Name = "setSensorTimeOutToolStripMenuItem";
            resources.ApplyResources(this.setSensorTimeOutToolStripMenuItem, "setSensorTimeOutToolStripMenuItem");
            this.setSensorTimeOutToolStripMenuItem.Click += new System.EventHandler(this.setSensorTimeOutToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsAndIndexToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // contentsAndIndexToolStripMenuItem
            // 
            this.contentsAndIndexToolStripMenuItem.Name = "contentsAndIndexToolStripMenuItem";
            resources.ApplyResources(this.contentsAndIndexToolStripMenuItem, "contentsAndIndexToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // ExittoolStripMenuItem
            // 
            resources.ApplyResources(this.ExittoolStripMenuItem, "ExittoolStripMenuItem");
            this.ExittoolStripMenuItem.Image = global::FalconPowerMeter.Properties.Resources._14;
            this.ExittoolStripMenuItem.Name = "ExittoolStripMenuItem";
            this.ExittoolStripMenuItem.Click += new System.EventHandler(this.ExittoolStripMenuItem_Click);
            // 
            // radioButtonFrameArm
            // 
            resources.ApplyResources(this.radioButtonFrameArm, "radioButtonFrameArm");
            this.radioButtonFrameArm.Name = "radioButtonFrameArm";
            this.radioButtonFrameArm.TabStop = true;
            this.radioButtonFrameArm.UseVisualStyleBackColor = true;
            // 
            // radioButtonSingleArm
            // 
            resources.ApplyResources(this.radioButtonSingleArm, "radioButtonSingleArm");
            this.radioButtonSingleArm.Name = "radioButtonSingleArm";
            this.radioButtonSingleArm.TabStop = true;
            this.radioButtonSingleArm.UseVisualStyleBackColor = true;
            // 
            // radioButtonAutoArm
            // 
            resources.ApplyResources(this.radioButtonAutoArm, "radioButtonAutoArm");
            this.radioButtonAutoArm.Name = "radioButtonAutoArm";
            this.radioButtonAutoArm.TabStop = true;
            this.radioButtonAutoArm.UseVisualStyleBackColor = true;
            // 
            // radioButtonExternalTrigger
            // 
            resources.ApplyResources(this.radioButtonExternalTrigger, "radioButtonExternalTrigger");
            this.radioButtonExternalTrigger.Name = "radioButtonExternalTrigger";
            this.radioButtonExternalTrigger.TabStop = true;
            this.radioButtonExternalTrigger.UseVisualStyleBackColor = true;
            // 
            // radioButtonInternalTrigger
            // 
            resources.ApplyResources(this.radioButtonInternalTrigger, "radioButtonInternalTrigger");
            this.radioButtonInternalTrigger.Name = "radioButtonInternalTrigger";
            this.radioButtonInternalTrigger.TabStop = true;
            this.radioButtonInternalTrigger.UseVisualStyleBackColor = true;
            // 
            // radioButtonContTrigger
            // 
            resources.ApplyResources(this.radioButtonContTrigger, "radioButtonContTrigger");
            this.radioButtonContTrigger.Name = "radioButtonContTrigger";
            this.radioButtonContTrigger.TabStop = true;
            this.radioButtonContTrigger.UseVisualStyleBackColor = true;
            // 
            // externalGraphToolStripMenuItem
            // 
            this.externalGraphToolStripMenuItem.Name = "externalGraphToolStripMenuItem";
            resources.ApplyResources(this.externalGraphToolStripMenuItem, "externalGraphToolStripMenuItem");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Gainsboro;
            this.tableLayoutPanel1.Controls.Add(this.splitContMainDisplay, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.spltCntrMenues, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::FalconPowerMeter.Properties.Resources.rendalor_logo12;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.Load += new System.EventHandler(this.Form1_Load);
            this.MouseEnter += new System.EventHandler(this.Form1_MouseEnter);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.MouseLeave += new System.EventHandler(this.Form1_MouseLeave);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.splitContMainDisplay.Panel1.ResumeLayout(false);
            this.splitContMainDisplay.Panel2.ResumeLayout(false);
            this.splitContMainDisplay.ResumeLayout(false);
            this.splitContDisplays.Panel1.ResumeLayout(false);
            this.splitContDisplays.Panel2.ResumeLayout(false);
            this.splitContDisplays.Panel2.PerformLayout();
            this.splitContDisplays.ResumeLayout(false);
            this.splitContPowerDisplay.Panel1.ResumeLayout(false);
            this.splitContPowerDisplay.Panel2.ResumeLayout(false);
            this.splitContPowerDisplay.ResumeLayout(false);
            this.splitContGraph.Panel1.ResumeLayout(false);
            this.splitContGraph.Panel1.PerformLayout();
            this.splitContGraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.waveForm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xyCursor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XTrigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YTrigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorGateStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorGateEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorFenceStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cursorFenceEnd)).EndInit();
            this.instrCtrlStrip.ResumeLayout(false);
            this.instrCtrlStrip.PerformLayout();
            this.spltCntrMenues.Panel1.ResumeLayout(false);
            this.spltCntrMenues.Panel2.ResumeLayout(false);
            this.spltCntrMenues.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        } // End InitializeComponent

        private System.Windows.Forms.ToolStripMenuItem continuousToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeSlotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scopeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem utilitiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.RadioButton radioButtonFrameArm;
        private System.Windows.Forms.RadioButton radioButtonSingleArm;
        private System.Windows.Forms.RadioButton radioButtonAutoArm;
        private System.Windows.Forms.RadioButton radioButtonExternalTrigger;
        private System.Windows.Forms.RadioButton radioButtonInternalTrigger;
        private System.Windows.Forms.RadioButton radioButtonContTrigger;
        private System.Windows.Forms.ToolStripMenuItem externalGraphToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContMainDisplay;
        private System.Windows.Forms.SplitContainer splitContDisplays;
        private System.Windows.Forms.SplitContainer splitContGraph;
        /// <summary>
        /// Holds waveformPlot1, both axes and all seven cursors.
        /// </summary>
        private NationalInstruments.UI.WindowsForms.WaveformGraph waveForm;
        private NationalInstruments.UI.WaveformPlot waveformPlot1;
        private NationalInstruments.UI.XAxis internalXAxis;
        private NationalInstruments.UI.YAxis internalYAxis;
        private System.Windows.Forms.SplitContainer splitContPowerDisplay;
        /// <summary>
        /// Display 1, whose labels are written by whichever sensor thread holds bit 1.
        /// </summary>
        private DigitalDisplay.Windows.Forms.DigitalDisplay digitalDisplay1;
        /// <summary>
        /// Display 2, which starts in a collapsed panel.
        /// </summary>
        private DigitalDisplay.Windows.Forms.DigitalDisplay digitalDisplay2;
        private System.Windows.Forms.ToolStripMenuItem firmwareUpgradeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zeroToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Marker cursor whose X position is kept across replots and can be centered from the
        /// toolbar.
        /// </summary>
        private NationalInstruments.UI.XYCursor xyCursor1;
        private Falcon.Windows.Forms.FalconTreeView falconTreeView1;
        private NationalInstruments.UI.WindowsForms.InstrumentControlStrip instrCtrlStrip;
        private System.Windows.Forms.ToolStripLabel lblXaxis;
        /// <summary>
        /// Holds the X span that the XAxis property parses.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox txtXAxis;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel lblYaxisMax;
        private System.Windows.Forms.ToolStripTextBox txtMaxYaxis;
        private System.Windows.Forms.ToolStripLabel lblYaxisMin;
        private System.Windows.Forms.ToolStripTextBox txtMinYAxis;
        private System.Windows.Forms.ToolStripLabel lblScaleMode;
        private System.Windows.Forms.ToolStripComboBox cmbScale;
        private System.Windows.Forms.ToolStripButton toolStripZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripZoomOut;
        private System.Windows.Forms.ToolStripMenuItem contentsAndIndexToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        /// <summary>
        /// Red horizontal cursor whose Y position marks the trigger level.
        /// </summary>
        private NationalInstruments.UI.XYCursor XTrigger;
        /// <summary>
        /// Red vertical cursor placed at the magnitude of a negative trigger delay, with its marker
        /// at the top of the Y range.
        /// </summary>
        private NationalInstruments.UI.XYCursor YTrigger;
        /// <summary>
        /// Gate and fence cursors snap to the scope sample grid through UpdateGraphCursor, and the
        /// fence cursors hide when both sit at 0.
        /// </summary>
        private NationalInstruments.UI.XYCursor cursorGateStart;
        private NationalInstruments.UI.XYCursor cursorGateEnd;
        private NationalInstruments.UI.XYCursor cursorFenceStart;
        private NationalInstruments.UI.XYCursor cursorFenceEnd;
        private System.Windows.Forms.ToolStripMenuItem ExittoolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripCenterMarker;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem saveRecallSetupToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem resetToFactorySettingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem setSensorTimeOutToolStripMenuItem;
        /// <summary>
        /// Shows the gated average power in gated scope mode and is hidden otherwise.
        /// </summary>
        public System.Windows.Forms.Label lblAverage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private SplitContainer spltCntrMenues;
        private SetupMenuControl ctrlSetupMenu;
        private TriggerMenuControl ctrlTriggerMenu;
        private System.Windows.Forms.ToolStripMenuItem logDataToolStripMenuItem;

    } // End MainForm

} // End FalconPowerMeter
