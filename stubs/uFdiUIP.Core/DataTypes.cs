// Stand-in for the host framework's data types for device reads and writes.
namespace uFdiUIP.Core.Common
{
    public enum OperationMode
    {
        EventDriven
    }

    public class OperationContext
    {
        public OperationMode OperationMode { get; set; }
    }
}

namespace uFdiUIP.DataTypes
{
    using System.Collections.Generic;
    using uFdiUIP.DataTypes.DiagnosticInfo;

    public class DpiList<T> : List<T>
    {
    }

    public enum StatusCodeGroup
    {
        Good,
        Bad
    }

    /// <summary>
    /// Outcome of one write
    /// </summary>
    public class WriteResult
    {
        public WriteResult(StatusCodeGroup statusCode)
        {
            StatusCode = statusCode;
        }

        public StatusCodeGroup StatusCode { get; private set; }

        /// Why a write failed; null where it did not
        public DiagnosticRecord DiagnosticInfo { get; set; }
    }
}

namespace uFdiUIP.DataTypes.Data
{
    using uFdiUIP.DataTypes.DataValues;
    using uFdiUIP.DataTypes.DiagnosticInfo;

    public class ReadSpecifier
    {
        public ReadSpecifier(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class WriteSpecifier
    {
        public WriteSpecifier(string name, DataValue value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public DataValue Value { get; private set; }
    }

    /// <summary>
    /// Outcome of one read
    /// </summary>
    public class ReadResult
    {
        readonly object _value;

        public ReadResult(string name, object value, StatusCodeGroup statusCode)
        {
            Name = name;
            _value = value;
            StatusCode = statusCode;
        }

        public string Name { get; private set; }

        public StatusCodeGroup StatusCode { get; private set; }

        /// Why a read failed; null where it did not
        public DiagnosticRecord DiagnosticInfo { get; set; }

        /// The plain value read, or null where the device holds none
        public object GetValue()
        {
            return _value;
        }
    }
}

namespace uFdiUIP.DataTypes.DataValues
{
    public abstract class DataValue
    {
        protected DataValue(object value)
        {
            Value = value;
        }

        /// The plain value
        public object Value { get; private set; }
    }

    public class UIntValue : DataValue
    {
        public UIntValue(uint value) : base(value)
        {
        }
    }
}

namespace uFdiUIP.DataTypes.DiagnosticInfo
{
    using uFdiUIP.DataTypes.LocalizedText;

    /// <summary>
    /// The device's reason for a failed operation
    /// </summary>
    public class DiagnosticRecord
    {
        public string SymbolicId { get; set; }

        public LocalizedString ErrorText { get; set; }
    }
}

namespace uFdiUIP.DataTypes.LocalizedText
{
    public class LocalizedString
    {
        public string Text { get; set; }
    }
}
