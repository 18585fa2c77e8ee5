// Does the control processor's part for one module: creates it, sets its parameters, initialises
// and starts it, then sets inputs from standard input and prints each change of an output.
// Usage: dotnet run --project example -- MODULE [PARAMETER=value ...]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Crestron.Logos.SplusObjects;

// Collects every type in the assembly that holds the CALVATIA module whose name starts with
// UserModuleClass_, sorted by namespace, so the usage list comes out in a stable order.
Type[] modules = typeof(UserModule_CALVATIA.UserModuleClass_CALVATIA).Assembly.GetTypes()
    .Where(t => t.Name.StartsWith("UserModuleClass_")).OrderBy(t => t.Namespace).ToArray();
// The args.Length check sits inside the lambda so that args[0] is never read when no module is
// named; in that case type stays null and the usage is printed.
Type type = modules.FirstOrDefault(t => args.Length > 0 && t.Name == "UserModuleClass_" + args[0]);
if (type == null)
{
    Console.Error.WriteLine("usage: MODULE [PARAMETER=value ...], MODULE one of:");
    foreach (Type t in modules)
    {
        Console.Error.WriteLine("  " + t.Name.Substring("UserModuleClass_".Length));
    }
    return 2;
}

// The module's signals, from its own index constants: name -> (kind, index).
var signals = new Dictionary<string, (string Kind, uint Index)>();
// Maps each output index back to its signal name, for the printing in OutputChanged.
var outputs = new Dictionary<uint, string>();
// Only the constant fields are read, and a field's name suffix picks its kind; for example
// FOO__DOLLAR____AnalogSerialInput__ loses 17 + 4 characters and becomes FOO$.
foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.IsLiteral))
{
    foreach (string kind in new[] { "DigitalInput", "AnalogSerialInput", "AnalogSerialOutput", "Parameter" })
    {
        if (field.Name.EndsWith("__" + kind + "__"))
        {
            string name = field.Name.Substring(0, field.Name.Length - kind.Length - 4).Replace("__DOLLAR__", "$");
            // This unboxing cast works only when the constant is declared as a uint.
            uint index = (uint)field.GetValue(null);
            signals[name] = (kind, index);
            if (kind == "AnalogSerialOutput")
            {
                outputs[index] = name;
            }
        }
    }
}

// The clock and lastChange time the quiet spell that ends the run.
var clock = Stopwatch.StartNew();
long lastChange = 0;
var module = (SplusObject)Activator.CreateInstance(type, args[0], "1", CrestronStringEncoding.eEncodingASCII);
// The handler may run on the module's own threads, so the time is stored with Interlocked; CR and
// LF are printed as \r and \n so that each change stays on one line, the reverse of what Set does.
module.OutputChanged += (index, value) =>
{
    Console.WriteLine(outputs[index] + "=" + value.Replace("\r", "\\r").Replace("\n", "\\n"));
    Interlocked.Exchange(ref lastChange, clock.ElapsedMilliseconds);
};
// Parameters are set between Initialize and Start, the order the host side of SplusObject follows;
// Start returns once FunctionMain has ended or is waiting.
module.Initialize();
foreach (string arg in args.Skip(1))
{
    Set(arg, true);
}
module.Start();

string line;
// Each line up to the end of input sets one input, and each Set returns once the handlers it
// started have ended or are waiting.
while ((line = Console.ReadLine()) != null)
{
    Set(line, false);
}
long ended = clock.ElapsedMilliseconds;
// After input ends, the program keeps running until 2 s pass with no output change, so that
// delayed outputs still print; for example, if input ends at 5000 ms and the last change comes at
// 5600 ms, the program stops near 7600 ms.
while (clock.ElapsedMilliseconds - Math.Max(ended, Interlocked.Read(ref lastChange)) < 2000)
{
    Thread.Sleep(100);
}
return 0;

// Sets the parameter (from the arguments) or the input (from standard input) that a NAME=value line names.
void Set(string text, bool parameter)
{
    // The text is split at the first '=' only, so a value may itself contain '='.
    int equals = text.IndexOf('=');
    if (equals < 0)
    {
        Console.Error.WriteLine("no '=' in: " + text);
        return;
    }
    string name = text.Substring(0, equals);
    // Rejects unknown names and outputs, and also a parameter given on standard input or an input
    // given as an argument, since the Parameter kind must match the flag.
    if (!signals.TryGetValue(name, out var signal) || signal.Kind == "AnalogSerialOutput" || (signal.Kind == "Parameter") != parameter)
    {
        Console.Error.WriteLine("unknown " + (parameter ? "parameter" : "input") + ": " + name);
        return;
    }
    // The two-character sequences \r and \n become real CR and LF.
    string value = text.Substring(equals + 1).Replace("\\r", "\r").Replace("\\n", "\n");
    try
    {
        if (signal.Kind == "Parameter")
        {
            module.SetParameter(signal.Index, value);
        }
        else if (signal.Kind == "DigitalInput")
        {
            // ushort.Parse throws for text that is not a number or lies outside 0..65535; the
            // catch below reports both cases.
            module.SetDigital(signal.Index, ushort.Parse(value));
        }
        else
        {
            // An analog index is parsed with ushort.Parse inside SetAnalogSerial, so a bad number
            // there ends up in the same catch.
            module.SetAnalogSerial(signal.Index, value);
        }
    }
    catch (Exception e) when (e is FormatException || e is OverflowException)
    {
        Console.Error.WriteLine("not a number for " + name + ": " + value);
    }
}
