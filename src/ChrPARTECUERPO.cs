/*
 * A character whose behaviour depends on which animation sequence is playing and which key frame
 * it has reached. The constructor sets input keys and physics values and subscribes to the
 * sequence player's events. On each FrameReached event, the handler either sends a sequence back
 * to its START label while a ground or direction condition holds, or kills the character at a
 * final key frame. Update repeats those kill checks every frame by polling the player's current
 * state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace XnaAnimationCreator
{
    public class ChrPARTECUERPO : Character
    {
        /// <summary>
        /// Restores the physics values the constructor sets and also zeroes ZOrder and both
        /// Direccion components. Zoom follows the map's Zoom when Mapa is set and otherwise stays
        /// 1.
        /// </summary>
        public override void Reset()
        {
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            Zoom = 1;
            if (this.Mapa != null) Zoom = this.Mapa.Zoom;
            ZOrder = 0;
            DireccionX = 0;
            DireccionY = 0;
        }

        public ChrPARTECUERPO(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.PARTECUERPO, @"Imagenes\", @"Caracteres\PARTECUERPO.jpchar", ids.GORDA_PIERNA1, true, parentCharacter)
        {
            // Mapa is assigned before the physics values. Unlike Reset, the constructor leaves
            // Zoom at 1 even when a map is given.
            Mapa = mapa;

            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;

            // Both events use FrameReachedDelegate. CurrentSecHasChanged goes to a handler with an
            // empty body.
            SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
            SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);
            
            m_className = ids.PARTECUERPO;
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            Zoom = 1;
        }

        /// <summary>
        /// Key frame numbers are checked per animation, so one animation can be held at an early
        /// frame and end at a later one. For MOTOQUERO_CABEZA, reaching key frame 1 or 2 while
        /// IsOnGround is false jumps back to START. The sequence therefore repeats until IsOnGround
        /// turns true, and only then can it reach key frame 3, where Kill runs.
        /// </summary>
        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            //MOTOQUERO_CABEZA
            if (AnimationName == ids.MOTOQUERO_CABEZA)
            {
                if (KeyFrameNumber == 1 && !IsOnGround) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 2 && !IsOnGround) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 3) Kill();
            }
            //CORNUDO_CUERPO
            if (AnimationName == ids.CORNUDO_CUERPO)
            {
                // Loops back to START while DireccionY is negative. At key frame 3 the player
                // stops if DireccionY is positive and keeps playing otherwise, so key frame 5 and
                // Kill are reached only after that point.
                if (KeyFrameNumber == 2 && DireccionY < 0) GotoFrameLabel(ids.START);

                if (KeyFrameNumber == 3)
                {
                    if (DireccionY > 0) Stop();
                    else Play();
                }

                if (KeyFrameNumber == 5) Kill();
            }
            //GORDA_BRAZO1
            if (AnimationName == ids.GORDA_BRAZO1)
            {
                if (KeyFrameNumber == 2 && !IsOnGround) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 3) Kill();
            }
            //GORDA_BRAZO2
            if (AnimationName == ids.GORDA_BRAZO2)
            {
                if (KeyFrameNumber == 2 && !IsOnGround) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 3) Kill();
            }
            //GORDA_PIERNA1
            if (AnimationName == ids.GORDA_PIERNA1)
            {
                // Repeats while DistanceToGround() exceeds 20. A distance of 35 loops back, while
                // 20 lets the sequence go on to key frame 2 and Kill. The GORDA_PIERNA2 and
                // GORDA_CABEZA blocks below use the same rule.
                if (KeyFrameNumber == 1 && DistanceToGround() > 20) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 2) Kill();
            }
            //GORDA_PIERNA2
            if (AnimationName == ids.GORDA_PIERNA2)
            {
                if (KeyFrameNumber == 1 && DistanceToGround() > 20) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 2) Kill();
            }
            //GORDA_CABEZA
            if (AnimationName == ids.GORDA_CABEZA)
            {
                if (KeyFrameNumber == 1 && DistanceToGround() > 20) GotoFrameLabel(ids.START);
                if (KeyFrameNumber == 2) Kill();
            }
        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

       
        /// <summary>
        /// Overrides without calling base, so no hit reaction from the base class runs for this
        /// character. OnHitSomeone below is empty in the same way.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {

        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {

        }

        public override void Update(GameTime gameTime)
        {
            // base.Update runs before the poll, so the poll reads whatever sequence state
            // base.Update left.
            base.Update(gameTime);

            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
        }

        /// <summary>
        /// Kills the character whenever the current sequence sits on the key frame at which
        /// FrameReached also calls Kill, so removal does not depend on the event alone.
        /// MOTOQUERO_CABEZA has no polled check and ends only through the event.
        /// </summary>
        void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            //MOTOQUERO_CABEZA
            if (AnimationName == ids.MOTOQUERO_CABEZA)
            {
            }
            //CORNUDO_CUERPO
            if (AnimationName == ids.CORNUDO_CUERPO && KeyFrameNumber == 5) Kill();
            //GORDA_BRAZO1
            if (AnimationName == ids.GORDA_BRAZO1 && KeyFrameNumber == 3) Kill();
            //GORDA_BRAZO2
            if (AnimationName == ids.GORDA_BRAZO2 && KeyFrameNumber == 3) Kill();
            //GORDA_PIERNA1
            if (AnimationName == ids.GORDA_PIERNA1 && KeyFrameNumber == 2) Kill();
            //GORDA_PIERNA2
            if (AnimationName == ids.GORDA_PIERNA2 && KeyFrameNumber == 2) Kill();
            //GORDA_CABEZA
            if (AnimationName == ids.GORDA_CABEZA && KeyFrameNumber == 2) Kill();

        }

    }
}
