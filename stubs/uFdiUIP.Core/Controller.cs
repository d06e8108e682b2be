// Stand-in for the host's device controller; a real FDI host talks to the HART device through it.
namespace uFdiUIP.Core.Delegates
{
    using uFdiUIP.DataTypes;
    using uFdiUIP.DataTypes.Data;

    /// Called with the results of a read
    public delegate void ReadCallback(DpiList<ReadResult> results);

    /// Called with the results of a write
    public delegate void WriteCallback(DpiList<WriteResult> results);
}

namespace uFdiUIP.Core
{
    using System;
    using System.Windows.Threading;
    using uFdiUIP.Core.Common;
    using uFdiUIP.Core.Delegates;
    using uFdiUIP.DataTypes;
    using uFdiUIP.DataTypes.Data;

    /// <summary>
    /// Reads and writes the parameters of one device. Each callback runs later on the
    /// dispatcher of the thread that started the operation, that is the UI thread.
    /// </summary>
    public class Controller
    {
        public Controller(Device device)
        {
            Device = device;
        }

        public Device Device { get; private set; }

        public ResourceProvider ResourceProvider
        {
            get { return Device.ResourceProvider; }
        }

        /// <summary>
        /// Answers each specifier, in order, with the device's value for its name
        /// </summary>
        public void ReadAsync(OperationContext context, DpiList<ReadSpecifier> specifiers, ReadCallback callback)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
            {
                DpiList<ReadResult> results = new DpiList<ReadResult>();
                foreach (ReadSpecifier specifier in specifiers)
                    results.Add(new ReadResult(specifier.Name, Device.Read(specifier.Name), StatusCodeGroup.Good));
                callback(results);
            }));
        }

        /// <summary>
        /// Stores each specifier's value in the device
        /// </summary>
        public void WriteAsync(OperationContext context, DpiList<WriteSpecifier> specifiers, WriteCallback callback)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
            {
                DpiList<WriteResult> results = new DpiList<WriteResult>();
                foreach (WriteSpecifier specifier in specifiers)
                {
                    Device.Write(specifier.Name, specifier.Value.Value);
                    results.Add(new WriteResult(StatusCodeGroup.Good));
                }
                callback(results);
            }));
        }
    }
}
