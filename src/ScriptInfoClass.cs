using System.IO;

namespace XnaAnimationCreator
{
    /// <summary>
    /// A &lt;SCRIPT&gt; block of a map or key-frame file. Its content is not used: reading only
    /// consumes the lines after the opening line through &lt;/SCRIPT&gt; (any case), stopping
    /// early before a # header or at the end of the file.
    /// </summary>
    public class ScriptInfoClass
    {
        public void ReadInfoFromFile(TextReader r)
        {
            string s;
            while (r.Peek() != '#' && (s = r.ReadLine()) != null)
            {
                if (s.Trim().ToUpperInvariant() == "</SCRIPT>") return;
            }
        }
    }
}
