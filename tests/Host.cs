using System.Collections.Generic;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Xunit;

/// <summary>Drives a module as the processor does, and records each output change.</summary>
static class Host
{
    public static T Start<T>(List<(uint Index, string Value)> changes, params (uint Index, string Value)[] parameters) where T : SplusObject
    {
        T module = (T)System.Activator.CreateInstance(typeof(T), typeof(T).Name, "1", CrestronStringEncoding.eEncodingASCII);
        module.OutputChanged += (index, value) => { lock (changes) changes.Add((index, value)); };
        module.Initialize();
        foreach ((uint index, string value) in parameters)
        {
            module.SetParameter(index, value);
        }
        module.Start();
        return module;
    }

    /// <summary>Sets an analog or serial input; fails where the module's handler does not give way within 10 seconds.</summary>
    public static void Set(SplusObject module, uint index, string value)
    {
        var host = new Thread(() => module.SetAnalogSerial(index, value)) { IsBackground = true };
        host.Start();
        Assert.True(host.Join(10000), "the module's handler did not give way");
    }
}
