/*
 * Keeps a character's attacks keyed by their att value cast to int, holding one AttackInfoClass
 * per name. Attacks enter through Create or Add and are looked up by name. They are switched on
 * through Activate, which first clears every Active flag, so Activate itself leaves at most one
 * attack active. Attacking reports whether any stored attack is active.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class AttackCollection: IEnumerable
    {
        Dictionary<int, AttackInfoClass> _dict = new Dictionary<int, AttackInfoClass>();

        /// <summary>
        /// When the name was never added, this reports through XnaGeneral.DisplayError and returns
        /// null, so callers should check Contains first or handle null.
        /// </summary>
        public AttackInfoClass this[att name]
        {
            get
            {
                if(_dict.ContainsKey((int)name))
                {
                return _dict[(int)name];
                }
                
                XnaGeneral.DisplayError("El Ataque '" + name + "' no existe, debe crearlo primero");
                return null;
                }
        }

        public bool Contains(att ataque)
        {
            return _dict.ContainsKey((int)ataque);
        }

        public bool Attacking()
        {
            foreach (var item in _dict.Values)
            {
                if (item.Active)
                {
                    return true;
                }
            }
            return false;
        }
        public AttackInfoClass Get(att name)
        {
            return this[name];
        }

        /// <summary>
        /// A second attack with a name already stored is ignored without error, unlike Create,
        /// which throws.
        /// </summary>
        public void Add(AttackInfoClass attack)
        {
            if (_dict.ContainsKey((int)attack.Name))
            {
                return;
            }

            _dict.Add((int)attack.Name, attack);
        }


        /// <summary>
        /// Builds a new inactive attack, stores it and returns it for further setup. A duplicate
        /// name throws instead of replacing the stored attack.
        /// </summary>
        public AttackInfoClass Create(att name, Vector2 Direction, float strenght, float damage)
        {
            if(_dict.ContainsKey((int)name))
            {
                throw new Exception("El nombre del ataque '" + name + "' ya existe");
            }

            AttackInfoClass attackinfo = new AttackInfoClass(name);
            attackinfo.Active = false;
            attackinfo.Direction = Direction;
            attackinfo.Strenght = strenght;
            attackinfo.Damage = damage;
            _dict.Add((int)attackinfo.Name, attackinfo);

            return attackinfo;
        }
        
        /// <summary>
        /// Every attack is deactivated before the lookup. An unknown name therefore still leaves
        /// all attacks off, and passing false simply turns everything off.
        /// </summary>
        public void Activate(att nombre, bool activate)
        {
            DeactivateAll();
            if (_dict.ContainsKey((int)nombre) == false)
            {
                XnaGeneral.DisplayError("El Ataque '" + nombre + "' no existe, debe crearlo primero");
                return;
            }
            _dict[(int)nombre].Active = activate;
        }

        public void Activate(att nombre)
        {
            DeactivateAll();
            if (_dict.ContainsKey((int)nombre) == false)
            {
                XnaGeneral.DisplayError("El Ataque '" + nombre + "' no existe, debe crearlo primero");
                return;
            }
            _dict[(int)nombre].Active = true;
        }

        public void DeactivateAll()
        {
            foreach (var item in _dict.Values)
            {
                item.Active = false;
            }
        }

        /// <summary>
        /// Enumerates the stored AttackInfoClass values, not the int keys.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _dict.Values.GetEnumerator();
        }

    }
}
