/*
 * Holds the shared objects of a running game: the map, the sprite batch, the scroll manager, the
 * textures and the character manager. It also holds the global MotionSpeed. Each Update counts
 * down any slow-motion period, sets MotionSpeed from it, then runs the character manager's
 * collision pass.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class GameManagerClass
    {
        private static GameManagerClass _intance;
        public static GameManagerClass Intance
        {
            get { return GameManagerClass._intance; }
            set { GameManagerClass._intance = value; }
        }             
        public XNAMap Mapa
        {
            get { return m_mapa; }
            set { m_mapa = value; }
        }
        public SpriteBatch Spritebatch{ get; set; }
        public ScrollManagerClass ScrollManager { get; set; }
        public ListaDeTexturas Texturas { get; set; }
        public CharacterManagerClass CharacterManager { get; set; }
        public float MotionSpeed
        {
            get 
            {
                return m_motionSpeed;
            }
            set { m_motionSpeed = value; }
        }

        private float m_motionSpeed = 1.0f;
        private XNAMap m_mapa;

        private double _time;
        private double _speed;

        /// <summary>
        /// CharacterManager is not created here, so it must be assigned before AddCharacter or
        /// Update is called.
        /// </summary>
        public GameManagerClass()
        {
            Mapa = null;
            ScrollManager = null;
            Texturas = null;
            MotionSpeed = 1.0f;
        }
        public GameManagerClass(XNAMap mapa, SpriteBatch spriteBatch, ScrollManagerClass scrollManager)
        {
            Mapa = mapa;
            ScrollManager = scrollManager;
            Texturas = null;
            Spritebatch = spriteBatch;
            CharacterManager = new CharacterManagerClass(this);
        }
        public void AddCharacter(Character c)
        {
            c.GameManager = this;
            CharacterManager.AddCharacter(c);
        }
        /// <summary>
        /// For example, SlowMotion(0.5, 2) makes Update set MotionSpeed to 0.5 until two seconds of
        /// game time have passed, then back to 1.
        /// </summary>
        public void SlowMotion(double speed, double seconds)
        {
            _time = seconds;
            _speed = speed;
        }

        public void Update(GameTime gameTime)
        {
            // The timer keeps counting below zero; any value not above zero means normal speed.
            _time -= gameTime.ElapsedGameTime.TotalSeconds;
            if (_time > 0)
            {
                MotionSpeed = (float)_speed;
            }
            else
            {
                MotionSpeed = 1;
            }
            CharacterManager.UpdateCharacters(gameTime);
        }
    }
}
