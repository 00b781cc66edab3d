// Stand-in for the USB power sensor (a device, so not rebuilt): it answers MA24118A's line
// protocol on its standard input and output, which stubs/sensor.sh joins to a pseudo-terminal
// with socat. Its readings come from a signal it computes: the level given when it starts, in
// dBm, with a little noise. Usage: Sensor.exe [LEVEL_DBM [SERIAL]]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace SensorStandIn
{
    class Sensor
    {
        // What the sensor holds after RST; GetAllSettings and CommandManager read and set these.
        static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "CHMOD", "0" }, { "CHAPERT", "20" }, { "CWDUTY", "100" }, { "CWREL", "0" },
            { "TSLTPARAMS", "8,10,0.02,0.02" }, { "SCOPEPARAMS", "20,200" }, { "FREQ", "0.05" },
            { "AVGCNT", "1" }, { "AVGTYP", "0" }, { "AUTOAVG", "0" }, { "AUTOAVGRES", "2" },
            { "AUTOAVGSRC", "1" }, { "GATEPARAMS", "0,20,0,0" }, { "SETRNG", "0" }, { "GENABLE", "0" },
            { "TRGSRC", "0" }, { "TRGARMTYP", "3" }, { "TRGLVL", "0" }, { "TRGDLY", "0" },
            { "TRGNOISE", "1" }, { "TRGEDG", "0" }, { "TRGFLEV", "0" }, { "TRGFTIM", "0" },
            { "TRGHLDOFF", "0" }, { "TRGSTLDLY", "0" }, { "CHOLD", "0" }
        };
        // The top of range 1: above it the status says "Range 1 over range" (bit 16).
        const double MaxLevel = 20;

        readonly object sync = new object();
        readonly Dictionary<string, string> settings = new Dictionary<string, string>(Defaults);
        readonly Dictionary<string, Dictionary<string, string>> slots = new Dictionary<string, Dictionary<string, string>>();
        readonly Random random = new Random();
        readonly TextWriter output;
        readonly double level;
        readonly string serial;
        double reference;

        Sensor(double level, string serial, TextWriter output)
        {
            this.level = level;
            this.serial = serial;
            this.output = output;
        }

        static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            double level = args.Length > 0 ? double.Parse(args[0]) : -20;
            string serial = args.Length > 1 ? args[1] : "12340";
            StreamWriter output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true, NewLine = "\n" };
            Sensor sensor = new Sensor(level, serial, output);
            new Thread(sensor.Trigger) { IsBackground = true }.Start();
            TextReader input = new StreamReader(Console.OpenStandardInput());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string reply;
                lock (sensor.sync)
                {
                    reply = sensor.Answer(line.Trim('\r', '\0', ' '));
                }
                if (reply != null)
                {
                    sensor.Send(reply);
                }
            }
        }

        void Send(string line)
        {
            lock (output)
            {
                output.WriteLine(line);
            }
        }

        /// <summary>
        /// The reply to one command line, or null for the commands that have none.
        /// </summary>
        string Answer(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string name = words[0];
            string value = words.Length > 1 ? words[1].Trim() : null;
            switch (name)
            {
                case "IDN?":
                    return "StandIn,MA24118A," + serial + ",M" + serial + ",1.00";
                case "PWR?":
                    double power = Power() - (settings["CWREL"] == "1" ? reference : 0);
                    return (Status() != 0 ? "e" : "") + power.ToString("0.000");
                case "STATUS?":
                    return Status().ToString();
                case "RDBUF":
                    return (Status() != 0 ? "e" : "") + Buffer();
                case "ZERO":
                    return "OK";
                case "ABT":
                    settings["TRGARMTYP"] = "3";
                    return "OK";
                case "SAVE":
                    slots[value] = new Dictionary<string, string>(settings);
                    return "OK";
                case "RECALL":
                    if (value == null || !slots.ContainsKey(value)) return "ERR";
                    Restore(slots[value]);
                    return "OK";
                case "RST":
                    Restore(Defaults);
                    return null;
                case "START":
                case "STOP":
                case "UPGRADE":
                    return null;
            }
            if (name.EndsWith("?") && settings.ContainsKey(name.TrimEnd('?')))
            {
                return settings[name.TrimEnd('?')];
            }
            // Sample counts are bounded to 1 to 65000.
            if (name == "AVGCNT" && !(int.TryParse(value, out int count) && count >= 1 && count <= 65000))
            {
                return "ERR";
            }
            if (value != null && settings.ContainsKey(name))
            {
                settings[name] = value;
                // Relative readings are taken against the power at the moment relative mode is set.
                if (name == "CWREL" && value == "1") reference = Power();
                return "OK";
            }
            return "ERR";
        }

        void Restore(Dictionary<string, string> saved)
        {
            foreach (KeyValuePair<string, string> setting in saved)
                settings[setting.Key] = setting.Value;
        }

        double Number(string name, int field)
        {
            return double.Parse(settings[name].Split(',')[field]);
        }

        double Power()
        {
            return level + (random.NextDouble() - 0.5) * 0.1;
        }

        int Status()
        {
            return level > MaxLevel ? 16 : 0;
        }

        /// <summary>
        /// "$," and the samples in mW, each followed by ',': one per slot in time-slot mode, one
        /// per point in scope mode, where gating adds the gated average as the 10 last characters.
        /// </summary>
        string Buffer()
        {
            int mode = (int)Number("CHMOD", 0);
            int count = mode == 1 ? (int)Number("TSLTPARAMS", 0) : mode == 2 ? (int)Number("SCOPEPARAMS", 1) : 1;
            double[] samples = new double[Math.Max(count, 1)];
            for (int i = 0; i < samples.Length; i++)
                samples[i] = Math.Pow(10, Power() / 10);
            string line = "$," + string.Concat(samples.Select(s => s.ToString("0.######E+00") + ","));
            if (mode == 2 && settings["GENABLE"] == "1")
            {
                double period = Number("SCOPEPARAMS", 0);
                double gateStart = Number("GATEPARAMS", 0), gateEnd = Number("GATEPARAMS", 1);
                double fenceStart = Number("GATEPARAMS", 2), fenceEnd = Number("GATEPARAMS", 3);
                List<double> gated = new List<double>();
                for (int i = 0; i < samples.Length; i++)
                {
                    double t = (i + 0.5) * period / samples.Length;
                    if (t >= gateStart && t <= gateEnd && !(fenceEnd > fenceStart && t >= fenceStart && t <= fenceEnd))
                        gated.Add(samples[i]);
                }
                line += (gated.Count > 0 ? gated.Average() : 0).ToString("0.0000E+00");
            }
            return line;
        }

        /// <summary>
        /// While the trigger source is internal or external and the sensor is armed (auto,
        /// single or multi), it sends a buffer line at each trigger; single arming then goes to
        /// standby. The internal trigger comes when the signal is at or past the level on the
        /// chosen edge; no external trigger is wired to the stand-in.
        /// </summary>
        void Trigger()
        {
            while (true)
            {
                int frame;
                string line = null;
                lock (sync)
                {
                    int mode = (int)Number("CHMOD", 0);
                    double ms = mode == 2 ? Number("SCOPEPARAMS", 0) : mode == 1 ? Number("TSLTPARAMS", 0) * Number("TSLTPARAMS", 1) : Number("CHAPERT", 0);
                    frame = (int)Math.Max(100, ms + Math.Max(0, Number("TRGDLY", 0)));
                    int arm = (int)Number("TRGARMTYP", 0);
                    double power = Power(), trigger = Number("TRGLVL", 0);
                    bool fired = settings["TRGSRC"] == "1" && (settings["TRGEDG"] == "0" ? power >= trigger : power <= trigger);
                    if (fired && arm >= 0 && arm <= 2)
                    {
                        line = (Status() != 0 ? "e" + Status() : "") + Buffer();
                        if (arm == 1) settings["TRGARMTYP"] = "3";
                    }
                }
                if (line != null) Send(line);
                Thread.Sleep(frame);
            }
        }
    }
}
