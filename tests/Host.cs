using System.Collections.Generic;
using Crestron.Logos.SplusObjects;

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
}
