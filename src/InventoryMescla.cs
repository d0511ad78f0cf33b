using System;
using System.IO;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Recipe that combines two inventory items into a third; its Name is the two parent names
    /// joined by '+'.
    /// </summary>
    public class InventoryMescla : IGalveviaObject
    {

        private bool _item1SePierde, _item2SePierde;
        /// <summary>
        /// Define o devuelve el nombre del item 1 a comprar en la mescla
        /// </summary>
        public string NombreItem1
        {
            get { return _nombreItem1; }
            set { _nombreItem1 = value.ToUpper();}
        }
        /// <summary>
        /// Define si el item 1 se pierde o no al ser utilizado en la mescla
        /// </summary>
        public bool Item1SePierde
        {
            get { return _item1SePierde; }
            set { 
                _item1SePierde = value; 
            }
        }
        /// <summary>
        /// DEfine o devuelve el nombre del item 2 a utilizar para mezclar
        /// </summary>
        public string NombreItem2
        {
            get { return _nombreItem2; }
            set { 
                _nombreItem2 = value.ToUpper();
            }
        }
        /// <summary>
        /// Define si el item 2 se pierde o no al ser utilizado en la mescla
        /// </summary>
        public bool Item2SePierde
        {
            get { return _item2SePierde; }
            set { 
                _item2SePierde = value; 
            }
        }
        /// <summary>
        /// Devuelve o define el nombre del item de salida despues de mesclar
        /// </summary>
        public string NombreItemOut
        {
            get { return _nombreItemOut; }
            set { 
                _nombreItemOut = value.ToUpper(); 
            }
        }

        private string _nombreItem1 = "", _nombreItem2 = "", _nombreItemOut = "";
        string _name = "", _textoADecir = "";

        /// <summary>
        /// Texto que el player dice un vez que se mesclo el objeto.
        /// Solo se utiliza en los dialogos y en ningun otro lugar
        /// No afecta de ninguna manera, y por eso no se incluyo en el archivo
        /// xml que define los items y mesclas
        /// </summary>
        public string TextoADecir
        {
	        get { return _textoADecir;}
	        set { _textoADecir = value;}
        }
        /// <summary>
        /// Constructor por defecto del objeto InventoryMescla
        /// </summary>
        public InventoryMescla()
        {
            _name = "";
        }
        /// <summary>
        /// Constructor con parametros del objeto InventoryMescla. Ningun parametro puede quedar con nulo o vacio
        /// </summary>
        /// <param name="nombreI1">Nombre del item 1 a mesclar</param>
        /// <param name="sePierde1">Si TRUE el item 1 desaparece de el inventario cada ves qye se mescla esto</param>
        /// <param name="nombreI2">Nombre del item 2 a mesclar</param>
        /// <param name="sePierde2">Si TRUE el item 2 desaparece de el inventario cada ves que se mescla esto</param>
        /// <param name="nombreOut">El nombre del item resultante de la mescla</param>
        public InventoryMescla(string nombreI1, bool sePierde1, string nombreI2, bool sePierde2, string nombreOut,string textoADecir)
        {
            _nombreItem1 = nombreI1.Trim().ToUpper();
            _nombreItem2 = nombreI2.Trim().ToUpper();
            _nombreItemOut = nombreOut.Trim().ToUpper();
            // All three names are required after trimming, the two parents must differ, and the
            // result must differ from both parents.
            if (_nombreItem1 == "" || _nombreItem2 == "" || _nombreItemOut == "")
                throw new Exception("Ningono de los items padre como los hijos deben estar bacios");
            if (_nombreItem1 == _nombreItem2)
                throw new Exception("LOS ITEMS A COMBINAR DEBEN SER DIFERENTES");
            if (_nombreItem1 == _nombreItemOut || _nombreItem2 == _nombreItemOut)
                throw new Exception("EL ITEM GENERADO DEBE SER DISTINTO QUE CULQUIERA DE LOS ITEM PADRES");

            // Parents are ordered so the same pair gives one Name whichever way round they are
            // given: "ROPE","HOOK" and "HOOK","ROPE" both give "HOOK+ROPE". The trimmed,
            // upper-case names are used here, so case and surrounding spaces affect neither the
            // order nor the Name.
            if (string.Compare(_nombreItem1, _nombreItem2) < 0)
            {
                _name = _nombreItem1 + "+" + _nombreItem2;
            }
            else
                _name = _nombreItem2 + "+" + _nombreItem1;

            _item1SePierde = sePierde1;
            _item2SePierde = sePierde2;
            _textoADecir = textoADecir;
        }

        /// <summary>
        /// Determian si el nombre del item suministrado es uno de los padres de esta mescla o no
        /// </summary>
        /// <param name="inv">El item a chequear si es Padre o no</param>
        /// <returns>TRUE DEVUELVE SI ES UNO DE LOS ITEMS PADRES</returns>
        public bool EsItemPadre(InventoryItem inv)
        {
            // Item names are compared exactly; this matches because both sides are stored upper
            // case.
            if (inv.Name == _nombreItem1 || inv.Name == _nombreItem2)
                return true;
            else return false;
        }
        /// <summary>
        /// Determina si el nombre del item suministrado es uno de los hijos de esta mescla o no
        /// </summary>
        /// <param name="inv">El item a chequear si es hijo o no</param>
        /// <returns>TRUE si es el item resultante de la mescla</returns>
        public bool EsItemHijo(InventoryItem inv)
        {
            if (inv.Name == _nombreItemOut)
                return true;
            else return false;
        }

        #region IGalveviaObject Members
        public string Name
        {
            get { return _name.ToUpper().Trim(); }
        }

        public bool ShouldBeDeleted
        {
            get
            {
                // Throws on any access, so Compact cannot be used on a collection of recipes.
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        public string FileTag
        {
            get { return "INVENTORYMESCLA"; }
        }

        #region IGalveviaObject Members


        public void WriteInfoInFile(TextWriter w)
        {
            w.WriteLine("<InventoryMescla>");
            w.WriteLine("name=" + _name);
            // textoADecir is written twice; on reading, the later line simply overwrites the
            // earlier one with the same value.
            w.WriteLine("textoADecir=" + _textoADecir);
            w.WriteLine("nombreItem1=" + _nombreItem1);
            w.WriteLine("item1SePierde=" + _item1SePierde);
            w.WriteLine("nombreItem2=" + _nombreItem2);
            w.WriteLine("item2SePierde=" + _item2SePierde);
            w.WriteLine("nombreItemOut=" + _nombreItemOut);
            w.WriteLine("textoADecir=" + TextoADecir);
            w.WriteLine("</InventoryMescla>");
        }

        public void ReadInfoFromFile(TextReader r)
        {
            string line;
            string[] variableWithVal;
            char[] sep = new char[] { '=' };
            while ((line = r.ReadLine()) != null)
            {
                // Only keys are upper-cased here, so the text keeps its case on load, unlike
                // InventoryItem.
                if (line.ToUpper().Trim() == "</INVENTORYMESCLA>")
                    return;
                variableWithVal = line.Split(sep);
                switch (variableWithVal[0].Trim().ToUpper())
                {
                    case "NAME":
                        // The name is read back as stored rather than rebuilt from the parent
                        // names.
                        _name = variableWithVal[1].ToUpper();
                        break;
                    case "TEXTOADECIR":
                        TextoADecir = variableWithVal[1];
                        break;
                    case "NOMBREITEM1":
                        // The setters upper-case the names again, but these loaded values skip the
                        // constructor's validation.
                        NombreItem1 = variableWithVal[1];
                        break;
                    case "ITEM1SEPIERDE":
                        Item1SePierde = bool.Parse(variableWithVal[1]);
                        break;
                    case "NOMBREITEM2":
                        NombreItem2 = variableWithVal[1];
                        break;
                    case "ITEM2SEPIERDE":
                        Item2SePierde = bool.Parse(variableWithVal[1]);
                        break;
                    case "NOMBREITEMOUT":
                        NombreItemOut = variableWithVal[1];
                        break;
                }
            }
        }

        #endregion
    }
}
