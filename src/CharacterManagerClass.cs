/*
 * Detects hits between characters once per update and reports each one to both sides. Each pass
 * refreshes the character list from the loaded map, copies it, and tests every attacking character
 * against the others. The first test is a coarse bounding-box check on their current frames; the
 * second compares the attacker's active attack hitpoints with the target's hitpoints. Attacks on
 * players respect teams and invincibility and land at most once per attacker hitpoint, while
 * attacks on non-players do neither. AddCharacter subscribes to each character's death event,
 * which removes that character again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaAnimationCreator;
using System.Diagnostics;

namespace XnaAnimationCreator
{
    public class CharacterManagerClass
    {
        public GameManagerClass GameManager { get; set; }
        public List<Character> _characters;

        private List<Character> _copyCharacters = new List<Character>();
        private List<Character> _copyCharacters2 = new List<Character>();
        private HitPoint[] _hitpointC2;
        private HitPoint _h = new HitPoint();
        private int _count = 0;

        public CharacterManagerClass(GameManagerClass g)
        {
            _characters = new List<Character>();
            GameManager = g;
        }
        /// <summary>
        /// Compares the squared distance between the two hitpoints' Fin positions with the sum of
        /// their squared diameters. For a gap of (3, 4) the squared distance is 25, and diameters 3
        /// and 4 give 9 + 16 = 25, which counts as a hit.
        /// </summary>
        public bool DoesHitpointCollide(HitPoint h1, HitPoint h2)
        {
            double dx = h1.Fin.X - h2.Fin.X;
            double dy = h1.Fin.Y - h2.Fin.Y;

            double distance = ((dx * dx) + (dy * dy));
            double r1 = h1.Diameter;
            double r2 = h2.Diameter;
            return (distance <= ((r1 * r1) + (r2 * r2)));
        }
        public void VerificarTodasLasColisiones()
        {
            // The loops run over copies, so changes to _characters during the hit callbacks, such
            // as a removal through c_MeDieEvent, do not disturb them.
            Juego.Get.MapaCargado.GetCharacters(ref _characters);
            _count++;
            _copyCharacters.Clear();
            _copyCharacters2.Clear();
            foreach (Character c in _characters)
            {
                _copyCharacters.Add(c);
                _copyCharacters2.Add(c);
            }
            HitPoint p;
            long time;
            int ii;
            HitPoint h;

            HitPoint p1;
            

            foreach (Character c in _copyCharacters)
            {
                if (c.CanHitPlayers && c.Attacking)
                {
                    foreach (Character c2 in _copyCharacters2)
                    {
                        if (c2 != c)
                        {
                            // A HitAll attacker reaches any other character, including team mates
                            // and invincible ones.
                            if ((c2.IsAPlayer && (!c2.Invencible || c.HitInvencible) && c.Team != c2.Team) || c.HitAll)
                            {
                                // Frames are moved to the characters' positions before the box
                                // test, because GetBoundBox works from the frame and is given each
                                // character's Invertido flag.
                                c2.SecuenciaPlayer.Frame.Position = c2.Position;
                                c.SecuenciaPlayer.Frame.Position = c.Position;
                                Rectangle r = c.SecuenciaPlayer.Frame.GetBoundBox(c.Invertido);
                                if (r.Intersects(c2.SecuenciaPlayer.Frame.GetBoundBox(c2.Invertido)))
                                {
                                    
                                    foreach (AttackInfoClass at in c.Attacks)
                                    {
                                        if (at.Active)
                                        {
                                            foreach (idh a1 in at.HitpointNames)
                                            {
                                                p = c.HitPoints[a1];
                                                if (p != null && p.Active)
                                                {
                                                    // Scans the target's hitpoints. The first active one
                                                    // touching p triggers YouGotHit on the target and
                                                    // YouHitSomeone on the attacker, then the scan
                                                    // stops, so each attacker hitpoint lands at most
                                                    // once.
                                                    _hitpointC2 = c2.HitPoints.HitPoints;
                                                    time = Stopwatch.GetTimestamp();                                                                                                        
                                                    for (ii = 0; ii < _hitpointC2.Length; ii++)
                                                    {
                                                        h = _hitpointC2[ii];
                                                        if (h != null && h.Active)
                                                        {
                                                            // An invincible target that this attacker cannot hit
                                                            // gets here only through HitAll or by becoming
                                                            // invincible in an earlier hit; the scan then stops
                                                            // with no hit.
                                                            if (c2.Invencible && !c.HitInvencible)
                                                            {
                                                                break;
                                                            }
                                                            if (DoesHitpointCollide(p, h))
                                                            {
                                                                c2.YouGotHit(c, p, h, at);
                                                                c.YouHitSomeone(c2, h, p, at);
                                                                break;
                                                            }
                                                        }
                                                    }                                                    
                                                    time = Stopwatch.GetTimestamp() - time;
                                                    // Once the target is invincible, its remaining
                                                    // hitpoint names and attacks are skipped.
                                                    if (c2.Invencible)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (c2.Invencible)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                // Checked for every attacking character that can hit enemies; every touching
                // pair of points hits, with no limit of one.
                if (c.CanHitEnemies && c.Attacking)
                {
                    c.SecuenciaPlayer.Frame.Position = c.Position;
                    foreach (Character c2 in _copyCharacters2)
                    {
                        if (c2 != c)
                        {
                            if (!c2.IsAPlayer)
                            {
                                c2.SecuenciaPlayer.Frame.Position = c2.Position;
                                // Unlike the player branch, the boxes come from BoundBox without
                                // the flip flag, and any character that is not a player is a
                                // target, with no team or invincibility check.
                                if (c.SecuenciaPlayer.Frame.BoundBox.Intersects(c2.SecuenciaPlayer.Frame.BoundBox))
                                {
                                    foreach (AttackInfoClass at in c.Attacks)
                                    {
                                        if (at.Active)
                                        {
                                            foreach (idh a1 in at.HitpointNames)
                                            {
                                                p1 = c.HitPoints[a1];
                                                foreach (HitPoint p2 in c2.HitPoints)
                                                {
                                                    if (p1 != null && p1.Active && p2 != null)
                                                    {                                                           
                                                        if (DoesHitpointCollide(p1, p2))
                                                        {
                                                            c2.YouGotHit(c, p1, p2, at);
                                                            c.YouHitSomeone(c2, p2, p1, at);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Duplicates are ignored. A new character takes the manager's map and is removed again
        /// when it raises MeDieEvent.
        /// </summary>
        public void AddCharacter(Character c)
        {
            if (!_characters.Contains(c))
            {
                c.Mapa = GameManager.Mapa;
                _characters.Add(c);
                c.MeDieEvent += new Character.CharacterDieDelegate(c_MeDieEvent);
            }
        }

        void c_MeDieEvent(Character chr)
        {
            if (_characters.Contains(chr))
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the subscription made in AddCharacter.
                chr.MeDieEvent -= new Character.CharacterDieDelegate(c_MeDieEvent);
                _characters.Remove(chr);
            }
        }

        /// <summary>
        /// Only collision checking runs here; gameTime is not used.
        /// </summary>
        public void UpdateCharacters(GameTime gameTime)
        {
            VerificarTodasLasColisiones();
        }
    }
}
