/*
 * Keeps up to 63 hit points in a fixed array, each at the slot given by its idh value, so lookups
 * by id are direct and adding a point whose id is already present replaces it. Linked hit points
 * follow their lines by being moved and rotated from the lines' start points and angles. The copy
 * methods reuse existing instances and switch off points missing from the source instead of
 * removing them. The list can be filled from text or from binary streams, and enumeration yields
 * all 63 slots, with empty ones as null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.IO;
using System.Collections;

namespace XnaAnimationCreator
{
    public class ListaDeHitPoints : IEnumerable
    {
        /// <summary>
        /// Slot index equals (int)Id, so ids must lie in 0..62 or the array access throws.
        /// </summary>
        private HitPoint[] _hitPoints=new HitPoint[MAX_HITPOINTS];
        public const int MAX_HITPOINTS = 63;
        public HitPoint this[int id]
        {
            get { return _hitPoints[id]; }
        }
        public HitPoint this[idh id]
        {
            get { return _hitPoints[(int)id]; }
        }
        public HitPoint[] HitPoints { get { return _hitPoints; } }
        public TraductorClass Traductor { get; set; }
        public ListaDeHitPoints() {
            for (int i = 0; i < MAX_HITPOINTS; i++)
            { _hitPoints[i] = null; }
        }


        /// <summary>
        /// Any point already at this id's slot is replaced.
        /// </summary>
        public void Add(HitPoint h){
            _hitPoints[(int)h.Id] = h;
        }

        /// <summary>
        /// Looks up each active point's line in lineas by its line id; empty and inactive slots are
        /// skipped, and so are points whose line slot is null. The point is moved to the line's
        /// start before it is rotated, so the rotation happens about the new start.
        /// </summary>
        public void RecalcularHitPoints(Linea[] lineas)
        {
            for (int i = 0; i < MAX_HITPOINTS; i++)
            {
                HitPoint hp = _hitPoints[i];
                if (hp != null && hp.Active)
                {
                    Linea l = lineas[(int)hp.IdLineLinkea];
                    if (l != null)
                    {
                        hp.Move(l.Inicio);
                        hp.SeguirCambioDeAnguloDeLineaQueLinkea(l.Angulo);
                    }
                }
            }
        }

        /// <summary>
        /// Translates every point linked to l, matched by l.id, keeping its length and angle.
        /// </summary>
        public void MoverInicio(Linea l, Point inicio)
        {
            foreach (HitPoint hp in _hitPoints)
            {
                if (hp != null)
                {
                    if (hp.IdLineLinkea == l.id)
                    {
                        hp.Move(inicio);
                    }
                }
            }
        }

        /// <summary>
        /// Setting Inicio keeps each end point fixed and recomputes length and angle; the offset is
        /// then overwritten from the line's imagenOffsetAngulo.
        /// </summary>
        public void CambiarInicio(Linea l, Point inicio)
        {
            foreach (HitPoint hp in _hitPoints)
            {
                if (hp != null)
                {
                    if (hp.IdLineLinkea == l.id)
                    {
                        hp.Inicio = inicio;
                        hp.OffSetAngulo = l.imagenOffsetAngulo - hp.Angulo;
                    }
                }
            }
        }
        /// <summary>
        /// Moves the start of each linked point to the line's start while its end stays fixed, so
        /// length and angle change.
        /// </summary>
        public void CambiarDistanciaDesdeInicio(Linea l)
        {
            foreach (HitPoint hp in _hitPoints)
            {
                if (hp != null)
                {
                    if (hp.IdLineLinkea == l.id)
                    {
                        hp.Inicio = l.Inicio;
                    }
                }
            }
        }
        /// <summary>
        /// Returns copies, not shared instances; the new list's Traductor is left unset.
        /// </summary>
        public ListaDeHitPoints ObtenerListadeHitPointsDeUnaLinea(Linea l)
        {
            ListaDeHitPoints toR = new ListaDeHitPoints();
            foreach (HitPoint hp in _hitPoints)
            {
                if(hp == null) continue;
                if (hp.IdLineLinkea == l.id)
                    toR.Add(hp.GetCopy());
            }
            return toR;
        }

        /// <summary>
        /// The hit points are copied one by one, while Traductor is shared by reference.
        /// </summary>
        public ListaDeHitPoints GetCopy()
        {
            ListaDeHitPoints toR = new ListaDeHitPoints();
            toR.Traductor = this.Traductor;
            foreach (HitPoint h in _hitPoints)
            {
                if (h != null)
                    toR.Add(h.GetCopy());
            }
            return toR;
        }

        /// <summary>
        /// Switches off every current point, then updates existing instances in place so outside
        /// references stay valid. Slots missing from the source remain filled but inactive.
        /// </summary>
        public void CopyFrom(ListaDeHitPoints lista)
        {
            this.Traductor = lista.Traductor;
            foreach (HitPoint h in _hitPoints)
            {
                if (h != null)
                {
                    h.Active = false;
                }
            }
            foreach (HitPoint h in lista)
            {
                if (h != null)
                {
                    if (_hitPoints[(int)h.Id] == null)
                        _hitPoints[(int)h.Id] = h.GetCopy();
                    else
                        _hitPoints[(int)h.Id].CopyFrom(h);
                }
            }
        }
        /// <summary>
        /// Inactive source entries leave their slot inactive; active ones create a new instance at
        /// their id's slot or overwrite the existing one in place.
        /// </summary>
        public void CopyFrom(HitPointS [] lista)
        {
            int cant = this._hitPoints.Length;
            for (int j = 0; j < cant; j++)
            {
                if (this._hitPoints[j] != null)
                {
                    this._hitPoints[j].Active = false;
                }
            }
            for (int i = 0; i < lista.Length; i++)
            {
                if (!lista[i].Active)
                {
                    if (this.HitPoints[(int)lista[i].Id] != null) this.HitPoints[(int)lista[i].Id].Active = false;
                        continue;
                }
                if (this.HitPoints[(int)lista[i].Id] == null)
                    this.HitPoints[(int)lista[i].Id] = lista[i].GetCopy();
                else
                    this.HitPoints[(int)lista[i].Id].CopyFrom(lista[i]);

            }
        }

        /// <summary>
        /// Reads an Int32 count followed by that many records. The list is not cleared first, so
        /// slots absent from the stream keep their earlier entries.
        /// </summary>
        public void ReadInfoFromFileBinary(BinaryReader r)
        {
            int cantidades = r.ReadInt32();
            for (int i = 0; i < cantidades; i++)
            {
                HitPoint h = new HitPoint();
                h.ReadInfoInFileBinary(r);
                _hitPoints[(int)h.Id]= h;
            }
        }
        /// <summary>
        /// Clears the list, then reads until &lt;/LISTADEHITPOINTS&gt; in any case, or until the
        /// stream ends. Each &lt;HITPOINT&gt; line hands the reader to HitPoint.ReadInfoFromFile,
        /// which consumes that block up to its closing tag.
        /// </summary>
        public void ReadInfoFromFile(StreamReader r)
        {
            char[] separator = { '=' };
            string[] split;
            string s = "";
            this.Clear();
            do
            {
                if (r.EndOfStream) return;
                s = r.ReadLine();
                split = s.Split(separator);
                if (split.Length == 0)
                {
                    split = new string[1];
                    split[0] = "";
                }
                switch (split[0].ToLower())
                {
                    case "<hitpoint>":
                        HitPoint hp = new HitPoint();
                        hp.ReadInfoFromFile(r);
                        Add(hp);
                        break;
                }
            }
            while (s.Trim().ToUpper() != "</LISTADEHITPOINTS>");
        }


        /// <summary>
        /// Yields all 63 array slots, including nulls, so the loops in this class check each item
        /// for null.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _hitPoints.GetEnumerator();
        }

        public void Clear()
        {
            for (int i = 0; i < MAX_HITPOINTS; i++)
            { _hitPoints[i] = null; }
        }
    }
}
