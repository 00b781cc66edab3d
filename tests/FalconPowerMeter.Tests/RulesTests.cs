/*
 * Checks static helpers that need no form: Qcontroller's per-sensor queues, both alone and while
 * another thread adds and removes a sensor; Display handing out and taking back display flags; and
 * SettingsStorage parsing commands into the shared ActiveSettings. These are static and shared
 * across the test run, so each test undoes its changes by removing its sensors or clearing
 * Display.myDisplay. Sensors 7 and 8 are used so that these tests stay clear of sensor 0.
 */
using System;
using System.Collections.Specialized;
using System.Threading;
using Xunit;

namespace FalconPowerMeter.Tests
{
    public class RulesTests
    {
        [Fact]
        public void QcontrollerKeepsEachSensorsQueueInOrderAndRefusesUnknownSensors()
        {
            Qcontroller.Add(7);
            Qcontroller.Add(8);
            try
            {
                // EnqueueToSensor returns 1 when a registered sensor takes the item and -1 for an
                // unknown sensor such as 9.
                Assert.Equal(1, Qcontroller.EnqueueToSensor(7, "first"));
                Qcontroller.EnqueueToSensor(7, "second");
                Qcontroller.BroadcastRequestToAllSensors("all");
                Assert.Equal(-1, Qcontroller.EnqueueToSensor(9, "nobody"));

                Assert.Equal("first", Qcontroller.DequeueFromMain(7));
                Assert.Equal("second", Qcontroller.DequeueFromMain(7));
                // The broadcast arrives after the two items queued to sensor 7 before it, and it
                // also reaches sensor 8.
                Assert.Equal("all", Qcontroller.DequeueFromMain(7));
                Assert.Null(Qcontroller.DequeueFromMain(7));
                Assert.Equal("all", Qcontroller.DequeueFromMain(8));
            }
            finally
            {
                Qcontroller.Remove(7);
                Qcontroller.Remove(8);
            }
        }

        [Fact]
        public void QcontrollerTakesASensorPluggedInAndOutWhileOthersBroadcastAndDequeue()
        {
            Qcontroller.Add(7);
            Exception failure = null;
            bool done = false;
            // This thread adds and removes sensor 8 in a loop while the main thread broadcasts and
            // dequeues 2000 times. An exception on this thread is stored in failure, so the
            // assertion at the end can report it.
            Thread plugging = new Thread(() =>
            {
                try
                {
                    while (!done)
                    {
                        Qcontroller.Add(8);
                        Qcontroller.Remove(8);
                    }
                }
                catch (Exception e) { failure = e; }
            });
            plugging.Start();
            try
            {
                for (int i = 0; i < 2000; i++)
                {
                    Qcontroller.BroadcastRequestToAllSensors("all");
                    Qcontroller.DequeueFromMain(7);
                }
            }
            finally
            {
                done = true;
                plugging.Join();
                Qcontroller.Remove(7);
                // Sensor 8 is removed again in case the loop stopped between Add and Remove.
                Qcontroller.Remove(8);
            }
            Assert.Null(failure);
        }

        [Fact]
        public void DisplayHandsOutDisplayOneThenTwoAndTakesThemBack()
        {
            // Clears the static flags so that both displays start out free.
            Display.myDisplay = new BitVector32(0);
            BitVector32 first = Display.AssignAvailableDisplayFlags(new BitVector32(0));
            BitVector32 second = Display.AssignAvailableDisplayFlags(new BitVector32(0));
            BitVector32 third = Display.AssignAvailableDisplayFlags(new BitVector32(0));

            Assert.True(first[Display.Display1]);
            Assert.True(second[Display.Display2] && !second[Display.Display1]);
            // Once display 1 and display 2 are both taken, a third request gets no flags at all
            // (Data is 0).
            Assert.Equal(0, third.Data);

            Display.ReleaseDisplayFlags(first);
            Assert.False(Display.myDisplay[Display.Display1]);
            Assert.True(Display.myDisplay[Display.Display2]);
            // Releasing display 1 frees only that display, and the next request gets it back.
            Assert.True(Display.AssignAvailableDisplayFlags(new BitVector32(0))[Display.Display1]);
            Display.myDisplay = new BitVector32(0);
        }

        [Fact]
        public void SettingsStorageParsesEachFieldOfTheStringCommandsOnItsOwn()
        {
            MainForm.ActiveSensorSettings = new ActiveSettings();
            // In "4,2.5,x" the last field does not parse. tsltexs stays 0.0 while the first two
            // fields are still stored, which shows each field is parsed on its own.
            Update(MainForm.cmdTslt, "4,2.5,x");
            Update(MainForm.cmdScope, "10.5,100");
            Update(MainForm.cmdTriggerGateValues, "1,9.5,2,3");

            ActiveSettings s = MainForm.ActiveSensorSettings;
            Assert.Equal(4, s.tsltnum);
            Assert.Equal(2.5, s.tsltwdth);
            Assert.Equal(0.0, s.tsltexs);
            Assert.Equal(10.5, s.period);
            Assert.Equal(100, s.numScopePoints);
            Assert.Equal(new[] { 1, 9.5, 2, 3 }, new[] { s.gatestart, s.gateend, s.fencestart, s.fenceend });
            // A gate string with too few fields throws instead of filling part of the settings.
            Assert.ThrowsAny<System.Exception>(() => Update(MainForm.cmdTriggerGateValues, "1,2"));

            MainForm.cmdParam auto = new MainForm.cmdParam { cmdCode = MainForm.cmdTriggerAuto, integerParam = 0 };
            s.armtyp = 1;
            SettingsStorage.UpdateMyNewSetting(auto);
            // cmdTriggerAuto with integer 0 sets armtyp to 3, replacing the 1 set beforehand.
            Assert.Equal(3, s.armtyp);
        }

        static void Update(uint code, string text)
        {
            SettingsStorage.UpdateMyNewSetting(new MainForm.cmdParam { cmdCode = code, stringParam = text });
        }
    }
}
