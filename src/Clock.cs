/*
 * Saves a clock's name, interval, enabled flag and destroy count as a <Clock> block of key=value
 * lines, and reads such a block back.
 */
using System;
using System.Globalization;
using System.IO;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Saving and loading of a Clock inside a GalveviaCollection.
    /// </summary>
    public partial class Clock
    {
        public string FileTag
        {
            get { return "Clock"; }
        }

        public void WriteInfoInFile(TextWriter w)
        {
            w.WriteLine("<Clock>");
            w.WriteLine("name=" + _name);
            // Invariant culture matches the reader's parse, so 0.5 is written as 0.5 and not 0,5.
            w.WriteLine("interval=" + _interval.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("enabled=" + _enabled);
            w.WriteLine("timesBeforeDestroy=" + _timesBeforeDestroy);
            w.WriteLine("</Clock>");
        }

        public void ReadInfoFromFile(TextReader r)
        {
            string line;
            while ((line = r.ReadLine()) != null)
            {
                line = line.Trim();
                // Tags and keys ignore case; returning here leaves the reader just past the
                // closing tag.
                if (line.ToUpper() == "</CLOCK>")
                    return;
                // Splits at the first '=' only, so a name holding '=' keeps it; the opening line
                // and unknown keys match no case.
                string[] variableWithVal = line.Split(new char[] { '=' }, 2);
                switch (variableWithVal[0].ToUpper())
                {
                    case "NAME": _name = variableWithVal[1]; break;
                    case "INTERVAL": _interval = double.Parse(variableWithVal[1], CultureInfo.InvariantCulture); break;
                    case "ENABLED": _enabled = bool.Parse(variableWithVal[1]); break;
                    case "TIMESBEFOREDESTROY": _timesBeforeDestroy = int.Parse(variableWithVal[1]); break;
                }
            }
        }
    }
}
