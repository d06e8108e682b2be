namespace CorIFHARTDiagnosticsHistoryUIP.Control.Helpers
{
    /// <summary>
    /// One row of the Diagnostics History table
    /// </summary>
    public class DiagHistoryColumnEnum
    {
        public string TimeStamp { get; set; }
        public string AlarmDescription { get; set; }
        public string PossibleCause { get; set; }
        public string SuggestedAction { get; set; }
        public string Totalizer { get; set; }
        public string AlarmDuration { get; set; }
    }
}
