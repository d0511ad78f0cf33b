/*
 * Reads one flag record of a map file, filling the position, radius, visibility and interaction
 * offset from its keys until the ADD line.
 */
using System.IO;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    /// <summary>
    /// A named point of the map (spawn points, limits, triggers). Its record format is described at
    /// the top of MapElement.cs.
    /// </summary>
    public class MapaFlag
    {
        public enum EnumHeightPos { Low, Middle, High }

        private int _interactX, _interactY;

        public MapaFlag()
        {
            // Visible stays true when the record has no VISIBLE key.
            Visible = true;
        }

        public ids FlagName { get; set; }
        public int PositionX { get; private set; }
        public int PositionY { get; private set; }
        public Point Position { get { return new Point(PositionX, PositionY); } }
        /// <summary>
        /// The point to walk to is the position shifted by the INTERACTX/INTERACTY offset, e.g.
        /// (100, 50) with (0, 20) gives (100, 70).
        /// </summary>
        public Point RealPosToInteract { get { return new Point(PositionX + _interactX, PositionY + _interactY); } }
        public double Radio { get; private set; }
        public bool Visible { get; private set; }

        public void ReadInfoFromFile(TextReader r)
        {
            // FLAGNAME opens the next record, so meeting it before ADD throws; FlagName itself is
            // left to the caller, which reads the record's first line.
            foreach (string[] kv in MapElement.ReadRecord(r, "FLAGNAME"))
            {
                string v = kv[1];
                switch (kv[0])
                {
                    case "POSITIONX": PositionX = MapElement.Int(v); break;
                    case "POSITIONY": PositionY = MapElement.Int(v); break;
                    case "RADIO": Radio = MapElement.Dbl(v); break;
                    case "VISIBLE": Visible = bool.Parse(v); break;
                    case "INTERACTX": _interactX = MapElement.Int(v); break;
                    case "INTERACTY": _interactY = MapElement.Int(v); break;
                }
            }
        }
    }
}
