/*
 * Carries the details of a hit a character receives: who struck, which hitpoint struck and which
 * was struck, plus force, damage and direction. All values start at zero, null or empty.
 */
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class BeingHitInfoClass
    {

        public float Strenght { get; set; }
        public float Damage { get; set; }
        public Character CharacterThatHityou { get; set; }
        public HitPoint HitpointThatHityou { get; set; }
        public HitPoint HitpointBeingHit { get; set; }
        public Vector2 Direction { get; set; }

        public string TrigerName { get; set; }


        public BeingHitInfoClass()
        {
            Strenght = 0;
            Damage = 0;
            CharacterThatHityou = null;
            HitpointThatHityou = null;
            HitpointBeingHit = null;
            Direction = new Vector2(0, 0);
            TrigerName = "";
        }
    }
}
