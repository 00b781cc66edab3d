using System.Windows.Forms;

namespace FalconPowerMeter
{
    /// <summary>
    /// One full set of measurement settings for a sensor; a new instance carries the defaults given
    /// here.
    /// </summary>
    public class ActiveSettings
    {
        public short selectedTab;

        /// <summary>
        /// Control the mode of the sensor.
        /// </summary>
        public short mode;

        /// <summary>
        /// Time slot start and end exclusions, set from the third and fourth fields of the time
        /// slot command.
        /// </summary>
        public double tsltexs = 0.0;

        public double tsltexe = 0.0;

        public int relative = 0;

        public int avgType = 0;

        public int range = 0;


        public int autoAvgType = 0;

        public bool gateEnable = false;

        public double gatestart = 0.0;

        /// <summary>
        /// Fence bounds come from the third and fourth values of the gate command.
        /// </summary>
        public double fencestart = 0.0;
        public double fenceend = 0.0;
        public double offset = 0.0;
        public int trgsrc = 0;

        public double trgdly= 0.0;
        public double trglvl = 0.0;
        public int trgedg = 0;
        public int unit = 0;

        /// <summary>
        /// Tslt number
        /// </summary>
        public int tsltnum = 8;
        /// <summary>
        /// Time Slot Width
        /// </summary>
        public double tsltwdth = 10.0;
        public double aperture = 20.0;
        public double cwduty = 100.0;
        public double period = 20.0;
        public int numScopePoints = 200;
        public int averages = 1;
        /// <summary>
        /// Auto Average resolution of the sensor
        /// </summary>
        public int autoAvgRes = 2;
        /// <summary>
        /// Auto average Source
        /// </summary>
        public int autoAvgSrc = 1;

        /// <summary>
        /// Frequency setting for the sensor.
        /// </summary>
        public double frequency = 0.05;
        public double gateend = 20.0;
        /// <summary>
        /// 3 is the value the auto trigger command writes, so auto trigger is the default.
        /// </summary>
        public int armtyp = 3;
        public int trgnoise = 1;
    }
}
