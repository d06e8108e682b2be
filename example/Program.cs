namespace DiagnosticsHistoryExample
{
    using CorIFHARTDiagnosticsHistoryUIP.Control;
    using System;
    using System.Windows;
    using uFdiUIP.Core;

    /// <summary>
    /// Does the host's part: creates the control over the stand-in device and shows it
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Device device = new Device();
            // Alarm bits 0 and 2 are set. Slot 0 is valid, slot 2 is not.
            device.Write("alarmHistory1", 0x05u);
            device.Write("AlarmValidation_0", 1u);
            device.Write("AlarmCounter_0", 3u);
            device.Write("AlarmTimeDate_day_0", 14u);
            device.Write("AlarmTimeDate_month_0", 11u);
            // Years since 1900
            device.Write("AlarmTimeDate_year_0", 126u);
            // 09:30:15 in 1/32 ms since midnight
            device.Write("AlarmTimeDate_time_0", (uint)(new TimeSpan(9, 30, 15).TotalMilliseconds * 32));
            device.Write("AlarmTimeCounterDay_0", 2u);
            device.Write("AlarmTimeCounterMsec_0", 3723000u);
            device.Write("AlarmValidation_2", 0u);
            device.Write("AlarmCounter_2", 1u);

            DiagnosticsHistoryControl control = new DiagnosticsHistoryControl();
            control.Controller = new Controller(device);
            control.Definition = new DiagnosticsHistoryDefinition();
            control.Initialize();

            new Application().Run(new Window { Title = "Diagnostics History", Content = control, Width = 900, Height = 400 });
        }
    }
}
