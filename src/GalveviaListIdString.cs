using System;
using System.Collections.Generic;
using System.Collections;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Set of ids rather than names; each name is turned into an id by Traductor, which must be set
    /// before any name-based call.
    /// </summary>
    public class GalveviaListIdString : IEnumerable
    {
        public TraductorClass Traductor
        {
            get { return _traductor; }
            set { _traductor = value; }
        }


        /// <summary>
        /// Agrega un elemento al conjunto. Si el elemento ya existia con anterioridad no hace nada
        /// </summary>
        /// <param name="nombre">El elemento a agregar</param>
        public void Add(string nombre)
        {
            int auxId = _traductor.GetId(nombre);
            // A name that Traductor maps to -1 is ignored, and each id is stored at most once.
            if (auxId != -1 && !_lista.Contains(auxId))
            {
                _lista.Add(auxId);
            }
        }


        /// <summary>
        /// Devuelve TRUE si la variable suministrada ya existe en el conjunto
        /// </summary>
        /// <param name="str">El nombre de la variable a comprobar</param>
        public bool Exists(string str)
        {
            int auxId = _traductor.GetId(str);
            if (auxId == -1)
                return false;
            foreach (int s in _lista)
            {
                if (auxId == s)
                    return true;
            }
            return false;
        }

        public bool Exists(int id)
        {
            return _lista.Contains(id);
        }


        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            return this._lista.GetEnumerator();
        }

        #endregion

        public void Remove(string nombre)
        {
            int auxId = _traductor.GetId(nombre);
            // An unknown name is ignored rather than treated as an error.
            if (auxId == -1)
                return;
            if (_lista.Contains(auxId))
            {
                _lista.Remove(auxId);
            }
        }
        public void Clear()
        {
            _lista.Clear();
        }

        public bool Contains(string s)
        {
            return Exists(s);
        }

        public int Count
        {
            get { return _lista.Count; }
        }

        private TraductorClass _traductor;

        /// <summary>
        /// Las listas contenedora dinamica de los elementos
        /// </summary>
        private List<int> _lista = new List<int>();
    }
}
