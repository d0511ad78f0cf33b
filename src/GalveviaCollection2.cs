using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Conjunto de variables del tipo IGalveviaObject bien ordenada, y facil de utilizar
    /// </summary>
    public class GalveviaCollection2<T> : IEnumerable<T> where T : IGalveviaObject2, new()
    {
        /// <summary>
        /// La lista contenedora dinamica de los elementos
        /// </summary>
        private List<T> _items = new List<T>();

        /// <summary>
        /// Delegado que representa un evento de tipo IGalveviaObject
        /// </summary>
        /// <param name="sender"></param>
        public delegate void GalveviaCollectionDelegate(T sender);

        /// <summary>
        /// Evento que es llamado cada ves que un elemento es eliminado
        /// </summary>
        public event GalveviaCollectionDelegate OnItemRemoved;

        /// <summary>
        /// Evento que es llamado cada ves que es agregado un elemento
        /// </summary>
        public event GalveviaCollectionDelegate OnItemAdded;

        /// <summary>
        /// Devuelve el elemento con el indice suministrado. Si el elemento no existe devuelve NULL
        /// </summary>
        /// <param name="index">El indice del elemento a obtener</param>
        /// <returns>El elemento de ese indice,o 'NULL' si no existe dicho elemento</returns>
        public T this[int index]
        {
            get
            {
                // A negative index is not caught here and reaches the list indexer, which throws;
                // only indexes at or past Count return the default value.
                if (index < _items.Count)
                    return _items[index];
                else return default(T);
            }
        }

        /// <summary>
        /// Devuelve el elemento con el nombre suministrado. Si el elemento no existe devuelve NULL
        /// </summary>
        /// <param name="index">El nombre del elemento a obtener</param>
        /// <returns>El elemento de ese id,o 'NULL' si no existe dicho elemento</returns>
        public T this[string index]
        {
            get
            {
                // Unlike Exist and Remove(string), this lookup goes through GetByName, which
                // compares names case-sensitively.
                return GetByName(index);
            }
        }

        /// <summary>
        /// Devuelve la cantidad de elementos del conjunto
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Agrega un elemento al conjunto. Si el elemento ya existia con anterioridad, reemplaza en el conjunto dicho elemento
        /// </summary>
        /// <param name="arg">El elemento a agregar</param>
        public void Add(T arg)
        {
            // A name already present is replaced in place, keeping its position, so the collection
            // never holds two items with the same exact name.
            for (int i = 0; i < _items.Count; i++)
            {
                // Adding the very instance that is already stored changes nothing.
                if (object.ReferenceEquals(arg, _items[i]))
                    return;
                if (arg.Name == _items[i].Name)
                {
                    // Both events fire before the slot is overwritten, so a removed handler still
                    // sees the old item at index i.
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    if (OnItemAdded != null)
                        OnItemAdded(arg);
                    _items[i] = arg;
                    return;
                }
            }
            _items.Add(arg);
            if (OnItemAdded != null)
                OnItemAdded(arg);
        }

        /// <summary>
        /// Quita el elemento suministrado del conjunto
        /// </summary>
        /// <param name="name">La variable a retirar. Esta operacion es case-insensitive</param>
        public void Remove(string name)
        {
            // Walking backwards keeps indexes valid while RemoveAt shifts later items down, and it
            // removes every match rather than only the first.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (string.Compare(_items[i].Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    _items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Quita el elemento suministrado del conjunto
        /// </summary>
        /// <param name="arg">La variable a retirar</param>
        public void Remove(T arg)
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                // The match here is case-sensitive, while Remove(string) ignores case.
                if (_items[i].Name == arg.Name)
                {

                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    _items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Borra del conjunto todos los elementos que fueron marcados como .ShouldBeDeleted = true
        /// </summary>
        public void Compact()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                // Every item's ShouldBeDeleted is read, so a type whose property throws makes
                // Compact throw.
                if (_items[i].ShouldBeDeleted)
                {
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    _items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Escribe en un archivo la informacion de todas las variables en texto plano
        /// </summary>
        /// <param name="w">El archivo a escribir</param>
        /// <param name="headerTag">El tag de apertura del grupo. No se debe dsuministrar a nivel de archivo.</param>
        public void WriteInfoInFile(TextWriter w, string headerTag)
        {
            w.WriteLine("<" + headerTag + ">");
            foreach (T aux in _items)
            {
                aux.WriteInfoInFile(w);
            }
            w.WriteLine("</" + headerTag + ">");
        }

        /// <summary>
        /// Lee un conjunto de informacion del archivo indicado
        /// </summary>
        /// <param name="r">El archivo a leer</param>
        /// <param name="headerTag">El tag de apertura del grupo. No se debe suministrar al correr directamente la funcion.</param>
        public void ReadInfoFromFile(TextReader r, string headerTag)
        {
            // Existing items are dropped first, so the collection afterwards holds only what this
            // group in the file contained.
            _items.Clear();
            string line = null;
            T aux = new T();
            while ((line = r.ReadLine()) != null)
            {
                // Lines are upper-cased before comparing, so headerTag must be passed in upper
                // case or the closing tag is never seen and reading runs to the end of the file.
                line = line.ToUpper().Trim();
                if (line == "</" + headerTag + ">")
                    return;
                if (line == "<" + aux.FileTag.ToUpper() + ">")
                {
                    // The item reads its own lines up to its closing tag, and a fresh instance is
                    // created after each one so stored items never share state.
                    aux.ReadInfoFromFile(r);
                    this._items.Add(aux);
                    aux = new T();
                }
            }
        }
        /// <summary>
        /// Devuelve TRUE si la variable suministrada ya existe en el conjunto
        /// </summary>
        /// <param name="name">El nombre de la variable a comprobar. Esta operacion es case-insensitive</param>
        public bool Exist(string name)
        {
            foreach (T variable in _items)
            {
                if (string.Compare(variable.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Devuelve el elemento de IGalveviaObject que tenga el nombre suministrado, o NULL si no existe dicho elemento
        /// </summary>
        /// <param name="name">El nombre del elemento a buscar</param>
        public T GetByName(string name)
        {
            foreach (T variable in _items)
            {
                // string.Compare here is case-sensitive and culture-based, so "key" does not find
                // "KEY".
                if (string.Compare(variable.Name, name) == 0)
                    return variable;
            }
            return default(T);
        }

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
