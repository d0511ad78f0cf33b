/*
 * Holds the MOTOQUERO enemy's state and combat rules. Inicializaciones2 builds its attacks, body
 * limits, citizen AI and starting energy, and both the constructor and Reset run it. GotHit2 turns
 * each incoming hit into a GOLPEADO or GOLPEADO2 reaction chosen by attack type, the body hitpoint
 * struck and whether the character is airborne, lowering Energy and reporting to ComboMonitor.
 * Update2 runs every tick after the animation logic to clamp the position, start the stun at low
 * energy, time out invincibility and start dying at zero energy. Congelar, Descongelar,
 * CheckHitSeguido, TirarSangre and TirarCabeza are helpers these paths share.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace XnaAnimationCreator
{
    public partial class ChrMOTOQUERO : Character
    {
        /// <summary>
        /// Counts hits that arrived within one second of the previous one; CheckHitSeguido resets
        /// it once it reaches two.
        /// </summary>
        private int _hitSeguido;
        /// <summary>
        /// Total game seconds of the last call to CheckHitSeguido. It starts at 0, so a hit in the
        /// first second of game time already counts as a follow-up.
        /// </summary>
        private double _lastHit;
        /// <summary>
        /// Keeps the ATONTADO stun looping at its keyframe 4 while positive.
        /// </summary>
        private int _atontado;
        /// <summary>
        /// While Invencible, GotHit2 ignores a repeat of this attack but still reacts to a
        /// different one.
        /// </summary>
        private att _lastHitAttack;
        /// <summary>
        /// Freeze level; Congelar adds to it and caps it at 1, and Descongelar resets it to 0.
        /// </summary>
        private float _congelamiento;
        /// <summary>
        /// Seconds left before Update2 may clear Invencible; each accepted hit sets it to 2.
        /// </summary>
        private double _lastHitTime;
        /// <summary>
        /// Loop counter for the GOLPEADO2 repeats.
        /// </summary>
        private double _rep;
        /// <summary>
        /// True once the stun has started; it stops Update2 from restarting the stun until the next
        /// hit or Reset.
        /// </summary>
        private bool _haSidoAtontado;
        // Common characters data and update from this template
        private void Inicializaciones2()
        {
            // Both the constructor and Reset run this, so every value here also undoes changes
            // made during play, such as Floating set by a grab or a split.
            KeepCount = true;
            CharFileFacingLeft = true;
            Floating = false;
            Gravity = .5f;
            WalkAcceleration = 1f;
            WalkMaxSpeed = 5f;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10f;
            CharacterScale = 1f;
            Zoom = 1f;
            Team = 2;
            // Attack 1 map
            AttackInfoClass attack1 = CrearAttack(att.NORMAL);
            // NORMAL hits with both hands. The standing and walking attack frames arm it.
            attack1.AddHitpoint(idh.MANO_F);
            attack1.AddHitpoint(idh.MANO_B);
            Attacks.Add(attack1);
            // The same variable is reused for each new attack after the previous one has been
            // added.
            attack1 = CrearAttack(att.MOTOQUERO_PATADA);
            attack1.AddHitpoint(idh.PIE_F);
            attack1.AddHitpoint(idh.PIE_B);
            attack1.AddHitpoint(idh.PIERNA_F);
            attack1.AddHitpoint(idh.PIERNA_B);
            Attacks.Add(attack1);
            // LANZADO covers hands, chest, feet and thighs and has HitAll set. YouAreReleased arms
            // it when the character is thrown.
            attack1 = CrearAttack(att.LANZADO);
            attack1.AddHitpoint(idh.MANO_F);
            attack1.AddHitpoint(idh.MANO_B);
            attack1.AddHitpoint(idh.PECHO);
            attack1.AddHitpoint(idh.PECHO2);
            attack1.AddHitpoint(idh.PIE_F);
            attack1.AddHitpoint(idh.PIE_B);
            attack1.AddHitpoint(idh.MUSLO_F);
            attack1.AddHitpoint(idh.MUSLO_B);
            attack1.HitAll = true;
            Attacks.Add(attack1);
            LimitMap.Add(idl.PIE_B);
            LimitMap.Add(idl.PIE_F);
            LimitMap.Add(idl.PIERNA_B);
            LimitMap.Add(idl.PIERNA_F);
            LimitMap.Add(idl.MUSLO_B);
            LimitMap.Add(idl.MUSLO_F);
            LimitMap.Add(idl.CADERA);
            LimitMap.Add(idl.PECHO);
            LimitMap.Add(idl.MANO_B);
            LimitMap.Add(idl.MANO_F);
            LimitMap.Add(idl.BRAZO_B);

            // Ia CITIZEN
            AICitizen citizenAI = new AICitizen();
            // The citizen AI drives this character and gets FLAG1 and FLAG2 as its patrol flags.
            citizenAI.Character = this;
            citizenAI.PatrolFlags.Add(ids.FLAG1);
            citizenAI.PatrolFlags.Add(ids.FLAG2);
            AI = citizenAI;
            StartDie = false;
            // Energy starts at 100, so ten 10-point hits bring it to exactly 0, the value GotHit2
            // and Update2 test for death. At 20 or below, Update2 starts the stun.
            Energy = 100;
            GotoAnim(ids.QUIETO, ids.START);
        }

        public override void Reset()
        {
            // base.Reset runs before Inicializaciones2, so the template values are applied on top
            // of it. ZOrder goes back to 0.45 after a grab set it to 0, and the stun state is
            // cleared.
            base.Reset();
            Inicializaciones2();
            ZOrder = 0.45;
            _haSidoAtontado = false;
            _atontado = 0;
        }

        public override void OnDie()
        {
            // Counts the death in ComboMonitor.Muertos. When Rnd.GetInt(1, 3) returns 1, it also
            // spawns a BONUS character at the chest hitpoint.
            ComboMonitor.Muertos++;
            if (Rnd.GetInt(1, 3) == 1) CrearCharacterAtHitpoint(ids.BONUS, idh.PECHO);
        }
        private void GotHit2(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            // Once the head-throwing death has begun, further hits are ignored.
            if (NombreSecuenciaActual == ids.MORIR2) return;
            // Any hit clears _haSidoAtontado, so the stun can start again while Energy is still 20
            // or below.
            _haSidoAtontado = false;
            // UNIQUE_KILL works only on a stunned character. During ATONTADO it starts MORIR2,
            // sets StartDie and adds 100 to the score; in any other sequence it does nothing.
            if (attack.Is(att.UNIQUE_KILL))
            {
                if (NombreSecuenciaActual == ids.ATONTADO)
                {
                    Transition(ids.MORIR2, ids.START, 3f);
                    StartDie = true;
                    PlaySound("MotoqueroDie");
                    ComboMonitor.Score += 100;
                }
                return;
            }
            // At exactly zero energy a hit only starts MORIR. It does not do so while a transition
            // is in progress or a death is already playing.
            if (Energy == 0)
            {
                if (!IsInTransition)
                {
                    if (NombreSecuenciaActual != ids.MORIR && NombreSecuenciaActual != ids.MORIR2) Transition(ids.MORIR, ids.START, 10f);
                }
                return;
            }
            // The attacker's power is recorded before the checks that ignore grabbed characters
            // and hits from ChrPEDO.
            BeingAttackPower = chr.Power;
            if (Grabbed) return;
            // me ha pegado pedo
            if (chr is ChrPEDO) return;
            // Golpe Lanzado de Skater
            if (attack.Is(att.LANZADO) && !Invencible)
            {
                // The victim faces opposite to the thrower's horizontal motion and is pushed at
                // twice that speed, with -5 vertically. It loses 10 energy and is unfrozen.
                IsInTransition = false;
                if (chr.DireccionX < 0) FaceRight = true;
                else FaceLeft = true;
                Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5f);
                Impulse(chr.DireccionX * 2f, -5f, false);
                Invencible = true;
                Energy -= 10f;
                ComboMonitor.GotHit(this);
                _lastHitTime = 2;
                Descongelar();
                PlaySound("Impacto");
                return;
            }
            // Me ha pegado una estalactita!
            if (chr is ChrESTALACTITA && !Invencible)
            {
                // A stalactite hit uses the stalactite's own velocity as the impulse. It also
                // fully freezes the character with Congelar(1f), leaving animation speed at 0.001
                // until Descongelar.
                IsInTransition = false;
                if (chr.DireccionX < 0) FaceRight = true;
                else FaceLeft = true;
                Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5f);
                Impulse(chr.DireccionX, chr.DireccionY, false);
                Invencible = true;
                Energy -= 10f;
                ComboMonitor.GotHit(this);
                Congelar(1f);
                _lastHitTime = 2;
                PlaySound("Impacto");
                return;
            }
            if (attack.Is(att.AGARRADA))
            {
                // el otro debe de haber aceptado el agarre
                if (chr.YouGrabedMe(this, attack.Name))
                {
                    // When the grabber accepts, the character disarms its attacks, drops to ZOrder
                    // 0 and floats in GRABBED until YouAreReleased. If the grabber refuses, the
                    // hit falls through to the general handling below.
                    Attacks.DeactivateAll();
                    ZOrder = 0;

                    IsInTransition = false;
                    Floating = true;
                    Transition(ids.GRABBED, ids.START, 5);
                    return;
                }
            }
            // Airborne state is read before any impulse below can change it.
            bool onair = IsOnAir;
            // While Invencible, only an attack different from the last one gets through, so one
            // swing cannot hit repeatedly during the same reaction.
            if (!Invencible || !attack.Is(_lastHitAttack))
            {
                // Every hit that passes here restarts the two-second timer that Update2 counts
                // down.
                _lastHitTime = 2;
                // BEAM adds 0.2 freeze per hit, so five beam hits reach full freeze. Any other
                // attack thaws the character.
                if (attack.Is(att.BEAM)) Congelar(0.2f);
                else Descongelar();
                if (!(chr is ChrBEAM) && !(chr is ChrESTALACTITA) && !(chr is ChrMOSTAZA)) TirarSangre(hGotHit.Name);
                _lastHitAttack = attack.Name;
                // GOLPE AEREO?
                if (attack.Is(att.SOCOTROCO_AEREO))
                {
                    // An aerial SOCOTROCO on an airborne target drives it down with a positive Y
                    // impulse and costs 20 energy. It returns before the other checks.
                    if (onair)
                    {
                        Invencible = true;
                        Impulse(-5, 20f, true);
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.GOLPE_AEREO, 3f);
                        Energy -= 20f;
                        ComboMonitor.GotHit(this);
                        return;
                    }
                }
                // CLAVADO_MORTAL costs 30 and plays the GOLPEADO2 loop. ESTOCADA_AL_PISO in the
                // air splits the body instead, stops its motion and sets StartDie.
                if (attack.Is(att.CLAVADO_MORTAL))
                {
                    Invencible = true;
                    IsInTransition = false;
                    Transition(ids.GOLPEADO2, ids.CLAVADO_MORTAL, 3f);
                    Energy -= 30;
                    ComboMonitor.GotHit(this);
                }
                else
                {
                    if (onair)
                    {
                        if (attack.Is(att.ESTOCADA_AL_PISO))
                        {
                            Invencible = true;
                            IsInTransition = false;
                            Transition(ids.GOLPEADO2, ids.PARTIDA_AL_MEDIO, 5f);
                            Floating = true;
                            DireccionX = 0;
                            DireccionY = 0;
                            Energy -= 10f;
                            StartDie = true;
                            ComboMonitor.GotHit(this);
                        }
                    }
                    else
                    {
                        // A grounded hit turns the character toward the attacker before the
                        // reaction below is chosen.
                        if (chr.Position.X < Position.X) FaceLeft = true;
                        else FaceLeft = false;
                    }
                }
                // Apart from PATADA, the checks below run one after another without returning.
                if (attack.Is(att.GOLPE_DESLIZANTE))
                {
                    IsInTransition = false;
                    Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5f);
                    Impulse(-23f, -5f, true);
                    Invencible = true;
                    Energy -= 10f;
                    ComboMonitor.GotHit(this);
                }
                // SOCOTROCO?
                if (attack.Is(att.SOCOTROCO_COMUN))
                {
                    // SOCOTROCO_COMUN on a leg, ankle or knee plays the PIERNAS reaction. A hit
                    // anywhere else counts toward the follow-up launch and plays the head
                    // reaction.
                    if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) || hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
                    {
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.PIERNAS, 5f);
                        Invencible = true;
                        Energy -= 10f;
                        ComboMonitor.GotHit(this);
                    }
                    else
                    {
                        Invencible = true;
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CABEZA, 5f);
                        Energy -= 10f;
                        ComboMonitor.GotHit(this);
                    }
                }
                // ME ESTAN PATEANDO
                if (attack.Is(att.PATADA))
                {
                    IsInTransition = false;
                    CheckHitSeguido();
                    Transition(ids.GOLPEADO, ids.CADERA, 5f);
                    Impulse(-5f, 0, true);
                    Invencible = true;
                    Energy -= 10f;
                    ComboMonitor.GotHit(this);
                    return;
                }
                // An airborne BEAM hit only pushes the character and makes it invincible; the else
                // branch handles BEAM on the ground.
                if (onair && attack.Is(att.BEAM)) 
                { 
                    Impulse(-2f, -3f, true);
                    IsInTransition = false;
                    Invencible = true;
                } 
                else if (attack.Is(att.SOCOTROCO_DERECHO) || attack.Is(att.BEAM) || attack.Is(att.MOSTAZA))
                {
                    // For these three attacks the reaction depends on the body hitpoint that was
                    // struck.
                    if (hGotHit.Is(idh.CABEZA))
                    {
                        Invencible = true;
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CABEZA, 5f);
                    }
                    // A hit on the hips or TORSO_2 gets the CADERA reaction with a horizontal push
                    // of -10.
                    if (hGotHit.Is(idh.CADERA) || hGotHit.Is(idh.TORSO_2))
                    {
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CADERA, 5f);
                        Impulse(attack.Is(att.SOCOTROCO_DERECHO) ? -10f : -10, 0, true);
                        Invencible = true;
                        Energy -= 10f;
                        ComboMonitor.GotHit(this);
                    }
                    if (hGotHit.Is(idh.PECHO))
                    {
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.PECHO, 5f);
                        Invencible = true;
                        Energy -= 10f;
                        ComboMonitor.GotHit(this);
                    }
                    if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.PIE_B) || hGotHit.Is(idh.PIE_F) || hGotHit.Is(idh.MUSLO_B) || hGotHit.Is(idh.MUSLO_F))
                    {
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.PIERNAS, 5f);
                        Invencible = true;
                        Energy -= 10f;
                        ComboMonitor.GotHit(this);
                    }
                }
                // SOCOTROCO?
                if (attack.Is(att.SOCOTROCO_ARRIBA))
                {
                    // SOCOTROCO_ARRIBA launches with Impulse(-5, -22) and costs 15 energy. The
                    // LANZADO_ARRIBA frames then hold until DireccionY stops being negative.
                    IsInTransition = false;
                    Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 3f);
                    Impulse(-5f, -22f, true);
                    Invencible = true;
                    Energy -= 15f;
                    ComboMonitor.GotHit(this);
                }
            }
        }

        public void Congelar(float grado)
        {
            // Freeze accumulates and is capped at 1. Example: two Congelar(0.2f) calls give 0.4,
            // red and green tints of 0.6 and a motion speed of 0.601. At 1 the speed is 0.001, so
            // the animation nearly stops but does not halt.
            _congelamiento += grado;
            if (_congelamiento > 1f) _congelamiento = 1f;
            TintGreen = 1f - _congelamiento;
            TintRed = 1f - _congelamiento;
            PlayerMotionSpeed = 1d - _congelamiento + 0.001;
            // A frozen character loses any attack it had armed.
            Attacks.DeactivateAll();
            // Only a freeze level of 0 pushes the speed above 1 (to 1.001), and this caps it.
            if (PlayerMotionSpeed > 1) PlayerMotionSpeed =1;
        }

        public void Descongelar()
        {
            // Restores full red and green tint and normal animation speed.
            _congelamiento = 0f;
            TintGreen = 1;
            TintRed =1;
            PlayerMotionSpeed =1;
        }

        public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
        }

        public void Update2(GameTime gameTime)
        {
            // Keeps X at least 400 units to the right of the TOPLEFT flag and at least 400 units
            // to the left of the BOTTOMRIGHT flag.
            if (PositionX < Mapa.Flag(ids.TOPLEFT).PositionX+400) PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
            if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX-400) PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
            // The stun starts once Energy is 20 or below, and only from the idle or attacking
            // sequences before dying. _atontado = 4 keeps the ATONTADO loop running, and the
            // return skips the timer and death checks this tick.
            if (Energy <= 20f && !_haSidoAtontado)
            {
                if (NombreSecuenciaActual == ids.QUIETO || NombreSecuenciaActual == ids.ATACANDO || NombreSecuenciaActual == ids.CAMINANDO_ATACANDO)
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
            // The test runs before the countdown. Example: from 2 with 0.5-second ticks the value
            // goes 1.5, 1, 0.5, 0, -0.5, and Invencible clears on the tick after it reads -0.5.
            if (_lastHitTime < 0 && !StartDie) Invencible = false;
            _lastHitTime -= gameTime.ElapsedGameTime.TotalSeconds;
            // A dying character plays at normal speed even if it was frozen.
            if (StartDie || Energy <= 0) PlayerMotionSpeed = 1;
            // Death from here needs Energy at exactly 0. Setting StartDie makes it start only
            // once.
            if (Energy == 0 && !StartDie)
            {
                IsInTransition = false;
                Transition(ids.MORIR, ids.START, 10);
                Invencible = true;
                StartDie = true;
            }
        }

        public override void YouAreReleased(string message)
        {
            // The grabber's message selects the release. AGARRADA throws the body with an impulse
            // and arms LANZADO; CLAVADO goes to GOLPEADO2 at CLAVADO_MORTAL and costs 10 energy.
            // Both reset AngleOffset and floating first.
            if (Compare(message, "AGARRADA")) // Me han lanzado arriba
            {
                AngleOffset = 0;
                floating = false;
                Impulse(-15f, -5f, true);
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
            }
        }

        private void CheckHitSeguido()
        {
            // The one-second window is measured in total game seconds between consecutive calls.
            TimeSpan ts = _gameTime.TotalGameTime;
            // Example: calls at 5.0, 5.6 and 6.3 seconds give counts 0, 1 and 2. The third call
            // launches the character, resets the count and sets _atontado to 10. A gap of more
            // than one second resets the count.
            if (ts.TotalSeconds - _lastHit <= 1f)
            {
                _hitSeguido++;
                if (_hitSeguido >=2)
                {
                    Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 5f);
                    Impulse(-10f, -5f, true);
                    _hitSeguido = 0;
                    _atontado = 10;
                }
            }
            else
            {
                _hitSeguido = 0;
            }
            // The time is stored on every call, so the window always runs from the previous hit,
            // not from the first hit of the series.
            _lastHit = _gameTime.TotalGameTime.TotalSeconds;
        }

        private void TirarSangre(idh hitPointName)
        {
            // Spawns a blood character at the named hitpoint and starts it on its GRANDE sequence
            // from frame 0. Nothing more happens when the spawn returns null.
            Character sangre = CrearCharacterAtHitpoint(ids.SANGRE, hitPointName);
            if (sangre != null)
            {
                sangre.NombreSecuenciaActual = ids.GRANDE;
                sangre.SecuenciaPlayer.CurrentFrameNumber = 0;
            }
        }

        private void TirarCabeza()
        {
            // Spawns the head the same way and gives it an upward velocity: DireccionY from
            // Rnd.GetInt(-20, -10) and DireccionX from Rnd.GetInt(-10, 10).
            Character cabeza = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.CABEZA);
            if (cabeza != null)
            {
                cabeza.NombreSecuenciaActual = ids.MOTOQUERO_CABEZA;
                cabeza.SecuenciaPlayer.CurrentFrameNumber = 0;
                cabeza.DireccionY = Rnd.GetInt(-20,-10);
                cabeza.DireccionX = Rnd.GetInt(-10, 10);
            }
        }
    }
}
