/*
 * Defines a flame character spawned with a parent character. On its first Update it takes the
 * parent's facing and aims along the angle of the parent's idl.ARMA line. On every Update it
 * copies the map zoom. It removes itself with Kill once the FLAMA sequence reaches key frame 13,
 * checked both in the FrameReached handler and in the per-frame check.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class ChrFLAMA : Character
    {

        /// <summary>
        /// Set to false on the first Update, so the aiming block runs exactly once per instance.
        /// </summary>
        private bool _firstTime=true;

        public ChrFLAMA(XnaAnimationCreator.Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.FLAMA, "Imagenes\\", "Caracteres\\FLAMA.jpchar", ids.FLAMA, true, parentCharacter)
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

            SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
            SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;
            m_className = ids.FLAMA;


            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 3;
            // Zoom starts from the map and is refreshed in every Update, so it follows later zoom
            // changes.
            Zoom = Mapa.Zoom;


            // This later assignment wins, so the flame ends up floating.
            Floating = true;

            ZOrder = 0.3;

        }

        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {

            if (AnimationName == ids.FLAMA && KeyFrameNumber==13)
            {
                Kill();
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
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);

            if (_firstTime)
            {
                _firstTime = false;
                // Requires a non-null ParentCharacter that has an idl.ARMA line; both are read
                // only at this point.
                if (ParentCharacter.FaceLeft)
                {
                    FaceLeft = true;
                    AngleOffset = ParentCharacter.GetLinea(idl.ARMA).GetAngleRadians();
                    DirectionDistance = 6;
                    // Converts the radian angle to degrees; for example, 0.5236 radians gives
                    // about 30 degrees.
                    DirectionAngleGra=AngleOffset*180/Math.PI;
                    // Only the left-facing branch negates DireccionX after the angle is set.
                    DireccionX *= -1;

                }
                else
                {
                    FaceLeft = false;
                    AngleOffset = ParentCharacter.GetLinea(idl.ARMA).GetAngleRadians();
                    DirectionDistance = 6;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                }
            }

            Zoom = Mapa.Zoom;



        }

        void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.FLAMA && KeyFrameNumber == 13)
            {
                Kill();
            }

        }

    }
}
