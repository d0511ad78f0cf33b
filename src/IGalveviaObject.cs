using System.IO;

namespace XnaAnimationCreator
{
    /// <summary>
    /// An item that GalveviaCollection keeps by name and saves between its own tags.
    /// </summary>
    public interface IGalveviaObject
    {
        string Name { get; }
        bool ShouldBeDeleted { get; }
        string FileTag { get; }
        void WriteInfoInFile(TextWriter w);
        void ReadInfoFromFile(TextReader r);
    }

    /// <summary>
    /// An item that GalveviaCollection2 keeps by name and saves between its own tags.
    /// </summary>
    public interface IGalveviaObject2
    {
        string Name { get; }
        bool ShouldBeDeleted { get; }
        string FileTag { get; }
        void WriteInfoInFile(TextWriter w);
        void ReadInfoFromFile(TextReader r);
    }
}
