/*
 * Models a hit point as a directed segment from a start point to an end point, held both as two
 * points and as a polar pair of distance and angle, and optionally bound to a line through a line
 * id and an angle offset. Setting either end recomputes the polar pair, while setting the angle or
 * the distance rebuilds the end point, so the two forms stay in step. When the bound line turns,
 * SeguirCambioDeAnguloDeLineaQueLinkea rotates the segment and keeps the offset fixed. Collision
 * tests measure from the end point, and the state can be written to and read from a tagged text
 * block or read from a binary stream.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;

namespace XnaAnimationCreator
{
    public class HitPoint
    {
        /// <summary>
        /// Start and end of the segment; the end is what Position returns and what both collision
        /// tests measure from.
        /// </summary>
        Point inicio, fin;
        /// <summary>
        /// Polar form of the segment; angulo falls in [0, 2π) when it is derived from the points,
        /// but is kept as given when Angulo is set directly.
        /// </summary>
        double distancia, angulo;
        /// <summary>
        /// Last known angle of the linked line; the Inicio, Fin and Angulo setters recompute
        /// OffSetAngulo against this value.
        /// </summary>
        double m_AnguloDeLineaQueLinkea = 0;
        private idh _id = idh.NINGUNO;
        private idl _idLineLinkea = idl.NINGUNO;
        private bool _active = true;
        /// <summary>
        /// The identifiers have no public setters, so outside code assigns them here.
        /// </summary>
        public void SetIdAndLinea(idh idHit, idl idLin)
        {
            _id = idHit;
            _idLineLinkea = idLin;
        }

        public idh Id { get { return _id; } }
        public idl IdLineLinkea { get { return _idLineLinkea; } }
        public double Diameter { get; set; }
        /// <summary>
        /// Returns the same id as Id.
        /// </summary>
        public idh Name
        {
            get { return _id; }
        }
        public HitPoint()
        {
        }
        /// <summary>
        /// Rotates the segment with its linked line: the angle becomes line angle minus offset, and
        /// because the Angulo setter then recomputes the offset from those same two values, the
        /// offset is preserved. Example: offset 0.5 and line angle 2.0 give Angulo 1.5, and the end
        /// point is rebuilt at that angle.
        /// </summary>
        public void SeguirCambioDeAnguloDeLineaQueLinkea(double angulo)
        {
            m_AnguloDeLineaQueLinkea = angulo;
            this.Angulo = m_AnguloDeLineaQueLinkea - OffSetAngulo;
        }
        public double ZOrder { get; set; }
        
        public double OffSetAngulo { get; set; }
        /// <summary>
        /// Re-derives the offset from the current Angulo, then assigns line angle minus that offset
        /// back to Angulo. This leaves the angle as it was, up to rounding, but rebuilds the end
        /// point from the angle and distance through RecalcularPuntos.
        /// </summary>
        public double AnguloDeLineaQueLinkea
        {
            get { return m_AnguloDeLineaQueLinkea; }
            set
            {
                m_AnguloDeLineaQueLinkea = value;
                OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo;
                this.Angulo = m_AnguloDeLineaQueLinkea - OffSetAngulo;
            }
        }
        public bool Is(idh name)
        {
            return (name == _id );
        }
        public bool Active
        {
            get { return _active; }
            set { _active= value; }
        }

        public Point Inicio
        {
            get { return inicio; }
            // Setting the start leaves the end where it is and recomputes length, angle and
            // offset; Move carries the end along instead.
            set { inicio = value; distancia = this.GetDistance(); angulo = this.GetAngleRadians(); OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo; }
        }
        /// <summary>
        /// Translates the whole segment so its start lands on P, shifting the end by the same
        /// delta; distance, angle and offset are untouched. Example: start (10,10), end (20,10),
        /// Move to (15,5) gives end (25,5).
        /// </summary>
        public void Move(Point P)
        {
            fin.X += (P.X - inicio.X);
            fin.Y += (P.Y - inicio.Y);
            inicio = P;
        }
        public Point Fin
        {
            get { return fin; }
            set { fin = value; distancia = this.GetDistance(); angulo = this.GetAngleRadians(); OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo; }
        }
        /// <summary>
        /// Keeps the start and the angle and moves the end point to the new length.
        /// </summary>
        public double Distancia { get { return distancia; } set { distancia = value; RecalcularPuntos(); } }
        public double Angulo
        {
            get { return angulo; }
            // Rotates the end about the start at the current distance, then re-derives the offset
            // against the linked line angle.
            set { angulo = value; RecalcularPuntos(); OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo; }
        }
        public Point Position
        {
            get { return fin; }
        }
        /// <summary>
        /// Two hit points collide when their end points are strictly closer than the sum of both
        /// Diameter values. Example: diameters 4 and 6 with ends 9 apart collide; ends 10 apart do
        /// not.
        /// </summary>
        public bool HayUnaColission(HitPoint hitPoint)
        {
            double distancia = HitPoint.GetDistance(hitPoint.Fin, Fin);
            if (distancia < hitPoint.Diameter + Diameter)
            {
                return true;
            }
            return false;
        }

        public double GetDistance()
        {
            return Math.Sqrt(Math.Pow((double)(inicio.X - fin.X), 2) + Math.Pow((double)(inicio.Y - fin.Y), 2));
        }
        public static double GetDistance(Point P1, Point P2)
        {
            return Math.Sqrt(Math.Pow((double)(P1.X - P2.X), 2) + Math.Pow((double)(P1.Y - P2.Y), 2));
        }

        /// <summary>
        /// Rebuilds the end from start, angle and distance; the int casts truncate toward zero, so
        /// the stored polar pair can differ slightly from what the integer points imply. Example:
        /// start (0,0), angle π/4, distance 10 gives 7.07 on both axes and an end of (7,7).
        /// </summary>
        public void RecalcularPuntos()
        {
            fin.X = (int)(Math.Cos(Convert.ToDouble(angulo)) * distancia + inicio.X);
            fin.Y = (int)(Math.Sin(Convert.ToDouble(angulo)) * distancia + inicio.Y);
        }

        /// <summary>
        /// Returns the direction from start to end in [0, 2π), the same convention RecalcularPuntos
        /// uses with cos and sin. Atan of the slope lies in (−π/2, π/2), and the branches move it
        /// into the right quadrant. Example: start (0,0), end (−10,−10): slope 1, Atan π/4, end
        /// left of start so π is added, giving 5π/4.
        /// </summary>
        public double GetAngleRadians()
        {
            double angulo = 0;
            // Vertical segments are handled separately so the slope never divides by zero;
            // coincident points give 0.
            if (inicio.X == fin.X)
            {
                if (inicio.Y > fin.Y)
                {
                    angulo = Math.PI * 1.5;
                }
                else if (inicio.Y < fin.Y)
                {
                    angulo = Math.PI * 0.5;
                }
                else
                {
                    angulo = 0;
                }
            }
            else
            {
                double a = (inicio.Y - fin.Y) / (double)(inicio.X - fin.X);
                angulo = Math.Atan(a);
                if (fin.X < inicio.X)
                {
                    if (fin.Y > inicio.Y)
                    {
                        angulo = angulo + Math.PI;
                    }
                    else if (fin.Y < inicio.Y)
                    {
                        angulo = angulo + Math.PI;
                    }
                    else
                    {
                        angulo = Math.PI;
                    }
                }
                else
                {
                    if (fin.Y > inicio.Y)
                    {
                        angulo = angulo;
                    }
                    else if (fin.Y < inicio.Y)
                    {
                        // Atan is negative here, so adding 2π wraps it into (3π/2, 2π).
                        angulo = 2 * Math.PI + angulo;
                    }
                    else
                    {
                        angulo = 0;
                    }
                }
            }
            return angulo;
        }

        /// <summary>
        /// Same computation as the instance method, giving the direction from P1 toward P2.
        /// </summary>
        public static double GetAngleRadians(Point P1, Point P2)
        {
            double angulo = 0;
            if (P1.X == P2.X)
            {
                if (P1.Y > P2.Y)
                {
                    angulo = Math.PI * 1.5;
                }
                else if (P1.Y < P2.Y)
                {
                    angulo = Math.PI * 0.5;
                }
                else
                {
                    angulo = 0;
                }
            }
            else
            {
                double a = (P1.Y - P2.Y) / (double)(P1.X - P2.X);
                angulo = Math.Atan(a);
                if (P2.X < P1.X)
                {
                    if (P2.Y > P1.Y)
                    {
                        angulo = angulo + Math.PI;
                    }
                    else if (P2.Y < P1.Y)
                    {
                        angulo = angulo + Math.PI;
                    }
                    else
                    {
                        angulo = Math.PI;
                    }
                }
                else
                {
                    if (P2.Y > P1.Y)
                    {
                        angulo = angulo;
                    }
                    else if (P2.Y < P1.Y)
                    {
                        angulo = 2 * Math.PI + angulo;
                    }
                    else
                    {
                        angulo = 0;
                    }
                }

            }
            return angulo;
        }
        /// <summary>
        /// Builds the copy through its setters. OffSetAngulo is assigned after Inicio, Fin and
        /// Angulo because each of those setters overwrites it. The copy's linked-line angle stays 0
        /// and its Active starts at true.
        /// </summary>
        public HitPoint GetCopy()
        {
            HitPoint hit = new HitPoint();
            hit.Inicio = new Point(inicio.X, inicio.Y);
            hit.Fin = new Point(fin.X, fin.Y);
            hit.Angulo = this.Angulo;
            hit.Distancia = this.Distancia;
            hit.OffSetAngulo = this.OffSetAngulo;
            hit.Diameter = this.Diameter;
            hit.ZOrder = this.ZOrder;
            hit._id = this.Id;
            hit._idLineLinkea = this.IdLineLinkea;
            return hit;
        }

        /// <summary>
        /// Copies fields directly and bypasses the setters, so nothing is recomputed and this
        /// instance keeps its identity for anyone holding it; the linked-line angle is not taken
        /// from h.
        /// </summary>
        public void CopyFrom(HitPoint h)
        {
            this._id = h.Id;
            this._idLineLinkea = h.IdLineLinkea;
            this.inicio = h.inicio;
            this.fin = h.fin;
            this.angulo = h.angulo;
            this.distancia = h.distancia;
            this.OffSetAngulo = h.OffSetAngulo;
            this.Diameter = h.Diameter;
            this.ZOrder = h.ZOrder;
            this.Active = h.Active;
        }
        /// <summary>
        /// Same direct copy from the struct form, including Active.
        /// </summary>
        public void CopyFrom(HitPointS h)
        {
            this._id = h.Id;
            this._idLineLinkea = h.IdLineLinkea;
            this.inicio = h.Inicio;
            this.fin = h.Fin;
            this.angulo = h.Angulo;
            this.distancia = h.Distancia;
            this.OffSetAngulo = h.OffSetAngulo;
            this.Diameter = h.Diameter;
            this.ZOrder = h.ZOrder;
            this.Active = h.Active;
        }
        /// <summary>
        /// Sorts the two corners into min and max bounds, so they may come in any order; points on
        /// the edges count as inside. Example: point (5,5) with corners (10,0) and (0,10) is
        /// inside.
        /// </summary>
        public static bool DoesPointIntersectRectangle(Point point, Point P1, Point P2)
        {
            int menY, menX, maxX, maxY;
            if (P1.X >= P2.X)
            {
                menX = P2.X;
                maxX = P1.X;
            }
            else
            {
                menX = P1.X;
                maxX = P2.X;
            }
            if (P1.Y >= P2.Y)
            {
                menY = P2.Y;
                maxY = P1.Y;
            }
            else
            {
                menY = P1.Y;
                maxY = P2.Y;
            }

            if (point.X >= menX && point.X <= maxX &&
                point.Y >= menY && point.Y <= maxY)
                return true;
            return false;
        }
        /// <summary>
        /// Verifica si el punto entrado colisiona con la linea.
        /// </summary>
        /// <param name="punto">Punto a verificar.</param>
        /// <returns>True si colisiona, false si no.</returns>
        public bool DoesPointCollide(Point punto)
        {
            // The hit radius is half of Diameter but never less than 3, because the width is
            // floored at 6. Example: Diameter 4 accepts points within 3 of the end; Diameter 10
            // accepts points within 5.
            double difDist = 6;
            if (Diameter > 6)
            {
                difDist = Diameter;
            }
            if (Linea.GetDistance(punto, fin) <= difDist / 2)
                return true;
            return false;
        }
        /// <summary>
        /// Writes one &lt;HITPOINT&gt; block of Key=Value lines. The line id is not written, and
        /// the name is written but ReadInfoFromFile ignores it.
        /// </summary>
        public void WriteInfoInFile(StreamWriter w)
        {
            w.WriteLine("<HITPOINT>");
            w.WriteLine("InicioX=" + Inicio.X);
            w.WriteLine("InicioY=" + Inicio.Y);
            w.WriteLine("FinX=" + Fin.X);
            w.WriteLine("FinY=" + Fin.Y);
            w.WriteLine("Angulo=" + this.Angulo);
            w.WriteLine("Distancia=" + this.Distancia);
            w.WriteLine("NombreDeHitPoint=" + Name);
            w.WriteLine("OffSetAngulo=" + OffSetAngulo);
            w.WriteLine("DiametroHitPoint=" + Diameter);
            w.WriteLine("AnguloDeLineaQueLinkea=" + AnguloDeLineaQueLinkea);
            w.WriteLine("ZOrder=" + ZOrder);
            w.WriteLine("</HITPOINT>");
        }

        /// <summary>
        /// Reads Key=Value lines until a line reads &lt;/HITPOINT&gt; in any case, or until the
        /// stream ends. Keys match regardless of case, unknown keys are skipped and both name keys
        /// are ignored, so the ids are not restored here.
        /// </summary>
        public void ReadInfoFromFile(StreamReader r)
        {
            char[] separator = { '=' };
            string[] split;
            string s = "";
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
                    case "iniciox":
                        inicio.X = int.Parse(split[1], Culture.Get); break;
                    case "inicioy":
                        inicio.Y = int.Parse(split[1], Culture.Get); break;
                    case "finx":
                        fin.X = int.Parse(split[1], Culture.Get); break;
                    case "finy":
                        fin.Y = int.Parse(split[1], Culture.Get); break;
                    case "angulo":
                        // Goes through the setter, which rebuilds the end from the distance held
                        // at that moment. In the order WriteInfoInFile uses, the distance is read
                        // only afterwards, and the end is rebuilt with it once
                        // AnguloDeLineaQueLinkea reassigns the angle.
                        Angulo = double.Parse(split[1]); break;
                    case "distancia":
                        // Assigned to the field, so the end point is not moved at this step.
                        distancia = double.Parse(split[1]); break;
                    case "nombrelineaquelinkea":
                        break;
                    case "nombredehitpoint":
                        break;
                    case "offsetangulo":
                        OffSetAngulo = double.Parse(split[1], Culture.Get); break;
                    case "diametrohitpoint":
                        Diameter = double.Parse(split[1], Culture.Get); break;
                    case "angulodelineaquelinkea":
                        AnguloDeLineaQueLinkea = double.Parse(split[1], Culture.Get); break;
                    case "zorder":
                    // Both keys load ZOrder.
                    case "imagenoffsety":
                        ZOrder = double.Parse(split[1], Culture.Get); break;
                }
            }
            while (s.Trim().ToUpper() != "</HITPOINT>");
        }

        /// <summary>
        /// Reads four Int32 coordinates, angle, distance, line id, hit id, offset, diameter,
        /// linked-line angle and z-order, in that order. Distancia and AnguloDeLineaQueLinkea go
        /// through their setters, so the end is rebuilt from the polar pair and the offset just
        /// read is replaced by linked angle minus angle.
        /// </summary>
        public void ReadInfoInFileBinary(BinaryReader r)
        {
            inicio.X = r.ReadInt32();
            inicio.Y = r.ReadInt32();
            fin.X = r.ReadInt32();
            fin.Y = r.ReadInt32();
            angulo = r.ReadDouble();
            Distancia = r.ReadDouble();
            _idLineLinkea = (idl)r.ReadInt32();
            _id = (idh)r.ReadInt32();
            OffSetAngulo = r.ReadDouble();
            Diameter = r.ReadDouble();
            AnguloDeLineaQueLinkea = r.ReadDouble();
            ZOrder = r.ReadDouble();

        }
    }
}
