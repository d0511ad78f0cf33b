/*
 * Base class for character AI. It holds the controlled Character, that character's map and an
 * AIHelper, and offers Update and YouGotHit as empty virtual hooks for subclasses to override.
 */
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Clase de la que han de derivar todos los personajes inteligentes.
    /// </summary>
    public class CAI
    {
        private Character _character;
        protected XNAMap _map;
        protected AIHelper _helper;

        public Character Character
        {
            get
            {
                return _character;
            }

            // Setting the character copies its Mapa at that moment and builds a fresh AIHelper for
            // it.
            set
            {
                _character = value;
                _map = _character.Mapa;                
                _helper = new AIHelper(_character);
            }
        }

        public CAI()
        {
        }

        public CAI(Character chr)
        {
            _character = chr;
            _map = _character.Mapa;
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void YouGotHit(Character charHityou, HitPoint charHityouHitpoint, HitPoint hittedHitpoint, AttackInfoClass Attack)
        {
        }
    }
}
