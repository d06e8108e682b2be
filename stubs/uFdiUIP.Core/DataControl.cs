// Stand-in for the host framework's data control and definition types; a real FDI host provides them.
namespace uFdiUIP.Core
{
    using System.Windows.Controls;
    using uFdiUIP.Core.Log;

    /// <summary>
    /// Base definition that the host hands to a control
    /// </summary>
    public class DataControlDefinition
    {
    }

    /// <summary>
    /// Base of the host's UI plug-in controls
    /// </summary>
    public class DataControl : UserControl
    {
        /// Log of the host
        protected readonly Logger _Log = new Logger();

        /// Definition handed in by the host
        public DataControlDefinition Definition { get; set; }

        /// Controller handed in by the host
        public Controller Controller { get; set; }

        /// The controller's device
        public Device Device
        {
            get { return Controller == null ? null : Controller.Device; }
        }

        /// <summary>
        /// Called by the host once Definition and Controller are set
        /// </summary>
        public virtual void Initialize()
        {
        }
    }
}
