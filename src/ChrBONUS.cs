/*
 * Defines a bonus character that, on reset, picks one of five animation sequences at random and
 * keeps its single BONUS attack active while any of those sequences plays. Each frame, Update runs
 * the base character update and then activates the attack for the sequence now playing. It then
 * clamps the horizontal position to stay 400 units inside the map's TOPLEFT and BOTTOMRIGHT flags.
 * The constructor sets keys, team and physics, and registers the attack that the per-frame step
 * activates.
 */
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class ChrBONUS: Character
    {
   
        /// <summary>
        /// Restores physics to floating with gravity 0.7, unlike the non-floating 0.5 the
        /// constructor sets, then chooses the starting sequence and rewinds it.
        /// </summary>
        public override void Reset()
        {
            CharFileFacingLeft = false;
            Floating = true;
            Gravity = 0.7;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = .6;
            RunAcceleration = .6;
            RunMaxSpeed = 10;
            CharacterScale = 2;
            ZOrder = 0;

           
            // Only results 1 through 5 select a sequence; any other value leaves
            // NombreSecuenciaActual as it was.
            int rnd = Rnd.GetInt(1, 5);

            switch (rnd)
            {
                case 1:
                    NombreSecuenciaActual = ids.CORRIDA;
                    break;
                case 2:
                    NombreSecuenciaActual = ids.HEART ;
                    break;
                case 3:
                    NombreSecuenciaActual = ids.GRANADA;
                    break;
                case 4:
                    NombreSecuenciaActual = ids.BEAM;
                    break;
                case 5:
                    NombreSecuenciaActual = ids.MONEY;
                    break;
            }

            // Rewinding after the switch makes the chosen sequence play from its first frame.
            SecuenciaPlayer.CurrentFrameNumber = 0f;

        }

        public void Update2() 
        {
            // Follows the map's zoom every frame, replacing the Zoom = 1 set in the constructor.
            Zoom = Mapa.Zoom;

            // Keeps X at least 400 past the TOPLEFT flag and at most 400 before the BOTTOMRIGHT
            // flag; with flags at 100 and 2000 the allowed range is 500 to 1600. The right clamp
            // runs second, so if the flags are under 800 apart it decides the result.
            if (PositionX < Mapa.Flag(ids.TOPLEFT ).PositionX + 400) PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
            if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400) PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
        
        }

        /// <summary>
        /// Loads the BONUS character data with CORRIDA as the starting sequence and stores the map,
        /// which Update2 needs for zoom and bounds.
        /// </summary>
        public ChrBONUS(Game1 game, XNAMap mapa, Character parentCharacter) :
            base(game, ids.BONUS, @"Imagenes\", @"Caracteres\BONUS.jpchar", ids.CORRIDA, true, parentCharacter)
        {
      
            Mapa = mapa;

            KeyboardAssignation.Up = Microsoft.Xna.Framework.Input.Keys.Up;
            KeyboardAssignation.Down = Microsoft.Xna.Framework.Input.Keys.Down;
            KeyboardAssignation.Left = Microsoft.Xna.Framework.Input.Keys.Left;
            KeyboardAssignation.Right = Microsoft.Xna.Framework.Input.Keys.Right;
            KeyboardAssignation.Atack = Microsoft.Xna.Framework.Input.Keys.W;
            KeyboardAssignation.Jump = Microsoft.Xna.Framework.Input.Keys.Q;
            KeyboardAssignation.Secondary = Microsoft.Xna.Framework.Input.Keys.E;

            
            // The per-frame attack logic does not run from these events; Update calls
            // EjecuteInEachFrame directly.
            SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
            SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;
            
            m_className = ids.BONUS;
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = .5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = .6;
            RunAcceleration = .6;
            RunMaxSpeed = 10;
            CharacterScale = 2;
            Zoom = 1;

            Team = 2;

            // Registers the one att.BONUS attack, tied to HITPOINT1, which EjecuteInEachFrame
            // activates.
            AttackInfoClass nattack = Attacks.Create(att.BONUS, new Vector2(5.0f, 0), 10.0f, 10.0f);
            nattack.AddHitpoint(idh.HITPOINT1 );
            Attacks.Add(nattack);


        }

        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.CORRIDA)
            { 
            
            }
            if (AnimationName == ids.GRANADA)
            {

            }
            if (AnimationName == ids.BEAM)
            {

            }
            if (AnimationName == ids.HEART)
            {

            }
            if (AnimationName == ids.MONEY)
            {

            }

        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

        /// <summary>
        /// Overrides without calling base, so the base handling of being hit does not run for this
        /// character; the same holds for OnHitSomeone below.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {

        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {

        }

        /// <summary>
        /// Order matters: the base update advances state first, the attack is then activated for
        /// the sequence now playing, and the position clamp runs last so X is inside the bounds
        /// when Update returns.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber );
            Update2();
        }

        /// <summary>
        /// All five sequences Reset can choose activate the same attack, so it is activated on
        /// every frame while any of them plays; other sequences leave it alone.
        /// </summary>
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.CORRIDA)
            {
                {
                    Attacks.Activate(att.BONUS);
                }
            }
            if (AnimationName == ids.GRANADA)
            {
                {
                    Attacks.Activate(att.BONUS);
                }
            }
            if (AnimationName == ids.BEAM)
            {
                {
                    Attacks.Activate(att.BONUS);
                }
            }
            if (AnimationName == ids.HEART)
            {
                {
                    Attacks.Activate(att.BONUS);
                }
            }
            if (AnimationName == ids.MONEY)
            {
                {
                    Attacks.Activate(att.BONUS);
                }
            }
        }


    }
}
