/*
 * Static hub for the running game: it holds the game object, current GameTime, fonts and an exit
 * flag, and caches palettes, dialogs, maps and characters in dictionaries that ignore key case.
 * Each AbrirObtener/Get method returns the cached object when the key is known and otherwise
 * builds, loads and stores it, so later calls share one instance. Inventory items and their mixes
 * are read from one text file, after which each item's palette is loaded into the palette cache.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;

namespace XnaAnimationCreator
{
    public static class XnaGeneral
    {
        static XnaGeneral()
        {
            // Created here so the font dictionary exists before any caller adds to it; lookups
            // ignore case.
            Fonts = new Dictionary<string, SpriteFont>(StringComparer.OrdinalIgnoreCase);
        }

        public static bool AIActivada
        {
            get { return _AIActivada; }
            set { _AIActivada = value; }
        }
        private static bool _AIActivada = true;
        public static Game1 ThisGame { get; set; }
        public static Microsoft.Xna.Framework.GameTime GameTime { get; set; }
        public static Dictionary<string, SpriteFont> Fonts { get; set; }

        public static bool Exit
        {
            get { return _exit; }
            set { _exit = value; }
        }
        private static Dictionary<string, PaletaDeSpritesClass> _paletas = new Dictionary<string,PaletaDeSpritesClass>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, DialogoClass> _dialogos = new Dictionary<string, DialogoClass>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, XNAMap> _mapas = new Dictionary<string, XNAMap>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, CharacterInfoClass> _characters = new Dictionary<string, CharacterInfoClass>(StringComparer.OrdinalIgnoreCase);

        private static bool _exit = false;
        private static GalveviaCollection<InventoryItem> _inventoryItems = new GalveviaCollection<InventoryItem>();
        private static GalveviaCollection<InventoryMescla> _inventoryMescla = new GalveviaCollection<InventoryMescla>();

        public static GalveviaCollection<InventoryMescla> InventoryMescla
        {
            get { return _inventoryMescla; }
        }



        /// <summary>
        /// Does nothing when no game object has been set.
        /// </summary>
        public static void DisplayError(string msg)
        {
            if (ThisGame != null)
            {
                ThisGame.DisplayError(msg);
            }
        }

        public static GalveviaCollection<InventoryItem> InventoryItems
        {
            get { return _inventoryItems; }
        }

        

        /// <summary>
        /// On a cache hit the spriteFolder and Paleta arguments are ignored and the first-loaded
        /// character is returned. On a miss both are set before the load, and the binary file name
        /// is the key plus "Bin", e.g. "Hero" reads "HeroBin".
        /// </summary>
        public static CharacterInfoClass AbrirObtenerCharacter(string spriteFolder, PaletaDeSpritesClass Paleta, string archivoDeSecuencias)
        {
            if( _characters.ContainsKey( archivoDeSecuencias ) )
            {
                return _characters[archivoDeSecuencias];
            }
            CharacterInfoClass TempChar = new CharacterInfoClass();
            TempChar.SpriteFolder = spriteFolder;
            TempChar.Paleta = Paleta;


            TempChar.AbrirBinario(archivoDeSecuencias + "Bin");
            _characters.Add(archivoDeSecuencias, TempChar);

            return TempChar;
        }

        /// <summary>
        /// The cache key is the name without path or extension, so "Imagenes\\hero.jppal" and
        /// "HERO.jppal" share one entry, and the loader receives only the bare file name plus
        /// spritefolder. A name that yields an empty file name, such as "", returns null and caches
        /// nothing.
        /// </summary>
        public static PaletaDeSpritesClass AbrirObtenerPaleta(string filename, string spritefolder)
        {
            string nombreSinExtension = Path.GetFileNameWithoutExtension( filename );
            filename = Path.GetFileName(filename);

            if (filename == "") return null;
            if (_paletas.ContainsKey(nombreSinExtension))
            {
                return _paletas[nombreSinExtension];
            }
            PaletaDeSpritesClass PaletaTemp = new PaletaDeSpritesClass();
            PaletaTemp.PaletaFileName = filename;
            PaletaTemp.CargarPaletaDeSprites(filename, spritefolder);
            Paletas.Add(nombreSinExtension, PaletaTemp);
            
            return PaletaTemp;
        }
        

        /// <summary>
        /// Loads "Dialogos\\&lt;name&gt;.jpdialog" on first use; later calls with the same name in
        /// any case return that instance.
        /// </summary>
        public static DialogoClass AbrirObtenerDialogo(string nombreDialogo)
        {
            if (_dialogos.ContainsKey(nombreDialogo))
            {
                return _dialogos[nombreDialogo];
            }
            DialogoClass DialogoTemp = new DialogoClass();
            DialogoTemp.CargarDialogo("Dialogos\\" + nombreDialogo+ ".jpdialog");
            _dialogos.Add(nombreDialogo,DialogoTemp);
            return DialogoTemp;
        }

        /// <summary>
        /// The map is built by Juego.Get.CreateMap on first request and then reused for the same
        /// name.
        /// </summary>
        public static XNAMap GetMap(string nombre)
        {
            if (_mapas.ContainsKey(nombre))
            {
                return _mapas[nombre];
            }
            _mapas.Add(nombre, Juego.Get.CreateMap(nombre));

            return _mapas[nombre];
        }


        public static Dictionary<string, PaletaDeSpritesClass> Paletas
        {
            get { return _paletas; }
        }

        /// <summary>
        /// One reader is passed through both collections, so the item section must come before the
        /// mix section in the file. Palettes named by items are loaded right away from "Imagenes\\"
        /// with ".jppal" appended; items with an empty palette name are skipped.
        /// </summary>
        public static void OpenInventoryItemsFile(string filename)
        {
            StreamReader r = new StreamReader(filename);
            _inventoryItems.ReadInfoFromFile(r, "INVENTORYITEMSCOLLECTION");
            _inventoryMescla.ReadInfoFromFile(r, "INVENTORYMESCLACOLLECTION");
            r.Close();
            foreach (InventoryItem item in _inventoryItems)
            {
                if (item.Paleta != "")
                {
                    AbrirObtenerPaleta(item.Paleta + ".jppal", "Imagenes\\");
                }
            }
        }
    }
}
