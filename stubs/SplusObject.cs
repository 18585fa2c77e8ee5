// Stand-in for the control processor's runtime (Crestron.Logos.SplusObjects.SplusObject): the base
// of the five modules, with the threads the processor runs them on and the host-side calls the
// processor makes (create, set parameters, initialise, start, set inputs, report outputs); not
// part of the product.
using System;
using System.Collections.Generic;
using System.Threading;
using Amib.Threading.Internal;

namespace Crestron.Logos.SplusObjects
{
    /// <summary>
    /// A module runs one of its threads at a time, in the order they asked for it: a thread gives
    /// way only while it waits in Delay, Gather or WaitForInitializationComplete, and when it ends.
    /// </summary>
    public class SplusObject
    {
        /// <summary>One thread of a module, and whether the host is waiting on it.</summary>
        sealed class Worker
        {
            public SplusObject Module;
            public bool Counted;
        }

        /// <summary>A thread that gives way until Ready holds; whoever makes it hold hands it a turn.</summary>
        sealed class Waiter
        {
            public Func<bool> Ready;
            public Worker Worker;
            public long Ticket = -1;
        }

        [ThreadStatic] static Worker current;

        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, StringParameter> m_ParameterList = new Dictionary<uint, StringParameter>();
        protected SplusStructureBase NVRAM;

        // The module's turn and the host's wait, all guarded by sync.
        readonly object sync = new object();
        readonly List<Waiter> waiters = new List<Waiter>();
        bool initialized;
        long nextTicket;
        long serving;
        int pending;

        public SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
            this.InstanceName = InstanceName;
        }

        public string InstanceName { get; }

        /// <summary>Each change of a string output: its index and its new text.</summary>
        public event Action<uint, string> OutputChanged;

        public virtual void LogosSplusInitialize() {}

        public virtual void LogosSimplSharpInitialize() {}

        public virtual object FunctionMain(object __obj__) { return __obj__; }

        // Host side: what the processor does with a module.

        public void Initialize()
        {
            LogosSplusInitialize();
            LogosSimplSharpInitialize();
        }

        public void SetParameter(uint index, string value)
        {
            m_ParameterList[index].UpdateValue(value);
        }

        /// <summary>Runs FunctionMain on a thread of its own; returns once it has ended or waits.</summary>
        public void Start()
        {
            Change(() => initialized = true, new SmartThreadSPLUSGLobalEventHandler[] { FunctionMain }, null);
        }

        public void SetDigital(uint index, ushort value)
        {
            Change(() => m_DigitalInputList[index].Value = value, Array.Empty<SmartThreadSPLUSGLobalEventHandler>(), null);
        }

        /// <summary>Sets an analog input (value as a number) or a string or buffer input (value as text), whichever the module added this index to.</summary>
        public void SetAnalogSerial(uint index, string value)
        {
            if (m_AnalogInputList.TryGetValue(index, out AnalogInput analog))
            {
                ushort number = ushort.Parse(value);
                Change(() => analog.UshortValue = number, Array.Empty<SmartThreadSPLUSGLobalEventHandler>(), null);
                return;
            }
            StringInput input = m_StringInputList[index];
            Change(() => input.Receive(value), input.OnSerialChange.ConvertAll(w => w.Handler), new SignalEventArgs());
        }

        public string GetOutput(uint index)
        {
            return m_StringOutputList[index].Value;
        }

        internal void ReportOutput(uint index, string value)
        {
            OutputChanged?.Invoke(index, value);
        }

        /// <summary>
        /// Applies a change in the module's turn, then runs each handler on a thread of its own, and
        /// returns once every thread it set going has ended or waits.
        /// </summary>
        void Change(Action apply, IEnumerable<SmartThreadSPLUSGLobalEventHandler> handlers, SignalEventArgs args)
        {
            lock (sync)
            {
                Enter(nextTicket++);
                apply();
                Leave(null);
                foreach (SmartThreadSPLUSGLobalEventHandler handler in handlers)
                {
                    Spawn(handler, args);
                }
                while (pending > 0)
                {
                    Monitor.Wait(sync);
                }
            }
        }

        void Spawn(SmartThreadSPLUSGLobalEventHandler handler, object args)
        {
            Worker worker = new Worker { Module = this, Counted = true };
            long ticket = nextTicket++;
            pending++;
            Thread thread = new Thread(() =>
            {
                current = worker;
                lock (sync) Enter(ticket);
                try { handler(args); }
                finally { lock (sync) Leave(worker); }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Takes the module's turn when the ticket's time comes; each Enter is paired with a Leave.</summary>
        void Enter(long ticket)
        {
            while (serving != ticket)
            {
                Monitor.Wait(sync);
            }
        }

        /// <summary>Gives the turn up, and hands a turn to each waiting thread that can now go on.</summary>
        void Leave(Worker worker)
        {
            serving++;
            if (worker != null && worker.Counted)
            {
                worker.Counted = false;
                pending--;
            }
            foreach (Waiter waiter in waiters.ToArray())
            {
                if (waiter.Ready())
                {
                    waiters.Remove(waiter);
                    waiter.Ticket = nextTicket++;
                    if (!waiter.Worker.Counted)
                    {
                        waiter.Worker.Counted = true;
                        pending++;
                    }
                }
            }
            Monitor.PulseAll(sync);
        }

        /// <summary>Gives way until ready holds; called on one of this module's threads.</summary>
        void WaitUntil(Func<bool> ready)
        {
            lock (sync)
            {
                if (ready())
                {
                    return;
                }
                Waiter waiter = new Waiter { Ready = ready, Worker = current };
                waiters.Add(waiter);
                Leave(current);
                while (waiter.Ticket < 0)
                {
                    Monitor.Wait(sync);
                }
                Enter(waiter.Ticket);
            }
        }

        /// <summary>Gives way for hundredths of a second; called on one of a module's threads.</summary>
        internal static void Delay(int hundredths)
        {
            Worker worker = current;
            SplusObject module = worker.Module;
            lock (module.sync) module.Leave(worker);
            Thread.Sleep(hundredths * 10);
            lock (module.sync) module.Enter(module.nextTicket++);
        }

        internal string Gather(string delimiter, BufferInput buffer)
        {
            WaitUntil(() => ((string)buffer).Contains(delimiter, StringComparison.Ordinal));
            string text = buffer;
            return SplusLibrary.Functions.Remove(text.IndexOf(delimiter, StringComparison.Ordinal) + delimiter.Length, buffer);
        }

        // Calls the modules make.

        protected void WaitForInitializationComplete()
        {
            WaitUntil(() => initialized);
        }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }

        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }

        protected void ObjectCatchHandler(Exception e)
        {
            Console.Error.WriteLine(InstanceName + ": " + e);
        }

        /// <summary>Nothing to do here: the thread that ran the handler gives the module back when it ends (Spawn).</summary>
        protected void ObjectFinallyHandler(SignalEventArgs args) {}

        protected void ObjectFinallyHandler() {}

        /// <summary>Bit bitIndex (0 = lowest) of character byteIndex (1-based); 0 past the end.</summary>
        protected int Bit(string source, int byteIndex, int bitIndex)
        {
            return byteIndex >= 1 && byteIndex <= source.Length ? (source[byteIndex - 1] >> bitIndex) & 1 : 0;
        }

        /// <summary>The code of character index (1-based).</summary>
        protected int Byte(string source, int index)
        {
            return source[index - 1];
        }
    }
}
