/*
 * Describes one attack: its name, force, damage, direction, the hitpoints that deliver it and
 * whether it is active. Each time Active goes from false to true, the attack takes a new AttackID
 * from a counter shared by all instances, so separate activations can be told apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class AttackInfoClass
    {
        #region Fields
        List<idh> _hitpointNames = new List<idh>();
        int _attackID;
        bool _active;
        bool _hitAll;
        bool _hitInvencible;
        att _name;

        #endregion

        #region Properties
        public List<idh> HitpointNames
        {
            get { return _hitpointNames; }
        }
        public int AttackID
        {
            get { return _attackID; }
        }
        public double Strenght { get; set; }
        public double Damage { get; set; }
        public bool HitAll
        {
            get { return _hitAll; }
            set { _hitAll = value; }
        }
        public bool HitInvencible
        {
            get { return _hitInvencible; }
            set { _hitInvencible = value; }
        }
        public TraductorClass Traductor { get; set; }
        public att Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public Vector2 Direction { get; set; }
        public bool Active
        {
            get { return _active; }
            set
            {
                // Only a change from false to true draws an ID. For example, the first activation
                // in the program gets 1 and the next activation of any attack gets 2, while
                // setting true again while already active keeps the current ID.
                if (value == true && _active == false)
                {
                    _attackID = __attackID++;

                }
                _active = value;
            }
        }
        #endregion

        /// <summary>
        /// Ignores names already in the list, so each hitpoint appears once.
        /// </summary>
        public void AddHitpoint(idh hipointName)
        {
            if (HitpointNames.Contains(hipointName) == false)
            {
                HitpointNames.Add(hipointName);
            }
        }

        private static int __attackID = 1;

        public AttackInfoClass(att name)
        {

            Strenght =0;
            Damage = 0;
            Name = name;
            Direction = new Vector2(0, 0);
            Active = false;
            HitAll = false;
        }

        public bool Is(att name)
        {
            return name == _name;
        }
    }
}
