/*
 * Pairs a line identifier with optional per-line values: a sprite name, a frame, an opacity and an
 * added angle. The id is exposed both as the enum and, through IGalveviaObject2, as its text.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;

namespace XnaAnimationCreator
{
    public class LineException : IGalveviaObject2
    {
        private idl _name = idl.NINGUNO;
        public string NombreSprite;
        /// <summary>
        /// Nullable, so null stands for a value that is not set.
        /// </summary>
        public double? CurrentFrame = null;
        public double? Opacity = null;
        public double? PlusAngle = null;
        public LineException() { }
        public LineException(idl nombreDeLinea)
        {
            _name = nombreDeLinea;
        }

        public idl Name { get { return _name; } }
        /// <summary>
        /// The explicit interface member returns the enum's name as text.
        /// </summary>
        string IGalveviaObject2.Name { get { return _name.ToString(); } }

        public bool ShouldBeDeleted
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void WriteInfoInFile(TextWriter w)
        {
            throw new NotImplementedException();
        }
        public void ReadInfoFromFile(TextReader r)
        {
            throw new NotImplementedException();
        }


        public string FileTag
        {
            get { throw new NotImplementedException(); }
        }
    }
}
