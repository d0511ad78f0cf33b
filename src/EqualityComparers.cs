using System.Collections.Generic;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Compares ids by value, without boxing, for the dictionaries keyed by ids.
    /// </summary>
    public class IDSEqualityComparer : IEqualityComparer<ids>
    {
        public static readonly IDSEqualityComparer Default = new IDSEqualityComparer();

        public bool Equals(ids x, ids y) { return x == y; }
        public int GetHashCode(ids obj) { return (int)obj; }
    }

    /// <summary>
    /// Compares idl by value, without boxing.
    /// </summary>
    public class IDLEqualityComparer : IEqualityComparer<idl>
    {
        public static readonly IDLEqualityComparer Default = new IDLEqualityComparer();

        public bool Equals(idl x, idl y) { return x == y; }
        public int GetHashCode(idl obj) { return (int)obj; }
    }
}
