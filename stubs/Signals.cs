// Stand-in for the control processor's runtime (Crestron.Logos.SplusObjects): the strings,
// signals and structures that the five modules use; not part of the product.
using System;
using System.Collections.Generic;
using Amib.Threading.Internal;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding
    {
        eEncodingASCII
    }

    /// <summary>A string that keeps at most its maximum length; longer text is cut.</summary>
    public class CrestronString
    {
        readonly int maxLength;
        string value = "";

        public CrestronString(CrestronStringEncoding encoding, int maxLength, SplusObject owner)
        {
            this.maxLength = maxLength;
            Owner = owner;
        }

        internal SplusObject Owner { get; }

        public void UpdateValue(string text)
        {
            value = text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        public override string ToString() { return value; }

        public static implicit operator string(CrestronString text) { return text.value; }
    }

    public class StringInput : CrestronString
    {
        public StringInput(uint index, int maxLength, SplusObject owner)
            : base(CrestronStringEncoding.eEncodingASCII, maxLength, owner) {}

        public List<InputChangeHandlerWrapper> OnSerialChange { get; } = new List<InputChangeHandlerWrapper>();

        internal virtual void Receive(string text) { UpdateValue(text); }
    }

    /// <summary>Appends each change, up to its capacity; the module takes text out.</summary>
    public class BufferInput : StringInput
    {
        public BufferInput(uint index, int capacity, SplusObject owner) : base(index, capacity, owner) {}

        internal override void Receive(string text) { UpdateValue(this + text); }
    }

    public class StringParameter : CrestronString
    {
        public StringParameter(uint index, SplusObject owner)
            : base(CrestronStringEncoding.eEncodingASCII, int.MaxValue, owner) {}
    }

    public class DigitalInput
    {
        public DigitalInput(uint index, SplusObject owner) {}

        public ushort Value { get; internal set; }
    }

    public class AnalogInput
    {
        public AnalogInput(uint index, SplusObject owner) {}

        public ushort UshortValue { get; internal set; }
    }

    public class StringOutput
    {
        readonly uint index;
        readonly SplusObject owner;

        public StringOutput(uint index, SplusObject owner)
        {
            this.index = index;
            this.owner = owner;
        }

        public string Value { get; private set; } = "";

        public void UpdateValue(string text)
        {
            Value = text;
            owner.ReportOutput(index, text);
        }
    }

    public class InputChangeHandlerWrapper
    {
        /// <param name="flag">The processor's own scheduling flag; here every handler runs on a thread of its own.</param>
        public InputChangeHandlerWrapper(SmartThreadSPLUSGLobalEventHandler handler, bool flag)
        {
            Handler = handler;
        }

        internal SmartThreadSPLUSGLobalEventHandler Handler { get; }
    }

    public class SignalEventArgs : EventArgs
    {
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int index, bool isStructure, bool isVolatile) {}
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) : this(owner, false) {}

        public SplusStructureBase(SplusObject owner, bool isVolatile)
        {
            Owner = owner;
        }

        public SplusObject Owner { get; }

        /// <summary>The processor lists the attributed fields for its debugger and NVRAM; nothing here reads that list.</summary>
        public void PopulateCustomAttributeList(bool isStructure) {}
    }

    public class SocketInfo
    {
        public SocketInfo(int count, SplusObject owner) {}

        public bool ResolveHostName { get; set; }
    }
}
