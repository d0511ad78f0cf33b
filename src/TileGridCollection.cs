/*
 * Keeps a map's tile grids in the order they were added and finds one by name with a linear scan
 * that ignores case.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace XnaAnimationCreator
{
    /// <summary>
    /// The map's tile grids, found by name without regard to case.
    /// </summary>
    public class TileGridCollection : IEnumerable<TileGrid>
    {
        private List<TileGrid> _grids = new List<TileGrid>();

        public void Add(TileGrid tileGrid)
        {
            _grids.Add(tileGrid);
        }
        public TileGrid this[string nombre]
        {
            get
            {
                foreach (TileGrid tg in _grids)
                {
                    // The comparison is ordinal and ignores case, so "muro" finds "MURO"; if two
                    // names differ only in case, the one added first is found.
                    if (string.Compare(tg.Nombre, nombre, StringComparison.OrdinalIgnoreCase) == 0) return tg;
                }
                // A missing name throws instead of giving null, so the result of a lookup never
                // needs a null check.
                throw new Exception("El TILEGRID de nombre '" + nombre + "' no existe en este mapa");
            }
        }
        public IEnumerator<TileGrid> GetEnumerator() { return _grids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _grids.GetEnumerator(); }
    }
}
