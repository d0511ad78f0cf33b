using System;
using System.Collections.Generic;
using System.Collections;

namespace XnaAnimationCreator
{
    /// <summary>
    /// String set that ignores case; adding a name that differs only in case is a no-op.
    /// </summary>
    public class GalveviaStringList : IEnumerable
    {
        /// <summary>
        /// Delegado que represnta el evento de un texto agregado
        /// </summary>
        /// <param name="stringAgregado"></param>
        public delegate void StringAddedDelegate(string stringAgregado);

        /// <summary>
        /// Evento que es llamado cada ves que un elemento es agregado
        /// </summary>
        public event StringAddedDelegate StringAdded;

        /// <summary>
        /// Agrega un elemento al conjunto. Si el elemento ya existia con anterioridad no hace nada
        /// </summary>
        /// <param name="nombre">El elemento a agregar</param>
        public void Add(string nombre)
        {
            // StringAdded fires only when a string is actually added, never for duplicates.
            if (!Exists(nombre))
            {
                _lista.Add(nombre);
                if (StringAdded != null)
                    StringAdded(nombre);
            }
        }


        /// <summary>
        /// Devuelve TRUE si la variable suministrada ya existe en el conjunto
        /// </summary>
        /// <param name="str">El nombre de la variable a comprobar. Esta operacion es case-insensitive</param>
        public bool Exists(string str)
        {
            foreach (string s in _lista)
            {
                if (string.Compare(str, s, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }


        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            return this._lista.GetEnumerator();
        }

        #endregion

        public void Remove(string nombre)
        {
            // Walking backwards keeps indexes valid while removing, and every case-insensitive
            // match is removed.
            for (int i = _lista.Count - 1; i >= 0; i--)
            {
                if (string.Compare(_lista[i], nombre, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _lista.RemoveAt(i);
                }
            }
        }
        public void Clear()
        {
            _lista.Clear();
        }

        public bool Contains(string s)
        {
            for (int i = 0; i < _lista.Count; i++)
            {
                if(string.Compare(_lista[i],s,StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public int Count
        {
            get { return _lista.Count; }
        }

        /// <summary>
        /// La lista contenedora dinamica de los elementos
        /// </summary>
        private List<string> _lista = new List<string>();
    }
}
