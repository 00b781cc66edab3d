using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using Falcon.Windows.Forms;

namespace FalconPowerMeter
{
	/// <summary>
	/// Summary description for MA24016AMenu.
	/// </summary>
	public class MA24016AMenu : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MA24016AMenu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MA24016AMenu";
			this.Size = new System.Drawing.Size(211, 387);
			this.ResumeLayout(false);

		}
		#endregion

		public MA24016AMenu()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
	}

	/// <summary>
	/// Command codes run 1 to 46 with no gaps, and each value must stay unique. Sample counts are
	/// bounded to the range 1 to 65000.
	/// </summary>
	class MessageCodesController
	{

		// command codes
		private const int MAX_SAMPLES   = 65000;
		private const int MIN_SAMPLES   = 1;
		private const int CHMOD         = 1;
		private const int CHOLD         = 2;
		private const int CHAPERT       = 3;
		private const int BUFFLEN       = 4;
		private const int AUTORNG       = 5;
		private const int SETRNG        = 6;
		private const int TWKRNG        = 7;
		private const int CHRES         = 8;
		private const int TSLTNUM       = 9;
		private const int TSLTWDTH      = 10;
		private const int TSLTEXS       = 11;
		private const int TSLTEXE       = 12;
		private const int COLPRD        = 13;
		private const int TIMSTP        = 14;
		private const int AVGTYP        = 15;
		private const int AUTOAVGMOD    = 16;
		private const int AVGCNT        = 17;
		private const int TRCCNT        = 18;
		private const int AUTOAVG       = 19;
		private const int AUTOAVGSRC    = 20;
		private const int AUTOAVGRES    = 21;
		private const int AUTOAVGSNR    = 22;
		private const int TRGSRC        = 23;
		private const int TRGARMTYP     = 24;
		private const int TRGLVL        = 25;
		private const int TRGEDG        = 26;
		private const int TRGDLY        = 27;
		private const int TRGFLEV       = 28;
		private const int TRGFTIM       = 29;
		private const int TRGHLDOFF     = 30;
		private const int TRGSTLDLY     = 31;
		private const int TRGNOISE      = 32;
		private const int CWDUTY        = 33;
		private const int CWREL         = 34;
		private const int FIXOFF        = 35;
		private const int FREQ          = 36;
		private const int CFCAL         = 37;
		private const int CHUNIT        = 38;
		private const int OFFTBL        = 39;
		private const int CFTBLNUM      = 40;
		private const int TRGSWLVL      = 41;
		private const int SAVE          = 42;
		private const int RECALL        = 43;
		private const int EAVG          = 44;
		private const int PAGEREAD      = 45;
		private const int PAGEWRITE		= 46;
	



	}

	/// <summary>
	/// Each sensor id owns two queues, main to sensor and sensor to main, and each queue has its
	/// own lock object. The lists that hold them are guarded by ListLock, taken first, because
	/// sensors are added and removed while other threads use their queues. All panels share one
	/// queue to main, guarded by UserControlLock.
	/// </summary>
	public class Qcontroller
	{
		// queue locking between Main, the sensors and the UserControls

		private static object UserControlLock = new object();  //object declaraion only once
		private static object ListLock = new object();
		private static Queue<object> userCtrlToMainQueue = new Queue<object> ();

		private static SortedList<int, object> mainToSensorQLockList = new SortedList<int, object>();
		private static SortedList<int, Queue<object>> mainToSensorQList = new SortedList<int, Queue<object>>();
		private static SortedList<int, object> sensorToMainQLockList = new SortedList<int, object>();
		private static SortedList<int, Queue<object>> sensorToMainQList = new SortedList<int, Queue<object>>();

		/// <summary>
		/// Ids must be unique, because SortedList.Add throws ArgumentException on a duplicate key.
		/// </summary>
		public static void Add( int id )
		{
			lock (ListLock)
			{
				mainToSensorQLockList.Add( id, new object() );
				mainToSensorQList.Add( id, new Queue<object> () );
				sensorToMainQLockList.Add( id, new object() );
				sensorToMainQList.Add( id, new Queue<object> () );
			}
		}

		/// <summary>
		/// Removing an id that was never added does nothing, because SortedList.Remove returns
		/// quietly.
		/// </summary>
		public static void Remove( int id )
		{
			lock (ListLock)
			{
				mainToSensorQList.Remove( id );
				mainToSensorQLockList.Remove( id );
				sensorToMainQLockList.Remove( id );
				sensorToMainQList.Remove( id );
			}
		}

		/// <summary>
		/// The same request instance is placed in every sensor's queue. With no sensors registered,
		/// nothing is sent.
		/// </summary>
		public static void BroadcastRequestToAllSensors( object request )
		{
			LogForm.LogStatement( "Broadcasting to All sensors" );
			lock (ListLock)
			{
				IList<int> keys = mainToSensorQList.Keys;
				foreach(int id in keys) {
					EnqueueToSensor( id, request );
				}
			}
		}

		/// <summary> 
		/// Queue a request to the sensor
		/// </summary>
		public static int EnqueueToSensor( int id, object request )
		{
			int retCode;

			// Any failure, including an unregistered id, is caught and reported as -1; success
			// returns 1.
			try
			{
				lock (ListLock)
				{
					object threadLock = mainToSensorQLockList[id];
					lock(threadLock) {
						mainToSensorQList[id].Enqueue( request );
					}
				}
				retCode = 1;
			}
			catch(Exception)
			{
				LogForm.LogStatement("No sensor detected!");
				retCode = -1;
			}

			return retCode;
		}


		/// <summary> 
		/// Queue a response to the main form
		/// </summary>
		public static void EnqueueToMain( int id, object request )
		{
			// An unregistered id is not caught here, and the indexer throws KeyNotFoundException.
			lock (ListLock)
			{
				object threadLock = sensorToMainQLockList[id];
				lock(threadLock) 
				{
					sensorToMainQList[id].Enqueue(request);
				}
			}

		}

		/// <summary> 
		/// Dequeue a request from the main form 
		/// </summary>
		public static object DequeueFromMain( int id )
		{
			object response ;
			lock (ListLock)
			{
				object threadLock = mainToSensorQLockList[id];

				// Returns null when nothing is waiting, so a queued null reads the same as an
				// empty queue.
				lock(threadLock) {		// lock if any other thread is accessing
					if( mainToSensorQList[id].Count > 0 ) {
						response = mainToSensorQList[id].Dequeue();
					}
					else {
						response = null;
					}
				}
			}
			return response;
		}

		/// <summary> 
		/// Dequeue a response from the sensor
		/// </summary>
		public static object DequeueFromSensor( int id )
		{
			object response ;
			lock (ListLock)
			{
				object threadLock = sensorToMainQLockList[id];	
				// Returns null when nothing is waiting; an unregistered id throws
				// KeyNotFoundException.
				lock(threadLock) {
					if(sensorToMainQList[id].Count > 0 ) {
						response = sensorToMainQList[id].Dequeue();
					}
					else {
						response = null;
					}
				}
			}
			return response;

		}


		// *********************** Methods for queueing to/from Main to/from UserControls ************************//

		// gets lock to enqueue Usercontrol request to main

		public static void EnqueueUserControlsToMain(object newItem)
		{
			lock (UserControlLock)
			{
				userCtrlToMainQueue.Enqueue(newItem);
			}
		}


		//This static class method gets invoked by main thread in USerControls to dequeue messages

		public static object DequeueUserControlsToMain( )
		{
			object response ;

			// Returns null when the shared panel queue is empty.
			lock(UserControlLock) {		// lock if any other thread is accessing
				if( userCtrlToMainQueue.Count > 0 ) {
						response = userCtrlToMainQueue.Dequeue();
					}
					else {
						response = null;
					}
				}
			
			return response;
		}

	}

	/// <summary>
	/// myDisplay records which outputs are taken across all sensors. Each sensor keeps its own
	/// flags built from the same masks.
	/// </summary>
	public class Display
	{
		public static BitVector32 myDisplay = new BitVector32(0);
		
		/// <summary>
		/// The masks come out as 1, 2, 4 and 8 in declaration order, so reordering these lines
		/// changes every bit.
		/// </summary>
		public static int Display1  = BitVector32.CreateMask();
		public static int Display2	= BitVector32.CreateMask( Display1 );
		public static int intGraph	= BitVector32.CreateMask( Display2 );
		public static int extGraph	= BitVector32.CreateMask( intGraph );

		static MainForm.cmdParam displayCmds = new MainForm.cmdParam();
		/// <summary>
		/// These codes go to sensors in cmdCode to move ownership of a display or graph.
		/// </summary>
		public static uint RELEASE_DISPLAY_1		= 0xD0;
		public static uint RELEASE_DISPLAY_2		= 0xD1;
		public static uint ASSIGN_DISPLAY_1			= 0xD2;
		public static uint ASSIGN_DISPLAY_2			= 0xD3;
		public static uint RELEASE_INTERNAL_GRAPH	= 0xD4;
		public static uint ASSIGN_INTERNAL_GRAPH	= 0xD5;
		public static uint RELEASE_EXTERNAL_GRAPH	= 0xD6;
		public static uint ASSIGN_EXTERNAL_GRAPH	= 0xD7;
		
		//Method for sensor objects to request the use of the available displays.
		public static BitVector32 RequestDisplayFlags( object requestingObject, BitVector32 myFlags )
		{
			// Returns the shared occupancy as it is; neither argument is read.
			return myDisplay;	
		}

		//Releases any displays that the sensor has request but no longer needs.
		public static BitVector32 ReleaseDisplayFlags (BitVector32 myFlags)
		{
			LogForm.LogStatement("Before Release: " + myDisplay.ToString());
			// Clears at most one display, Display1 before Display2. BitVector32 is a struct, so
			// the change to myFlags stays local, and the caller gets back only the shared state.
			if (myFlags[Display1])
			{
				myDisplay[Display1] = false;
				myFlags[Display1] = false;
			}
			else if (myFlags[Display2])
			{
				myDisplay[Display2] = false;
				myFlags[Display2] = false;
			}
			LogForm.LogStatement("After Release: " + myDisplay.ToString());
			return myDisplay;
		}

		//If a sensor objects requested a display but no longer has use of one, use this method to automatically assign one if available.
		public static BitVector32 AssignAvailableDisplayFlags(BitVector32 myFlags)
		{
			LogForm.LogStatement("Before Assignment: " + myDisplay.ToString());
			// Takes Display1 if it is free, otherwise Display2. When both are in use the flags
			// come back unchanged. The shared state changes either way, so the caller must keep
			// the returned flags.
			if (! myDisplay[Display1])
			{
				myDisplay[Display1] = true;
				myFlags[Display1] = true;
			}
			else if (! myDisplay[Display2])
			{
				myDisplay[Display2] = true;
				myFlags[Display2] = true;
			}
			LogForm.LogStatement("After Assignment: " + myDisplay.ToString());
			return myFlags;
		}

		//If a sensor requests that it be assigned a display and that display is currently in use, this method should be used
		//to switch ownership to the requesting sensor.  (LIFO behavior as in before).
		public static void IssueDisplayOwnershipSwitchRequest(int id, BitVector32 newFlags)
		{			
			// Parameters are cleared so that only cmdCode carries meaning in these ownership
			// commands.
			displayCmds.doubleParam = 0;
			displayCmds.integerParam = 0;
			displayCmds.stringParam = "";
			// Only the first set flag is served, checked in the order Display1, Display2, internal
			// graph, external graph. The broadcast reaches the requesting sensor too.
			if (newFlags[Display1])
			{
				//"LIFO"
				displayCmds.cmdCode = RELEASE_DISPLAY_1;
				// Every sensor drops Display1 first. The requester then gives up Display2 before
				// taking Display1, so it ends up owning Display1 alone.
				Qcontroller.BroadcastRequestToAllSensors(displayCmds);
				System.Threading.Thread.Sleep(50);
				displayCmds.cmdCode = RELEASE_DISPLAY_2;
				Qcontroller.EnqueueToSensor(id, displayCmds);
				System.Threading.Thread.Sleep(10);
				displayCmds.cmdCode = ASSIGN_DISPLAY_1;
				Qcontroller.EnqueueToSensor(id, displayCmds);
				System.Threading.Thread.Sleep(10);
			}
			else if (newFlags[Display2])
			{
				//"LIFO"
				displayCmds.cmdCode = RELEASE_DISPLAY_2;
				// This mirrors the Display1 case: everyone drops Display2, and the requester
				// releases Display1 and takes Display2.
				Qcontroller.BroadcastRequestToAllSensors(displayCmds);
				System.Threading.Thread.Sleep(50);
				displayCmds.cmdCode = RELEASE_DISPLAY_1;
				Qcontroller.EnqueueToSensor(id, displayCmds);
				System.Threading.Thread.Sleep(10);
				displayCmds.cmdCode = ASSIGN_DISPLAY_2;
				Qcontroller.EnqueueToSensor(id, displayCmds);
				System.Threading.Thread.Sleep(10);
			}
			else if (newFlags[intGraph])
			{
				//"FIFO"
				displayCmds.cmdCode = RELEASE_INTERNAL_GRAPH;
				// A graph has no second slot, so every sensor releases it and only the requester
				// is assigned it.
				Qcontroller.BroadcastRequestToAllSensors(displayCmds);
				System.Threading.Thread.Sleep(50);
				displayCmds.cmdCode = ASSIGN_INTERNAL_GRAPH;
				Qcontroller.EnqueueToSensor(id, displayCmds);
				System.Threading.Thread.Sleep(10);
			}
			else if (newFlags[extGraph])
			{
				//"FIFO"
				displayCmds.cmdCode = RELEASE_EXTERNAL_GRAPH;
				Qcontroller.BroadcastRequestToAllSensors(displayCmds);
				System.Threading.Thread.Sleep(50);				
				displayCmds.cmdCode = ASSIGN_EXTERNAL_GRAPH;
				Qcontroller.EnqueueToSensor(id, displayCmds);
				System.Threading.Thread.Sleep(10);
			}
		}

		//Releasing the External Graph form this method, which can possibly be called from MainForm if the form is closed while this function is being used.
		public static void ReleaseExternalGraph()
		{		
			// This can run while no switch request is in progress, so the parameters are reset
			// here as well.
			displayCmds.doubleParam = 0;
			displayCmds.integerParam = 0;
			displayCmds.stringParam = "";
			LogForm.LogStatement("External Graph Released.");
			displayCmds.cmdCode = RELEASE_EXTERNAL_GRAPH;
			Qcontroller.BroadcastRequestToAllSensors(displayCmds);

		}

		//Method for the sensor to change it's own internal graph settings based on a Mode Change.
		public static void ChangeInternalGraphMainSettings(int basedOnMode)
		{			
			LogForm.LogStatement("Internal Graph Updated with Mode Change");				
		}

	}
}
