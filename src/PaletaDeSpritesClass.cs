/*
 * Keeps a palette of sprites, which are rectangles cut from named images, and of animations built
 * from sprites. Both are held in dictionaries keyed by name without regard to case, together with
 * the images and the category names. CargarPaletaDeSprites rebuilds all of these from a text file
 * of section headers and key=value lines. It also records each named sprite and animation in
 * SpriteArray or AnimArray at the id the Traductor gives for its name. The editing methods report
 * problems as Spanish message strings and return an empty string on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class PaletaDeSpritesClass
    {
        /// <summary>
        /// These are the sizes of SpriteArray and AnimArray, so every id from the Traductor must be
        /// below them.
        /// </summary>
        public const int MAX_SPRITES = 100;
        public const int MAX_ANIMACIONES = 100;
        
        public Dictionary<string, SpriteClass> Sprites
        {
            get { return _sprites; }
            set { _sprites = value; }
        }
        public ListaDeTexturas Imagenes { get; set; }
        public string PaletaFileName { get; set; }
        public List<string> Categorias { get; set; }
        public Dictionary<string, SpriteAnim> Animaciones
        {
            get { return _animaciones; }
            set { _animaciones = value; }
        }
        public TraductorClass Traductor
        {
            get { return _traductor; }
        }
        /// <summary>
        /// Loads the texture by image name on the first request and caches it on the sprite.
        /// </summary>
        public Textura GetTextFromSprite(SpriteClass sprite)
        {
            if (sprite.Textura == null)
            {
                sprite.Textura = Imagenes.GetTextura(sprite.NombreDeImagen);
            }
            return sprite.Textura;
        }
        public SpriteAnim[] AnimArray = new SpriteAnim[MAX_ANIMACIONES];
        public SpriteClass[] SpriteArray = new SpriteClass[MAX_SPRITES];

        private Dictionary<string, SpriteClass> _sprites;
        private Dictionary<string, SpriteAnim> _animaciones;
        /// <summary>
        /// Replaced by a new instance on each file load, so ids start again for each palette.
        /// </summary>
        private TraductorClass _traductor = new TraductorClass();

        public PaletaDeSpritesClass()
        {
            Imagenes = new ListaDeTexturas(null, "");
            Sprites = new Dictionary<string, SpriteClass>(StringComparer.OrdinalIgnoreCase);
            Categorias = new List<string>();
            Animaciones = new Dictionary<string, SpriteAnim>(StringComparer.OrdinalIgnoreCase);

            PaletaFileName = "";
	        for (int i = 0; i < MAX_SPRITES; i++)
	        {
		        SpriteArray[i]= null;
	        }
	        for (int i = 0; i < MAX_ANIMACIONES; i++)
	        {
                AnimArray[i] = null;
	        }
        }
        public string CambiarNombreDeSprite(SpriteClass s, string NuevoNombre)
        {
            if (s == null)
            {
                return "Error, No hay ningun Sprite e edicion";
            }
            // Because the dictionary ignores case, renaming a sprite to its own name, in any case,
            // is refused as a duplicate.
            if (Sprites.ContainsKey(NuevoNombre))
            {
                return "El nombre que desea cambiar ya existe, por favor elija otro!";
            }
            // The sprite is re-keyed by removing and adding it, since a dictionary key cannot be
            // changed in place.
            Sprites.Remove(s.NombreDeSprite);
            s.NombreDeSprite = NuevoNombre;
            Sprites.Add(s.NombreDeSprite, s);

            return "";
        }
        /// <summary>
        /// Categorias is matched exactly here, while sprite categories are compared without case;
        /// animation categories are left unchanged.
        /// </summary>
        public void BorrarCategoria(string NombreDeCategoria)
        {
            if (Categorias.Contains(NombreDeCategoria))
            {
                foreach (SpriteClass s in Sprites.Values)
                {
                    if (string.Compare(s.Categoria, NombreDeCategoria, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        s.Categoria = "";
                    }
                }

                Categorias.Remove(NombreDeCategoria);
            }
        }
        /// <summary>
        /// Returns false and keeps the existing entry when the name is already taken.
        /// </summary>
        public bool AgregarSprite(SpriteClass sprite)
        {
            if (Sprites.ContainsKey(sprite.NombreDeSprite))
            {
                return false;
            }
            Sprites.Add(sprite.NombreDeSprite,sprite);
            return true;
        }
        public bool AgregarAnimacion(SpriteAnim a)
        {
            if (Animaciones.ContainsKey(a.NombreDeAnimacion))
            {
                return false;
            }
            Animaciones.Add(a.NombreDeAnimacion, a);
            return true;
        }
        public string CambiarNombreDeAnimacion(SpriteAnim a, string nuevoNombre)
        {
            if (Animaciones.ContainsKey(nuevoNombre))
            {
                return "El nombre '" + nuevoNombre + "' ya existe, por favor elija otro";
            }
            Animaciones.Remove(a.NombreDeAnimacion);
            a.NombreDeAnimacion = nuevoNombre;
            Animaciones.Add(nuevoNombre, a);
            return "";
        }
        /// <summary>
        /// Refuses to delete a sprite that any animation uses, naming each such animation once, in
        /// quotes and comma separated, e.g. "RUN","JUMP". Returns an empty string both after a
        /// deletion and when no sprite has that name.
        /// </summary>
        public string BorrarSprite(string NombreDeSprite)
        {
            string error = "";
            if (Sprites.ContainsKey(NombreDeSprite))
            {
                List<SpriteClass> lista;
                foreach (SpriteAnim anim in Animaciones.Values)
                {
                    lista = anim.GetCopyOfSpriteList();
                    foreach (SpriteClass s in lista)
                    {
                        if (string.Compare(s.NombreDeSprite, NombreDeSprite, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (error != "")
                            {
                                error += ",";
                            }
                            error += "\"" + anim.NombreDeAnimacion + "\"";
                            // One match is enough to list this animation; the loop moves on to the
                            // next animation.
                            break;
                        }
                    }
                }
                if (error.Length > 0)
                {
                    return "No se puede borrar la el sprite \"" + NombreDeSprite + "\" por que las siguientes animaciones dependen de ella " + error;
                }
                Sprites.Remove(NombreDeSprite);
            }
            return "";
        }
        /// <summary>
        /// Always returns an empty string, whether or not the animation existed.
        /// </summary>
        public string BorrarAnimation(string NombreDeAnimacion)
        {
            if (Animaciones.ContainsKey(NombreDeAnimacion))
            {
                Animaciones.Remove(NombreDeAnimacion);
            }
            return "";
        }
        public void CargarPaletaDeSprites(string FileName, string spriteFolder)
        {
            bool pasa = false;
            _traductor = new TraductorClass();
            // Backslashes become slashes before the lookup. The lookup tries the bare file name in
            // the PALETAS folder first, then the path as given, then the bare name in the working
            // folder. The first one that exists is loaded and stored in PaletaFileName.
            FileName = FileName.Replace('\\', '/');

            if (File.Exists("PALETAS/" + Path.GetFileName(FileName)))
            {
                PaletaFileName = "PALETAS/" + Path.GetFileName(FileName);
                FileName = PaletaFileName;
                pasa = true;
            }
            else if (File.Exists(FileName))
            {
                PaletaFileName = FileName;
                pasa = true;
            }
            else if (File.Exists(Path.GetFileName(FileName)))
            {
                PaletaFileName = Path.GetFileName(FileName);
                FileName = PaletaFileName;
                pasa = true;
            }
            if (pasa)
            {
                // Current content is dropped only after a file is found; otherwise the palette
                // stays as it was and an exception is thrown.
                Animaciones.Clear();
                Sprites.Clear();
                Imagenes.ClearList();
                Categorias.Clear();

                // s and anim are the records being filled line by line; each "add" line stores the
                // record and starts a new one.
                SpriteClass s = new SpriteClass();
                s.PaletaDeSprites = this;
                SpriteAnim anim = new SpriteAnim();
                TextReader tr = null;
                // Lines before the first section header are ignored while the state is None.
                FileReadingState estado = FileReadingState.None;
                string FileContents;
                tr = new StreamReader(FileName);

                while ((FileContents = tr.ReadLine()) != null)
                {
                    // Keys are lowercased and values uppercased, so stored names come out in upper
                    // case: "NombreDeSprite = run" gives the key "nombredesprite" and the value
                    // "RUN". A value containing another "=" keeps only the text before it.
                    string[] Arg = FileContents.Split('=');
                    Arg[0] = Arg[0].Trim().ToLower();
                    if (Arg.Length > 1)
                    {
                        Arg[1] = Arg[1].Trim().ToUpper();
                    }

                    // Section headers are matched against the raw line, so they must be written
                    // exactly, with no surrounding spaces. A header line then also passes through
                    // the state switch, where it matches no key.
                    switch (FileContents)
                    {
                        case "#LISTA_DE_CATEGORIAS":
                            estado = FileReadingState.Categorias;
                            break;
                        case "#LISTA_DE_IMAGENES":
                            estado = FileReadingState.Imagenes;
                            break;
                        case "#LISTA_DE_SPRITES":
                            estado = FileReadingState.Sprites;
                            break;
                        case "#LISTA_DE_ANIMACIONES":
                            estado = FileReadingState.SpriteAnims;
                            break;
                    }

                    switch (estado)
                    {
                        case FileReadingState.Categorias:
                            switch (Arg[0])
                            {
                                case "nombre":
                                    if (!Categorias.Contains(Arg[1]) && Arg[1] != "")
                                    {
                                        Categorias.Add(Arg[1]);
                                    }
                                    break;
                            }
                            break;
                        case FileReadingState.Imagenes:
                            switch (Arg[0])
                            {
                                case "nombre":
                                    Imagenes.SetSpriteFolder(spriteFolder);
                                    Imagenes.CargarTextura(Arg[1].Trim(), 0.0f);
                                    break;
                            }
                            break;
                        case FileReadingState.Sprites:
                            switch (Arg[0])
                            {
                                case "nombredesprite":
                                    s.NombreDeSprite = Arg[1];
                                    // The sprite goes into SpriteArray as soon as its name is
                                    // read, before its "add" line.
                                    SpriteArray[Traductor.Add(s.NombreDeSprite)] = s;
                                    break;
                                case "nombredeimagen":
                                    s.NombreDeImagen = Arg[1];
                                    break;
                                case "categoria":
                                    s.Categoria = Arg[1];
                                    if (!Categorias.Contains(Arg[1]) && Arg[1] != "")
                                    {
                                        Categorias.Add(Arg[1]);
                                    }
                                    break;
                                case "sourcex":
                                    // Each source field rebuilds the rectangle from the current
                                    // one, so the four fields may come in any order; int.Parse
                                    // throws on a value that is not a number.
                                    s.SourceRect = new Microsoft.Xna.Framework.Rectangle(int.Parse(Arg[1]), s.SourceRect.Y, s.SourceRect.Width, s.SourceRect.Height);
                                    break;
                                case "sourcey":
                                    s.SourceRect = new Microsoft.Xna.Framework.Rectangle(s.SourceRect.X, int.Parse(Arg[1]), s.SourceRect.Width, s.SourceRect.Height);
                                    break;
                                case "sourcewidth":
                                    s.SourceRect = new Microsoft.Xna.Framework.Rectangle(s.SourceRect.X, s.SourceRect.Y, int.Parse(Arg[1]), s.SourceRect.Height);
                                    break;
                                case "sourceheight":
                                    s.SourceRect = new Microsoft.Xna.Framework.Rectangle(s.SourceRect.X, s.SourceRect.Y, s.SourceRect.Width, int.Parse(Arg[1]));
                                    break;
                                case "add":
                                    AgregarSprite(s);
                                    s = new SpriteClass();
                                    s.PaletaDeSprites = this;
                                    break;
                            }
                            break;
                        case FileReadingState.SpriteAnims:
                            switch (Arg[0])
                            {
                                case "nombredeanimacion":
                                    anim.NombreDeAnimacion = Arg[1];
                                    AnimArray[Traductor.Add(anim.NombreDeAnimacion)] = anim;
                                    // Clears the pending element, so a "@new_element" before any
                                    // "nombredesprite" adds nothing.
                                    s = null;
                                    break;
                                case "categoria":
                                    anim.Categoria = Arg[1];
                                    if (!Categorias.Contains(Arg[1]) && Arg[1] != "")
                                    {
                                        Categorias.Add(Arg[1]);
                                    }
                                    break;
                                case "nombredesprite":
                                    // Starts a new element from GetCopy of a sprite already loaded
                                    // under that name. A name not loaded yet throws
                                    // KeyNotFoundException, so the sprite section must come first
                                    // in the file.
                                    s = Sprites[Arg[1]].GetCopy();
                                    break;
                                case "scalex":
                                    // The invariant culture makes "0.5" parse the same whatever
                                    // the system's decimal separator.
                                    s.ScaleX = double.Parse(Arg[1], CultureInfo.InvariantCulture);
                                    break;
                                case "scaley":
                                    s.ScaleY = double.Parse(Arg[1], CultureInfo.InvariantCulture);
                                    break;
                                case "anglegra":
                                    s.AngleGra = double.Parse(Arg[1], CultureInfo.InvariantCulture);
                                    break;
                                case "howmanyframestothenext":
                                    s.HowManyFramesToTheNext = double.Parse(Arg[1], CultureInfo.InvariantCulture);
                                    break;
                                case "@new_element":
                                    if (s != null)
                                    {
                                        // Elements are appended only here, so an element whose
                                        // lines are not followed by "@new_element" is not added.
                                        anim.AddSpriteToEnd(s);
                                    }
                                    s = null;
                                    break;
                                case "add":
                                    AgregarAnimacion(anim);
                                    anim = new SpriteAnim();
                                    break;
                            }
                            break;
                    }
                }
                tr.Close();
                // Textures are resolved once, after all images are loaded, for every sprite in the
                // dictionary.
                foreach (SpriteClass sp in Sprites.Values)
                {
                    sp.Textura = Imagenes.GetTextura(sp.NombreDeImagen);
                }
            }
            else
            {
                throw (new Exception("No se pudo encontrar el archivo de la paleta"));
            }
        }
        /// <summary>
        /// A linear scan of the slots that ignores case. It throws if no slot holds that name,
        /// unlike the two lookups below, which return null.
        /// </summary>
        public int GetIdOfSprite(string nombreDeSprite)
        {
            for (int i = 0; i < SpriteArray.Length; i++)
            {
                if (SpriteArray[i] != null && string.Compare(nombreDeSprite, SpriteArray[i].NombreDeSprite, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            throw (new Exception("sprite '" + nombreDeSprite + "' no encontrado"));
        }       
        public SpriteClass BuscarSpritePorNombre(string nombreDeSprite)
        {
            SpriteClass retVal=null;
            if (Sprites.ContainsKey(nombreDeSprite))
            {
                retVal = Sprites[nombreDeSprite];
            }
            return retVal;            
        }
        public SpriteAnim BuscarSpriteAnimPorNombre(string nombreDeAnimacion)
        {
            SpriteAnim retVal=null;
            if (Animaciones.ContainsKey(nombreDeAnimacion))
            {
                retVal = Animaciones[nombreDeAnimacion];
            }
            return retVal;        
        }

        /// <summary>
        /// SpriteArray, AnimArray and the Traductor are left as they are.
        /// </summary>
        public void Clear()
        {
            Imagenes.ClearList();
            Categorias.Clear();
            Sprites.Clear();
            Animaciones.Clear();
        }

        /// <summary>
        /// None is the starting state.
        /// </summary>
        private enum FileReadingState
        {
            Imagenes,
            Sprites,
            SpriteAnims,
            Categorias,
            None
        }
    }

}
