/*
 * Runs the game at map level: it holds the loaded XNAMap, its principal character and its scroll
 * manager, and forwards Update and Draw to them. LoadMap swaps the current map, passes on the game
 * manager and points the scroll manager at the new principal character. LoadContent must run
 * before the first Update or Draw, since both use the map and scroll fields without a null check.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using XnaAnimationCreator;

namespace XnaAnimationCreator
{
    public class XNAJuego
    {
        #region Fields
        XNAMap m_mapaCargado;
        Game m_game;
        Point m_screencenter;
        Character m_charPrincipal;
        ScrollManagerClass m_scroll;
        GameManagerClass m_gameManager;
        #endregion

        #region Properties
        public XNAMap MapaCargado { get { return m_mapaCargado; } }


        /// <summary>
        /// Setting the manager also pushes it into the loaded map, if there is one, so the two stay
        /// in step.
        /// </summary>
        public GameManagerClass GameManager
        {
            get { return m_gameManager; }
            set
            {
                m_gameManager = value;
                if (m_mapaCargado != null)
                {
                    m_mapaCargado.GameManager = value;
                }
            }
        }

        #endregion
        public XnaAnimationCreator.XNAMap CreateMap(string nombre)
        {
            // Matching ignores case and surrounding spaces; for example, " nivel2 " becomes NIVEL2
            // and yields a MapNIVEL2.
            nombre = nombre.ToUpper().Trim();
            XnaAnimationCreator.XNAMap mapa = null;

            switch (nombre)
            {
                case "NIVEL2":
                    mapa = new XnaAnimationCreator.MapNIVEL2(m_game);
                    break;
                case "MAINMENU":
                    mapa = new XnaAnimationCreator.MapMAINMENU(m_game);
                    break;
                case "CONTROLS":
                    mapa = new XnaAnimationCreator.MapCONTROLS(m_game);
                    break;
                case "CREDITS":
                    mapa = new XnaAnimationCreator.MapCREDITS(m_game);
                    break;
                case "MEDALS":
                    mapa = new XnaAnimationCreator.MapMEDALS(m_game);
                    break;
                case "SCORES":
                    mapa = new XnaAnimationCreator.MapSCORES(m_game);
                    break;
                case "VALLETRO":
                    mapa = new XnaAnimationCreator.MapVALLETRO(m_game);
                    break;
                case "DIFICULTAD":
                    mapa = new XnaAnimationCreator.MapDIFICULTAD(m_game);
                    break;
                case "PROPAGANDA":
                    mapa = new XnaAnimationCreator.MapPROPAGANDA(m_game);
                    break;
                case "TUTORIAL":
                    mapa = new XnaAnimationCreator.MapTUTORIAL(m_game);
                    break;
                default:
                    break;
            }
            // Any name outside the ten cases throws instead of returning null.
            if (mapa == null)
                throw new Exception("El mapa de nombre '" + nombre + "' no existe.");
            return mapa;
        }

        public void LoadMap(string nombre)
        {
            if (m_charPrincipal != null)
            {
                // Stops the previous principal character from following its path before the map is
                // replaced.
                m_charPrincipal.IsFollowinfPath = false;  

            }
            m_mapaCargado = XnaGeneral.GetMap(nombre);
            // Reassigning the property to its own field runs the setter, which hands the manager
            // to the new map before its OnLoad runs.
            GameManager = m_gameManager;
            m_mapaCargado.OnLoad();
            // The principal character is read only after OnLoad, and the scroll manager is then
            // set to follow it.
            m_charPrincipal = m_mapaCargado.GetCharacterPrincipal();
            m_scroll = m_mapaCargado.ScrollManager;
            m_scroll.Character = m_charPrincipal;
            m_mapaCargado.ScrollManager = m_scroll;

            


        }

        public XNAJuego(Game game)
        {
            m_game = game;
        }

        public void Initialize()
        {
            
        }

        public void LoadContent()
        {

            LoadMap("MAINMENU");


            // Requests every map by name through XnaGeneral.GetMap without keeping the results, so
            // MAINMENU stays the loaded map.
            XnaGeneral.GetMap("NIVEL2");


            XnaGeneral.GetMap("MAINMENU");
            XnaGeneral.GetMap("CONTROLS");
            XnaGeneral.GetMap("CREDITS");
            XnaGeneral.GetMap("MEDALS");
            XnaGeneral.GetMap("SCORES");
            XnaGeneral.GetMap("VALLETRO");
            XnaGeneral.GetMap("DIFICULTAD");
            XnaGeneral.GetMap("PROPAGANDA");
            XnaGeneral.GetMap("TUTORIAL");
           

        }

        public void Update(GameTime gameTime)
        {
            // The scroll manager is updated before the map on each frame.
            m_scroll.Update();
            m_mapaCargado.Update(gameTime);

            
        }

        public void Draw(SpriteBatch spriteBatch)
        {

            m_mapaCargado.Draw(spriteBatch);

            
            
        }
    }
}
