using System;
using System.IO;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Inventory item saved as a block of name=value lines between &lt;InventoryItem&gt; tags.
    /// </summary>
    public class InventoryItem : IGalveviaObject
    {
        private bool _playerStartsWithItem;
        private bool _playerHasIt;

        /// <summary>
        /// Devuelve y obtiene el texto que dice el player cuando obtiene el item
        /// </summary>
        public string TextoADecir
        {
            get { return _textoADecir; }
            set { _textoADecir = value; }
        }
        private string _name = "";
        private string _nota = "";
        private string _textoADecir = "";
        private string _paleta = "";
        private string _nombreSprite = "";

        /// <summary>
        /// Constructor por default del objeto InventoryItem
        /// </summary>
        public InventoryItem()
        {
        }

        /// <summary>
        /// Devuelve o setea TRUE si el player empieza con este item en el inventario
        /// </summary>
        public bool PlayerStartsWithItem
        {
            get { return _playerStartsWithItem; }
            set { _playerStartsWithItem = value; }
        }

        /// <summary>
        /// Devuelve o setea la nota que se le quiera asignar o su descripcion
        /// </summary>
        public string Nota
        {
            get { return _nota; }
            set { _nota = value; }
        }

        /// <summary>
        /// Devuelve o setea el nombre de la paleta que se asicgna a este item
        /// </summary>
        public string Paleta
        {
            get { return _paleta; }
            set { _paleta = value; }
        }

        /// <summary>
        /// Devuelve o setea el nombre del sprite a mostrar cuando al player se le entrega este item
        /// </summary>
        public string NombreSprite
        {
            get { return _nombreSprite; }
            set { _nombreSprite = value; }
        }

        /// <summary>
        /// Devuelve o setea el estado del item. Si es TRUE el player ya lo tiene en el inventario, sino es FALSE
        /// </summary>
        public bool PlayerHasIt
        {
            get { return _playerHasIt; }
            set { _playerHasIt = value; }
        }

        /// <summary>
        /// Constructor con parametros del objeto InventoryItem
        /// </summary>
        /// <param name="Nombre">Nombre que se le podra a este item</param>
        /// <param name="nota">Descirpcion o nota que se qiera agregar para saber que hace el item.</param>
        /// <param name="paleta">Paleta que se usara para pintar el item</param>
        /// <param name="nombreSprite">Nombre del sprite a mostrar cuando se le de este item al player</param>
        /// <param name="playerStartsWith">Define si el item es entragado al player al comienzo del juego</param>
        public InventoryItem(string Nombre, string nota, string paleta, string nombreSprite, bool playerStartsWith,string textoADecir)
        {
            // Names are kept upper case so they match recipe item names, which are also
            // upper-cased.
            _name = Nombre.ToUpper();
            _nota = nota;
            _paleta = paleta;
            _nombreSprite = nombreSprite;
            _playerStartsWithItem = playerStartsWith;
            _textoADecir = textoADecir;
        }
        #region IGalveviaObject Members
        public void WriteInfoInFile(TextWriter w)
        {
            w.WriteLine("<InventoryItem>");
            w.WriteLine("name=" + _name);
            w.WriteLine("nota=" + _nota);
            w.WriteLine("paleta=" + _paleta);
            w.WriteLine("nombreSprite=" + _nombreSprite);
            w.WriteLine("playerStartsWithItem=" + _playerStartsWithItem);
            w.WriteLine("textoADecir=" + TextoADecir);
            w.WriteLine("</InventoryItem>");
        }

        public void ReadInfoFromFile(TextReader r)
        {
            string line;
            string[] variableWithVal;
            char[] sep = new char[] { '=' };
            while ((line = r.ReadLine()) != null)
            {
                // The whole line is upper-cased before splitting, so every text value loaded from
                // file comes back upper case.
                line = line.Trim().ToUpper();
                if (line == "</INVENTORYITEM>")
                    return;
                // A value containing '=' keeps only the part before the second '=', and a line
                // with no '=' under a known key throws on index 1.
                variableWithVal = line.Split(sep);
                switch (variableWithVal[0])
                {
                    case "NAME":
                        _name = variableWithVal[1];
                        break;
                    case "NOTA":
                        _nota = variableWithVal[1];
                        break;
                    case "PALETA":
                        _paleta = variableWithVal[1];
                        break;
                    case "NOMBRESPRITE":
                        _nombreSprite = variableWithVal[1];
                        break;
                    case "PLAYERSTARTSWITHITEM":
                        // bool.Parse accepts "true"/"false" in any case; the ToLower only makes
                        // that explicit.
                        _playerStartsWithItem = bool.Parse(variableWithVal[1].ToLower());
                        break;
                    case "TEXTOADECIR":
                        // The saved text comes back lower-cased, so its original capitalisation is
                        // lost on a save/load round trip.
                        TextoADecir = variableWithVal[1].ToLower();
                        break;
                }
            }
        }
        #endregion

        #region IGalveviaObject Members


        public string Name
        {
            get { return _name; }
        }

        public bool ShouldBeDeleted
        {
            get
            {
                // Throws on any access, so Compact on a collection of these items always throws.
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        #endregion

        public string FileTag
        {
            get { return "INVENTORYITEM"; }
        }
    }
}
