/*
 * Runs one AI-controlled fighting character whose behaviour is driven by its animation sequence
 * player. The constructor and Inicializaciones2 set physics, two attacks, a limit map and a
 * patrolling AI. Each Update then runs the base update, polls input for the current sequence in
 * EjecuteInEachFrame, and runs Update2 for position clamping, stun and death checks. GotHit routes
 * each incoming hit by attack kind and body hitpoint to pick a hurt sequence, subtract Energy and
 * start temporary invincibility. SecuenciaPlayer_FrameReached then advances those sequences at
 * labelled frames: it returns to idle, repeats loops or calls Kill. The fields _lastHitTime,
 * _congelamiento, _atontado and _rep carry state between these calls across frames.
 */
#region

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace XnaAnimationCreator
{
	/// <summary>
	/// Character subclass with team 2, keyboard bindings and hit reactions specific to this
	/// character.
	/// </summary>
	public class ChrPENDEJO : Character
	{
		/// <summary>
		/// The base call passes the character id, the image folder, the .jpchar definition file,
		/// the starting sequence QUIETO and the parent character; the key bindings below feed the
		/// Key* flags polled in EjecuteInEachFrame.
		/// </summary>
		public ChrPENDEJO(Game1 game, XNAMap mapa, Character parentCharacter) : base(game, ids.PENDEJO, "Imagenes\\","Caracteres\\PENDEJO.jpchar", ids.QUIETO, true, parentCharacter)
		{
			Mapa = mapa;
			KeyboardAssignation.Up = Keys.Up;
			KeyboardAssignation.Down = Keys.Down;
			KeyboardAssignation.Left = Keys.Left;
			KeyboardAssignation.Right = Keys.Right;
			KeyboardAssignation.Atack = Keys.W;
			KeyboardAssignation.Jump = Keys.Q;
			KeyboardAssignation.Secondary = Keys.E;
			

			// Events
			SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
			// FrameReached drives every sequence change in SecuenciaPlayer_FrameReached; the
			// CurrentSecHasChanged handler is empty.
			SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;

			// Character initializing
			m_className = ids.PENDEJO;
			CharFileFacingLeft = false;
			Floating = false;
			Gravity = 0.5;
			WalkAcceleration = 1;
			WalkMaxSpeed = 5;
			Friction = 0.6;
			RunAcceleration = 0.6;
			RunMaxSpeed = 10;
			CharacterScale = 1;
			Zoom = 0;
			// Runs last, so its values replace the ones set just above: CharFileFacingLeft ends
			// true and Zoom ends 1.
			Inicializaciones2();
		}

		/// <summary>
		/// Count of head or hip hits landing within one second of each other; CheckHitSeguido
		/// launches the character at 2 and resets it.
		/// </summary>
		private int _hitSeguido;
		/// <summary>
		/// Total game seconds at the last CheckHitSeguido call; this makes the one-second window
		/// slide from hit to hit.
		/// </summary>
		private double _lastHit;
		/// <summary>
		/// Extra passes of the ATONTADO sequence still to play; it is decremented at keyframe 4 of
		/// that sequence.
		/// </summary>
		private int _atontado;
		/// <summary>
		/// Name of the last attack that landed; while Invencible, further hits from an attack with
		/// this name are ignored.
		/// </summary>
		private att _lastHitAttack;
		/// <summary>
		/// Freeze amount, raised by Congelar and capped at 1, and set back to 0 by Descongelar.
		/// </summary>
		private float _congelamiento;
		/// <summary>
		/// Seconds left of post-hit invincibility; Update2 subtracts elapsed time and clears
		/// Invencible once this goes below zero.
		/// </summary>
		private double _lastHitTime;
		/// <summary>
		/// Loop counter for the repeated segments of GOLPEADO2.
		/// </summary>
		private double _rep;
		/// <summary>
		/// Set at the START of ATONTADO so the low-energy stun fires once; GotHit2 clears it on
		/// every hit it processes, so a new hit can allow another stun.
		/// </summary>
		private bool _haSidoAtontado;

		/// <summary>
		/// Shared by the constructor and Reset: it sets physics and team, registers attacks, limit
		/// points and the AI, restores Energy 100 and jumps straight to idle.
		/// </summary>
		private void Inicializaciones2()
		{
			// Character initializing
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
			Zoom = 1;
			Team = 2;

			// All Attacks
			AttackInfoClass info = CrearAttack(att.NORMAL);
			info.AddHitpoint(idh.MANO_F);
			info.AddHitpoint(idh.MANO_B);
			Attacks.Add(info);

			// Whole-body attack with HitAll set; YouAreReleased activates it when this character
			// is thrown out of a grab.
			info = CrearAttack(att.LANZADO);
			info.AddHitpoint(idh.MANO_F);
			info.AddHitpoint(idh.MANO_B);
			info.AddHitpoint(idh.PECHO);
			info.AddHitpoint(idh.PECHO2);
			info.AddHitpoint(idh.PIE_F);
			info.AddHitpoint(idh.PIE_B);
			info.AddHitpoint(idh.MUSLO_F);
			info.AddHitpoint(idh.MUSLO_B);
			info.HitAll = true;
			Attacks.Add(info);

			// Limit Map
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

			// AI
			AICitizen ai = new AICitizen();
			ai.Character = this;
			ai.PatrolFlags.Add(ids.FLAG1);
			ai.PatrolFlags.Add(ids.FLAG2);
			AI = ai;
			StartDie = false;
			Energy = 100;
			GotoAnim(ids.QUIETO, ids.START);
		}

		/// <summary>
		/// Re-runs Inicializaciones2 after the base reset, then restores ZOrder, which a grab sets
		/// to 0, and clears the stun state.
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
		/// Counts the kill on the combo monitor and drops a BONUS character at the chest when the
		/// random roll returns 1.
		/// </summary>
		public override void OnDie()
		{
			ComboMonitor.Muertos++;
			if (Rnd.GetInt(1, 3) == 1)
			{
				CrearCharacterAtHitpoint(ids.BONUS, idh.PECHO);
			}
		}

		/// <summary>
		/// Central hit router. The order of checks matters: MORIR2 ignores all hits, UNIQUE_KILL
		/// works only while stunned, zero Energy starts dying, grabbed and ChrPEDO hits are
		/// ignored, then throws, stalactites and grabs are handled before the repeat-attack filter.
		/// Most later branches are not else-linked and do not return, so one hit can pass through
		/// several of them.
		/// </summary>
		private void GotHit2(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
		{
			if (NombreSecuenciaActual == ids.MORIR2) return;
			_haSidoAtontado = false;
			// A finishing move kills only from ATONTADO (adding 100 score); in any other state it
			// is dropped without damage.
			if (attack.Is(att.UNIQUE_KILL))
			{
				if (NombreSecuenciaActual == ids.ATONTADO)
				{
					Transition(ids.MORIR2, ids.START, 3f);
					StartDie = true;
					PlaySound("PendejoDie");
					ComboMonitor.Score += 100;
				}
				return;
			}

			// With Energy exactly 0, further hits only make sure MORIR starts, unless a transition
			// or MORIR is already running.
			if (Energy == 0)
			{
				if (!IsInTransition && NombreSecuenciaActual != ids.MORIR)
				{
					Transition(ids.MORIR, ids.START, 10f);
				}
				return;
			}
			// Recorded before the grabbed and ChrPEDO early returns, so even ignored hits update
			// it.
			BeingAttackPower = chr.Power;

			if (Grabbed) return;			
			if (chr is ChrPEDO) return;
			// Struck by a thrown body: the character faces opposite to the thrower's motion. For
			// example, thrower DireccionX of -3 gives FaceRight and an impulse of (-6, -5).
			if (attack.Is(att.LANZADO) && !Invencible)
			{
				IsInTransition = false;
				if (chr.DireccionX < 0)
				{
					FaceRight = true;
				}
				else
				{
					FaceLeft = true;
				}
				Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5f);
				Impulse(chr.DireccionX * 2, -5, false);
				Invencible = true;
				Energy -= 10;
				ComboMonitor.GotHit(this);
				_lastHitTime = 2;
				Descongelar();
				PlaySound("Impacto");
				return;
			}
			// A stalactite freezes fully: Congelar(1f) caps _congelamiento at 1, which sets
			// PlayerMotionSpeed to 0.001.
			if (chr is ChrESTALACTITA && !Invencible)
			{
				IsInTransition = false;
				if (chr.DireccionX < 0)
				{
					FaceRight = true;
				}
				else
				{
					FaceLeft = true;
				}
				Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5f);
				Impulse(chr.DireccionX, chr.DireccionY, false);
				Invencible = true;
				Energy -= 10;
				ComboMonitor.GotHit(this);
				Congelar(1f);
				_lastHitTime = 2;
				PlaySound("Impacto");
				return;
			}
			// The grab takes effect only if the attacker accepts it through YouGrabedMe; ZOrder 0
			// and Floating stay until YouAreReleased or Reset.
			if (attack.Is(att.AGARRADA) && chr.YouGrabedMe(this, attack.Name))
			{
				Attacks.DeactivateAll();
				ZOrder = 0;
				IsInTransition = false;
				Floating = true;
				Transition(ids.GRABBED, ids.START, 5f);
				return;
			}
			// Sampled once so every later branch judges air or ground the same way.
			bool enElAire = IsOnAir;
			// Repeat filter: while invincible, the same attack cannot land twice, but a
			// differently named attack still does.
			if (Invencible && attack.Is(_lastHitAttack)) return;
			_lastHitTime = 2;
			// Each BEAM hit adds 0.2 freeze, so five hits reach the cap of 1; any other attack
			// thaws the character.
			if (attack.Is(att.BEAM))
			{
				Congelar(0.2f);
			}
			else
			{
				Descongelar();
			}

			if (!(chr is ChrBEAM) && !(chr is ChrESTALACTITA) && !(chr is ChrMOSTAZA))
			{
				TirarSangre(hGotHit.Name);
			}
			_lastHitAttack = attack.Name;
			// Handled here only in the air; on the ground it goes on to the later checks.
			if (attack.Is(att.SOCOTROCO_AEREO))
			{
				if (enElAire)
				{
					Invencible = true;
					Impulse(-5, 20, true);
					IsInTransition = false;
					Transition(ids.GOLPEADO, ids.GOLPE_AEREO, 3f);
					Energy -= 20;
					ComboMonitor.GotHit(this);
					return;
				}
			}
			// If neither special move matches and the character is on the ground, it turns toward
			// the attacker: an attacker with a smaller X makes FaceLeft true.
			if (attack.Is(att.CLAVADO_MORTAL))
			{
				Invencible = true;
				IsInTransition = false;
				Transition(ids.GOLPEADO2, ids.CLAVADO_MORTAL, 3f);
				Energy -= 30;
				ComboMonitor.GotHit(this);
			}
			else if (enElAire && attack.Is(att.ESTOCADA_AL_PISO))
			{
				Invencible = true;
				IsInTransition = false;
				Transition(ids.GOLPEADO2, ids.PARTIDA_AL_MEDIO, 5f);
				Floating = true;
				DireccionX = 0;
				DireccionY = 0;
				Energy -= 10;
				StartDie = true;
				ComboMonitor.GotHit(this);
			}
			else if (enElAire == false)
			{
				FaceLeft = chr.Position.X < Position.X;
			}
			// Sliding hit: a fixed knockback of (-23, -5) and 10 damage.
			if (attack.Is(att.GOLPE_DESLIZANTE))
			{
				IsInTransition = false;
				Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5f);
				Impulse(-23, -5, true);
				Invencible = true;
				Energy -= 10;
				ComboMonitor.GotHit(this);
			}
			if (attack.Is(att.SOCOTROCO_COMUN))
			{
				// Hits on the lower leg play the PIERNAS reaction; any other hitpoint plays the
				// head reaction, after CheckHitSeguido, which may itself start a launch.
				if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) || hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
				{
					IsInTransition = false;
					Transition(ids.GOLPEADO, ids.PIERNAS, 5f);
					Invencible = true;
					Energy -= 10;
					ComboMonitor.GotHit(this);
				}
				else
				{
					Invencible = true;
					IsInTransition = false;
					CheckHitSeguido();
					Transition(ids.GOLPEADO, ids.CABEZA, 5f);
					Energy -= 10;
					ComboMonitor.GotHit(this);
				}
			}
			// Returns so the beam and SOCOTROCO checks below do not run for a kick.
			if (attack.Is(att.PATADA))
			{
				IsInTransition = false;
				CheckHitSeguido();
				Transition(ids.GOLPEADO, ids.CADERA, 5f);
				Impulse(-5, 0, true);
				Invencible = true;
				Energy -= 10;
				ComboMonitor.GotHit(this);
				return;
			}
			// A beam hit in the air only knocks back and restarts invincibility, with no sequence
			// change or damage.
			if (enElAire && attack.Is(att.BEAM))
			{
				Impulse(-2, -3, true);
				IsInTransition = false;
				Invencible = true;
			}
			else if (attack.Is(att.SOCOTROCO_DERECHO) || attack.Is(att.BEAM) || attack.Is(att.MOSTAZA))
			{
				// The hitpoint tests are independent ifs; a head hit here changes sequence but
				// subtracts no Energy.
				if (hGotHit.Is(idh.CABEZA))
				{
					Invencible = true;
					IsInTransition = false;
					CheckHitSeguido();
					Transition(ids.GOLPEADO, ids.CABEZA, 5f);
				}
				if (hGotHit.Is(idh.CADERA) || hGotHit.Is(idh.TORSO_2))
				{
					IsInTransition = false;
					CheckHitSeguido();
					Transition(ids.GOLPEADO, ids.CADERA, 5f);
					Impulse(-10, 0, true);
					Invencible = true;
					Energy -= 10;
					ComboMonitor.GotHit(this);
				}
				if (hGotHit.Is(idh.PECHO))
				{
					IsInTransition = false;
					CheckHitSeguido();
					Transition(ids.GOLPEADO, ids.PECHO, 5f);
					Invencible = true;
					Energy -= 10;
					ComboMonitor.GotHit(this);
				}
				if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.PIE_B) || hGotHit.Is(idh.PIE_F) || hGotHit.Is(idh.MUSLO_B) || hGotHit.Is(idh.MUSLO_F))
				{
					IsInTransition = false;
					Transition(ids.GOLPEADO, ids.PIERNAS, 5f);
					Invencible = true;
					Energy -= 10;
					ComboMonitor.GotHit(this);
				}
			}
			// Upward launch: an impulse of (-5, -22), 15 damage, and the LANZADO_ARRIBA segment of
			// GOLPEADO.
			if (attack.Is(att.SOCOTROCO_ARRIBA))
			{
				IsInTransition = false;
				Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 3f);
				Impulse(-5, -22, true);
				Invencible = true;
				Energy -= 15;
				ComboMonitor.GotHit(this);
			}
		}

		/// <summary>
		/// Accumulates freeze and darkens the red and green tints to 1 minus the freeze, which
		/// leaves blue. Animation speed becomes 1 minus the freeze plus 0.001: 0.2 gives 0.801 and
		/// 1 gives 0.001, so it never stops completely. All attacks are switched off while frozen.
		/// </summary>
		public void Congelar(float grado)
		{
			_congelamiento += (grado);
			if (_congelamiento > 1.0f)
			{
				_congelamiento = 1;
			}
			TintGreen = 1 - _congelamiento;
			TintRed = 1 - _congelamiento;
			PlayerMotionSpeed = 1 - _congelamiento + 0.001;
			Attacks.DeactivateAll();
			if (PlayerMotionSpeed > 1)
			{
				PlayerMotionSpeed = 1;
			}

		}

		/// <summary>
		/// Clears all freeze effects back to normal colour and full animation speed.
		/// </summary>
		public void Descongelar()
		{
			_congelamiento = 0;
			TintGreen = 1;
			TintRed = 1;
			PlayerMotionSpeed = 1;
		}

		/// <summary>
		/// Empty hook called from OnHitSomeone.
		/// </summary>
		public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
		{
		}

		/// <summary>
		/// Keeps X at least 400 units inside the TOPLEFT and BOTTOMRIGHT map flags. For example,
		/// TOPLEFT at 0 and BOTTOMRIGHT at 2000 confine X to 400 through 1600.
		/// </summary>
		public void Update2(GameTime gameTime)
		{
			// Enough Position

			if (PositionX < Mapa.Flag(ids.TOPLEFT).PositionX + 400)
			{
				PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
			}
			if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400)
			{
				PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
			}
			// At 20 Energy or less, the character is stunned once from idle or attacking
			// sequences: it thaws, queues 4 extra passes of ATONTADO, and returns early, skipping
			// the invincibility countdown for this frame.
			if (Energy <= 20 && !_haSidoAtontado)
			{
				if (NombreSecuenciaActual == ids.QUIETO || NombreSecuenciaActual == ids.ATACANDO || NombreSecuenciaActual == ids.CAMINANDO_ATACANDO)
				{
					if (!StartDie)
					{
						Descongelar();
						_atontado = 4;
						Transition(ids.ATONTADO, ids.START, 3f);
						return;
					}
				}
			}

			// This is checked before the subtraction, so invincibility clears one update after the
			// countdown crosses zero, and never while dying.
			if (_lastHitTime < 0 && !StartDie)
			{
				Invencible = false;
			}
			_lastHitTime -= gameTime.ElapsedGameTime.TotalSeconds;
			// Forces full speed while dying so a frozen character still plays its death at normal
			// pace.
			if (StartDie || Energy <= 0)
			{
				PlayerMotionSpeed = 1;
			}
			// Starts dying when Energy reaches exactly 0 outside a hit, and marks StartDie so this
			// runs only once.
			if ((Energy == 0) && !StartDie)
			{
				IsInTransition = false;
				Transition(ids.MORIR, ids.START, 10);
				Invencible = true;
				StartDie = true;
			}
		}

		/// <summary>
		/// Reacts to being let go from a grab. "AGARRADA" throws the character with the LANZADO
		/// attack active so its body hits others. "CLAVADO" plays the slam loop and subtracts 10
		/// Energy.
		/// </summary>
		public override void YouAreReleased(string message)
		{
			if (Compare(message, "AGARRADA"))
			{
				AngleOffset = 0;
				floating = false;
				Impulse(-15, -5, true);
				GotoAnim(ids.GOLPEADO, ids.LANZADO_ARRIBA);
				Attacks.Activate(att.LANZADO);
			}
			if (Compare(message, "CLAVADO"))
			{
				AngleOffset = 0;
				floating = false;
				GotoAnim(ids.GOLPEADO2, ids.CLAVADO_MORTAL);
				ComboMonitor.GotHit(this);
				Energy -= 10;
				return;
			}
		}

		/// <summary>
		/// Uses the base _gameTime. For hits at 5.0, 5.6 and 6.3 seconds: at 5.6 the count becomes
		/// 1, and at 6.3 it reaches 2, which launches the character, resets the count and sets
		/// _atontado to 10. A gap over one second resets the count to 0.
		/// </summary>
		private void CheckHitSeguido()
		{
			TimeSpan actual = _gameTime.TotalGameTime;
			if ((actual.TotalSeconds - _lastHit) <= 1)
			{
				_hitSeguido++;
				if (_hitSeguido >= 2)
				{
					Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 5f);
					Impulse(-10, -5, true);
					_hitSeguido = 0;
					_atontado = 10;
				}
			}
			else
			{
				_hitSeguido = 0;
			}
			_lastHit = _gameTime.TotalGameTime.TotalSeconds;
		}

		/// <summary>
		/// Spawns a blood character at the named hitpoint and starts its GRANDE sequence from frame
		/// 0; nothing happens if the spawn returns null.
		/// </summary>
		private void TirarSangre(idh hitPointName)
		{
			Character newSangre = CrearCharacterAtHitpoint(ids.SANGRE, hitPointName);
			if (newSangre != null)
			{
				newSangre.NombreSecuenciaActual = ids.GRANDE;
				newSangre.SecuenciaPlayer.CurrentFrameNumber = 0;
			}
		}

		/// <summary>
		/// Spawns the projectile at the back hand, facing the same way, and pushes it with an
		/// impulse of (20, -10).
		/// </summary>
		public void TirarPecera()
		{
			Character peceraNew = CrearCharacterAtHitpoint(ids.PECERA, idh.MANO_B);
			if (peceraNew != null)
			{
				peceraNew.GotoAnim(ids.PECERA, ids.START);
				peceraNew.FaceLeft = FaceLeft;
				peceraNew.Impulse(20, -10, true);
			}
		}

		/// <summary>
		/// Runs when the sequence player reaches a labelled frame or keyframe. Transitions started
		/// here chain one segment of a sequence to the next.
		/// </summary>
		private void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
			if (AnimationName == ids.QUIETO)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
				}
			}

			if (AnimationName == ids.CAMINANDO)
			{
			}

			// NORMAL is re-activated at START and at keyframe 4, giving two hit windows per
			// walking-attack cycle.
			if (AnimationName == ids.CAMINANDO_ATACANDO)
			{
				if (FrameReached == ids.START)
				{
					Attacks.Activate(att.NORMAL);
				}
				if (KeyFrameNumber == 4)
				{
					Attacks.Activate(att.NORMAL);
				}
			}

			if (AnimationName == ids.ATACANDO)
			{
				if (FrameReached == ids.GARRASDOBLE)
				{
					Invencible = false;
					Attacks.Activate(att.NORMAL);
				}
				// At keyframe 7, holding a direction turns the attack into a walking attack; with
				// both keys held, KeyLeft wins and the character faces left.
				if (KeyFrameNumber == 7)
				{
					if ((KeyLeft || KeyRight) == true)
					{
						FaceLeft = KeyLeft;
						Transition(ids.CAMINANDO_ATACANDO, ids.START, 5f);
						return;
					}
				}
			}
			// GOLPEADO holds several reaction segments; keyframes 1, 3, 5 and 21 end the short
			// ones by returning to idle.
			if (AnimationName == ids.GOLPEADO)
			{
				if (KeyFrameNumber == 1)
				{
					Transition(ids.QUIETO, ids.START, 5);
				}
				if (KeyFrameNumber == 3)
				{
					Transition(ids.QUIETO, ids.START, 5);
				}
				if (KeyFrameNumber == 5)
				{
					Transition(ids.QUIETO, ids.START, 5);
				}
				// The upward launch switches to CALLENDO once DireccionY is no longer negative.
				if (FrameReached == ids.LANZADO_ARRIBA)
				{
					PlaySound("MonsterHit");
					if (DireccionY >= 0)
					{
						Transition(ids.CALLENDO, 5);
					}
				}
				if (FrameReached == ids.LANZADO_ARRIBA_1)
				{
					Transition(ids.LANZADO_ARRIBA, 3);
				}
				// Holds on the falling frame while DireccionY is positive and resumes playing when
				// it is not.
				if (FrameReached == ids.CALLENDO)
				{
					Invencible = false;
					if (DireccionY > 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
				}
				if (FrameReached == ids.CALLO)
				{
					Attacks.DeactivateAll();
				}
				if (KeyFrameNumber == 12)
				{
					Transition(ids.QUIETO, ids.START, 10);
				}
				if (FrameReached == ids.GOLPE_AEREO)
				{
					if (DireccionY > 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
				}
				// Keyframes 14 and 17 jump to the CALLO label, where all attacks are switched off.
				if (KeyFrameNumber == 14)
				{
					GotoFrameLabel(ids.CALLO);
				}

				if (FrameReached == ids.GOLPE_DESLIZANTE)
				{
					if (DireccionY > 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
				}
				if (KeyFrameNumber == 16)
				{
					if (DireccionY < 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
				}
				if (KeyFrameNumber == 17)
				{
					GotoFrameLabel(ids.CALLO);
				}

				if (FrameReached == ids.PIERNAS)
				{
					if (DireccionY < 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
				}
				if (KeyFrameNumber == 21)
				{
					Transition(ids.QUIETO, ids.START, 3);
				}
			}
			// Split-in-half trace: _rep starts at 0, and keyframe 2 raises it to 1 and 2,
			// repeating REP each time. At 3 it stops, drops the character and spills blood twice,
			// and keyframe 5 later calls Kill.
			if (AnimationName == ids.GOLPEADO2)
			{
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
					{
						Transition(ids.REP, 5);
					}
					else
					{
						Floating = false;
						TirarSangre(idh.CINTURA);
						TirarSangre(idh.PECHO);
						return;
					}
				}

				if (KeyFrameNumber == 3)
				{
					PlaySound("MonsterDie");
				}

				if (KeyFrameNumber == 5)
				{
					Kill();
				}

				if (FrameReached == ids.CLAVADO_MORTAL)
				{
					_rep = 0;
					Floating = false;
					DireccionX = 0;
					DireccionY = 0;
					PlaySound("MonsterHit");
				}

				// Slam loop: _rep values 1 to 4 repeat REP2, and at 5 the character plays
				// LEVANTARSE to stand up.
				if (KeyFrameNumber == 9)
				{
					_rep++;
					if (_rep < 5)
					{
						Transition(ids.REP2, 5);
					}
					else
					{
						Transition(ids.GOLPEADO, ids.LEVANTARSE, 5);
					}
				}
			}

			// The jump impulse of 30 is applied at the SALTO label; keyframe 3 goes back to
			// SUBIENDO while DireccionY is still negative.
			if (AnimationName == ids.SALTO)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (FrameReached == ids.SALTO)
				{
					Invencible = false;
					SetJump(30);
					Walk();
				}
				if (FrameReached == ids.SUBIENDO)
				{
					Walk();
				}
				if (KeyFrameNumber == 3)
				{
					if (DireccionY < 0)
					{
						Transition(ids.SUBIENDO, 10);
					}
					Walk();
				}
				if (FrameReached == ids.CALLENDO)
				{
					if (DireccionY > 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
					Walk();
				}
				if (FrameReached == ids.CALLO)
				{
					Transition(ids.QUIETO, ids.START, 10);
				}
			}

			// Death holds at START while DireccionY is negative, and keyframe 3 removes the
			// character with Kill.
			if (AnimationName == ids.MORIR)
			{
				if (FrameReached == ids.START)
				{
					if (DireccionY < 0)
					{
						Stop();
					}
					else
					{
						Play();
						PlaySound("MonsterDie");
					}
				}
				if (KeyFrameNumber == 1)
				{
					if (DireccionY > 0)
					{
						Stop();
					}
					else
					{
						Play();
					}
				}
				if (KeyFrameNumber == 3)
				{
					Kill();
				}
			}

			// The projectile is thrown at keyframe 1, and keyframe 4 returns to idle.
			if (AnimationName == ids.ATAQUETIRARPECERA)
			{

				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
					TirarPecera();
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
					Transition(ids.QUIETO, ids.START, 5f);
				}
				if (KeyFrameNumber == 5)
				{
					Invencible = false;
				}
			}

			if (AnimationName == ids.GRABBED)
			{
			}

			// Entering with _atontado 4, keyframe 4 loops back to START four times, counting down
			// to 0, then returns to idle, so the stun plays five passes in all.
			if (AnimationName == ids.ATONTADO)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
					_haSidoAtontado = true;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
					if (_atontado > 0)
					{
						GotoFrameLabel(ids.START);
						_atontado--;
					}
					else
					{
						Transition(ids.QUIETO, ids.START, 3f);
					}
				}
			}

			// Finishing-move death: invincibility is kept off, and keyframe 5 calls Kill.
			if (AnimationName == ids.MORIR2)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 5)
				{
					Invencible = false;
					Kill();
				}
			}

		}

		private void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
		}

		public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
		{
			GotHit2(chr, hHitYou, hGotHit, attack, direction);
		}

		public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
		{
			OnHitSomeone2(chr, hYouHit, hYours, attack);
		}

		/// <summary>
		/// Order matters: the base update runs first, then the input polling, then Update2, whose
		/// stun and death transitions come after any transition requested by the input polling.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// Ejecute things in each frame:
			EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
			Update2(gameTime);
		}

		/// <summary>
		/// Polled every update for the current sequence, unlike FrameReached, which fires only on
		/// reached labels; this is where the Key* flags start idle, walk, jump and attack
		/// sequences.
		/// </summary>
		private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
		{
			if (AnimationName == ids.QUIETO)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
				}
				// Priority is jump, then walking in one direction, then attack and secondary.
				// Holding both left and right does not walk, and attack and secondary are not
				// exclusive, so both transitions can be requested in one frame.
				if (KeyJump)
				{
					Transition(ids.SALTO, ids.START, 5);
					return;
				}
				if (KeyRight && !KeyLeft)
				{
					FaceRight = true;
					Transition(ids.CAMINANDO, ids.START, 3f);
					return;
				}
				if (KeyLeft && !KeyRight)
				{
					FaceLeft = true;
					Transition(ids.CAMINANDO, ids.START, 3f);
					return;
				}
				if (KeyAttack)
				{
					Transition(ids.ATACANDO, ids.GARRASDOBLE, 5f);
				}
				if (KeySecondary)
				{
					Transition(ids.ATAQUETIRARPECERA, ids.START, 5f);
				}
			}
			if (AnimationName == ids.CAMINANDO)
			{
				if (KeyJump)
				{
					Transition(ids.SALTO, ids.START, 5);
					return;
				}
				if (KeyAttack)
				{
					// The walking attack starts 5 frames past the current frame number.
					Transition(ids.CAMINANDO_ATACANDO, FrameNumber + 5, 5f);
				}
				// Walking stops as soon as the key for the facing direction is released.
				if ((FaceLeft && !KeyLeft) || (FaceRight && !KeyRight))
				{
					Transition(ids.QUIETO, ids.START, 3f);
				}
				Walk();
			}
			if (AnimationName == ids.CAMINANDO_ATACANDO)
			{
				if ((FaceLeft && !KeyLeft) || (FaceRight && !KeyRight))
				{
					Transition(ids.QUIETO, ids.START, 3f);
				}
				Walk();
			}
			if (AnimationName == ids.ATACANDO)
			{
			}
			if (AnimationName == ids.GOLPEADO)
			{
				if (FrameReached == ids.CALLO)
				{
					Invencible = false;
				}
			}
			if (AnimationName == ids.GOLPEADO2)
			{
			}
			if (AnimationName == ids.SALTO)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (FrameReached == ids.SALTO)
				{
					Invencible = false;
					Walk();
				}
				if (FrameReached == ids.SUBIENDO)
				{
					Walk();
				}
				if (KeyFrameNumber == 3)
				{
					Walk();
				}
				if (FrameReached == ids.CALLENDO)
				{
					Walk();
				}
			}
			if (AnimationName == ids.MORIR)
			{
				// Muerte
			}
			if (AnimationName == ids.ATAQUETIRARPECERA)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 5)
				{
					Invencible = false;
				}
			}
			// Attacks are forced off every frame while held.
			if (AnimationName == ids.GRABBED)
			{
				Attacks.DeactivateAll();
			}
			if (AnimationName == ids.ATONTADO)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
				}
			}
			if (AnimationName == ids.MORIR2)
			{
				if (FrameReached == ids.START)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 1)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 2)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 3)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 4)
				{
					Invencible = false;
				}
				if (KeyFrameNumber == 5)
				{
					Invencible = false;
					Kill();
				}
			}
		}
	}
}
