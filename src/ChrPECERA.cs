/*
 * Runs one character whose whole life is the PECERA animation: its attack is re-armed on each
 * START frame, and once it is near the ground or has struck a ChrBILLYFLAME it stops, floats,
 * jumps to CHOCO, drops all attacks and is killed at keyframe 3. Control comes from the animation
 * player's FrameReached event and a per-frame check in Update. OnHitSomeone only sets _hit, which
 * the next START frame acts on, and Reset restores the constructor's tuning so the instance can be
 * reused.
 */
using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Graphics; 
using Microsoft.Xna.Framework.Input; 


namespace XnaAnimationCreator
{
    public class ChrPECERA : Character
	{ 
	    /// <summary>
	    /// Set by the first strike on a ChrBILLYFLAME. It stops the attack being re-armed and sends
	    /// the next START frame to CHOCO. Only Reset clears it.
	    /// </summary>
	    bool _hit;

		//Constructors ---------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
		public ChrPECERA(Game1 game, XNAMap mapa, Character parentCharacter)
		  : base(game, ids.PECERA, "Imagenes\\", "Caracteres\\PECERA.jpchar", ids.PECERA, true, parentCharacter)
		{ 
			Mapa = mapa; 

            KeyboardAssignation.Up = Microsoft.Xna.Framework.Input.Keys.Up;
            KeyboardAssignation.Down = Microsoft.Xna.Framework.Input.Keys.Down;
            KeyboardAssignation.Left = Microsoft.Xna.Framework.Input.Keys.Left;
            KeyboardAssignation.Right = Microsoft.Xna.Framework.Input.Keys.Right;
            KeyboardAssignation.Atack = Microsoft.Xna.Framework.Input.Keys.W;
            KeyboardAssignation.Jump = Microsoft.Xna.Framework.Input.Keys.Q;
            KeyboardAssignation.Secondary = Microsoft.Xna.Framework.Input.Keys.E;

            SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
            SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached); 
			
			m_className = ids.PECERA; 
			 
			CharFileFacingLeft = false; 
			Floating = false; 

			// Reset repeats these values, so change both together or a reused instance will move
			// differently from a fresh one.
			Gravity = 0.5; 
			WalkAcceleration = 1; 
			WalkMaxSpeed = 5; 
			Friction = 0.6; 
			RunAcceleration = 0.6; 
			RunMaxSpeed = 10; 
			 
			CharacterScale = 1; 
			Zoom = 1; 
			Team = 2; 

            _hit = false;

			LimitMap.Add(idl.LIMITE);

            AttackInfoClass attack;
            // This is the only attack that the START frames switch on through
            // Attacks.Activate(att.PECERA). Reaching CHOCO switches all attacks off again.
            attack = CrearAttack(att.PECERA);
            attack.HitAll = false;
			attack.AddHitpoint(idh.PECERA);
			attack.HitInvencible = true;
			Attacks.Add(attack); 

		} 
		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------

        private void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.PECERA)
            {
                // START is reached again on every loop because keyframe 1 jumps back to it, so
                // this test runs once per loop. The switch to CHOCO happens on the first loop
                // where _hit is set or DistanceToGround is below 10: 8 passes and 12 does not.
                // Zeroing both directions and setting Floating holds it in place.
                if (FrameReached == ids.START)
                {
                    if (!_hit)
                        Attacks.Activate(att.PECERA);

                    if (_hit || this.DistanceToGround() < 10)
                    {
                        DireccionX = 0;
                        DireccionY = 0;
                        this.Floating = true;
                        GotoFrameLabel(ids.CHOCO);
                    }
                }
                if (KeyFrameNumber == 1)
                {
                    GotoFrameLabel(ids.START);
                }
                if (FrameReached == ids.CHOCO)
                {
                    Attacks.DeactivateAll();
                }
                // Update makes the same keyframe-3 check on every frame through
                // EjecuteInEachFrame, so the kill does not rest on this event alone.
                if (KeyFrameNumber == 3)
                {
                    this.Kill();
                }
            }
        }

        private void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

		public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
		{ 
		}
        
		public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
            // Only the first ChrBILLYFLAME hit counts. Reversing DireccionX turns the character
            // around, while the stop itself waits for the next START frame.
            if (chr is ChrBILLYFLAME && !_hit)
            {
                _hit = true;
                DireccionX *= -1;
            }
        }

        public override void Update(GameTime gameTime)
        { 
			//update base 
			base.Update(gameTime); 

			EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber); 
		} 

		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
		private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
			if (AnimationName == ids.PECERA )
			{
                if ( KeyFrameNumber == 3)
                {
                    Kill();
                }
			}
		}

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
			ZOrder = 0; 
             
			DireccionX = 0; 
			DireccionY = 0; 


			GotoAnim(ids.PECERA, ids.START); 

            _hit = false;
		} 
	} 
} 
