using System.Collections.Specialized;

namespace FalconPowerMeter
{
    /// <summary>
    /// Command codes that the UI queues to a sensor thread; each is one of MA24118A's codes, so
    /// that the thread, CommandManager and SettingsStorage read the same value.
    /// </summary>
    public class Port
    {
        public const uint PORT_MODE             = MA24118A.CHMOD;
        public const uint PORT_TRIGGER_SOURCE   = MA24118A.TRGSRC;
        public const uint PORT_TRIGGER_LEVEL    = MA24118A.TRGLVL;
        public const uint PORT_TRIGGER_DELAY    = MA24118A.TRGDLY;
        public const uint PORT_AVERAGE          = MA24118A.AVGCNT;
        public const uint PORT_AUTO_AVERAGE     = MA24118A.AUTOAVG;
        public const uint PORT_FREQUENCY_CAL    = MA24118A.FREQ;
        public const uint PORT_RELATIVE         = MA24118A.CWREL;
        public const uint PORT_DATA_LOGGING     = MA24118A.DATALOG;
        public const uint PORT_GATE_ENABLE      = MA24118A.GENABLE;
        public const uint PORT_GATE_PARAM       = MA24118A.GATEPARAMS;
        public const uint ZERO                  = MA24118A.ZERO;
        public const uint SAVE_FACTORY_SETTINGS = MA24118A.SAVE;
        // integerParam 0 is the factory reset (Recall(0) sends RST); 1 to 10 recall a slot.
        public const uint RESET_FACTORY_SETTINGS = MA24118A.RECALL;
        public const uint BOOTLOADER            = MA24118A.UPGRADE;
        public const uint SHUTDOWN              = MA24118A.KILL;
    }

    /// <summary>
    /// Graph toolbar codes; MainForm's graph handler takes the literal 1 for the Y limits.
    /// </summary>
    public class GraphPlot
    {
        public const uint PORT_AXIS_RANGE = 0;
        public const uint PORT_TIME_SPAN  = 2;
    }

    public delegate BitVector32 DisplayDelegate(BitVector32 myFlags);
    public delegate BitVector32 RequestDelegate(object requestingObject, BitVector32 myFlags);
}
