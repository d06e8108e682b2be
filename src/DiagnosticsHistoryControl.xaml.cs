/*
 * Reads a device's diagnostics history and shows it in a WPF list, with one row per active alarm
 * and its texts taken from a diagnosis XML file. Initialize must run first, because it creates the
 * row list and fills _htDiagnosisConfig from the XML, keyed by bit offset. Load starts an
 * asynchronous DPI read of 375 values. Set Timestamp and Clear each write to the device and then
 * reload the history, unless the first write result is Bad. The read callback copies values into
 * the per-slot arrays, and UpdateDiagnosisHistory then walks the 48 mask bits, reaching those
 * arrays through each bit's configured alarm number. Each operation disables all three buttons and
 * shows the progress bar until its callback ends.
 */
namespace CorIFHARTDiagnosticsHistoryUIP.Control
{
    using CorIFHARTDiagnosticsHistoryUIP.Control.Helpers;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml;
    using uFdiUIP.Core;
    using uFdiUIP.Core.Common;
    using uFdiUIP.Core.Delegates;
    using uFdiUIP.Core.Log;
    using uFdiUIP.DataTypes;
    using uFdiUIP.DataTypes.Data;
    using uFdiUIP.DataTypes.DataValues;
    using uFdiUIP.DataTypes.DiagnosticInfo;
    using uFdiUIP.DataTypes.LocalizedText;

    /// <summary>
    /// Diagnostic Data
    /// </summary>
    public partial class DiagnosticsHistoryControl : DataControl
    {
        /// Creates DiagnosticsHistory Definition
        DiagnosticsHistoryDefinition DiagnosticsHistorydefinition;
        /// Creates DiagnosticsHistory list
        List<DiagHistoryColumnEnum> DiagHistoryList;

        /// <summary>
        /// Per-alarm slot arrays, indexed by alarm number minus one. The read callback fills slots
        /// 0 to 42 except 27 and 28, so the other slots stay 0; their validation is never 1 and
        /// they display as NA. A slot whose read returns a null value keeps whatever the previous
        /// load stored there.
        /// </summary>
        int[] AlarmCounter = new int[48];
        int[] AlarmValidation = new int[48];
        int[] AlarmTimeDate_day = new int[48];
        int[] AlarmTimeDate_month = new int[48];
        int[] AlarmTimeDate_year = new int[48];
        /// <summary>
        /// Raw time of day that GetTimeStampAndAlarmDuration divides by 32 to get milliseconds, so
        /// it is treated as units of 1/32 ms.
        /// </summary>
        double[] AlarmTimeDate_time = new double[48];
        int[] AlarmTimeCounterDay = new int[48];
        int[] AlarmTimeCounterMsec = new int[48];
        /// <summary>
        /// Results for the alarm whose row is being built: ReadAlarmCounterAndTimeStamp sets them
        /// and UpdateDiagnosisHistory reads them straight after, so they only hold values for the
        /// most recent alarm processed.
        /// </summary>
        string _strAlarmTimeStamp;
        string _strAlarmDuration;
        double _dblAlarmCounter;

        /// Creates Hash table to store node values
        Hashtable _htDiagnosisConfig = new Hashtable();

        /// <summary>
        /// Constructor of Diagnostics History Control
        /// </summary>
        public DiagnosticsHistoryControl()
        {
            // Creates the elements declared in XAML (status label, progress bar, buttons and
            // DiagnosisHistoryList); the row list and the config table are set up in Initialize,
            // not here.
            InitializeComponent();
            
        }

        /// <summary>
        /// Initializes Diagnostics History from resource provider
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Without a definition of the right type the method returns early, so the row list is
            // not created and the config XML is not loaded.
            if (Definition == null)
            {
                _Log.Error("DiagnosticsHistory:Initialize:Failed to initialize. Definition is Null", LogType.ApplicationLog);
                return;
            }

            // The as cast gives null for any other definition type instead of throwing, and the
            // next check handles that case.
            DiagnosticsHistorydefinition = Definition as DiagnosticsHistoryDefinition;

            if (DiagnosticsHistorydefinition == null)
            {
                _Log.Error(string.Format("DiagnosticsHistory:Initialize:Failed to typecast control definition {0} to DiagnosticsHistory Definition. DiagnosticsHistory Definition is Null", Definition), LogType.ApplicationLog);
                return;
            }

            // Created once here; UpdateDiagnosisHistory clears and refills this same list on every
            // load.
            DiagHistoryList = new List<DiagHistoryColumnEnum>();

            // Hide Display Info till the operation is complete
            lblStatus.Visibility = Visibility.Hidden;
            pbIndicator.Visibility = Visibility.Hidden;

            // Load Config XML File 
            LoadConfigFileAndStoreData();
        }
        /// <summary>
        /// Set timestamp for Diagnostics History Data
        /// Implemented AsynchWrite & DPI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetTimestamp_Click(object sender, RoutedEventArgs e)
        {
            // The DPI write needs the controller, its device and its resource provider; without
            // them the click only logs the error.
            if (Controller == null || Controller.Device == null || Controller.ResourceProvider == null)
            {
                _Log.Error("writeToDevice: Controller value is Null", LogType.ApplicationLog);
                return;
            }

            lblStatus.Content = "Setting Timestamp for Diagnostics History Data";
            lblStatus.Visibility = Visibility.Visible;
            pbIndicator.Visibility = Visibility.Visible;
            // All three buttons are disabled so no second operation can start before this write's
            // callback re-enables them, or hands off to LoadDiagnosticsHistory, which re-enables
            // them in its own callback.
            btnLoadData.IsEnabled = false;
            btnClearDiagHist.IsEnabled = false;
            btnSetTimestamp.IsEnabled = false;

            DpiList<WriteSpecifier> writeSpecifierList = new DpiList<WriteSpecifier>();
            // Four values make up the host timestamp: day and month as they are, year as years
            // since 1900, and time of day in 1/32 ms units.
            DataValue dataValue = new UIntValue((uint)DateTime.Now.Day);
            writeSpecifierList.Add(new WriteSpecifier("hostTimeStamp_day", dataValue));
            dataValue = new UIntValue((uint)DateTime.Now.Month);
            writeSpecifierList.Add(new WriteSpecifier("hostTimeStamp_month", dataValue));
            // The year is sent as an offset from 1900; GetTimeStampAndAlarmDuration adds 1900 back
            // when it shows alarm dates.
            dataValue = new UIntValue((uint)(DateTime.Now.Year - 1900));
            writeSpecifierList.Add(new WriteSpecifier("hostTimeStamp_year", dataValue));
            // Dividing by 0.03125 multiplies the milliseconds by 32. For 12:00:00 that is
            // 43,200,000 ms, sent as 1,382,400,000; the end of a day gives about 2,764,800,000,
            // still within UInt32 range.
            dataValue = new UIntValue((UInt32)(DateTime.Now.TimeOfDay.TotalMilliseconds/0.03125));
            writeSpecifierList.Add(new WriteSpecifier("hostTimeStamp_time", dataValue));

            //############# With DPI ########################
            Controller.WriteAsync(new OperationContext() { OperationMode = OperationMode.EventDriven }, writeSpecifierList, delegate (DpiList<WriteResult> writeResponse)
            {
                // The controller is checked again inside the callback, because the callback runs
                // only after the write has completed.
                if (Controller == null || Controller.Device == null)
                    return;
                if (writeResponse == null)
                {
                    _Log.Error("WriteDevice : writeAsync or WriteAsync.ResultCollection is Null.", LogType.ApplicationLog);
                    return;
                }
                // Only the first result decides failure; a response that is empty or whose first
                // status is not Bad goes on to the reload.
                if ((writeResponse.Count > 0) && (writeResponse[0].StatusCode == StatusCodeGroup.Bad))
                {
                    if(writeResponse[0].DiagnosticInfo != null)
                    {
                        // SymbolicId "7" and "16" get fixed messages for write protection and a
                        // locked device; any other id is shown together with the device's error
                        // text.
                        if (writeResponse[0].DiagnosticInfo.SymbolicId.Equals("7"))
                        {
                            lblStatus.Content = "Error Information: Diagnostics History write fail: Device is in Write Protection Condition";
                            lblStatus.Visibility = Visibility.Visible;
                        }
                        else if (writeResponse[0].DiagnosticInfo.SymbolicId.Equals("16"))
                        {
                            lblStatus.Content = "Error Information: Diagnostics History write fail- Access Restricted \nDevice is locked and doesn't accept changes";
                            lblStatus.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            lblStatus.Content = "Error Information: Diagnostics History write fail - Response Code:" + writeResponse[0].DiagnosticInfo.SymbolicId + ", Error Text:" + writeResponse[0].DiagnosticInfo.ErrorText.Text;
                            lblStatus.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        lblStatus.Content = "Error Information: Diagnostics History write fail ";
                        lblStatus.Visibility = Visibility.Visible;
                    }

                    // The failure path re-enables the buttons itself, because no reload follows to
                    // do it.
                    pbIndicator.Visibility = Visibility.Hidden;
                    btnLoadData.IsEnabled = true;
                    btnClearDiagHist.IsEnabled = true;
                    btnSetTimestamp.IsEnabled = true;
                    return;
                }
                // On success the history is reloaded so the display shows the device's new state;
                // the reload's callback re-enables the buttons.
                LoadDiagnosticsHistory();

            });
        }

        /// <summary>
        /// Clear Diagnostics History Data
        ///  Implemented AsynchWrite & DPI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearDiagnosticsHistory_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as in SetTimestamp_Click; if it fails, nothing is written and the buttons
            // stay as they were.
            if (Controller == null || Controller.Device == null || Controller.ResourceProvider == null)
            {
                _Log.Error("writeToDevice: Controller value is Null", LogType.ApplicationLog);
                return;
            }

            btnLoadData.IsEnabled = false;
            btnClearDiagHist.IsEnabled = false;
            btnSetTimestamp.IsEnabled = false;

            //Display Operation Info
            lblStatus.Content = "Clearing Diagnostics History Data";
            lblStatus.Visibility = Visibility.Visible;
            pbIndicator.Visibility = Visibility.Visible;

            // A single write of 1 to clearAlarmHistory. Its callback handles errors like the
            // timestamp write does, differing only in the spacing of the generic message.
            DpiList<WriteSpecifier> writeSpecifierList = new DpiList<WriteSpecifier>();

            //############# With DPI ########################
            writeSpecifierList.Add(new WriteSpecifier("clearAlarmHistory", new UIntValue(0x1)));
            Controller.WriteAsync(new OperationContext() { OperationMode = OperationMode.EventDriven }, writeSpecifierList, delegate (DpiList<WriteResult> writeResponse)
            {
                if (Controller == null || Controller.Device == null)
                    return;
                if (writeResponse == null)
                {
                    _Log.Error("WriteDevice : writeAsync or WriteAsync.ResultCollection is Null.", LogType.ApplicationLog);
                    return;
                }
                // As in SetTimestamp_Click, only the first result is checked, and an empty or
                // non-Bad response goes on to the reload.
                if ((writeResponse.Count > 0) && (writeResponse[0].StatusCode == StatusCodeGroup.Bad))
                {
                    if (writeResponse[0].DiagnosticInfo != null)
                    {
                        if (writeResponse[0].DiagnosticInfo.SymbolicId.Equals("7"))
                        {
                            lblStatus.Content = "Error Information: Diagnostics History write fail: Device is in Write Protection Condition";
                            lblStatus.Visibility = Visibility.Visible;
                        }
                        else if (writeResponse[0].DiagnosticInfo.SymbolicId.Equals("16"))
                        {
                            lblStatus.Content = "Error Information: Diagnostics History write fail- Access Restricted \nDevice is locked and doesn't accept changes";
                            lblStatus.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            lblStatus.Content = "Error Information: Diagnostics History write fail - Response Code: " + writeResponse[0].DiagnosticInfo.SymbolicId + ", Error Text: " + writeResponse[0].DiagnosticInfo.ErrorText.Text;
                            lblStatus.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        lblStatus.Content = "Error Information: Diagnostics History write fail ";
                        lblStatus.Visibility = Visibility.Visible;
                    }

                    // The buttons are re-enabled here because the failure path skips the reload.
                    pbIndicator.Visibility = Visibility.Hidden;
                    btnLoadData.IsEnabled = true;
                    btnClearDiagHist.IsEnabled = true;
                    btnSetTimestamp.IsEnabled = true;
                    return;
                }

                LoadDiagnosticsHistory();// After clearing load all data

            });
        }

        /// <summary>
        /// Load Diagnostics History Data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // The manual load and the reload after each successful write share
            // LoadDiagnosticsHistory, so both take the same path.
            LoadDiagnosticsHistory();// --> Load Data
        }

        /// <summary>
        /// Load Diagnostics History Data
        /// Implemented AsynchRead & DPI
        /// </summary>
        private void LoadDiagnosticsHistory()
        {
            byte[] arrbytAlarmHistory;

            // If the guard fails, no read is issued and the buttons keep their current state.
            if (Controller == null || Controller.Device == null || Controller.ResourceProvider == null)
            {
                _Log.Error("LevelEchoOperation: Controller value is Null", LogType.ApplicationLog);
                return;
            }

            btnLoadData.IsEnabled = false;
            btnClearDiagHist.IsEnabled = false;
            btnSetTimestamp.IsEnabled = false;

            //Display Operation Info
            lblStatus.Content = "Loading Diagnostics History Data";
            lblStatus.Visibility = Visibility.Visible;
            pbIndicator.Visibility = Visibility.Visible;
            // The array has eight bytes although only six are read, because BitConverter.ToUInt64
            // in UpdateDiagnosisHistory needs eight. Bytes 6 and 7 stay zero, so mask bits 48 to
            // 63 are always clear.
            arrbytAlarmHistory = new byte[8];

            //Load values from device
            //############# With DPI ########################

            DpiList<ReadSpecifier> readSpecifierList = new DpiList<ReadSpecifier>();

            // The six alarmHistory bytes form the 48-bit active-alarm mask; on a little-endian
            // machine alarmHistory1 becomes bits 0 to 7.
            readSpecifierList.Add(new ReadSpecifier("alarmHistory1"));
            readSpecifierList.Add(new ReadSpecifier("alarmHistory2"));
            readSpecifierList.Add(new ReadSpecifier("alarmHistory3"));
            readSpecifierList.Add(new ReadSpecifier("alarmHistory4"));
            readSpecifierList.Add(new ReadSpecifier("alarmHistory5"));
            readSpecifierList.Add(new ReadSpecifier("alarmHistory6"));

            // Slots 0 to 42 without 27 and 28 give 41 slots of nine variables each, so the request
            // holds 6 + 369 = 375 specifiers. Each name is built by appending the slot number, so
            // the parsing loop below must use the same names and the same skipped slots.
            for (int intindex = 0; intindex <= 42; intindex++)
            {
                if ((intindex == 27) || (intindex == 28))
                    continue;
                readSpecifierList.Add(new ReadSpecifier("diagnosisConditionNumber_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmCounter_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmValidation_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmTimeDate_day_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmTimeDate_month_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmTimeDate_year_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmTimeDate_time_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmTimeCounterDay_" + intindex));
                readSpecifierList.Add(new ReadSpecifier("AlarmTimeCounterMsec_" + intindex));

            }
            Controller.ReadAsync(new OperationContext() { OperationMode = OperationMode.EventDriven }, readSpecifierList,
                delegate (DpiList<ReadResult> readResponse)
            {
                // Same recheck of the controller as in the write callbacks, made once the read has
                // completed.
                if (Controller == null || Controller.Device == null)
                    return;
                if (readResponse == null)
                {
                    _Log.Error("Load Diagnostics History : ReadAsync or ReadAsync.ResultCollection is Null.", LogType.ApplicationLog);
                    return;
                }
                // Only the first result's status selects the error path; the remaining results are
                // judged by their values below.
                if ((readResponse.Count > 0) && (readResponse[0].StatusCode == StatusCodeGroup.Bad))
                {
                    if (readResponse[0].DiagnosticInfo != null)
                    {
                        lblStatus.Content = "Error Information: Diagnostics History Load fail - Response Code: " + readResponse[0].DiagnosticInfo.SymbolicId + ", Error Text: " + readResponse[0].DiagnosticInfo.ErrorText.Text;
                        lblStatus.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblStatus.Content = "Error Information: Diagnostics History Load fail ";
                        lblStatus.Visibility = Visibility.Visible;
                    }

                    // The error path re-enables the buttons and returns, so the table keeps its
                    // previous rows.
                    pbIndicator.Visibility = Visibility.Hidden;
                    btnLoadData.IsEnabled = true;
                    btnClearDiagHist.IsEnabled = true;
                    btnSetTimestamp.IsEnabled = true;
                    return;
                }

                try
                {
                    //Load alarm history
                    ReadResult resultAlarm1 = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("alarmHistory1"); });
                    // A null value leaves the byte at zero, so those eight alarm bits read as
                    // inactive.
                    if (resultAlarm1.GetValue() != null)
                    {
                        // Convert.ToByte throws OverflowException for values outside 0 to 255; the
                        // catch below then shows the message.
                        arrbytAlarmHistory[0] = Convert.ToByte(resultAlarm1.GetValue());
                    }

                    ReadResult resultAlarm2 = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("alarmHistory2"); });
                    if (resultAlarm2.GetValue() != null)
                    {
                        arrbytAlarmHistory[1] = Convert.ToByte(resultAlarm2.GetValue());
                    }

                    ReadResult resultAlarm3 = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("alarmHistory3"); });
                    if (resultAlarm3.GetValue() != null)
                    {
                        arrbytAlarmHistory[2] = Convert.ToByte(resultAlarm3.GetValue());
                    }

                    ReadResult resultAlarm4 = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("alarmHistory4"); });
                    if (resultAlarm4.GetValue() != null)
                    {
                        arrbytAlarmHistory[3] = Convert.ToByte(resultAlarm4.GetValue());
                    }

                    ReadResult resultAlarm5 = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("alarmHistory5"); });
                    if (resultAlarm5.GetValue() != null)
                    {
                        arrbytAlarmHistory[4] = Convert.ToByte(resultAlarm5.GetValue());
                    }

                    ReadResult resultAlarm6 = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("alarmHistory6"); });
                    if (resultAlarm6.GetValue() != null)
                    {
                        arrbytAlarmHistory[5] = Convert.ToByte(resultAlarm6.GetValue());
                    }


                    // This loop covers the same slot set as the request loop. Each lookup rebuilds
                    // a name with the slot number and copies the value into that slot of the
                    // matching array.
                    for (int intindex = 0; intindex <= 42; intindex++)
                    {
                        if ((intindex == 27) || (intindex == 28))
                            continue;
                        ReadResult resultAlarmCounter = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmCounter_" + intindex); });
                        if (resultAlarmCounter.GetValue() != null)
                        {
                            AlarmCounter[intindex] = Convert.ToInt32(resultAlarmCounter.GetValue());
                        }

                        ReadResult resultAlarmValidation = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmValidation_" + intindex); });
                        if (resultAlarmValidation.GetValue() != null)
                        {
                            AlarmValidation[intindex] = Convert.ToInt32(resultAlarmValidation.GetValue());
                        }

                        ReadResult resultAlarmTimeDateday = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmTimeDate_day_" + intindex); });
                        if (resultAlarmTimeDateday.GetValue() != null)
                        {
                            AlarmTimeDate_day[intindex] = Convert.ToInt32(resultAlarmTimeDateday.GetValue());
                        }

                        ReadResult resultAlarmTimeDatemonth = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmTimeDate_month_" + intindex); });
                        if (resultAlarmTimeDatemonth.GetValue() != null)
                        {
                            AlarmTimeDate_month[intindex] = Convert.ToInt32(resultAlarmTimeDatemonth.GetValue());
                        }

                        ReadResult resultAlarmTimeDateyear = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmTimeDate_year_" + intindex); });
                        if (resultAlarmTimeDateyear.GetValue() != null)
                        {
                            AlarmTimeDate_year[intindex] = Convert.ToInt32(resultAlarmTimeDateyear.GetValue());
                        }

                        ReadResult resultAlarmTimeDatetime = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmTimeDate_time_" + intindex); });
                        if (resultAlarmTimeDatetime.GetValue() != null)
                        {
                            // The time is kept as a double because GetTimeStampAndAlarmDuration
                            // divides it by 32 to get milliseconds.
                            AlarmTimeDate_time[intindex] = Convert.ToDouble(resultAlarmTimeDatetime.GetValue());
                        }

                        ReadResult resultAlarmTimeCounterDay = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmTimeCounterDay_" + intindex); });
                        if (resultAlarmTimeCounterDay.GetValue() != null)
                        {
                            AlarmTimeCounterDay[intindex] = Convert.ToInt32(resultAlarmTimeCounterDay.GetValue());
                        }

                        ReadResult resultAlarmTimeCountermSec = readResponse.Find(delegate (ReadResult R) { return R.Name.Equals("AlarmTimeCounterMsec_" + intindex); });
                        if (resultAlarmTimeCountermSec.GetValue() != null)
                        {
                            AlarmTimeCounterMsec[intindex] = Convert.ToInt32(resultAlarmTimeCountermSec.GetValue());
                        }
                    }
                    // This is reached only if every conversion succeeded. After an exception,
                    // slots converted before it already hold the new values, but the table is not
                    // redrawn and keeps its previous rows.
                    UpdateDiagnosisHistory(arrbytAlarmHistory);// --> Update Diagnostics History Table
                }
                catch (Exception ex)
                {
                    // On this path the status label stays visible with the error message; on
                    // success UpdateDiagnosisHistory is what hides it.
                    _Log.Error("Load Diagnostics History : ReadAsync or ReadAsync.ResultCollection is Null.", LogType.ApplicationLog);
                    lblStatus.Content = "Unable to load Data. Error - " + ex.Message;
                    lblStatus.Visibility = Visibility.Visible;
                    pbIndicator.Visibility = Visibility.Hidden;
                }

                // The buttons are re-enabled on both the success and the exception path.
                btnLoadData.IsEnabled = true;
                btnClearDiagHist.IsEnabled = true;
                btnSetTimestamp.IsEnabled = true;

            });
        }

    
        //################-- Update Diagnostics History Table
        /// <summary>
        /// Updates the Diagnostics History table from the active alarm bits
        /// </summary>
        /// <param name="arrbytAlarmHistory"></param>
        private void UpdateDiagnosisHistory(byte[] arrbytAlarmHistory)
        {
            // The device's resource provider is needed to turn the config's text keys into display
            // strings; without it no rows are rebuilt.
            if (Device == null || Device.ResourceProvider == null || Definition == null)
            {
                _Log.Error(" Failed to get string from resource provider.Device or Definition is Null", LogType.ApplicationLog);
                return;
            }

            // The mask starts at bit 0 and doubles on each pass, testing bits 0 to 47 in order, so
            // rows appear in bit order.
            UInt64 intBitMask = 0x00000001;
            UInt64 intAlarmBits;
            Hashtable htTable = new Hashtable();
            // strRow is reused for every alarm; its strings are copied into a new
            // DiagHistoryColumnEnum before the next pass overwrites them.
            string[] strRow = new string[6];
            // Clear record
            if (DiagHistoryList != null)
                DiagHistoryList.Clear();

            // Get bit
            intAlarmBits = BitConverter.ToUInt64(arrbytAlarmHistory, 0);
            
            // Example: alarmHistory2 = 0x04 sets byte 1 to 0x04, which is bit 10 on a
            // little-endian machine, so index 10 looks up the config entry whose BitOffset is 10.
            for (int index = 0; index <= 47; index++, intBitMask *= 2)
            {
                if ((intAlarmBits & intBitMask) != 0)
                {
                    // Config entries are keyed by BitOffset. A bit with no matching BitOffset in the
                    // diagnosis XML has no text or slot, so it gets no row.
                    if (_htDiagnosisConfig.ContainsKey(index))
                        htTable = (Hashtable)_htDiagnosisConfig[index];
                    else
                        continue;

                    // SimulationValue is treated as a 1-based alarm number, and subtracting one
                    // gives the array slot. For example, SimulationValue 5 reads slot 4 of
                    // AlarmCounter and the other arrays. A value outside 1 to 48 would index
                    // outside the arrays and throw IndexOutOfRangeException.
                    int intAlarmnumber = Convert.ToInt32(htTable["SimulationValue"].ToString(), NumberFormatInfo.CurrentInfo);
                    intAlarmnumber--;
                    //Read AlarmCounter and TimeStamp                 
                    ReadAlarmCounterAndTimeStamp(intAlarmnumber);

                    strRow[0] = _strAlarmTimeStamp;
                    // Name, PossibleCause and SuggestedAction from the config are passed as keys
                    // to the device's resource provider, which returns the text shown in the row.
                    strRow[1] = Device.ResourceProvider.GetString(htTable["Name"].ToString());
                    strRow[2] = Device.ResourceProvider.GetString(htTable["PossibleCause"].ToString());
                    strRow[3] = Device.ResourceProvider.GetString(htTable["SuggestedAction"].ToString());
                    // The Totalizer column shows the counter only for validated alarms and NA
                    // otherwise, matching the NA timestamp and duration set by
                    // ReadAlarmCounterAndTimeStamp.
                    if (AlarmValidation[intAlarmnumber] == 1)
                    {
                        strRow[4] = Convert.ToString(_dblAlarmCounter, NumberFormatInfo.CurrentInfo);
                    }
                    else
                    {
                        strRow[4] = "NA";
                    }
                    strRow[5] = _strAlarmDuration;
                    DiagHistoryList.Add(new DiagHistoryColumnEnum
                    {
                        TimeStamp = strRow[0],
                        AlarmDescription = strRow[1],
                        PossibleCause = strRow[2],
                        SuggestedAction = strRow[3],
                        Totalizer = strRow[4],
                        AlarmDuration = strRow[5]
                    });
                }
            }
            // Inform List View
            DiagnosisHistoryList.ItemsSource = DiagHistoryList;
            // Ask List View to Repaint
            DiagnosisHistoryList.Items.Refresh();
            // Hide Display Info
            lblStatus.Content = "";
            // On success the status is hidden here; the buttons are re-enabled by
            // LoadDiagnosticsHistory's callback after this method returns.
            lblStatus.Visibility = Visibility.Hidden;
            pbIndicator.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reads Alarm Counter and TimeStamp
        /// </summary>
        /// <param name="intAlarmnumber"></param>
        private void ReadAlarmCounterAndTimeStamp(int intAlarmnumber)
        {
            // The counter is always copied, but the timestamp and duration are decoded only when
            // validation is 1. Any other value, including 0 in slots that were never read, gives
            // NA.
            _dblAlarmCounter = AlarmCounter[intAlarmnumber];
            if (AlarmValidation[intAlarmnumber] == 1)
                GetTimeStampAndAlarmDuration(intAlarmnumber);
            else
            {
                _strAlarmTimeStamp = "NA";
                _strAlarmDuration = "NA";
            }
        }

        /// <summary>
        /// Get TimeStamp And Alarm Duration for alarm
        /// </summary>
        /// <param name="intAlarmnumber"></param>
        /// <returns>TimeStamp and Alarm Duration</returns>
        internal string GetTimeStampAndAlarmDuration(int intAlarmnumber)
        {
            double timestamp_day = AlarmTimeDate_day[intAlarmnumber];
            double timestamp_month = AlarmTimeDate_month[intAlarmnumber];
            double timestamp_year = AlarmTimeDate_year[intAlarmnumber];
            // The device year is an offset from 1900, the same convention SetTimestamp_Click uses
            // when writing the host year.
            timestamp_year = 1900 + timestamp_year;

            double time = AlarmTimeDate_time[intAlarmnumber];
            // Example: 1,382,400,000 / 32 = 43,200,000 ms, which TimeSpan turns into 12:00:00.
            time = time / 32; //In milliseconds
            TimeSpan t = TimeSpan.FromMilliseconds(time); 
            string hours = t.Hours.ToString("");
            string minutes = t.Minutes.ToString("");
            string seconds = t.Seconds.ToString("");
            // Hours, minutes and seconds are padded to two digits. TimeSpan.Hours ranges from 0 to
            // 23, so any whole days in the value are not shown.
            if (t.Hours < 10)
                hours = "0" + t.Hours.ToString();
            if (t.Minutes < 10)
                minutes = "0" + t.Minutes.ToString();
            if (t.Seconds < 10)
                seconds = "0" + t.Seconds.ToString();

            // Day and month are not padded, and two spaces separate the date from the time, giving
            // day/month/year  hh:mm:ss.
            _strAlarmTimeStamp = timestamp_day.ToString("") + "/" + timestamp_month.ToString("") + "/" + timestamp_year.ToString("") + "  " + hours + ":" + minutes + ":" + seconds;

            //Alarm Duration
            time = AlarmTimeCounterDay[intAlarmnumber];
            // The duration combines a day counter with a millisecond counter and pads nothing: day
            // counter 3 and 5,400,000 ms give 3d1h30m0s. Whole days inside the millisecond value
            // do not appear, because TimeSpan.Hours wraps at 24.
            _strAlarmDuration = time.ToString() + "d";
            time = AlarmTimeCounterMsec[intAlarmnumber];
            t = TimeSpan.FromMilliseconds(time);
            _strAlarmDuration = _strAlarmDuration + t.Hours.ToString() + "h" + t.Minutes.ToString() + "m" + t.Seconds.ToString() + "s";


            // The combined string is returned, but ReadAlarmCounterAndTimeStamp ignores the return
            // value and uses the two fields instead.
            return _strAlarmTimeStamp + " - " + _strAlarmDuration;

        }

        /// <summary>
        /// Loads Diagnosis Configuration XML file and stores values in Hash table
        /// </summary> 
        private void LoadConfigFileAndStoreData()
        {
            // Create document
            XmlDocument xdDoc = new XmlDocument();
            // Consolidated xd-file path
            String strFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\DRAVEVIO Cor_IF-HART DiagnosisConfig.xml";
            // Load Config file
            xdDoc.Load(strFile);
            // Get required node details
            XmlNode[] xResult = GetSpecificNode(xdDoc, "Diagnosis", "DiagNode");
            // Each DiagNode child of the Diagnosis element becomes one entry in _htDiagnosisConfig.
            foreach (XmlNode xNode in xResult)
                StoreNodeData(xNode);
        }

        /// <summary>
        /// Stores all child node details in temporary variables and updates Hash table 
        /// </summary>
        /// <param name="xNode"></param>
        private void StoreNodeData(XmlNode xNode)
        {
            XmlNode xTempNode = null;
            // One table per DiagNode, keyed by child element name; a missing child simply leaves
            // its key out.
            Hashtable htNodeData = new Hashtable();

            // Name
            xTempNode = GetSpecificNode(xNode, "Name");
            if (xTempNode != null)
            {
                htNodeData.Add("Name", GetNodeValue(xTempNode));
            }
            // Category
            xTempNode = GetSpecificNode(xNode, "Category");
            if (xTempNode != null)
            {
                htNodeData.Add("Category", GetNodeValue(xTempNode));
            }

            // PossibleCause
            xTempNode = GetSpecificNode(xNode, "PossibleCause");
            if (xTempNode != null)
            {
                htNodeData.Add("PossibleCause", GetNodeValue(xTempNode));
            }

            // SuggestedAction
            xTempNode = GetSpecificNode(xNode, "SuggestedAction");
            if (xTempNode != null)
            {
                htNodeData.Add("SuggestedAction", GetNodeValue(xTempNode));
            }

            // IconIndex
            xTempNode = GetSpecificNode(xNode, "IconIndex");
            if (xTempNode != null)
            {
                // IconIndex, SimulationValue and Severity are parsed with NumberStyles.Number
                // under the current culture. Surrounding spaces, a sign and group separators are
                // accepted; other text throws FormatException, which escapes Initialize.
                htNodeData.Add("IconIndex", Int32.Parse(GetNodeValue(xTempNode), NumberStyles.Number));
            }

            // SimulationValue
            xTempNode = GetSpecificNode(xNode, "SimulationValue");
            if (xTempNode != null)
            {
                htNodeData.Add("SimulationValue", Int32.Parse(GetNodeValue(xTempNode), NumberStyles.Number));
            }

            // Severity
            xTempNode = GetSpecificNode(xNode, "Severity");
            if (xTempNode != null)
            {
                htNodeData.Add("Severity", Int32.Parse(GetNodeValue(xTempNode), NumberStyles.Number));
            }

            // NamurObjectName
            xTempNode = GetSpecificNode(xNode, "NamurObjectName");
            if (xTempNode != null)
            {
                htNodeData.Add("NamurObjectName", GetNodeValue(xTempNode));
            }

            // Moreinfo
            xTempNode = GetSpecificNode(xNode, "MoreInfo");
            if (xTempNode != null)
            {
                htNodeData.Add("MoreInfo", GetNodeValue(xTempNode));
            }
            // BitOffset
            xTempNode = GetSpecificNode(xNode, "BitOffset");
            if (xTempNode != null)
            {
                // The node's table is stored only when a BitOffset child exists, and Hashtable.Add
                // throws ArgumentException if two nodes share a BitOffset. The key is a boxed int,
                // which matches the int index passed to ContainsKey in UpdateDiagnosisHistory.
                _htDiagnosisConfig.Add(Int32.Parse(GetNodeValue(xTempNode), NumberStyles.Number), htNodeData);
            }
        }

        /// <summary>
        /// Retreives particular node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="strNodeNamePath"></param>
        /// <returns></returns>
        internal XmlNode GetSpecificNode(XmlNode node, string strNodeNamePath)
        {
            // Returns null for a null or childless node. Otherwise SelectSingleNode evaluates the
            // path as XPath relative to the node and returns the first match, or null if nothing
            // matches.
            if (node == null)
                return null;
            if (node.HasChildNodes)
            {
                return node.SelectSingleNode(strNodeNamePath);
            }
            return null;
        }

        ///<summary>
        ///Retreives node list based on node name path
        ///</summary>
        internal XmlNode[] GetSpecificNode(XmlDocument xd, string strNodeNamePath, string strNodeName)
        {
            // Returns null if any argument is null or if the path matches nothing.
            if (xd == null)
                return null;
            if (strNodeNamePath == null)
                return null;
            if (strNodeName == null)
                return null;
            // The path is evaluated from the document, so "Diagnosis" matches only when the root
            // element has that name.
            XmlNode xNode = xd.SelectSingleNode(strNodeNamePath);
            if (xNode == null)
                return null;
            // An empty child name returns the matched node itself, wrapped in a one-element array.
            if (strNodeName.Length <= 0)
            {
                XmlNode[] xNet1 = new XmlNode[1];
                xNet1[0] = xNode;
                return xNet1;
            }
            // Otherwise returns the direct children with that exact name, or null if there are
            // none; together with GetChildNodes the child list is walked three times.
            Int32 iCount = GetCountForChildNodes(xNode.ChildNodes, strNodeName);
            if (iCount == 0)
                return null;
            else
            {
                return GetChildNodes(xNode.ChildNodes, strNodeName);
            }
        }

        /// <summary>
        /// Retreives node value
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        internal string GetNodeValue(XmlNode node)
        {
            // InnerText joins the text of all descendants and is then trimmed; a null node gives
            // an empty string.
            if (node == null)
                return "";
            return node.InnerText.Trim();
        }

        /// <summary>
        /// Retreives child node count
        /// </summary>
        /// <param name="node"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        internal int GetCountForChildNodes(XmlNodeList node, string str)
        {
            Int32 iCount = 0;
            if (node == null)
                return iCount;
            foreach (XmlNode xno in node)
            {
                // Name is compared exactly, so the match is case-sensitive and includes any
                // namespace prefix; only direct children in the list are counted, not deeper
                // descendants.
                if (xno.Name == str)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>
        /// Walks the list twice: first it counts, then it fills an array of exactly that size in
        /// document order. Returns null when no child matches, never an empty array.
        /// </summary>
        internal XmlNode[] GetChildNodes(XmlNodeList node, string str)
        {
            if (node == null)
                return null;
            Int32 iCount = GetCountForChildNodes(node, str);
            if (iCount == 0)
                return null;
            XmlNode[] xtemp = new XmlNode[iCount];
            iCount = 0;
            foreach (XmlNode xno in node)
            {
                if (xno.Name == str)
                {
                    xtemp[iCount] = xno;
                    iCount++;
                }
            }
            return xtemp;
        }
    }
}
