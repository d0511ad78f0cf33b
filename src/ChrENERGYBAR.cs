/*
 * Defines a character loaded from the ENERGYBAR character file under Imagenes that belongs to a
 * parent character. The constructor binds the movement and action keys, subscribes to the sequence
 * player's FrameReached and CurrentSecHasChanged events, and sets fixed movement values with scale
 * and zoom of 1. Each Update runs the base update and then passes the current sequence name, frame
 * label and key-frame number to EjecuteInEachFrame.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class ChrENERGYBAR : Character
    {

        public ChrENERGYBAR(XnaAnimationCreator.Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.ENERGYBAR, "Imagenes\\", "Caracteres\\ENERGYBAR.jpchar", ids.BILLYFLAME, true, parentCharacter)
        {
            Mapa = mapa;

            //Movement allowed keys. Taken from keyboard. Change only keys here.
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;

            // The handlers are attached in the constructor, so they receive events from the first
            // sequence played.
            SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
            SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;
            m_className = ids.ENERGYBAR;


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

        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {

            if (AnimationName == ids.START)
            {
            }
            if (AnimationName == ids.CITIZEN)
            {
            }
            if (AnimationName == ids.GORDA)
            {
            }
            if (AnimationName == ids.PENDEJO)
            {
            }
            if (AnimationName == ids.MOTOQUERO)
            {
            }
            if (AnimationName == ids.CORNUDO)
            {
            }
            if (AnimationName == ids.PANCHO)
            {
            }




        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {


        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {

        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Reads the sequence player's state after base.Update has run, so it sees whatever
            // that update changed.
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
        }

        void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.START)
            {
            }

            if (AnimationName == ids.CITIZEN)
            {
            }
            if (AnimationName == ids.GORDA)
            {
            }
            if (AnimationName == ids.PENDEJO)
            {
            }
            if (AnimationName == ids.MOTOQUERO)
            {
            }
            if (AnimationName == ids.CORNUDO)
            {
            }
            if (AnimationName == ids.PANCHO)
            {
            }
        }
    }
}
