/*
 * Keeps one ActiveSettings object per integer sensor id in a static sorted list, and moves
 * settings between that list and MainForm.ActiveSensorSettings, which every method but Add and
 * Remove reads or writes. Ids enter the list with default values, and an id must already be listed
 * before it can be saved to or loaded from. Settings move by reference assignment, not by copying
 * fields. After a Load or Save, the list entry and the current settings are one object, so later
 * calls to UpdateMyNewSetting also change the stored entry. UpdateMyNewSetting turns one command
 * into a write to one or more fields of the current settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FalconPowerMeter
{
    public static class SettingsStorage
    {
        /// <summary>
        /// Keyed by sensor id. SortedList.Add throws ArgumentException on a duplicate key, so each
        /// id can be added once until it is removed.
        /// </summary>
        public static SortedList<int, ActiveSettings> SensorSettingsList = new SortedList<int, ActiveSettings>();

        public static void Add(int id)
        {
            // The new entry holds the field defaults declared in ActiveSettings, for example
            // tsltnum 8 and armtyp 3.
            SensorSettingsList.Add(id, new ActiveSettings());
        }

        public static void Remove(int id)
        {
            // An unknown id is ignored without logging, unlike in Save and Load.
            if (SensorSettingsList.ContainsKey(id)) 
            {
                SensorSettingsList[id] = null;
                SensorSettingsList.Remove(id);
            }
        }

        public static void Save(int id)
        {
            if (SensorSettingsList.ContainsKey(id))
            {
                LogForm.LogStatement("Saving Setting for sensor " + id.ToString());

                SensorSettingsList[id] = null;
                // Stores a reference to the current object, not a snapshot. Saving only replaces
                // an existing entry and never creates one, so Add must come first.
                SensorSettingsList[id] = MainForm.ActiveSensorSettings;
            }
            else
            {
                LogForm.LogStatement("Save Settings ID " + id.ToString() + " doesn't exist");
            }
        }

        public static void Load(int id)
        {
            if (SensorSettingsList.ContainsKey(id))
            {
                LogForm.LogStatement("Loading Setting for sensor " + id.ToString());
                // The current settings become the listed object itself, so edits made after this
                // call go straight into the stored entry.
                MainForm.ActiveSensorSettings = SensorSettingsList[id];
            }
            else
            {
                LogForm.LogStatement("Save Settings ID " + id.ToString() + " doesn't exist" );
            }
        }


        /// <summary>
        /// Writes the command's value into MainForm.ActiveSensorSettings. A code that matches no
        /// case leaves every field unchanged.
        /// </summary>
        public static void UpdateMyNewSetting(MainForm.cmdParam myParam)
        {
            switch (myParam.cmdCode)
            {
                case MainForm.cmdFrequency:
                    MainForm.ActiveSensorSettings.frequency = myParam.doubleParam;
                    break;
                case MainForm.cmdMode:
                    MainForm.ActiveSensorSettings.mode = (short)myParam.integerParam;
                    break;
                case MainForm.cmdTslt:
                    // The expected text is "count,width,start,end". For example, "8,10.5,0,0" sets
                    // tsltnum 8, tsltwdth 10.5, tsltexs 0 and tsltexe 0.
                    string[] tslt = myParam.stringParam.Split(',');
                    
                    // Each field is parsed in its own try block. A missing or unparsable field is
                    // skipped and keeps its old value, while the other fields are still applied.
                    try
                    {
                        MainForm.ActiveSensorSettings.tsltnum = short.Parse(tslt[0]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The text uses "." as its decimal point. Swapping it for the current
                        // culture's separator lets double.Parse read "10.5" as 10.5 even where the
                        // culture writes decimals with a comma.
                        tslt[1] = tslt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        MainForm.ActiveSensorSettings.tsltwdth = double.Parse(tslt[1]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        tslt[2] = tslt[2].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        MainForm.ActiveSensorSettings.tsltexs = double.Parse(tslt[2]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        tslt[3] = tslt[3].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        MainForm.ActiveSensorSettings.tsltexe = double.Parse(tslt[3]);
                    }
                    catch
                    {
                    }
                    break;
                case MainForm.cmdScope:
                    // The expected text is "period,points". For example, "20.0,200" gives period
                    // 20 and numScopePoints 200. Each part is guarded on its own, as in the
                    // time-slot case.
                    string[] scope = myParam.stringParam.Split(',');

                    try
                    {
                        scope[0] = scope[0].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        MainForm.ActiveSensorSettings.period = double.Parse(scope[0]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // This is an integer, so there is no decimal separator to replace.
                        MainForm.ActiveSensorSettings.numScopePoints = int.Parse(scope[1]);
                    }
                    catch
                    {
                    }

                    break;
                case MainForm.cmdAperture:
                    MainForm.ActiveSensorSettings.aperture = myParam.doubleParam;
                    break;
                case MainForm.cmdCwduty:
                    MainForm.ActiveSensorSettings.cwduty = myParam.doubleParam;
                    break;
                case MainForm.cmdRelative:
                    MainForm.ActiveSensorSettings.relative = myParam.integerParam;
                    break;
                case MainForm.cmdAverageCount:
                    MainForm.ActiveSensorSettings.averages = myParam.integerParam;
                    break;
                case MainForm.cmdAverageType:
                    MainForm.ActiveSensorSettings.avgType = myParam.integerParam;
                    break;
                case MainForm.cmdAverageAutoRes:
                    MainForm.ActiveSensorSettings.autoAvgRes = myParam.integerParam;
                    break;
                case MainForm.cmdAverageAutoType:
                    MainForm.ActiveSensorSettings.autoAvgType = myParam.integerParam;
                    break;
                case MainForm.cmdAverageAutoSrc:
                    MainForm.ActiveSensorSettings.autoAvgSrc = myParam.integerParam;
                    break;
                case MainForm.cmdTriggerGateEnable:
                    // Only the value 1 enables the gate; any other integer disables it.
                    if (myParam.integerParam == 1)
                    {
                        MainForm.ActiveSensorSettings.gateEnable = true;
                    }
                    else
                    {
                        MainForm.ActiveSensorSettings.gateEnable = false;
                    }
                    break;
                case MainForm.cmdTriggerGateValues:
                    // The text needs four parts: gate start, gate end, fence start and fence end.
                    // Unlike the cases above, there is no try block here, so a short or malformed
                    // string throws to the caller.
                    string[] gate = myParam.stringParam.Split(',');
                    gate[0] = gate[0].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    gate[1] = gate[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    gate[2] = gate[2].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    gate[3] = gate[3].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                    // All separator swaps finish before the first assignment. A missing part
                    // therefore changes nothing, but a parse failure on a later part leaves the
                    // earlier fields already written.
                    MainForm.ActiveSensorSettings.gatestart = double.Parse(gate[0]);
                    MainForm.ActiveSensorSettings.gateend = double.Parse(gate[1]);
                    MainForm.ActiveSensorSettings.fencestart = double.Parse(gate[2]);
                    MainForm.ActiveSensorSettings.fenceend = double.Parse(gate[3]);
                    break;
                case MainForm.cmdOffset:
                    MainForm.ActiveSensorSettings.offset = myParam.doubleParam;
                    break;
                case MainForm.cmdTriggerArmType:
                    MainForm.ActiveSensorSettings.armtyp = myParam.integerParam;
                    break;
                case MainForm.cmdTriggerAuto:
                    // Sets the same arm type value that a new ActiveSettings starts with; the
                    // command's parameters are not read.
                    MainForm.ActiveSensorSettings.armtyp = 3;
                    break;
                case MainForm.cmdTriggerSource:
                    MainForm.ActiveSensorSettings.trgsrc = myParam.integerParam;
                    break;
                case MainForm.cmdTriggerNoise:
                    MainForm.ActiveSensorSettings.trgnoise = myParam.integerParam;
                    break;
                case MainForm.cmdTriggerLevel:
                    MainForm.ActiveSensorSettings.trglvl = myParam.doubleParam;
                    break;
                case MainForm.cmdTriggerDelay:
                    MainForm.ActiveSensorSettings.trgdly = myParam.doubleParam;
                    break;
                case MainForm.cmdTriggerEdge:
                    MainForm.ActiveSensorSettings.trgedg = myParam.integerParam;
                    break;
                case MainForm.cmdUnits:  
                    // Units and range are stored as the raw integer codes passed in, with no range
                    // check.
                    MainForm.ActiveSensorSettings.unit = myParam.integerParam;
                    break;
                case MainForm.cmdRange:
                    MainForm.ActiveSensorSettings.range = myParam.integerParam;
                    break;
            }
        }
    }
}
