namespace CorIFHARTDiagnosticsHistoryUIP.Control
{
    using uFdiUIP.Core;

    /// <summary>
    /// Definition of the Diagnostics History control
    /// </summary>
    public class DiagnosticsHistoryDefinition : DataControlDefinition
    {
    }
}
