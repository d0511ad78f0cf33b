/*
 * Caches Texture2D assets by name, ignoring case, loading each through the game's content manager
 * from a sprite-folder prefix and pairing it with a name and a z-order. A shared instance is
 * reached through Instance, though the public constructor allows separate lists.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    #region "Textura"
    public class Textura
    {
        public Texture2D Textura2D { get; set; }
        public string Nombre { get; set; }
        public float ZOrder { get; set; }
        public Textura(Texture2D textura,string Nombre,float zOrder) 
        {

            this.Textura2D = textura;
            this.Nombre = Nombre;
            this.ZOrder = zOrder;
        }
        /// <summary>
        /// A default item has no texture, an empty name and a z-order of 0.5.
        /// </summary>
        public Textura()
        {
            this.Textura2D = null;
            this.ZOrder = 0.5f;
            this.Nombre = "";
        }
    }


    #endregion

    public class ListaDeTexturas
    {
        #region "Singleton"
        /// <summary>
        /// The first call's game and folder fix the shared instance; later arguments are ignored.
        /// </summary>
        public static ListaDeTexturas Instance(Microsoft.Xna.Framework.Game game, string SpriteFolder) 
        {
            if (_texturas == null) 
            {
                _texturas = new ListaDeTexturas(game, SpriteFolder);
            }
            return _texturas;
        }

        public Microsoft.Xna.Framework.Game ThisGame
        {
            get { return m_Game; }
            set { m_Game = value; }
        }

        #endregion

        private static ListaDeTexturas _texturas;   
        #region "DECLARACIONES"
        private Microsoft.Xna.Framework.Game m_Game;
        private System.Collections.Generic.Dictionary<string, Textura> m_ListaTexturas = new System.Collections.Generic.Dictionary<string, Textura>(StringComparer.OrdinalIgnoreCase);
        private string m_sSpriteFolder;

        #endregion

        #region "CONSTRUCTOR"

        public ListaDeTexturas(Microsoft.Xna.Framework.Game game, string SpriteFolder)
        {
            m_Game = game;
            m_sSpriteFolder = SpriteFolder;
        }
        #endregion

        #region "FUNCIONES"

        /// <summary>
        /// Falls back to XnaGeneral.ThisGame when no game was given. Returns -1 and keeps the
        /// earlier entry, with its earlier z-order, when the name is already loaded; otherwise
        /// loads and returns 1. The asset path is the folder and name joined as is, e.g.
        /// "Sprites\\" + "hero" gives "Sprites\\hero", so the folder needs its own trailing
        /// separator.
        /// </summary>
        public int CargarTextura( string Nombretextura,float ZOrder)
        {
            if (m_Game == null)
            {
                m_Game = XnaGeneral.ThisGame;
            }
            if (m_ListaTexturas.ContainsKey(Nombretextura)) 
            { 
                
                return -1; 
            }
            
            m_ListaTexturas.Add(Nombretextura, new Textura(m_Game.Content.Load<Texture2D>(m_sSpriteFolder + Nombretextura), Nombretextura, ZOrder)); 
            return 1; 
        }

        /// <summary>
        /// Returns null for a name that was never loaded through CargarTextura.
        /// </summary>
        public Textura GetTextura(string nombretextura) 
        {
            if (m_ListaTexturas.ContainsKey(nombretextura))
            {
                return m_ListaTexturas[nombretextura];
            }
            return null;
        }

        public void ClearList() {
            m_ListaTexturas.Clear();
        }

        /// <summary>
        /// Affects only later loads; entries already cached keep their keys and textures.
        /// </summary>
        public void SetSpriteFolder(string spriteFolder)
        {
            m_sSpriteFolder = spriteFolder;
        }
        #endregion
    }
}
