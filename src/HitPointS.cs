/*
 * A value-type counterpart of HitPoint with the same segment model: start and end points kept in
 * step with a distance and an angle, an angle offset against a linked line, and collision tests on
 * the end point. Being a struct, it is copied on assignment, so changes made through a copy do not
 * reach the original. It can be reset with Inicializar, loaded from a binary stream in the same
 * field order HitPoint reads, and turned into a HitPoint with GetCopy, which ListaDeHitPoints uses
 * when it copies from an array of these.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;

namespace XnaAnimationCreator
{
    public struct HitPointS
    {
        /// <summary>
        /// In a default struct every field is zero, so Active is false and both ids hold their
        /// enum's zero value; Inicializar sets them to NINGUNO and Active to true.
        /// </summary>
        Point inicio, fin;
        double distancia, angulo;
        double m_AnguloDeLineaQueLinkea;
        private idh _id;
        private idl _idLineLinkea;
        private bool _active;

        public idh Id { get { return _id; } }
        /// <summary>
        /// Resets only the hit id; points, angles and Active keep their values.
        /// </summary>
        public void Clear() { _id = idh.NINGUNO; }
        public idl IdLineLinkea { get { return _idLineLinkea; } }
        public double Diameter { get; set; }
        public idh Name
        {
            get { return _id; }
        }
        public double ZOrder { get; set; }

        public double OffSetAngulo { get; set; }
        /// <summary>
        /// Re-derives the offset from the current Angulo, then assigns line angle minus that offset
        /// back to Angulo, which keeps the angle up to rounding but rebuilds the end point.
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
            // Compares through Name, which returns the same id as Id.
            return (name == Name);
        }
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public Point Inicio
        {
            get { return inicio; }
            // The end stays put while length, angle and offset are recomputed from the two points.
            set { inicio = value; distancia = this.GetDistance(); angulo = this.GetAngleRadians(); OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo;}
        }
        /// <summary>
        /// Shifts the end by the same delta as the start, keeping length and angle. Example: start
        /// (0,0), end (5,0), Move to (2,3) gives end (7,3).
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
            set { fin = value; distancia = this.GetDistance(); angulo = GetAngleRadians(); OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo; }
        }
        /// <summary>
        /// Keeps the start and the angle and moves the end to the new length.
        /// </summary>
        public double Distancia { get { return distancia; } set { distancia = value; RecalcularPuntos(); } }
        public double Angulo
        {
            get { return angulo; }
            // Rotates the end about the start, then recomputes the offset against the linked line
            // angle.
            set { angulo = value; RecalcularPuntos(); OffSetAngulo = m_AnguloDeLineaQueLinkea - this.Angulo; }
        }
        public Point Position
        {
            get { return fin; }
        }
        /// <summary>
        /// Compares with a class HitPoint under the same rule: the end points must be strictly
        /// closer than the two diameters added together.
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
        /// <summary>
        /// Resets to a zero-length segment at the origin with no ids and Active true; OffSetAngulo
        /// and ZOrder keep their values. The final two calls recompute angle and distance from
        /// those coincident points, and both give 0.
        /// </summary>
        public void Inicializar()
        {
            this.inicio = default(Point);
            this.fin = default(Point);
            this.distancia = 0;
            this.angulo = 0;
            this.m_AnguloDeLineaQueLinkea = 0;
            this._idLineLinkea = idl.NINGUNO;
            this._id= idh.NINGUNO;
            this._active = true;
            this.Diameter = 0;
            this.angulo = GetAngleRadians();
            this.distancia = GetDistance();
        }

        /// <summary>
        /// Sets the angle to line angle minus offset, and the Angulo setter then recomputes the
        /// same offset. Example: offset −0.25 and line angle π give Angulo π + 0.25.
        /// </summary>
        public void SeguirCambioDeAnguloDeLineaQueLinkea(double angulo)
        {
            m_AnguloDeLineaQueLinkea = angulo;
            this.Angulo = m_AnguloDeLineaQueLinkea - OffSetAngulo;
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
        /// The casts truncate toward zero on both sides of the origin. Example: start (0,0), angle
        /// 3π/4, distance 10 gives −7.07 and 7.07, so the end is (−7,7).
        /// </summary>
        public void RecalcularPuntos()
        {
            fin.X = (int)(Math.Cos(Convert.ToDouble(angulo)) * distancia + inicio.X);
            fin.Y = (int)(Math.Sin(Convert.ToDouble(angulo)) * distancia + inicio.Y);
        }

        /// <summary>
        /// Direction from start to end in [0, 2π). Example: start (0,0), end (10,−10): slope −1,
        /// Atan −π/4; the end is to the right with smaller Y, so 2π is added for 7π/4.
        /// </summary>
        public double GetAngleRadians()
        {
            double angulo = 0;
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
                        angulo = 2*Math.PI+angulo;
                    }
                    else
                    {
                        angulo = 0;
                    }
                }
            }
            return angulo;
        }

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
                // Takes the slope as P2 minus P1, which is the same value the instance method
                // gets, so the result is the direction from P1 toward P2.
                double a = (P2.Y - P1.Y) / (double)(P2.X - P1.X);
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
                        angulo = 2*Math.PI+angulo;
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
        /// Converts to the class form through its setters; the ids go through SetIdAndLinea because
        /// the class keeps them private. The offset is set after the setters that overwrite it, the
        /// linked-line angle is not carried over, and Active starts at true.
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
            hit.SetIdAndLinea(this.Id,this.IdLineLinkea);
            return hit;
        }

        /// <summary>
        /// The corners may come in either order, and points on the edges count as inside.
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
            // The width is floored at 6, so the radius is at least 3. Example: Diameter 8 accepts
            // points within 4 of the end.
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
        /// Same field order as HitPoint.ReadInfoInFileBinary, so the end is rebuilt and the offset
        /// replaced in the same way. It also sets Active to true, which a default struct would
        /// otherwise leave false.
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
            this.Active = true;

        }

    }
}
