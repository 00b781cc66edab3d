/*
 * Runs the MA24118A and MA24106A drivers against a StandInSensor. Each test gets a fresh
 * StandInSensor and an opened MA24118A on its port. Raw writes a line directly to the serial port
 * and reads one reply, which lets a test put the sensor into a state before the driver reads it
 * back. InGerman runs a step under de-DE, where the decimal separator is a comma, to check that
 * reading replies does not depend on the thread's culture. Results are read both from the driver's
 * return strings and from the static MainForm.ActiveSensorSettings, which the constructor resets.
 * Dispose closes the driver's port before disposing the StandInSensor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FalconPowerMeter.Tests
{
    /// <summary>
    /// MA24118A against the stand-in sensor over a pseudo-terminal.
    /// </summary>
    public class SensorTests : IDisposable
    {
        readonly StandInSensor standIn;
        readonly MA24118A sensor;

        public SensorTests()
        {
            MainForm.ActiveSensorSettings = new ActiveSettings();
            standIn = new StandInSensor();
            sensor = Open(standIn.Port);
        }

        public void Dispose()
        {
            sensor.SerialConnectionClose();
            standIn.Dispose();
        }

        static MA24118A Open(string port)
        {
            // The constructor is given only the port name. The port is opened here through
            // serialPortControl.
            MA24118A sensor = new MA24118A(port);
            sensor.serialPortControl.Open();
            return sensor;
        }

        string Raw(string line)
        {
            // ReadLine blocks until the reply line arrives or the port's ReadTimeout expires.
            sensor.serialPortControl.WriteLine(line);
            return sensor.serialPortControl.ReadLine();
        }

        static MainForm.cmdParam Command(uint code, int integerParam = 0, double doubleParam = 0, string stringParam = "")
        {
            return new MainForm.cmdParam { cmdCode = code, integerParam = integerParam, doubleParam = doubleParam, stringParam = stringParam };
        }

        /// <summary>
        /// Runs an action on this thread under a culture whose decimal separator is a comma.
        /// </summary>
        static void InGerman(Action action)
        {
            // The culture is saved first and restored in finally, so a failed assertion inside the
            // action still leaves the thread's culture unchanged.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void GetAllSettingsFillsTheActiveSettings()
        {
            Assert.Equal("OK", Raw("CHMOD 2"));
            Raw("SCOPEPARAMS 10,100");
            Raw("TSLTPARAMS 4,2.5,0.1,0.2");
            Raw("GATEPARAMS 1,9,2,3");
            Raw("TRGLVL -7.5");

            // GetAllSettings reads back what the Raw lines set, and it also fills the driver's own
            // fields, such as nSlots.
            Assert.Equal("OK", sensor.GetAllSettings());
            ActiveSettings s = MainForm.ActiveSensorSettings;
            Assert.Equal(2, s.mode);
            Assert.Equal(10, s.period);
            Assert.Equal(100, s.numScopePoints);
            Assert.Equal(4, s.tsltnum);
            Assert.Equal(2.5, s.tsltwdth);
            Assert.Equal(9, s.gateend);
            Assert.Equal(-7.5, s.trglvl);
            Assert.Equal(4, sensor.nSlots);

            Raw("SCOPEPARAMS 0.5,100");
            InGerman(() => Assert.Equal("OK", sensor.GetAllSettings()));
            // Under de-DE, a reply of 0.5 still parses to 0.5, so the driver does not parse
            // replies with the thread's culture.
            Assert.Equal(0.5, sensor.dblScopePeriod);
        }

        [Fact]
        public void RequestPowerReadsThePowerAndTheStatusBehindAnE()
        {
            double power = double.Parse(sensor.RequestPower());
            Assert.InRange(power, -20.1, -19.9);
            // At -20 the status after the E is 0. A StandInSensor made with 25 reports that power
            // with status 16.
            Assert.Equal(0, sensor.status);

            using (StandInSensor overRange = new StandInSensor(25))
            {
                MA24118A hot = Open(overRange.Port);
                Assert.InRange(double.Parse(hot.RequestPower()), 24.9, 25.1);
                Assert.Equal(16, hot.status);
                hot.SerialConnectionClose();
            }
        }

        [Fact]
        public void CommandManagerStoresASettingOnlyWhenTheSensorAnswersOK()
        {
            Assert.Equal("OK", sensor.CommandManager(Command(MA24118A.AVGCNT, 4)));
            Assert.Equal(4, MainForm.ActiveSensorSettings.averages);
            Assert.Equal(4, sensor.nAverages);

            // An average count of 0 is not answered with OK, so neither ActiveSensorSettings nor
            // nAverages is changed. PAGEWRITE with 3 returns the text Default Error.
            Assert.NotEqual("OK", sensor.CommandManager(Command(MA24118A.AVGCNT, 0)));
            Assert.Equal(4, MainForm.ActiveSensorSettings.averages);
            Assert.Equal("Default Error", sensor.CommandManager(Command(MA24118A.PAGEWRITE, 3)));
        }

        [Fact]
        public void DataLoggingWritesTheHeaderAndEveryReadingAtFullSpeed()
        {
            string file = Path.GetTempFileName();
            // ReadIDN comes first so the log header can name the model.
            sensor.ReadIDN();
            // In DATALOG, a double of 1 starts logging and 0 stops it. The integer is the sample
            // interval in seconds, and 0 means full speed.
            sensor.CommandManager(Command(MA24118A.DATALOG, 0, 1, file));
            sensor.RequestPower();
            sensor.RequestPower();
            sensor.CommandManager(Command(MA24118A.DATALOG, 0, 0, file));

            string[] lines = File.ReadAllLines(file);
            Assert.Equal("Initial setup information", lines[0]);
            Assert.Equal("Sensor Model, MA24118A", lines[1]);
            Assert.Equal("Sample Interval, Full Speed", lines[5]);
            // The header takes 7 lines and each reading adds one: 7 + 2 = 9.
            Assert.Equal(9, lines.Length);
            Assert.EndsWith(" ,dBm", lines[8]);
            Assert.True(sensor.bLogging == false);

            // A log that is never stopped, as when the program exits, keeps every point.
            sensor.CommandManager(Command(MA24118A.DATALOG, 0, 1, file));
            sensor.RequestPower();
            // After a restart the file holds 8 lines, the header plus one reading, so a new log
            // starts the file again. The reading is already on disk before any stop.
            Assert.Equal(8, File.ReadAllLines(file).Length);

            // A file that cannot be made: the sensor goes on reading, and logging is off.
            Assert.NotEqual("OK", sensor.CommandManager(Command(MA24118A.DATALOG, 0, 1, Path.Combine(file + ".missing", "log.csv"))));
            Assert.InRange(double.Parse(sensor.RequestPower()), -20.1, -19.9);
            Assert.False(sensor.bLogging);
        }

        [Fact]
        public void DataLoggingEverySixtySecondsWritesTheFirstReadingAndNotOneRightAfter()
        {
            string file = Path.GetTempFileName();
            sensor.CommandManager(Command(MA24118A.DATALOG, 60, 1, file));
            sensor.RequestPower();
            sensor.RequestPower();
            sensor.CommandManager(Command(MA24118A.DATALOG, 0, 0, file));

            string[] lines = File.ReadAllLines(file);
            Assert.Equal("Sample Interval, 60secs", lines[5]);
            // At 60 seconds, the first reading is written and the one right after it is skipped: 7
            // + 1 = 8 lines.
            Assert.Equal(8, lines.Length);
            Assert.EndsWith(" ,dBm", lines[7]);
        }

        [Fact]
        public void SaveThenRecallRestoresASlotAndAnEmptySlotIsRefused()
        {
            Assert.Equal("OK", sensor.CommandManager(Command(Port.SAVE_FACTORY_SETTINGS, 3)));
            sensor.CommandManager(Command(Port.PORT_MODE, 1));
            Assert.Equal("OK", sensor.CommandManager(Command(Port.RESET_FACTORY_SETTINGS, 3)));
            sensor.GetAllSettings();
            // Slot 3 was saved while the mode was 0. Recalling it undoes the change to mode 1.
            Assert.Equal(0, sensor.mode);

            // Slot 5 was never saved, so recalling it is refused.
            Assert.NotEqual("OK", sensor.CommandManager(Command(Port.RESET_FACTORY_SETTINGS, 5)));
        }

        [Fact]
        public void CommandsThatRetryGiveUpWhenTheSensorStopsAnswering()
        {
            // A 100 ms read timeout combined with a paused StandInSensor makes every read time out
            // quickly.
            sensor.serialPortControl.ReadTimeout = 100;
            standIn.Pause(true);
            try
            {
                Func<uint, int, string> within = (code, integerParam) =>
                {
                    // Each command runs on a task with a 20-second limit, so a command that loops
                    // forever fails its assertion instead of blocking the whole run.
                    Task<string> run = Task.Run(() => sensor.CommandManager(Command(code, integerParam)));
                    Assert.True(run.Wait(20000), "command " + code + " hangs");
                    return run.Result;
                };
                Assert.NotEqual("OK", within(MA24118A.UPGRADE, 0));
                Assert.Equal("Again", within(MA24118A.ABORTTRG, 0));
                Assert.Equal("OK", within(MA24118A.KILL, 3));
                within(MA24118A.TRGARMTYP, 3);
                // After the sensor stops answering, imAlive is false.
                Assert.False(sensor.imAlive);
            }
            finally
            {
                standIn.Pause(false);
            }
        }

        [Fact]
        public void TheFirstDriverReadsPowerUnderACommaCultureAndClosesOnceOrTwice()
        {
            // The MA24118A's connection is closed first so that the MA24106A can open the same
            // port.
            sensor.SerialConnectionClose();
            MA24106A first = new MA24106A(standIn.Port);
            Assert.True(first.SerialConnectionOpen());
            // The power reply from this driver has a space after the number, so only the first
            // word is parsed.
            InGerman(() => Assert.InRange(double.Parse(first.RequestPower().Split(' ')[0]), -20.1, -19.9));
            Assert.True(first.SerialConnectionClose());
            // A second close returns false, since the connection is already closed.
            Assert.False(first.SerialConnectionClose());
        }
    }
}
