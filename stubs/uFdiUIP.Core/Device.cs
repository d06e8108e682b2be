// Stand-in for the HART device and the texts of its device package: a table of named parameter values.
namespace uFdiUIP.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// The device's parameters by name
    /// </summary>
    public class Device
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Device()
        {
            ResourceProvider = new ResourceProvider();
        }

        public ResourceProvider ResourceProvider { get; private set; }

        /// <summary>
        /// The value stored under name, or null where the device holds none
        /// </summary>
        public object Read(string name)
        {
            object value;
            return _values.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Stores value under name. Writing clearAlarmHistory also clears the alarm history
        /// bytes alarmHistory1 to alarmHistory6.
        /// </summary>
        public void Write(string name, object value)
        {
            _values[name] = value;
            if (name == "clearAlarmHistory")
            {
                for (int index = 1; index <= 6; index++)
                    _values["alarmHistory" + index] = 0u;
            }
        }
    }

    /// <summary>
    /// Texts of the device package. The stand-in has no package, so each key is its own text.
    /// </summary>
    public class ResourceProvider
    {
        public string GetString(string key)
        {
            return key;
        }
    }
}
