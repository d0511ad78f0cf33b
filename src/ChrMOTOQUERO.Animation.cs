/*
 * Drives the MOTOQUERO enemy's behaviour from its animation. The constructor binds keys, sets
 * physics values and subscribes two sequence-player events, then passes the rest of setup to
 * Inicializaciones2. SecuenciaPlayer_FrameReached reacts when a frame is arrived at and does
 * one-shot work such as arming attacks, jumping to labels or calling Kill(). EjecuteInEachFrame is
 * called from Update on every tick and handles held input and continued walking. Both dispatch on
 * the current sequence name and then on a frame label or keyframe number, so the labels and
 * keyframe counts in the .jpchar file must match these checks. Many branches hold a frame with
 * Stop() while the vertical velocity DireccionY has one sign and call Play() again when it
 * changes, so falling and landing poses wait on the physics.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace XnaAnimationCreator
{
    public partial class ChrMOTOQUERO : Character
    {
        // Esta clase es llamada por cada personaje cuando este se crea. Para poder usar los conceptos mas basicos.
        public ChrMOTOQUERO(Game1 game, XNAMap mapa, Character parentCharacter) :
            base(game, ids.MOTOQUERO, "Imagenes\\", "Caracteres\\MOTOQUERO.jpchar", ids.QUIETO, true, parentCharacter)
        {
            // Mapa is kept so Update2 can read the TOPLEFT and BOTTOMRIGHT flags and clamp the
            // horizontal position.
            Mapa = mapa;
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;
            // After these subscriptions every frame arrival and sequence change of this
            // character's player reaches the handlers below, with the sequence name, frame label
            // and keyframe number.
            SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
            SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;
            // Inicializacion de cosas varias
            m_className = ids.MOTOQUERO;
            // CharFileFacingLeft, Zoom and the physics values set here are assigned again by
            // Inicializaciones2 at the end of the constructor. That call sets CharFileFacingLeft
            // to true and Zoom to 1, so those later values are the ones in effect.
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = .5f;
            WalkAcceleration = 1f;
            WalkMaxSpeed = 5f;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10f;
            CharacterScale = 1f;
            Zoom = 0f;
            // Reset also runs Inicializaciones2, so any setup that must survive a reset belongs
            // there rather than in this constructor.
            Inicializaciones2();
        }

        // Cada vez que un frame es llegado, se llama a este manejador de evento (para todos los frames!). puedes implementar detectores de accion para reacionar ante ello.
        private void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            // QUIETO clears invincibility at its START label and at keyframes 1 to 4, so an idling
            // character becomes vulnerable again within one loop of the idle animation.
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
            if (AnimationName == ids.CAMINANDO_ATACANDO)
            {
                if (FrameReached == ids.START)
                {
                    // The walking attack arms the NORMAL hand attack built in Inicializaciones2,
                    // once, when START is reached.
                    Attacks.Activate(att.NORMAL);
                }
            }
            if (AnimationName == ids.ATACANDO)
            {
                // EjecuteInEachFrame sends an attack press to GARRASDOBLE, so reaching it both
                // ends any leftover invincibility and arms the hand attack.
                if (FrameReached == ids.GARRASDOBLE)
                {
                    Invencible = false;
                    Attacks.Activate(att.NORMAL);
                }
                if (KeyFrameNumber == 7)
                {
                    // At keyframe 7 a held direction key turns the attack into a walking attack.
                    // With both keys held, FaceLeft becomes true because KeyLeft is true. The
                    // return skips the remaining checks for this frame.
                    if (KeyLeft || KeyRight)
                    {
                        FaceLeft = KeyLeft;
                        Transition(ids.CAMINANDO_ATACANDO, ids.START, 5f);
                        return;
                    }
                }
            }
            // GOLPEADO holds several hit reactions in one sequence, and GotHit2 enters each one at
            // its own label. Keyframes 1, 3 and 5 end the short reactions by going back to idle.
            if (AnimationName == ids.GOLPEADO)
            {
                if (KeyFrameNumber == 1)
                {
                    Transition(ids.QUIETO, ids.START, 5f);
                }
                if (KeyFrameNumber == 3)
                {
                    Transition(ids.QUIETO, ids.START, 5f);
                }
                if (KeyFrameNumber == 5)
                {
                    Transition(ids.QUIETO, ids.START, 5f);
                }
                // The launched pose switches to CALLENDO once DireccionY is zero or positive,
                // after the negative-Y impulse given with LANZADO_ARRIBA has run out. The hit
                // sound plays at that moment.
                if (FrameReached == ids.LANZADO_ARRIBA && DireccionY >= 0)
                {
                    Transition(ids.CALLENDO, 5f);
                    PlaySound("MonsterHit");
                }
                // LANZADO_ARRIBA_1 loops back to LANZADO_ARRIBA, so the rising frames repeat until
                // the check above fires.
                if (FrameReached == ids.LANZADO_ARRIBA_1) Transition(ids.LANZADO_ARRIBA, 3f);
                // While DireccionY is positive the frame is held with Stop(). Once it is zero or
                // negative, Play() resumes into the landing frames.
                if (FrameReached == ids.CALLENDO)
                {
                    Invencible = false;
                    if (DireccionY > 0)
                        Stop();
                    else
                        Play();
                }
                // Landing disarms every attack, including the LANZADO attack armed by
                // YouAreReleased, so a thrown body stops hitting others once it reaches CALLO.
                if (FrameReached == ids.CALLO)
                {
                    Attacks.DeactivateAll();
                }

                // Keyframes 12, 14, 17 and 21 close the different reactions. Keyframes 12 and 21
                // return to idle, while 14 and 17 jump to the CALLO landing label.
                if (KeyFrameNumber == 12) Transition(ids.QUIETO, ids.START, 10f);
                if (FrameReached == ids.GOLPE_AEREO)
                {
                    if (DireccionY > 0)
                        Stop();
                    else
                        Play();
                }
                if (KeyFrameNumber == 14) GotoFrameLabel(ids.CALLO);
                if (FrameReached == ids.GOLPE_DESLIZANTE)
                {
                    if (DireccionY > 0)
                        Stop();
                    else
                        Play();
                }
                // Unlike the falling holds, keyframe 16 and the PIERNAS label hold while
                // DireccionY is negative, waiting for upward motion to end.
                if (KeyFrameNumber == 16)
                {
                    if (DireccionY < 0)
                        Stop();
                    else
                        Play();
                }
                if (KeyFrameNumber == 17) GotoFrameLabel(ids.CALLO);
                if (FrameReached == ids.PIERNAS)
                {
                    if (DireccionY < 0)
                        Stop();
                    else
                        Play();
                }
                if (KeyFrameNumber == 21) Transition(ids.QUIETO, ids.START, 3f);
            }
            if (AnimationName == ids.GOLPEADO2)
            {
                if (FrameReached == ids.PARTIDA_AL_MEDIO)
                {
                    // _rep counts repeats of the loop below, so it is reset here and each split
                    // starts from zero.
                    _rep = 0;
                    Floating = true;
                    PlaySound("MonsterDie");
                    DireccionX = 0;
                    DireccionY = 0;
                }
                if (KeyFrameNumber == 2)
                {
                    // Trace: _rep becomes 1, then 2, and both times the animation jumps back to
                    // REP. At 3 the loop ends, so the stretch before keyframe 2 plays three times.
                    // The body then falls, bleeds at waist and chest, and the return stops further
                    // checks this frame.
                    _rep++;
                    if (_rep < 3)
                        Transition(ids.GOLPEADO2, ids.REP, 5f);
                    else
                    {
                        Floating = false;
                        TirarSangre(idh.CINTURA);
                        TirarSangre(idh.PECHO);
                        return;
                    }
                }
                // Keyframe 3 plays the split sound and keyframe 5 removes the character with
                // Kill().
                if (KeyFrameNumber == 3) PlaySound("Partida");
                if (KeyFrameNumber == 5) Kill();
                // CLAVADO_MORTAL reuses _rep. At keyframe 9, values 1 to 4 return to REP2 and the
                // fifth sends the character to GOLPEADO's LEVANTARSE label, so that stretch plays
                // five times.
                if (FrameReached == ids.CLAVADO_MORTAL) _rep = 0;
                if (KeyFrameNumber == 9)
                {
                    _rep++;
                    if (_rep < 5)
                    {
                        Transition(ids.REP2, 5f);
                    }
                    else Transition(ids.GOLPEADO, ids.LEVANTARSE, 5f);
                }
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
                    // SetJump(30) is issued when the SALTO label is reached, after the START
                    // frames. Walk() on each jump label keeps horizontal movement going through
                    // the air.
                    SetJump(30);
                    Walk();
                }
                if (FrameReached == ids.SUBIENDO)
                {
                    Walk();
                }
                if (KeyFrameNumber == 3)
                {
                    // Keyframe 3 loops back to SUBIENDO while DireccionY is still negative, so the
                    // rising pose lasts as long as the upward motion.
                    if (DireccionY < 0) Transition(ids.SUBIENDO, 10f);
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
                // Reaching CALLO ends the jump and returns to idle, where input is read again.
                if (FrameReached == ids.CALLO) Transition(ids.QUIETO, ids.START, 10f);
            }
            if (AnimationName == ids.MORIR)
            {
                if (FrameReached == ids.START)
                {
                    // The death start frame is held while rising. The death sound plays each time
                    // START is reached with DireccionY zero or positive.
                    if (DireccionY < 0)
                        Stop();
                    else
                    {
                        PlaySound("MonsterDie");
                        Play();
                    }
                }
                if (KeyFrameNumber == 1)
                {
                    if (DireccionY > 0)
                        Stop();
                    else
                        Play();
                }
                // Kill() runs at keyframe 3, after the hold on keyframe 1 has waited for the fall
                // to stop.
                if (KeyFrameNumber == 3) Kill();
            }
            if (AnimationName == ids.ATAQUEPATADA)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1)
                {
                    Invencible = false;
                    // In the same frame, the kick arms the foot and leg attack and pushes the
                    // character with Impulse(10, 10, true). Keyframe 3 then returns to idle.
                    Attacks.Activate(att.MOTOQUERO_PATADA);
                    Impulse(10f, 10f, true);
                }
                if (KeyFrameNumber == 2)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 3)
                {
                    Invencible = false;
                    Transition(ids.QUIETO, ids.START, 5f);
                }
            }
            if (AnimationName == ids.GRABBED)
            {
            }
            if (AnimationName == ids.MORIR2)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1)
                {
                    // MORIR2 follows a UNIQUE_KILL on a stunned character. Keyframe 1 throws the
                    // head as a separate character and keyframe 5 calls Kill().
                    TirarCabeza();
                }
                if (KeyFrameNumber == 5)
                {
                    Kill();
                }
            }
            if (AnimationName == ids.ATONTADO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                    // _haSidoAtontado stops Update2 from starting the stun again until GotHit2 or
                    // Reset sets it back to false.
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
                    // The stun loops back to START while _atontado is positive. Update2 sets it to
                    // 4, CheckHitSeguido sets it to 10 and Reset sets it to 0.
                    if (_atontado>0)
                    {
                        GotoFrameLabel(ids.START);
                        return;
                    }
                    else Transition(ids.QUIETO, ids.START, 3f);
                }
            }
        }

        // Cuando una secuencia cambia a esta se llama. Puedes tener una secuencia inicial para hacer el cambio de vestuario alli.
        private void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

        /// <summary>
        /// The hit reactions are in GotHit2; this override only forwards its arguments.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            GotHit2(chr, hHitYou, hGotHit, attack,direction);
        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
            // OnHitSomeone2 has an empty body, so landing a hit on someone triggers nothing extra
            // for this character.
            OnHitSomeone2(chr, hYouHit, hYours, attack);
        }

        /// <summary>
        /// base.Update runs first. Next comes the per-tick animation logic, using the player's
        /// current sequence name, label and keyframe number. Update2 runs last and handles position
        /// limits, stun, invincibility timing and death.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
            Update2(gameTime);
        }
        // Called on EVERY frame
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {

            // En esta secuencia el personaje solo esta  quieto
            // Desde alli salta a andar
            // Desde alli, ataca salta o da un golpe esecial (patada voladora)
            if (AnimationName == ids.QUIETO)
            {
                // Siempre voy de FRENTE, y al primero
                if (FrameReached == ids.START)
                {
                    Invencible = false; // Con cada golpe que te pegan invencible se pone a true.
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
                //IMPORTANTE // Debo poner este if primero por que al saltar necesito cambiar la direccion del personaje en el aire
                if (KeyJump)
                {
                    Transition(ids.SALTO, ids.START, 5f);
                    // The return keeps the walk and attack checks from also issuing a transition
                    // in the same tick.
                    return;
                }
                // Each walk branch needs exactly one direction key. With both keys held neither
                // branch fires and the character stays idle.
                if (KeyRight && !KeyLeft)
                {
                    FaceRight = true;
                    Transition(ids.CAMINANDO, ids.START, 3f); // Me muevo de frente
                    return;
                }
                if (KeyLeft && !KeyRight)
                {
                    FaceLeft = true;
                    Transition(ids.CAMINANDO, ids.START, 3f); // Me muevo de frente
                    return;
                }
                // The attack and secondary checks have no return, so pressing both keys issues two
                // transitions in the same tick.
                if (KeyAttack)
                {
                    // Ataco de frente, pero tambien puedo andar, saltar, y atacar de abajo
                    Transition(ids.ATACANDO, ids.GARRASDOBLE, 5f);
                }
                if (KeySecondary)
                {
                    // Hago otro golpe distinto al normal
                    Transition(ids.ATAQUEPATADA, ids.START, 5);
                }
            }
            // En esta secuencia el personaje camina hacia delante!
            if (AnimationName == ids.CAMINANDO)
            {
                //IMPORTANTE // Debo poner este if primero por que al saltar necesito terminar el estado actual
                if (KeyJump)
                {
                    Transition(ids.SALTO, ids.START, 5f);
                    return;
                }
                if (KeyAttack)
                {
                    // The walking attack is entered at FrameNumber plus five rather than at a
                    // label.
                    Transition(ids.CAMINANDO_ATACANDO, FrameNumber + 5, 5f);
                }

                // Releasing the key for the facing direction returns to idle. Walk() still runs
                // afterwards in the same tick.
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
                // Invincibility from a hit is cleared on every tick spent on the GOLPEADO landing
                // label.
                if (FrameReached == ids.CALLO) Invencible = false;
            }
            if (AnimationName == ids.GOLPEADO2)
            {
            }
            //SALTO
            if (AnimationName == ids.SALTO)
            {
                // No puedo modificar mi direccion enel aire o lo que sea solo mover
                // La direccion se queda igual!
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
            }
            if (AnimationName == ids.ATAQUEPATADA)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false; // Con cada golpe que te pegan invencible se pone a true.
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
            }
            if (AnimationName == ids.GRABBED)
            {
            }
            if (AnimationName == ids.MORIR2)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 5)
                {
                    // This repeats the Kill() from SecuenciaPlayer_FrameReached, but here it runs
                    // on every tick spent on keyframe 5.
                    Kill();
                }
            }
            if (AnimationName == ids.ATONTADO)
            {
                // This per-tick branch only clears invincibility and leaves _atontado alone; the
                // stun loop is decided in SecuenciaPlayer_FrameReached.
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
        }
    }
}
