/*
 * Runs one fighting character whose movement, attacks, hit reactions, freeze tint, stun and death
 * are all driven by its animation sequences. Each Update calls the base update, then
 * EjecuteInEachFrame with the current sequence, frame label and keyframe to read input, then
 * Update2 to clamp position and start stun or death. The sequence player's FrameReached and
 * CurrentSecHasChanged events, wired in the constructor, advance or loop sequences and switch
 * attacks on. GotHit passes to GotHit2, which picks a reaction from the attack name and the body
 * hitpoint struck. These paths share Invencible, _lastHitTime, _lastHitAttack, _atontado and _rep.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaAnimationCreator;

namespace XnaAnimationCreator
{
	public class ChrPANCHO : Character
	{
		/// <summary>
		/// Count of head or hip hits landing within one second of each other; CheckHitSeguido
		/// resets it to zero after a launch.
		/// </summary>
		private int _hitSeguido;
		/// <summary>
		/// Total game seconds at the last hit counted by CheckHitSeguido.
		/// </summary>
		private double _lastHit;
		/// <summary>
		/// Extra loops the ATONTADO sequence still has to play: keyframe 4 takes one off and jumps
		/// back to START. Update2 sets it to 4 and CheckHitSeguido sets it to 10.
		/// </summary>
		private int _atontado;
		/// <summary>
		/// Name of the last attack that landed; while Invencible, a hit from an attack with this
		/// same name is ignored.
		/// </summary>
		private att _lastHitAttack;
		/// <summary>
		/// Freeze level, clamped to at most 1 by Congelar; it sets the red and green tint and the
		/// motion speed.
		/// </summary>
		private float _congelamiento;
		/// <summary>
		/// Countdown in seconds, set to 2 on a hit; Update2 clears Invencible once it falls below
		/// zero, unless StartDie is set.
		/// </summary>
		private double _lastHitTime;
		/// <summary>
		/// Repetition counter for the loops inside GOLPEADO2.
		/// </summary>
		private double _rep;
		/// <summary>
		/// Set when ATONTADO reaches START, so Update2 does not stun again; any later GotHit2
		/// clears it.
		/// </summary>
		private bool _haSidoAtontado;

		/// <summary>
		/// Sets physics, attacks, limits, AI and starting energy. It runs from both the constructor
		/// and Reset, and overwrites the CharFileFacingLeft and Zoom values the constructor set
		/// just before.
		/// </summary>
		private void Inicializaciones2()
		{
			KeepCount = true;
			CharFileFacingLeft = true;
			Floating = false;
			Gravity = 0.5;
			WalkAcceleration = 1;
			WalkMaxSpeed = 5;
			Friction = 0.6;
			RunAcceleration = 0.6;
			RunMaxSpeed = 10;
			CharacterScale = 1;
			this.Zoom = 1;
			Team = 2;
			
			// Hand attack; CurrentSecHasChanged turns it on when ATACANDO or CAMINANDO_ATACANDO
			// begins.
			AttackInfoClass attack = this.CrearAttack(att.NORMAL);
			attack.AddHitpoint(idh.MANO_F);
			attack.AddHitpoint(idh.MANO_B);
			this.Attacks.Add(attack);

			// Whole-body attack with HitAll; YouAreReleased turns it on so the thrown character
			// hits others while flying.
			attack = this.CrearAttack(att.LANZADO);
			attack.AddHitpoint(idh.MANO_F);
			attack.AddHitpoint(idh.MANO_B);
			attack.AddHitpoint(idh.PECHO);
			attack.AddHitpoint(idh.PECHO2);
			attack.AddHitpoint(idh.PIE_F);
			attack.AddHitpoint(idh.PIE_B);
			attack.AddHitpoint(idh.MUSLO_F);
			attack.AddHitpoint(idh.MUSLO_B);
			attack.HitAll = true;
			this.Attacks.Add(attack);	

			// Turned on at the START label of ATAQUEFLIP.
			attack = CrearAttack(att.PANCHO_FLIP);
			attack.AddHitpoint(idh.PECHO2);
			attack.AddHitpoint(idh.PIE_F);
			attack.AddHitpoint(idh.PIE_B);
			attack.AddHitpoint(idh.PIERNA_F);
			attack.AddHitpoint(idh.PIERNA_B);
			this.Attacks.Add(attack);

			LimitMap.Add(idl.PIE_B);
			LimitMap.Add(idl.PIERNA_B);
			LimitMap.Add(idl.PIERNA_F);
			LimitMap.Add(idl.MUSLO_B);
			LimitMap.Add(idl.MUSLO_F);
			LimitMap.Add(idl.CADERA);
			LimitMap.Add(idl.PECHO);
			LimitMap.Add(idl.MANO_B);
			LimitMap.Add(idl.MANO_F);
			LimitMap.Add(idl.BRAZO_B);

			// The AI gets two patrol flags and a back reference to this character.
			AICitizen charAi = new AICitizen();
			charAi.Character = this;
			charAi.PatrolFlags.Add(ids.FLAG1);
			charAi.PatrolFlags.Add(ids.FLAG2);
			this.AI = charAi;
			StartDie = false;
			Energy = 100;
			GotoAnim(ids.QUIETO, ids.START);
		}

		/// <summary>
		/// The base state is reset first and the setup reapplied on top. ZOrder is restored because
		/// a grab in GotHit2 sets it to 0. The stun flags are cleared so stun can trigger again.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			Inicializaciones2();			
			ZOrder = 0.45;
			_haSidoAtontado = false;
			_atontado = 0;
		}

		/// <summary>
		/// Counts the death. When the random draw returns 1, a BONUS character is spawned at the
		/// chest hitpoint.
		/// </summary>
		public override void OnDie()
		{
			ComboMonitor.Muertos++;
			if (Rnd.GetInt(1, 3) == 1)
				CrearCharacterAtHitpoint(ids.BONUS, idh.PECHO);
		}

		/// <summary>
		/// The order of checks matters: terminal states, the kill move, zero energy, grab and
		/// special attackers come first. Only then are attack-by-hitpoint reactions applied.
		/// Several of the later checks can all apply to one hit because not every branch returns.
		/// </summary>
		private void GotHit2(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
		{
			// Hits are ignored entirely during MORIR2.
			if (NombreSecuenciaActual == ids.MORIR2)
				return;
			_haSidoAtontado = false;
			// UNIQUE_KILL only kills a stunned character. In any other sequence it is swallowed
			// without damage.
			if (attack.Is(att.UNIQUE_KILL))
			{
				if (NombreSecuenciaActual == ids.ATONTADO)
				{
					Transition(ids.MORIR2, ids.START, 3.0F);
					StartDie = true;
					PlaySound("PanchoDie");
					ComboMonitor.Score += 100;
				}
				return;
			}
			// At exactly zero energy, a hit only starts MORIR, and only if no transition is
			// running and MORIR is not already playing.
			if (Energy == 0)
			{
				if (!IsInTransition)
					if (NombreSecuenciaActual != ids.MORIR)
						Transition(ids.MORIR, ids.START, 10);
				return;
			}
			// The attacker's power is stored before the grabbed and ChrPEDO early returns, so it
			// is kept even for ignored hits.
			BeingAttackPower = chr.Power;
			if (Grabbed)
				return;
			if (chr is ChrPEDO)
				return;
			// The character turns to face against the attacker's horizontal direction (attacker
			// moving left means FaceRight) and is pushed at twice that direction. Any freeze is
			// cleared.
			if (attack.Is(att.LANZADO) && !Invencible)
			{
				IsInTransition = false;
				if (chr.DireccionX < 0)
					FaceRight = true;
				else
					FaceLeft = true;
				Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
				Impulse(chr.DireccionX * 2, -5, false);
				Invencible = true;
				Energy -= 10;
				ComboMonitor.GotHit(this);
				_lastHitTime = 2;
				Descongelar();
				PlaySound("Impacto");
				return;
			}
			// A stalactite pushes along its own direction and freezes fully. Congelar(1.0) sets
			// the red and green tints to 0 and the motion speed to 0.001.
			if (chr is ChrESTALACTITA && !Invencible)
			{
				IsInTransition = false;
				if (chr.DireccionX < 0)
					FaceRight = true;
				else
					FaceLeft = true;
				Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
				Impulse(chr.DireccionX, chr.DireccionY, false);
				Invencible = true;
				Energy -= 10;
				ComboMonitor.GotHit(this);
				Congelar(1.0F);
				_lastHitTime = 2;
				return;
			}

			// The grab only takes hold if the attacker accepts it through YouGrabedMe. Attacks are
			// disabled and the character floats until YouAreReleased.
			if (attack.Is(att.AGARRADA) && chr.YouGrabedMe(this, attack.Name))
			{
				Attacks.DeactivateAll();
				ZOrder = 0;
				IsInTransition = false;
				Floating = true;
				Transition(ids.GRABBED, ids.START, 5);
				return;
			}
			// Read once so every branch below tests the same value.
			bool isOnAir = IsOnAir;
			// A hit counts if the character is not invincible, or if the attack name differs from
			// the last one. So a second attack can still land during the invincibility caused by a
			// first.
			if (!Invencible || !attack.Is(_lastHitAttack))
			{
				_lastHitTime = 2;
				// Each BEAM hit adds 0.2 freeze (five hits reach the clamp of 1). Any other
				// counted hit thaws completely.
				if (attack.Is(att.BEAM))
					Congelar(0.2F);
				else
					Descongelar();
				// Blood is skipped only for beam, stalactite and mustard attackers.
				if (!(chr is ChrBEAM) && !(chr is ChrESTALACTITA) && !(chr is ChrMOSTAZA))
					TirarSangre(hGotHit.Name);
				_lastHitAttack = attack.Name;
				// On the ground this attack falls through to the checks below.
				if (attack.Is(att.SOCOTROCO_AEREO))
				{
					if (isOnAir)
					{
						Invencible = true;
						Impulse(-5, 20, true);
						IsInTransition = false;
						Transition(ids.GOLPEADO, ids.GOLPE_AEREO, 3);
						Energy -= 20;
						ComboMonitor.GotHit(this);
						return;
					}
				}
				// No return here, so the checks below can still apply to the same hit.
				if (attack.Is(att.CLAVADO_MORTAL))
				{
					Invencible = true;
					IsInTransition = false;
					Transition(ids.GOLPEADO2, ids.CLAVADO_MORTAL, 3);
					Energy -= 30;
					ComboMonitor.GotHit(this);
				}
				else if (isOnAir && attack.Is(att.ESTOCADA_AL_PISO))
				{
					Invencible = true;
					IsInTransition = false;
					Transition(ids.GOLPEADO2, ids.PARTIDA_AL_MEDIO, 5);
					Floating = true;
					DireccionX = 0;
					DireccionY = 0;
					Energy -= 10;
					StartDie = true;
					ComboMonitor.GotHit(this);
				}
				else if (!isOnAir)
					FaceLeft = chr.Position.X < Position.X;
				if (attack.Is(att.GOLPE_DESLIZANTE))
				{
					IsInTransition = false;
					Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
					Impulse(-23, -5, true);
					Invencible = true;
					Energy -= 10;
					ComboMonitor.GotHit(this);
				}
				// Leg, ankle and knee hits play the PIERNAS reaction. Any other hitpoint plays the
				// head reaction and feeds the combo counter.
				if (attack.Is(att.SOCOTROCO_COMUN))
				{
					if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) ||
						hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) ||
						hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
					{
						IsInTransition = false;
						Transition(ids.GOLPEADO, ids.PIERNAS, 5);
						Invencible = true;
						Energy -= 10;
						ComboMonitor.GotHit(this);
					} else {
						Invencible = true;
						IsInTransition = false;
						CheckHitSeguido();
						Transition(ids.GOLPEADO, ids.CABEZA, 5);
						Energy -= 10;
						ComboMonitor.GotHit(this);
					}
				}
				// Returns, so none of the checks below run for a kick.
				if (attack.Is(att.PATADA))
				{
					IsInTransition = false;
					CheckHitSeguido();
					Transition(ids.GOLPEADO, ids.CADERA, 5);
					Impulse(-5, 0, true);
					Invencible = true;
					Energy -= 10;
					ComboMonitor.GotHit(this);
					return;
				}
				// A BEAM hit in the air only pushes and grants invincibility, with no damage or
				// new sequence.
				if (isOnAir && attack.Is(att.BEAM))
				{
					Impulse(-2, -3, true);
					IsInTransition = false;
					Invencible = true;
				}
				else if (attack.Is(att.SOCOTROCO_DERECHO) || attack.Is(att.BEAM) || attack.Is(att.MOSTAZA))
				{
					if (hGotHit.Is(idh.CABEZA))
					{
						Invencible = true;
						IsInTransition = false;
						CheckHitSeguido();
						Transition(ids.GOLPEADO, ids.CABEZA, 5);
					}
					if (hGotHit.Is(idh.CADERA) || hGotHit.Is(idh.PECHO2))
					{
						IsInTransition = false;
						CheckHitSeguido();
						Transition(ids.GOLPEADO, ids.CADERA, 5);
						Impulse(-10, 0, true);
						Invencible = true;
						Energy -= 10;
						ComboMonitor.GotHit(this);
					}
					if (hGotHit.Is(idh.PECHO))
					{
						IsInTransition = false;
						CheckHitSeguido();
						Transition(ids.GOLPEADO, ids.PECHO, 5);
						Invencible = true;
						Energy -= 10;
						ComboMonitor.GotHit(this);
					}
					if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) ||
						hGotHit.Is(idh.PIE_B) || hGotHit.Is(idh.PIE_F) ||
						hGotHit.Is(idh.MUSLO_B) || hGotHit.Is(idh.MUSLO_F))
					{
						IsInTransition = false;
						Transition(ids.GOLPEADO, ids.PIERNAS, 5);
						Invencible = true;
						Energy -= 10;
						ComboMonitor.GotHit(this);
					}
				}
				// Launches upward for 15 energy.
				if (attack.Is(att.SOCOTROCO_ARRIBA))
				{
					IsInTransition = false;
					Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 3);
					Impulse(-5, -22, true);
					Invencible = true;
					Energy -= 15;
					ComboMonitor.GotHit(this);
				}
			}
		}

		/// <summary>
		/// Adds to the freeze level, clamps it at 1, and derives the tint and speed from it. For
		/// example, level 0 plus 0.2 gives tints of 0.8 and a speed of 0.801. At level 1 the speed
		/// is 0.001, never zero. Attacks are switched off on every call.
		/// </summary>
		public void Congelar(float grado)
		{
			_congelamiento += grado;
			if (_congelamiento > 1)
				_congelamiento = 1;
			TintGreen = 1 - _congelamiento;
			TintRed = 1 - _congelamiento;
			PlayerMotionSpeed = 1 - _congelamiento + 0.001;
			Attacks.DeactivateAll();
			// This can only trigger when a negative grado pushes the level below zero.
			if (this.PlayerMotionSpeed > 1)
				PlayerMotionSpeed = 1;
		}

		/// <summary>
		/// Clears the freeze and restores full tint and normal speed.
		/// </summary>
		public void Descongelar()
		{
			_congelamiento = 0;
			TintGreen = 1;
			TintRed = 1;
			PlayerMotionSpeed = 1;
		}

		public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
		{
		} // OnHitSomeone2

		/// <summary>
		/// Keeps the character at least 400 units inside the TOPLEFT and BOTTOMRIGHT map flags. It
		/// then starts the one-time stun or the death sequence.
		/// </summary>
		public void Update2(GameTime gameTime)
		{
			if (PositionX < Mapa.Flag(ids.TOPLEFT).PositionX + 400)
				PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
			if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400)
				PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
			// Stun starts once energy is at or below 20, only from the idle or attacking
			// sequences, and not while dying. With _atontado at 4, ATONTADO loops back to START
			// four times and returns to QUIETO on the fifth pass.
			if (Energy <= 20 && !_haSidoAtontado)
			{
				if (NombreSecuenciaActual == ids.QUIETO ||
                    NombreSecuenciaActual == ids.ATACANDO ||
                    NombreSecuenciaActual == ids.CAMINANDO_ATACANDO)
				{
					if (!StartDie)
					{
						Descongelar();
						_atontado = 4;
						Transition(ids.ATONTADO, ids.START, 3);
						return;
					}
					
				}

			}
			// Checked before the decrement, so invincibility ends on the update after the 2-second
			// countdown goes negative.
			if (_lastHitTime < 0)
				if (!StartDie)
					Invencible = false;
			_lastHitTime -= gameTime.ElapsedGameTime.TotalSeconds;
			// Dying always plays at normal speed, even when frozen.
			if (StartDie || Energy <= 0)
				PlayerMotionSpeed = 1;
			// StartDie makes this run once, so MORIR is not restarted on later updates.
			if (Energy == 0)
				if (!StartDie)
				{
					IsInTransition = false;
					Transition(ids.MORIR, ids.START, 10);
					Invencible = true;
					StartDie = true;
				}
		}

		/// <summary>
		/// Fires mustard when the message matches "motaza" without regard to case. The base class
		/// still receives every message.
		/// </summary>
		public override void SendMessage(Character sender, String mesage, int iParam, String sParam)
		{
			if (string.Compare(mesage, "motaza", true) == 0)
				DispararMotaza();
			base.SendMessage(sender, mesage, iParam, sParam);
		}

		/// <summary>
		/// On release from an AGARRADA grab, the character is unrotated, thrown back, and shown
		/// flying up. LANZADO is switched on so it hits others on the way.
		/// </summary>
		public override void YouAreReleased(String message)
		{
			if (Compare(message, "AGARRADA"))
			{
				AngleOffset = 0;
				floating = false;
				Impulse(-15, -5, true);
				GotoAnim(ids.GOLPEADO, ids.LANZADO_ARRIBA);
				this.Attacks.Activate(att.LANZADO);
			}
		}

		/// <summary>
		/// Worked example with _lastHit starting at 0: a hit at 10.0s is 10s after the last one, so
		/// the count resets to 0. A hit at 10.6s gives a count of 1. A hit at 11.2s gives a count
		/// of 2, which launches the character, resets the count and sets 10 stun loops.
		/// </summary>
		private void CheckHitSeguido()
		{
			{
				TimeSpan t = _gameTime.TotalGameTime;
				if (t.TotalSeconds - _lastHit <= 1)
				{
					_hitSeguido++;
					if (_hitSeguido >= 2)
					{
						Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 5);
						Impulse(-10, -5, true);
						_hitSeguido = 0;
						_atontado = 10;
					}
				}
				else
					_hitSeguido = 0;
				_lastHit = _gameTime.TotalGameTime.TotalSeconds;
			}
		}

		/// <summary>
		/// Spawns blood at the named hitpoint. If it was created, the blood is forced into its
		/// GRANDE sequence from frame 0.
		/// </summary>
		private void TirarSangre(idh hitPointName)
		{
			Character c = CrearCharacterAtHitpoint(ids.SANGRE, hitPointName);
			if (c != null)
			{
				c.NombreSecuenciaActual = ids.GRANDE;
				c.SecuenciaPlayer.CurrentFrameNumber = 0;
			}
		}

		/// <summary>
		/// Spawns a MOSTAZA character at the MOSTAZA hitpoint and plays its sound.
		/// </summary>
		public void DispararMotaza()
		{
			CrearCharacterAtHitpoint(ids.MOSTAZA, idh.MOSTAZA);
			PlaySound("Mostaza");
		}

		/// <summary>
		/// Assigns keys and subscribes both sequence-player events before Inicializaciones2 runs.
		/// Inicializaciones2 then resets CharFileFacingLeft to true and Zoom to 1.
		/// </summary>
		public ChrPANCHO(Game1 game, XNAMap mapa, Character parentCharacter)
			: base(game, ids.PANCHO, "Imagenes\\", "Caracteres\\PANCHO.jpchar", ids.QUIETO, true, parentCharacter)
		{
			this.Mapa = mapa;
			KeyboardAssignation.Up = Keys.Up;
			KeyboardAssignation.Down = Keys.Down;
			KeyboardAssignation.Left = Keys.Left;
			KeyboardAssignation.Right = Keys.Right;
			KeyboardAssignation.Atack = Keys.W;
			KeyboardAssignation.Jump = Keys.Q;
			KeyboardAssignation.Secondary = Keys.E;
			SecuenciaPlayer.CurrentSecHasChanged += new XnaAnimationCreator.XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
			SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;
			m_className = ids.PANCHO;
			CharFileFacingLeft = false;
			Floating = false;
			Gravity = 0.5;
			WalkAcceleration = 1;
			WalkMaxSpeed = 5;
			Friction = 0.6;
			RunAcceleration = 0.6;
			RunMaxSpeed = 10;
			CharacterScale = 1;
			this.Zoom = 0;
			Inicializaciones2();
		}

		/// <summary>
		/// Runs when the player reaches a labelled frame or keyframe. It ends or loops sequences
		/// and toggles invincibility for the sequence named.
		/// </summary>
		void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
			if (AnimationName == ids.QUIETO)
			{
				if (FrameReached == ids.START)
				    Invencible = false;
				if (KeyFrameNumber == 1)
				    Invencible = false;
				if (KeyFrameNumber == 2)
				    Invencible = false;
				if (KeyFrameNumber == 3)
				    Invencible = false;
				if (KeyFrameNumber == 4)
					Invencible = false;
			}
			if (AnimationName == ids.CAMINANDO)
			{
			}
			if (AnimationName == ids.CAMINANDO_ATACANDO)
			{
			}
			// An attack returns to idle at keyframe 7.
			if (AnimationName == ids.ATACANDO)
			{
				if (KeyFrameNumber == 7)
					Transition(ids.QUIETO, ids.START, 5);
			}
			if (AnimationName == ids.GOLPEADO)
			{
				if (KeyFrameNumber == 1)
				    Transition(ids.QUIETO, ids.START, 5);
				if (KeyFrameNumber == 3)
				    Transition(ids.QUIETO, ids.START, 5);
				if (FrameReached == ids.CADERA_1)
				    Transition(ids.QUIETO, ids.START, 5);
				// The character moves on to the falling label once DireccionY is no longer
				// negative.
				if (FrameReached == ids.LANZADO_ARRIBA)
				{
					if (DireccionY >= 0)
					    Transition(ids.CALLENDO, 5);
					PlaySound("MonsterHit");
				}
				if (FrameReached == ids.LANZADO_ARRIBA_1)
				    Transition(ids.LANZADO_ARRIBA, 5);
				// The frame is held while DireccionY is positive and resumes otherwise, so the
				// landing frames wait on vertical motion.
				if (FrameReached == ids.CALLENDO)
				{
					Invencible = false;
					if (DireccionY > 0)
					    Stop();
					else
					    Play();
				}
				if (FrameReached == ids.CALLO)
				{
					Attacks.DeactivateAll();
				}
				if (KeyFrameNumber == 12)
				    Transition(ids.QUIETO, ids.START, 5);

				if (FrameReached == ids.GOLPE_AEREO)
				{
					if (DireccionY > 0)
					    Stop();
					else
					    Play();
				}
				// Keyframe 14 skips straight to the CALLO label.
				if (KeyFrameNumber == 14)
				    GotoFrameLabel(ids.CALLO);

				if (FrameReached == ids.GOLPE_DESLIZANTE)
				{
					if (DireccionY > 0)
					    Stop();
					else
					    Play();
				}
				if (KeyFrameNumber == 16)
				{
					if (DireccionY < 0)
					    Stop();
					else
					    Play();
				}
				if (KeyFrameNumber == 17)
				    GotoFrameLabel(ids.CALLO);

				if (FrameReached == ids.PIERNAS)
				{
					if (DireccionY < 0)
					    Stop();
					else
					    Play();
				}
				if (KeyFrameNumber == 21)
				    Transition(ids.QUIETO, ids.START, 3);
			}
			if (AnimationName == ids.GOLPEADO2)
			{
				// _rep is reset here. Keyframe 2 then jumps to REP with _rep at 1 and 2, and the
				// third arrival stops floating and sprays blood twice. Keyframe 5 kills.
				if (FrameReached == ids.PARTIDA_AL_MEDIO)
				{
					_rep = 0;
					Floating = true;
					DireccionX = 0;
					DireccionY = 0;
					PlaySound("MonsterDie");
				}
				if (KeyFrameNumber == 2)
				{
					_rep++;
					if (_rep < 3)
					    Transition(ids.REP, 5);
					else
					{
						Floating = false;
						TirarSangre(idh.CINTURA);
						TirarSangre(idh.PECHO);
						return;
					}
				}
				if (KeyFrameNumber == 3)
					PlaySound("Partida");
				if (KeyFrameNumber == 5)
					Kill();
				if (FrameReached == ids.CLAVADO_MORTAL)
				{
					_rep = 0;
					PlaySound("MonsterHit");
				}
				// Keyframe 9 loops to REP2 while _rep is 1 to 4. The fifth arrival goes to
				// LEVANTARSE.
				if (KeyFrameNumber == 9)
				{
					_rep++;
					if (_rep < 5)
					    Transition(ids.REP2, 5);
					else
					    Transition(ids.GOLPEADO, ids.LEVANTARSE, 5);
				}
			}
			if (AnimationName == ids.SALTO)
			{
				if (FrameReached == ids.START)
				    Invencible = false;
				// The jump impulse is applied once, at the SALTO label.
				if (FrameReached == ids.SALTO)
				{
					Invencible = false;
					SetJump(30);
					Walk();
				}
				if (FrameReached == ids.SUBIENDO)
				    Walk();
				if (KeyFrameNumber == 3)
				{
					if (DireccionY < 0)
					    Transition(ids.SUBIENDO, 10);
					Walk();
				}
				if (FrameReached == ids.CALLENDO)
				{
					if (DireccionY > 0)
					    Stop();
					else
					    Play();
					Walk();
				}
				if (FrameReached == ids.CALLO)
				    Transition(ids.QUIETO, ids.START, 10);
			}
			if (AnimationName == ids.MORIR)
			{
				if (FrameReached == ids.START)
				{
					if (DireccionY < 0)
					    Stop();
					else
					    Play();
				}
				if (KeyFrameNumber == 1)
				{
					if (DireccionY > 0)
					    Stop();
					else
					    Play();
				}
				if (KeyFrameNumber == 3)
				    Kill();
			}
			if (AnimationName == ids.GRABBED)
			{
				if (KeyFrameNumber == 2)
				    GotoFrameLabel(ids.START);
			}
			if (AnimationName == ids.ATAQUEFLIP)
			{
				if (AnimationName == ids.ATAQUEFLIP && FrameReached == ids.START)
				{
					Invencible = false;
					// The upward push is skipped when DireccionY is already -15 or less, so
					// repeated flips do not stack it.
					if (DireccionY > -15)
						Impulse(10, -20, true);
					Attacks.Activate(att.PANCHO_FLIP);
				}
				if (KeyFrameNumber == 1)
				    Invencible = false;
				if (KeyFrameNumber == 2)
				    Invencible = false;
				// Keyframes 3 and 4 hold while more than 10 units above ground, then return to
				// idle.
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
					if (DistanceToGround() > 10)
					    Stop();
					else
					    Transition(ids.QUIETO, ids.START, 5);
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
					if (DistanceToGround() > 10)
					    Stop();
					else
					    Transition(ids.QUIETO, ids.START, 5);
				}
			}
			if (AnimationName == ids.ATONTADO)
			{
				// Marks the stun as used, which blocks Update2 from stunning again until the next
				// hit.
				if (FrameReached == ids.START)
				{
				    Invencible = false;
				    _haSidoAtontado = true;
				}
				if (KeyFrameNumber == 1)
				    Invencible = false;
				if (KeyFrameNumber == 2)
				    Invencible = false;
				if (KeyFrameNumber == 3)
				    Invencible = false;
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
					if (_atontado > 0)
					{
						_atontado--;
						GotoFrameLabel(ids.START);
					}
					else
					    Transition(ids.QUIETO, ids.START, 3);
				}
			}
			if (AnimationName == ids.MORIR2)
			{
				if (FrameReached == ids.START)
				    Invencible = false;
				if (KeyFrameNumber == 1)
				    Invencible = false;
				if (KeyFrameNumber == 2)
				    Invencible = false;
				if (KeyFrameNumber == 3)
				    Invencible = false;
				if (KeyFrameNumber == 4)
				    Invencible = false;
				// The final keyframe of MORIR2 removes the character.
				if (KeyFrameNumber == 5)
				{
					Invencible = false;
					Kill();
				}
			}
		}

		/// <summary>
		/// Runs when the current sequence changes. Entering either attacking sequence switches on
		/// the hand attack.
		/// </summary>
		void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
			if ((AnimationName == ids.CAMINANDO_ATACANDO))
			{
				Invencible = false;
				Attacks.Activate(att.NORMAL);
			}
			if ((AnimationName == ids.ATACANDO))
			{
				Invencible = false;
				Attacks.Activate(att.NORMAL);
			}
		}

		public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
		{
			GotHit2(chr,hHitYou,hGotHit,attack,direction);
		} // GotHit

		public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
		{
			OnHitSomeone2(chr,hYouHit,hYours,attack);
		} // OnHitSomeone

		/// <summary>
		/// The base update runs first, then input handling on the current frame, then Update2's
		/// clamping, stun and death checks.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			this.EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
			Update2(gameTime);
		}

		/// <summary>
		/// Polled on every Update with the current sequence state. It reads input in QUIETO and
		/// CAMINANDO and repeats several keyframe rules of the FrameReached handler.
		/// </summary>
		private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
			if (AnimationName == ids.QUIETO)
			{
				if (FrameReached == ids.START)
				    Invencible = false;
				if (KeyFrameNumber == 1)
				    Invencible = false;
				if (KeyFrameNumber == 2)
				    Invencible = false;
				if (KeyFrameNumber == 3)
				    Invencible = false;
				if (KeyFrameNumber == 4)
				    Invencible = false;
				// Jump wins over walking, and each of these returns. Attack and secondary are both
				// checked with no return between them.
				if (KeyJump)
				{
				    Transition(ids.SALTO, ids.START, 5);
				    return;
				}
				else if (KeyRight && (!KeyLeft))
				{
					FaceRight = true;
					Transition(ids.CAMINANDO, ids.START, 3);
					return;
				}
				else if (KeyLeft && (!KeyRight))
				{
					FaceLeft = true;
					Transition(ids.CAMINANDO, ids.START, 3);
					return;
				}
				if (KeyAttack)
					Transition(ids.ATACANDO, ids.GARRASDOBLE,5);
				if (KeySecondary)
					Transition(ids.ATAQUEFLIP, ids.START, 5);
			}
			else
			    if (AnimationName == ids.CAMINANDO)
			    {
				    if (KeyJump)
				    {
					    Transition(ids.SALTO, ids.START, 5);
					    return;
				    }
				    else
				    {
					    if (KeyAttack)
						    Transition(ids.CAMINANDO_ATACANDO, FrameNumber + 5, 5);
					    // Releasing the key for the facing direction stops walking.
					    if ((FaceLeft && !KeyLeft) || (FaceRight && !KeyRight))
						    Transition(ids.QUIETO, ids.START, 3);
				    }
				    Walk();
			    }
				else if (AnimationName == ids.CAMINANDO_ATACANDO)
				{
						if ((FaceLeft && !KeyLeft) || (FaceRight && !KeyRight))
							Transition(ids.QUIETO, ids.START, 3);
						Walk();
				}
				else if (AnimationName == ids.ATACANDO)
				{
				}
				else if (AnimationName == ids.GOLPEADO)
				{
					if (FrameReached == ids.CALLO)
					    Invencible = false;
				}
				else if (AnimationName == ids.GOLPEADO2)
				{
				}
				else if (AnimationName == ids.SALTO)
				{
					if (FrameReached == ids.START)
					    Invencible = false;
					if (FrameReached == ids.SALTO)
					{
						Invencible = false;
						Walk();
					}
					if (FrameReached == ids.SUBIENDO)
					    Walk();
					if (KeyFrameNumber == 3)
					    Walk();
					if (FrameReached == ids.CALLENDO)
					    Walk();
				}
				else if (AnimationName == ids.MORIR)
				{
				}
				else if (AnimationName == ids.GRABBED)
				{
					// Attacks are kept off on every frame while grabbed.
					Attacks.DeactivateAll();
				}
				else if (AnimationName == ids.ATAQUEFLIP)
				{
					if ((AnimationName == ids.ATAQUEFLIP && FrameReached == ids.START))
					{
						Invencible = false;
					}
					if (KeyFrameNumber == 1)
					    Invencible = false;
					if (KeyFrameNumber == 2)
					    Invencible = false;
					if (KeyFrameNumber == 3)
					    Invencible = false;
					if (KeyFrameNumber == 4)
					    Invencible = false;
				}
				else if (AnimationName == ids.ATONTADO)
				{
					if (FrameReached == ids.START)
					    Invencible = false;
					if (KeyFrameNumber == 1)
					    Invencible = false;
					if (KeyFrameNumber == 2)
					    Invencible = false;
					if (KeyFrameNumber == 3)
					    Invencible = false;
					if (KeyFrameNumber == 4)
					{
						Invencible = false;
						if (_atontado > 0)
						{
							_atontado--;
							GotoFrameLabel(ids.START);
						}
						else
						    Transition(ids.QUIETO, ids.START, 3);
					}
				}
				else if (AnimationName == ids.MORIR2)
				{
					if (FrameReached == ids.START)
					    Invencible = false;
					if (KeyFrameNumber == 1)
					    Invencible = false;
					if (KeyFrameNumber == 2)
					    Invencible = false;
					if (KeyFrameNumber == 3)
					    Invencible = false;
					if (KeyFrameNumber == 4)
					    Invencible = false;
					if (KeyFrameNumber == 5)
					{
						Invencible = false;
						Kill();
					}
				}
		}
	}
}
