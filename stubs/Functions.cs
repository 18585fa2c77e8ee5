// Stand-in for the control processor's runtime (Crestron.Logos.SplusLibrary.Functions): the
// SIMPL+ functions that the modules call; not part of the product. Positions are 1-based.
using System;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        public static int Length(string source) { return source.Length; }

        /// <summary>The position of the first match, 0 when there is none.</summary>
        public static int Find(string match, string source) { return Find(match, source, 1); }

        /// <summary>The position of the first match at or after start, 0 when there is none.</summary>
        public static int Find(string match, string source, int start)
        {
            if (start > source.Length)
            {
                return 0;
            }
            return source.IndexOf(match, Math.Max(start, 1) - 1, StringComparison.Ordinal) + 1;
        }

        /// <summary>At most count characters from start; "" from past the end.</summary>
        public static string Mid(string source, int start, int count)
        {
            if (start < 1 || start > source.Length || count <= 0)
            {
                return "";
            }
            return source.Substring(start - 1, Math.Min(count, source.Length - start + 1));
        }

        public static string Chr(int code) { return ((char)code).ToString(); }

        /// <summary>Takes the first count characters out of the buffer and returns them.</summary>
        public static string Remove(int count, BufferInput buffer)
        {
            string text = buffer;
            count = Math.Min(count, text.Length);
            buffer.UpdateValue(text.Substring(count));
            return text.Substring(0, count);
        }

        /// <summary>Waits until the buffer holds the delimiter, then takes out and returns everything up to and including it.</summary>
        public static string Gather(string delimiter, BufferInput buffer)
        {
            return buffer.Owner.Gather(delimiter, buffer);
        }

        /// <summary>Waits time hundredths of a second.</summary>
        public static void Delay(int time)
        {
            SplusObject.Delay(time);
        }
    }
}
