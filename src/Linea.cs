/*
 * Models a segment between two integer points, plus the settings for drawing sprite or animation
 * content on it: image offset, scale, opacity, z order, additive drawing and attenuation. The
 * endpoints and the polar pair distancia/angulo stay in step through properties. Setting Inicio or
 * Fin recomputes length and angle, while setting Distancia, Angulo or AnguloGrad rebuilds fin from
 * inicio. Instances are duplicated with GetCopy or CopyFrom, written as key=value text between
 * <LINEA> tags, and read back from that text or from a binary stream. Static helpers supply the 2D
 * geometry: angles in [0, 2π), distances, rotation about a pivot, side-of-line tests and segment
 * and circle intersection.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class Linea
    {
        /// <summary>
        /// Kind of content attached to the line; only SpriteAnim makes CurrentFrame report its
        /// stored frame, every other value makes it read as 0.
        /// </summary>
        public enum TipoDeContenido 
        {
            Ninguno, 
            Sprite, 
            SpriteAnim
        }

        private static int s_cantElementos = 0;
      
        /// <summary>
        /// Start and end of the segment in integer coordinates; fin is also rewritten from inicio
        /// whenever the polar values are set through Distancia, Angulo or AnguloGrad.
        /// </summary>
        private Point inicio = new Point();
        private Point fin = new Point();

        /// <summary>
        /// Cached length and angle of inicio→fin; the angle is in radians, and when derived from
        /// the points it lies in [0, 2π), measured from +X toward +Y.
        /// </summary>
        private double distancia;
        private double angulo;
        
        /// <summary>
        /// Both default to -1; Is compares an idl value against nombreDeEstaLinea, and
        /// CopyFrom(LineaS) fills both from the source's id and idLink.
        /// </summary>
        public int nombreDeEstaLinea = -1;
        public int nombreLineaQueLinkea = -1;

        public bool estaLinkeado;
        public bool procesado = false;
        public bool linkeadoAInicio = false;

        /// <summary>
        /// Offset and extra angle applied to the attached image; they are copied, saved and loaded
        /// with the rest of the line but not used by any geometry in this class.
        /// </summary>
        public Point imagenOffsetXY = new Point(0, 0);
        public double imagenOffsetAngulo = 0d;
        private int m_nombreDeSpriteCargada = -1;
        public int NombreDeSpriteCargada
        {
            get { return m_nombreDeSpriteCargada; }
            set { m_nombreDeSpriteCargada = value; }
        }
        /// <summary>
        /// Starts at -1 in the constructor, like NombreDeSpriteCargada.
        /// </summary>
        public int NombreDeAnimacionCargada { get; set; }
               
        public bool tieneImagenAsignada = false;
        public bool longitudLockeada = false;
        
       
        public double ScaleXImagen { get; set; }
        public double ScaleYImagen { get; set; }

        public TipoDeContenido Contenido { get; set; }

        /// <summary>
        /// The stored frame survives changes of Contenido: it is only hidden by the getter, so
        /// switching back to SpriteAnim shows it again.
        /// </summary>
        private double m_currentFrame = 0;
        public double CurrentFrame
        {
            get
            {
                if (Contenido == TipoDeContenido.SpriteAnim)
                {
                    return m_currentFrame;
                }
                else
                {
                    return 0;
                }
            }
            set { m_currentFrame = value; }
        }

        public double AnimPlaySpeed { get; set; }
        public bool AnimLoopPlay { get; set; }
        public bool InvertirContenidoH { get; set; }

        private bool _active = true;
        public bool Active
        {
            get { return _active; }
            set 
            { 
                _active = value; 
            }
        }

        /// <summary>
        /// Enum identifiers set by the copy methods and by the binary reader; the text reader sets
        /// the numeric nombreDeEstaLinea/nombreLineaQueLinkea instead.
        /// </summary>
        public idl id = idl.NINGUNO;
        public idl idLink = idl.NINGUNO;
        /// <summary>
        /// Casts the enum to int and compares with nombreDeEstaLinea, not with the id field, so it
        /// only answers true once the numeric name has been set.
        /// </summary>
        public bool Is(idl name)
        {
            return (int)name == nombreDeEstaLinea;
        }

        bool _usarAnguloDelPadre = false;
        public bool UsarAnguloDelPadre 
        { 
            get { return _usarAnguloDelPadre; }
            set { _usarAnguloDelPadre = value; }
        }          
        bool _drawInAdditive = false;
        public bool DrawInAdditive 
        { 
            get { return _drawInAdditive; }
            set { _drawInAdditive = value; }
        }

        /// <summary>
        /// Values below 1 are raised to 1 by the setter, so the stored value is always at least 1:
        /// setting 0.5 stores 1, setting 2.5 stores 2.5.
        /// </summary>
        double _atenuacion = 1d;
        public double Atenuacion
        {
            get { return _atenuacion; }
            set {
                if (value < 1d)
                {
                    value = 1d;
                }
                _atenuacion = value; 
            }
        }

        bool _atenuacionInversa = false;
        public bool AtenuacionInversa
        {
            get { return _atenuacionInversa; }
            set
            {
                _atenuacionInversa = value;
            }
        }
        

        /// <summary>
        /// Starts at 0.9; it is only stored, copied and serialized here.
        /// </summary>
        public double zOrder = 0.9d;
        /// <summary>
        /// Pivot shared by the rotation in getRotatedPointFromRef and by the translation in
        /// RefPointPosChanged; it is a separate copy per line because Point is a value type.
        /// </summary>
        public Point referencePoint = new Point(0, 0);

        private double m_opacity = 1d;

        /// <summary>
        /// Cached bounding rectangle; it is only refreshed by ActualizarBoundBox, so BoundBox can
        /// be stale after the endpoints change.
        /// </summary>
        Rectangle _boundBox = new Rectangle();
         

        /// <summary>
        /// Stores the endpoints directly and then derives distancia and angulo from them, so a new
        /// line is consistent without going through RecalcularPuntos and its truncation.
        /// </summary>
        public Linea(Point P1, Point P2)
        {
            inicio = P1;
            fin = P2;
            distancia = 0;
            angulo = 0;
            estaLinkeado = false;
            // These must follow the assignments to inicio and fin, because both helpers read those
            // fields.
            distancia = GetDistance();
            angulo = GetAngleRadians();
            m_opacity = 1d;
            NombreDeAnimacionCargada = -1;
            m_nombreDeSpriteCargada = -1;
            Contenido = TipoDeContenido.Ninguno;
            imagenOffsetXY = new Point(0,0);
            ScaleXImagen = 1;
            ScaleYImagen = 1;
            // Goes through the setter, which stores 0 regardless of Contenido.
            CurrentFrame = 0;
            AnimLoopPlay = false;
            AnimPlaySpeed = 1d;
            InvertirContenidoH = false;
        }              
        /// <summary>
        /// Euclidean length of inicio→fin: for (0,0)→(3,4) it gives 5.
        /// </summary>
        public double GetDistance()
        {
            return Math.Sqrt(Math.Pow(inicio.X - fin.X, 2) + Math.Pow(inicio.Y - fin.Y, 2));
        }
        public static double GetDistance(Point P1, Point P2)
        {
            return Math.Sqrt(Math.Pow(P1.X - P2.X, 2) + Math.Pow(P1.Y - P2.Y, 2));
        }
        public static double GetDistance(Vector2 V1, Vector2 V2)
        {
            return Math.Sqrt(Math.Pow(V1.X - V2.X, 2) + Math.Pow(V1.Y - V2.Y, 2));
        }              
        /// <summary>
        /// Angle of inicio→fin in [0, 2π); it builds the full-circle angle from Math.Atan by hand,
        /// since Atan alone only covers (-π/2, π/2).
        /// </summary>
        public double GetAngleRadians()
        {
            double res = 0;
            // Vertical segment: the division below would be by zero, so the angle is picked
            // directly (3π/2 pointing toward smaller Y, π/2 toward larger Y, 0 for a single
            // point).
            if (inicio.X == fin.X)
            {
                if (inicio.Y > fin.Y)
                {
                    res = (3 * Math.PI) / 2;
                    return res;
                }
                else if (inicio.Y < fin.Y)
                {
                    res = Math.PI / 2;
                    return res;
                }
                else
                {
                    res = 0;
                    return res;
                    
                }
            }
            // Slope angle in (-π/2, π/2); the branches below move it into the correct half of the
            // circle.
            res = Math.Atan(((double)(fin.Y - inicio.Y)) / (double)(fin.X - inicio.X));
            // End to the left of start: add π. For (0,0)→(-3,-3), Atan(1) = π/4 becomes 5π/4; a
            // purely horizontal leftward segment is exactly π.
            if (fin.X < inicio.X)
            {
                if (fin.Y > inicio.Y)
                {
                    res += Math.PI;
                    return res;
                }
                else if (fin.Y < inicio.Y)
                {
                    res += Math.PI;
                    return res;
                }
                else
                {
                    res = Math.PI;
                    return res;
                }

            }

            if (fin.Y > inicio.Y)
            {
                return res;
            }
            else if (fin.Y < inicio.Y)
            {
                // End to the right and at smaller Y: Atan is negative, so adding 2π keeps the
                // result inside [0, 2π); for (0,0)→(3,-3), -π/4 becomes 7π/4.
                res +=2 * Math.PI;
                return res;
            }
            else
            {
                res = 0;
                return res;
            }
        }        
        /// <summary>
        /// Rebuilds fin as inicio + distancia·(cos angulo, sin angulo). With inicio (10,10),
        /// distancia 5 and angulo π/2 this yields (10,15). The int cast truncates toward zero, and
        /// distancia/angulo are not re-derived afterward, so they can differ slightly from the new
        /// integer points.
        /// </summary>
        public void RecalcularPuntos()
        {
            fin.X = (int)(Math.Cos(angulo) * distancia + inicio.X);
            fin.Y = (int)(Math.Sin(angulo) * distancia + inicio.Y);
        }
        /// <summary>
        /// Builds an independent duplicate; Point is a value type, so no point is shared with the
        /// original.
        /// </summary>
        public Linea GetCopy()
        {
            Linea copia = new Linea(inicio, fin);           
            copia.nombreDeEstaLinea = nombreDeEstaLinea;
            copia.nombreLineaQueLinkea = nombreLineaQueLinkea;
            copia.procesado = procesado;
            copia.linkeadoAInicio = linkeadoAInicio;
            copia.estaLinkeado = estaLinkeado;
            
            // The Inicio and Fin setters recompute distance and angle from the copied points.
            copia.Inicio = new Point(inicio.X, inicio.Y);
            copia.Fin = new Point(fin.X, fin.Y);
            // Setting Angulo and then Distancia each call RecalcularPuntos, so the copy's fin ends
            // up rebuilt from inicio and the source's polar values, truncated to int.
            copia.Angulo = Angulo;
            copia.Distancia = Distancia;

            copia.imagenOffsetXY = new Point(imagenOffsetXY.X, imagenOffsetXY.Y);
            copia.imagenOffsetAngulo = imagenOffsetAngulo;
            copia.NombreDeSpriteCargada = NombreDeSpriteCargada;
            copia.tieneImagenAsignada = tieneImagenAsignada;
            copia.longitudLockeada = longitudLockeada;
            copia.zOrder = zOrder;
            copia.referencePoint = referencePoint;
            copia.Opacity = Opacity;
            copia.NombreDeSpriteCargada = NombreDeSpriteCargada;
            copia.NombreDeAnimacionCargada = NombreDeAnimacionCargada;
            copia.Contenido = Contenido;
            // Copies the stored frame rather than the CurrentFrame getter, so a frame hidden by a
            // non-animation Contenido is still carried over.
            copia.CurrentFrame = m_currentFrame;
            copia.ScaleXImagen = ScaleXImagen;
            copia.ScaleYImagen = ScaleYImagen;
            copia.AnimPlaySpeed = AnimPlaySpeed;
            copia.AnimLoopPlay = AnimLoopPlay;
            copia.InvertirContenidoH = InvertirContenidoH;
            copia.UsarAnguloDelPadre = UsarAnguloDelPadre;
            copia.DrawInAdditive = DrawInAdditive;

            copia.id = id;
            copia.idLink = idLink;
            // Copied through the field; the Active setter is a plain assignment as well.
            copia._active = _active;
            copia.AtenuacionInversa = AtenuacionInversa;
            // Goes through the clamping setter; the source value is already at least 1, so it is
            // unchanged.
            copia.Atenuacion = Atenuacion;

            return copia;
        }  
        /// <summary>
        /// Overwrites this instance with the state of source in place, so existing references to
        /// this object see the new values.
        /// </summary>
        public void CopyFrom(Linea source)
        {
            nombreDeEstaLinea = source.nombreDeEstaLinea;
            nombreLineaQueLinkea = source.nombreLineaQueLinkea;
            procesado = source.procesado;
            linkeadoAInicio = source.linkeadoAInicio;
            estaLinkeado = source.estaLinkeado;

            // Assigned to the fields, not the properties, so the four values are taken exactly as
            // the source holds them with no recomputation or truncation.
            inicio = source.inicio;
            fin = source.fin;
            angulo = source.angulo;
            distancia = source.distancia;
            imagenOffsetXY = source.imagenOffsetXY;
            imagenOffsetAngulo = source.imagenOffsetAngulo;
            NombreDeSpriteCargada = source.NombreDeSpriteCargada;
            tieneImagenAsignada = source.tieneImagenAsignada;
            longitudLockeada = source.longitudLockeada;
            zOrder = source.zOrder;
            referencePoint = source.referencePoint;
            Opacity = source.Opacity;
            NombreDeSpriteCargada = source.NombreDeSpriteCargada;
            NombreDeAnimacionCargada = source.NombreDeAnimacionCargada;
            Contenido = source.Contenido;
            CurrentFrame = source.m_currentFrame;
            ScaleXImagen = source.ScaleXImagen;
            ScaleYImagen = source.ScaleYImagen;
            AnimPlaySpeed = source.AnimPlaySpeed;
            AnimLoopPlay = source.AnimLoopPlay;
            InvertirContenidoH = source.InvertirContenidoH;
            UsarAnguloDelPadre = source.UsarAnguloDelPadre;
            DrawInAdditive = source.DrawInAdditive;
            Atenuacion = source.Atenuacion;
            AtenuacionInversa = source.AtenuacionInversa;

            id = source.id;
            idLink = source.idLink;
            _active = source._active;
        }
        /// <summary>
        /// Fills this line from a LineaS. The numeric names come from the integer values of the
        /// source's id and idLink.
        /// </summary>
        public void CopyFrom(LineaS source)
        {
            nombreDeEstaLinea = (int)source.id;
            nombreLineaQueLinkea = (int)source.idLink;
            // procesado is always reset to false here instead of copied.
            procesado = false;
            linkeadoAInicio = source.linkeadoAInicio;
            estaLinkeado = source.estaLinkeado;

            inicio = source.Inicio;
            fin = source.Fin;
            angulo = source.Angulo;
            distancia = source.Distancia;
            imagenOffsetXY = source.imagenOffsetXY;
            imagenOffsetAngulo = source.imagenOffsetAngulo;
            NombreDeSpriteCargada = source.NombreDeSpriteCargada;
            tieneImagenAsignada = source.tieneImagenAsignada;
            longitudLockeada = source.longitudLockeada;
            zOrder = source.zOrder;
            referencePoint = source.referencePoint;
            Opacity = source.Opacity;
            NombreDeSpriteCargada = source.NombreDeSpriteCargada;
            NombreDeAnimacionCargada = source.NombreDeAnimacionCargada;
            Contenido = source.Contenido;
            CurrentFrame = source.CurrentFrame;
            ScaleXImagen = source.ScaleXImagen;
            ScaleYImagen = source.ScaleYImagen;
            AnimPlaySpeed = source.AnimPlaySpeed;
            AnimLoopPlay = source.AnimLoopPlay;
            InvertirContenidoH = source.InvertirContenidoH;
            UsarAnguloDelPadre = source.UsarAnguloDelPadre;
            DrawInAdditive = source.DrawInAdditive;
            Atenuacion = source.Atenuacion;
            AtenuacionInversa = source.AtenuacionInversa;

            id = source.id;
            idLink = source.idLink;
            // Every line filled from a LineaS comes out active.
            _active = true;
        }
        /// <summary>
        /// Rotates puntoARotar about eje by angle radians. It measures the point's distance and
        /// angle from eje, adds angle, and converts back, truncating to int. Example: (10,0) about
        /// (0,0) by π/2 gives (0,10).
        /// </summary>
        public static Point Rotar(Point puntoARotar, Point eje, double angle, bool invertido)
        {
            Point vinicio = new Point(puntoARotar.X - eje.X, puntoARotar.Y - eje.Y);
            double longitud = Math.Sqrt((vinicio.X * vinicio.X) + (vinicio.Y * vinicio.Y));
            double angulo = Linea.GetAngleRadians(eje, puntoARotar);
            vinicio.X = (int)(Math.Cos(angle + angulo) * longitud);
            vinicio.Y = (int)(Math.Sin(angle + angulo) * longitud);
            // Both offsets are negated when invertido is set, which is an extra half turn about
            // eje: the example above would give (0,-10).
            if (invertido)
            {
                vinicio.X *= -1;
            }
            if (invertido)
            {
                vinicio.Y *= -1;
            }
            return new Point(eje.X + vinicio.X, eje.Y + vinicio.Y);
        }

        /// <summary>
        /// Computes where this line's endpoints land when the figure is rotated by PAngulo about
        /// referencePoint and carried to NewRefPoint. Results go to Pinicio/Pfin and the line's own
        /// fields are left untouched.
        /// </summary>
        public void getRotatedPointFromRef(double PAngulo, Point NewRefPoint, ref Point Pinicio, ref Point Pfin, bool InvertirH, bool InvertirV)
        {
            double dinicio, dfin, aingicio, aingfin;
            // With PAngulo 0 the rotation is skipped, which also avoids the int truncation of the
            // polar round trip, and the endpoints are copied as they are.
            if (PAngulo != 0)
            {
                // Each endpoint is turned into distance and angle from referencePoint, rotated by
                // adding PAngulo, then rebuilt around the same pivot.
                dinicio = Linea.GetDistance(referencePoint, inicio);
                aingicio = Linea.GetAngleRadians(referencePoint, inicio);
                dfin = Linea.GetDistance(referencePoint, fin);
                aingfin = Linea.GetAngleRadians(referencePoint, fin);
                aingicio += PAngulo;
                aingfin += PAngulo;
                Linea.CalcularPuntosEnBaseAAnguloYDistancia(aingicio, dinicio, referencePoint, ref Pinicio);
                Linea.CalcularPuntosEnBaseAAnguloYDistancia(aingfin, dfin, referencePoint, ref Pfin);
            }
            else
            {
                Pinicio = new Point(inicio.X, inicio.Y);
                Pfin = new Point(fin.X, fin.Y);
            }
            // Translation from the stored pivot to the new one, applied to both endpoints.
            int movH = NewRefPoint.X - referencePoint.X;
            int movV = NewRefPoint.Y - referencePoint.Y;

            // Mirrors X about the pivot while moving it: x' = ref.X - x + new.X. With ref.X 100,
            // new.X 200 and x 110, the point ends at 190, 10 left of the new pivot instead of 10
            // right.
            if (InvertirH)
            {
                Pinicio.X = referencePoint.X - Pinicio.X + NewRefPoint.X;
                Pfin.X = referencePoint.X - Pfin.X + NewRefPoint.X;
            }
            else
            {
                Pinicio.X = Pinicio.X + movH;
                Pfin.X = Pfin.X + movH;
            }
            // Y is only translated, never mirrored.
            Pinicio.Y = Pinicio.Y + movV;
            Pfin.Y = Pfin.Y + movV;

        }

        /// <summary>
        /// Translates the segment so that inicio becomes P, shifting fin by the same amount. Length
        /// and angle do not change, so the cached values stay valid: (0,0)→(5,5) moved to (10,0)
        /// becomes (10,0)→(15,5).
        /// </summary>
        public void Move(Point P){
            fin.X += P.X - inicio.X;
            fin.Y += P.Y - inicio.Y;
            inicio = P;
        }
        /// <summary>
        /// Integer midpoint: the halving truncates toward zero, so (0,0)→(5,3) gives (2,1).
        /// </summary>
        public Point GetMiddlePoint()
        {
            return new Point((fin.X - inicio.X) / 2 + inicio.X, (fin.Y - inicio.Y) / 2 + inicio.Y);
        }
        /// <summary>
        /// Moves the segment by the offset between the new and the stored pivot, then stores the
        /// new pivot. The offset must be taken before referencePoint is overwritten, or it would
        /// always be zero.
        /// </summary>
        public void RefPointPosChanged(Point refPoint)
        {
            int movimientoH = refPoint.X - referencePoint.X;
            int movimientoV = refPoint.Y - referencePoint.Y;
            Point newStart = new Point(inicio.X + movimientoH, inicio.Y + movimientoV);
            Move(newStart);
            referencePoint = refPoint;
        }
        /// <summary>
        /// Writes one key=value line per setting between &lt;LINEA&gt; and &lt;/LINEA&gt;, in the
        /// form ReadInfoFromFile parses.
        /// </summary>
        public void WriteInfoInFile(StreamWriter w)
        {
            w.WriteLine("<LINEA>");
            w.WriteLine("InicioX=" + Inicio.X);
            w.WriteLine("InicioY=" + Inicio.Y);
            w.WriteLine("FinX=" + Fin.X);
            w.WriteLine("FinY=" + Fin.Y);
            // Doubles use the invariant culture so the decimal separator is always '.', which
            // matches the en-US parsing on load.
            w.WriteLine("Angulo=" + Angulo.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("Distancia=" + Distancia.ToString(CultureInfo.InvariantCulture));
            // Booleans are written by their default string form, which Boolean.Parse accepts on
            // load.
            w.WriteLine("EstaLinkeado=" + estaLinkeado);
            w.WriteLine("LinkeadoAlInicio=" + linkeadoAInicio);
            w.WriteLine("NombreLineaQueLinkea=" + nombreLineaQueLinkea);
            w.WriteLine("nombreDeEstaLinea=" + nombreDeEstaLinea);
            w.WriteLine("tieneImagenAsignada=" + tieneImagenAsignada);
            w.WriteLine("longitudLockeada=" + longitudLockeada);
            w.WriteLine("imagenOffsetX=" + imagenOffsetXY.X);
            w.WriteLine("imagenOffsetY=" + imagenOffsetXY.Y);
            w.WriteLine("imagenOffsetAngulo=" + imagenOffsetAngulo.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("zOrder=" + zOrder.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("ReferencePointX=" + referencePoint.X);
            w.WriteLine("ReferencePointY=" + referencePoint.Y);
            // The enum is written by name, which the reader matches against Ninguno, Sprite and
            // SpriteAnim.
            w.WriteLine("Contenido=" + Contenido);
            w.WriteLine("NombreDeSpriteCargada=" + NombreDeSpriteCargada);
            w.WriteLine("NombreDeAnimacionCargada=" + NombreDeAnimacionCargada);
            w.WriteLine("ScaleXImagen=" + ScaleXImagen.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("ScaleYImagen=" + ScaleYImagen.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("InvertirContenidoH=" + InvertirContenidoH);
            w.WriteLine("Opacity=" + Opacity.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("CurrentFrame=" + CurrentFrame.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("AnimLoopPlay=" + AnimLoopPlay);
            w.WriteLine("AnimPlaySpeed=" + AnimPlaySpeed.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("UsarAnguloDelPadre=" + UsarAnguloDelPadre);
            w.WriteLine("DrawInAdditive=" + DrawInAdditive);
            w.WriteLine("Atenuacion=" + Atenuacion.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("AtenuacionInversa=" + AtenuacionInversa);
            w.WriteLine("</LINEA>");
        }
        /// <summary>
        /// Reads a fixed binary layout. Every value must be read in exactly this order and type,
        /// because BinaryReader has no field markers and any change shifts every later field. It
        /// sets the idl identifiers rather than the numeric names.
        /// </summary>
        public void ReadInfoFromFileBinary(BinaryReader r)
        { 
            // Assigned to the fields directly, so the stored angle and distance are used as read
            // and fin is not rebuilt.
            inicio.X = r.ReadInt32();
            inicio.Y = r.ReadInt32();
            fin.X = r.ReadInt32();
            fin.Y = r.ReadInt32();
            angulo = r.ReadDouble();
            distancia = r.ReadDouble();
            estaLinkeado = r.ReadBoolean();
            linkeadoAInicio = r.ReadBoolean();
            idLink = (idl)r.ReadInt32();
            id = (idl)r.ReadInt32();
            tieneImagenAsignada = r.ReadBoolean();
            longitudLockeada = r.ReadBoolean();
            imagenOffsetXY.X = r.ReadInt32();
            imagenOffsetXY.Y = r.ReadInt32();
            imagenOffsetAngulo = r.ReadDouble();
            // The string read here is not kept; reading it still advances the stream so that
            // zOrder is read from the right position.
            r.ReadString();
            zOrder = r.ReadDouble();
            referencePoint.X = r.ReadInt32();
            referencePoint.Y = r.ReadInt32();
            Contenido = (TipoDeContenido)r.ReadInt32();
            NombreDeSpriteCargada = r.ReadInt32();
            NombreDeAnimacionCargada =  r.ReadInt32();
            ScaleXImagen = r.ReadDouble();
            ScaleYImagen = r.ReadDouble();
            InvertirContenidoH = r.ReadBoolean();
            Opacity = r.ReadDouble();
            CurrentFrame = r.ReadDouble();
            AnimLoopPlay = r.ReadBoolean();
            AnimPlaySpeed = r.ReadDouble();
            UsarAnguloDelPadre = r.ReadBoolean();
            DrawInAdditive = r.ReadBoolean();
            Atenuacion = r.ReadDouble();
            AtenuacionInversa = r.ReadBoolean();
        }
        /// <summary>
        /// Reads key=value lines until the one whose trimmed, upper-cased text is &lt;/LINEA&gt;.
        /// Keys are matched without regard to case, and unknown keys, including the &lt;LINEA&gt;
        /// header, are skipped.
        /// </summary>
        public void ReadInfoFromFile(StreamReader r)
        {
            // en-US parsing uses '.' as the decimal separator, matching the invariant-culture
            // output of WriteInfoInFile.
            CultureInfo culture = new CultureInfo("en-US");
            char[] ch = new char[1];
            ch[0] = '=';
            string[] parts;
            string s = "";
            do
            {
                // If the stream ends before </LINEA>, it returns with only the fields read so far
                // changed.
                if (r.EndOfStream)
                {
                    return;
                }
                s = r.ReadLine();
                // Splits on '='. A known key with no value leaves parts of length 1, so parts[1]
                // throws IndexOutOfRangeException for every key except nombrelineaquelinkea, which
                // checks the length.
                parts = s.Split(ch);
                if (parts.Length == 0)
                {
                    parts = new string[1];
                    parts[0] = "";
                }
                // Malformed numbers or booleans make the Parse calls throw FormatException and
                // stop the read partway.
                switch (parts[0].ToLower())
                {
                    case "iniciox":
                        inicio.X = Int32.Parse(parts[1]);
                        break;
                    case "inicioy":
                        inicio.Y = Int32.Parse(parts[1], culture);
                        break;
                    case "finx":
                        fin.X = Int32.Parse(parts[1], culture);
                        break;
                    case "finy":
                        fin.Y = Int32.Parse(parts[1], culture);
                        break;
                    case "angulo":
                        // Angulo and Distancia are set through their properties, so each rebuilds
                        // fin from inicio. Because the writer puts these keys after FinX and FinY,
                        // the loaded fin is the polar result, not the saved coordinates.
                        Angulo = Double.Parse(parts[1], culture);
                        break;
                    case "distancia":
                        Distancia = Double.Parse(parts[1], culture);
                        break;
                    case "estalinkeado":
                        estaLinkeado = Boolean.Parse(parts[1]);
                        break;
                    case "linkeadoalinicio":
                        linkeadoAInicio = Boolean.Parse(parts[1]);
                        break;
                    case "nombrelineaquelinkea":
                        // An empty value after '=' is skipped here and leaves the current name in
                        // place.
                        if (parts.Length > 1)
                        {
                            nombreLineaQueLinkea = Int32.Parse(parts[1].ToUpper().Trim());
                        }
                        break;
                    case "nombredeestalinea":
                        // Unlike the key above, this one requires a value.
                        nombreDeEstaLinea = Int32.Parse(parts[1].ToUpper().Trim());
                        break;
                    case "tieneimagenasignada":
                        tieneImagenAsignada = Boolean.Parse(parts[1]);
                        break;
                    case "longitudlockeada":
                        longitudLockeada = Boolean.Parse(parts[1]);
                        break;
                    case "imagenoffsetx":
                        imagenOffsetXY.X = Int32.Parse(parts[1], culture);
                        break;
                    case "imagenoffsety":
                        imagenOffsetXY.Y = Int32.Parse(parts[1], culture);
                        break;
                    case "imagenoffsetangulo":
                        imagenOffsetAngulo = Double.Parse(parts[1], culture);
                        break;
                    case "referencepointx":
                        referencePoint.X = Int32.Parse(parts[1], culture);
                        break;
                    case "referencepointy":
                        referencePoint.Y = Int32.Parse(parts[1], culture);
                        break;
                    // The name must match exactly and is case-sensitive; any other text leaves
                    // Contenido as it was.
                    case "contenido":
                        switch (parts[1])
                        {
                            case "Ninguno":
                                Contenido = TipoDeContenido.Ninguno;
                                break;
                            case "Sprite":
                                Contenido = TipoDeContenido.Sprite;
                                break;
                            case "SpriteAnim":
                                Contenido = TipoDeContenido.SpriteAnim;
                                break;
                        }
                        break;
                    case "nombredespritecargada":
                        break;
                    case "nombredeanimacioncargada":
                        break;
                    case "scaleximagen":
                        ScaleXImagen = Double.Parse(parts[1], culture);
                        break;
                    case "scaleyimagen":
                        ScaleYImagen = Double.Parse(parts[1], culture);
                        break;
                    case "invertircontenidoh":
                        InvertirContenidoH = Boolean.Parse(parts[1]);
                        break;
                    case "opacity":
                        Opacity = Double.Parse(parts[1], culture);
                        break;
                    case "zorder":
                        zOrder = Double.Parse(parts[1], culture);
                        break;
                    case "currentframe":
                        CurrentFrame = Double.Parse(parts[1], culture);
                        break;
                    case "animloopplay":
                        AnimLoopPlay = Boolean.Parse(parts[1]);
                        break;
                    case "animplayspeed":
                        AnimPlaySpeed = Double.Parse(parts[1], culture);
                        break;
                    case "usarangulodelpadre":
                        UsarAnguloDelPadre = Boolean.Parse(parts[1]);
                        break;
                    case "drawinadditive":
                        DrawInAdditive = Boolean.Parse(parts[1]);
                        break;
                    case "atenuacion":
                        Atenuacion = Double.Parse(parts[1], culture);
                        break;
                    case "atenuacioninversa":
                        AtenuacionInversa = Boolean.Parse(parts[1]);
                        break;
                }
            } while (s.Trim().ToUpper() != "</LINEA>");
        }
        /// <summary>
        /// No range check: the value is stored exactly as given.
        /// </summary>
        public double Opacity
        {
            get { return m_opacity; }
            set { m_opacity = value; }
        }  
        /// <summary>
        /// Setting the start recomputes length and angle from the current fin, so the end stays put
        /// and the segment pivots around it.
        /// </summary>
        public Point Inicio
        {
            get { return inicio; }
            set
            {
                inicio = value;
                distancia = GetDistance();
                angulo = GetAngleRadians();
            }
        }
        /// <summary>
        /// Setting the end recomputes length and angle; inicio stays fixed.
        /// </summary>
        public Point Fin
        {
            get { return fin; }
            set
            {
                fin = value;
                distancia = GetDistance();
                angulo = GetAngleRadians();
            }
        }
        /// <summary>
        /// Setting the length keeps inicio and the angle and moves fin through RecalcularPuntos.
        /// </summary>
        public double Distancia 
        { 
            get { return distancia; }
            set
            {
                distancia = value;
                RecalcularPuntos();
            }
        }
        /// <summary>
        /// Setting the angle, in radians, keeps inicio and the length and swings fin around inicio.
        /// </summary>
        public double Angulo
        {
            get { return angulo; }
            set
            {
                angulo = value;
                RecalcularPuntos();
            }
        }
        /// <summary>
        /// Degree view of angulo: setting 90 stores π/2 and moves fin; reading returns
        /// angulo·180/π.
        /// </summary>
        public double AnguloGrad
        {
            get { return angulo * 180 / Math.PI; }
            set
            {
                angulo = value * Math.PI / 180;
                RecalcularPuntos();
            }
        }        
        /// <summary>
        /// Static form of the instance angle method for any two points: angle of P1→P2 in [0, 2π),
        /// with equal points giving 0.
        /// </summary>
        public static double GetAngleRadians(Point P1, Point P2)
        {
            double angulo;
            if (P1.X == P2.X)
            {
                if (P1.Y > P2.Y)
                {
                    angulo = 3 * Math.PI / 2;
                    return angulo;
                }
                else if (P1.Y < P2.Y)
                {
                    angulo = Math.PI / 2;
                    return angulo;
                }
                else
                {
                    angulo = 0;
                    return angulo;

                }
            }
            angulo = Math.Atan((double)(P2.Y - P1.Y) / (double)(P2.X - P1.X));
            if (P2.X < P1.X)
            {
                if (P2.Y > P1.Y)
                {
                    angulo += Math.PI;
                    return angulo;
                }
                else if (P2.Y < P1.Y)
                {
                    angulo += Math.PI;
                    return angulo;
                }
                else
                {
                    angulo = Math.PI;
                    return angulo;
                }

            }

            if (P2.Y > P1.Y)
            {
                return angulo;
            }
            else if (P2.Y < P1.Y)
            {
                angulo += (2 * Math.PI);
                return angulo;
            }
            else
            {
                angulo = 0;
                return angulo;
            }
        }
        /// <summary>
        /// Same quadrant logic for Vector2. The vertical test uses exact float equality, so a
        /// nearly vertical pair takes the Atan path.
        /// </summary>
        public static double GetAngleRadians(Vector2 V1, Vector2 V2)
        {
            double angulo;
            if (V1.X == V2.X)
            {
                if (V1.Y > V2.Y)
                {
                    angulo = 3 * Math.PI / 2;
                    return angulo;
                }
                else if (V1.Y < V2.Y)
                {
                    angulo = Math.PI / 2;
                    return angulo;
                }
                else
                {
                    angulo = 0;
                    return angulo;

                }
            }
            angulo = Math.Atan((double)(V2.Y - V1.Y) / (double)(V2.X - V1.X));
            if (V2.X < V1.X)
            {
                if (V2.Y > V1.Y)
                {
                    angulo += Math.PI;
                    return angulo;
                }
                else if (V2.Y < V1.Y)
                {
                    angulo += Math.PI;
                    return angulo;
                }
                else
                {
                    angulo = Math.PI;
                    return angulo;
                }

            }

            if (V2.Y > V1.Y)
            {
                return angulo;
            }
            else if (V2.Y < V1.Y)
            {
                angulo += (2 * Math.PI);
                return angulo;
            }
            else
            {
                angulo = 0;
                return angulo;
            }
        }
        /// <summary>
        /// Same angle as GetAngleRadians, converted to degrees in [0, 360): (0,0)→(0,-5) gives 270
        /// and (0,0)→(-5,0) gives 180.
        /// </summary>
        public static double GetAngleGrad(Point P1, Point P2)
        {
            double angulo;
            if (P1.X == P2.X)
            {
                if (P1.Y > P2.Y)
                {
                    angulo = 3 * Math.PI / 2;
                    return angulo * 180 / Math.PI;
                }
                else if (P1.Y < P2.Y)
                {
                    angulo = Math.PI / 2;
                    return angulo * 180 / Math.PI;
                }
                else
                {
                    // A zero angle needs no conversion, so it is returned as is.
                    angulo = 0;
                    return angulo;

                }
            }
            angulo = Math.Atan((double)(P2.Y - P1.Y) / (double)(P2.X - P1.X));
            if (P2.X < P1.X)
            {
                if (P2.Y > P1.Y)
                {
                    angulo += Math.PI;
                    return angulo * 180 / Math.PI;
                }
                else if (P2.Y < P1.Y)
                {
                    angulo += Math.PI;
                    return angulo * 180 / Math.PI;
                }
                else
                {
                    angulo = Math.PI;
                    return angulo * 180 / Math.PI;
                }

            }

            if (P2.Y > P1.Y)
            {
                return angulo * 180 / Math.PI;
            }
            else if (P2.Y < P1.Y)
            {
                angulo += (2 * Math.PI);
                return angulo * 180 / Math.PI;
            }
            else
            {
                angulo = 0;
                return angulo;
            }
        }
        /// <summary>
        /// Vector2 counterpart of the degree version, with the same exact float comparisons.
        /// </summary>
        public static double GetAngleGrad(Vector2 V1, Vector2 V2)
        {
            double angulo;
            if (V1.X == V2.X)
            {
                if (V1.Y > V2.Y)
                {
                    angulo = 3 * Math.PI / 2;
                    return angulo * 180 / Math.PI;
                }
                else if (V1.Y < V2.Y)
                {
                    angulo = Math.PI / 2;
                    return angulo * 180 / Math.PI;
                }
                else
                {
                    angulo = 0;
                    return angulo;

                }
            }
            angulo = Math.Atan((double)(V2.Y - V1.Y) / (double)(V2.X - V1.X));
            if (V2.X < V1.X)
            {
                if (V2.Y > V1.Y)
                {
                    angulo += Math.PI;
                    return angulo * 180 / Math.PI;
                }
                else if (V2.Y < V1.Y)
                {
                    angulo += Math.PI;
                    return angulo * 180 / Math.PI;
                }
                else
                {
                    angulo = Math.PI;
                    return angulo * 180 / Math.PI;
                }

            }

            if (V2.Y > V1.Y)
            {
                return angulo * 180 / Math.PI;
            }
            else if (V2.Y < V1.Y)
            {
                angulo += (2 * Math.PI);
                return angulo * 180 / Math.PI;
            }
            else
            {
                angulo = 0;
                return angulo;
            }
        }
        
        /// <summary>
        /// Only reassigns the pivot on every non-null line without moving it;
        /// MoveWithReferencePoint instead moves the lines along with the pivot.
        /// </summary>
        public static void NewReferencePointPosition(Point newRefPos, List<Linea> lineas)
        {
            foreach (Linea l in lineas)
            {
                if (l != null)
                {
                    l.referencePoint = newRefPos;
                }
            }
        }        
        /// <summary>
        /// Writes inicio + distancia·(cos, sin) into fin, truncating each coordinate to int; inicio
        /// is not changed.
        /// </summary>
        public static void CalcularPuntosEnBaseAAnguloYDistancia(double angulo, double distancia, Point inicio, ref Point fin)
        {
            fin.X = (int)(Math.Cos(Convert.ToDouble(angulo)) * distancia + inicio.X);
            fin.Y = (int)(Math.Sin(Convert.ToDouble(angulo)) * distancia + inicio.Y);
        }
        /// <summary>
        /// Shifts every non-null line by the offset between its own stored pivot and newRefPos,
        /// then stores newRefPos as its pivot.
        /// </summary>
        public static void MoveWithReferencePoint(Point newRefPos, List<Linea> lineas)
        {
            foreach (Linea l in lineas)
            {
                if (l != null)
                {
                    l.RefPointPosChanged(newRefPos);
                }
            }
        }
        /// <summary>
        /// Deep copy through GetCopy. Null entries are dropped, so the result can be shorter than
        /// the input and later indices shift down.
        /// </summary>
        public static List<Linea> CopiarListaDeLinas(List<Linea> LineasACopiar)
        {
            List<Linea> lineas = new List<Linea>();
            foreach (Linea l in LineasACopiar)
            {
                if (l != null)
                {
                    lineas.Add(l.GetCopy());
                }
            }
            return lineas;
        }

        /// <summary>
        /// Distance from punto to the segment. A vertical or horizontal segment takes the distance
        /// to its infinite line on one axis. Otherwise it takes the perpendicular distance when
        /// punto lies in the channel between the perpendiculars at the ends, and the distance to
        /// the nearer endpoint when it does not.
        /// </summary>
        public static double GetDistanceFromPointToLine(Point punto, Point lineaP1, Point lineaP2)
        {
            // These two cases ignore where the endpoints are: a vertical segment at X 5 reports 3
            // for a point at X 8 even if that point is far beyond either end.
            if(lineaP1.X == lineaP2.X){
                return Convert.ToDouble(Math.Abs(punto.X - lineaP2.X));
            }
            if(lineaP1.Y == lineaP2.Y){
                return Convert.ToDouble(Math.Abs(punto.Y - lineaP2.Y));
            }
            if (DoesPointIsInsideLinePerpendicularChannel(punto, lineaP1, lineaP2))
            {
                // The line is written as a·x + y + c = 0 with a = -slope and c = -a·x1 - y1. For
                // (0,0)→(4,4) and point (0,4) that is -x + y = 0, giving |4|/√2 ≈ 2.83.
                double a = -1*((double)(lineaP2.Y - lineaP1.Y) / (double)(lineaP2.X - lineaP1.X));
                double b = 1;
                double c = lineaP1.X * -a - lineaP1.Y;
                double d = Math.Abs((a * punto.X + b * punto.Y + c) / Math.Sqrt(a * a + b * b));
                return d;
            }else if(Math.Abs(punto.X - lineaP1.X) + Math.Abs(punto.Y - lineaP1.Y) <= Math.Abs(punto.X - lineaP2.X) + Math.Abs(punto.Y - lineaP2.Y))
            {
                return Convert.ToDouble(GetDistance(punto, lineaP1));
            }else{
                return Convert.ToDouble(GetDistance(punto, lineaP2));
            }
        }

        /// <summary>
        /// Builds the perpendicular to l1→l2 through the endpoint with smaller X (flag true) or
        /// larger X (flag false). It returns true when p lies strictly to the left of that
        /// perpendicular, i.e. the perpendicular's X at p.Y is greater than p.X.
        /// </summary>
        public static Boolean DoesPointIsLeftToPerpendicularLine(Point p, Point l1, Point l2, bool PerpendicularPasaPorPuntoMasIzquerdo)
        {
            // Vertical segment: true when p.X is at or left of the segment's X; horizontal
            // segment: always false.
            if (l1.X == l2.X)
            {
                if (p.X <= l1.X)
                {
                    return true;
                }
                return false;
            }
            if (l1.Y == l2.Y)
            {
                return false;
            }
            double a = ((double)(l2.Y - l1.Y) / (double)(l2.X - l1.X))
            ;
            // Negative reciprocal of the segment's slope gives the perpendicular's slope; the
            // horizontal case above keeps this from dividing by zero.
            a = -1 / a;
            Point lref;
            // The flag picks the leftmost or rightmost endpoint whichever order l1 and l2 come in.
            if (l1.X <= l2.X)
            {
                if (PerpendicularPasaPorPuntoMasIzquerdo)
                {
                    lref = l1;
                }
                else
                {
                    lref = l2;
                }
            }
            else
            {
                if (PerpendicularPasaPorPuntoMasIzquerdo)
                {
                    lref = l2;
                }
                else
                {
                    lref = l1;
                }
            }
            double b = lref.Y - a * lref.X;
            // Solves the perpendicular y = a·x + b for x at p.Y and compares with p.X.
            if ((p.Y - b) / a > p.X)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the perpendicular to l1→l2 through the endpoint with smaller Y (flag true) or
        /// larger Y (flag false). It returns true when p is on or at smaller Y than that
        /// perpendicular at p.X.
        /// </summary>
        public static Boolean DoesPointIsOverToPerpendicularLine(Point p, Point l1, Point l2, bool PerpendicularPasaPorPuntoMasAlto)
        {
            // Horizontal segment: true when p.Y is at or beyond the segment's Y; vertical segment:
            // always false.
            if (l1.Y == l2.Y)
            {
                if (p.Y >= l1.Y)
                {
                    return true;
                }
                return false;
            }
            if (l1.X == l2.X)
            {
                return false;
            }
            double a = ((double)(l2.Y - l1.Y) / (double)(l2.X - l1.X));
            a = -1 / a;
            Point lref;
            // The flag picks the endpoint with smaller or larger Y whichever order l1 and l2 come
            // in.
            if (l1.Y <= l2.Y)
            {
                if (PerpendicularPasaPorPuntoMasAlto)
                {
                    lref = l1;
                }
                else
                {
                    lref = l2;
                }
            }
            else
            {
                if (PerpendicularPasaPorPuntoMasAlto)
                {
                    lref = l2;
                }
                else
                {
                    lref = l1;
                }
            }
            double b = lref.Y - a * lref.X;
            // Evaluates the perpendicular at p.X; points exactly on it count as true.
            if (a * p.X + b >= p.Y)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as the perpendicular version, but against the line through l1 and l2 itself.
        /// </summary>
        public static Boolean DoesPointIsLeftToLineFunction(Point p, Point l1, Point l2)
        {
            if (l1.X == l2.X)
            {
                if (p.X <= l1.X)
                {
                    return true;
                }
                return false;
            }
            if (l1.Y == l2.Y)
            {
                return false;
            }
            double a = ((double)(l2.Y - l1.Y) / (double)(l2.X - l1.X));
            double b = (l1.Y - l1.X * a);
            // Solves y = a·x + b for x at p.Y; for (0,0)→(2,2) and p (0,1) that x is 1 > 0, so p
            // is left.
            if ( (p.Y - b)  / a > p.X)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when p lies on or at smaller Y than the line through l1 and l2, evaluated at p.X;
        /// horizontal segments compare Y directly and vertical ones always return false.
        /// </summary>
        public static Boolean DoesPointIsOverToLineFunction(Point p, Point l1, Point l2)
        {
            if (l1.Y == l2.Y)
            {
                if (p.Y >= l1.Y)
                {
                    return true;
                }
                return false;
            }
            if (l1.X == l2.X)
            {
                return false;
            }
            double a = ((double)(l2.Y - l1.Y) / (double)(l2.X - l1.X));
            double b = (l1.Y - l1.X * a);
            // For (0,0)→(2,2) and p (1,3): the line gives 1 at X 1, which is not ≥ 3, so false.
            if (a * p.X + b >= p.Y)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when p falls in the band swept perpendicular to the segment between its two ends,
        /// i.e. its projection lands on the segment.
        /// </summary>
        public static Boolean DoesPointIsInsideLinePerpendicularChannel(Point p, Point l1, Point l2)
        {
            int itop, ibottom, ileft, iright;
            if (l1.X >= l2.X)
            {
                ileft = l2.X;
                iright = l1.X;
            }
            else
            {
                ileft = l1.X;
                iright = l2.X; ;
            }
            if (l1.Y >= l2.Y)
            {
                itop = l2.Y;
                ibottom = l1.Y;
            }
            else
            {
                itop = l1.Y;
                ibottom = l2.Y;
            }
            // Axis-aligned segments need no perpendiculars: the band is just the segment's Y range
            // (vertical) or X range (horizontal), ends included.
            if (l1.X == l2.X)
            {
                if (p.Y >= itop && p.Y <= ibottom)
                {
                    return true;
                }
                return false;
            }
            if (l1.Y == l2.Y)
            {
                if (p.X >= ileft && p.X <= iright)
                {
                    return true;
                }
                return false;
            }
            // Inside means not on or before the perpendicular through the smaller-Y end, but on or
            // before the one through the larger-Y end. For (0,0)→(4,4) and p (0,4): the first
            // perpendicular gives 0 (not ≥ 4) and the second gives 8 (≥ 4), so p is inside.
            if(!DoesPointIsOverToPerpendicularLine(p,l1,l2,true) && DoesPointIsOverToPerpendicularLine(p, l1, l2, false))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Intersects segments p1→p2 and q1→q2, returning the crossing in X/Y. It rejects on the
        /// bounding rectangles first, then solves the two line equations and checks the result
        /// against those rectangles. X and Y stay 0 on the early rejections.
        /// </summary>
        public static Boolean DoesLinesIntersectAndReturnIntersection(Point p1, Point p2, Point q1, Point q2, out double X, out double Y)
        {
            X = 0;
            Y = 0;

            // Two vertical segments at different X, or two horizontal ones at different Y, can
            // never meet.
            if (p1.X == p2.X && q1.X == q2.X)
            {
                if (p1.X != q1.X)
                {
                    return false;
                }
            }
            if (p1.Y == p2.Y && q1.Y == q2.Y)
            {
                if (p1.Y != q1.Y)
                {
                    return false;
                }
            }
            // Horizontal segments get their second Y raised by 1, so the rectangles below have a
            // height of at least 1. This changes only the local copies, since the points are
            // passed by value.
            if (q1.Y == q2.Y)
            {
                q2.Y++;
            }
            if (p1.Y == p2.Y)
            {
                p2.Y++;
            }
            
            Point plep1 = new Point(0,0),
            plep2 = new Point(0, 0),
            pleq1 = new Point(0, 0),
            pleq2 = new Point(0, 0);

            // Each segment's coordinates are sorted into a min corner (plep1/pleq1) and a max
            // corner (plep2/pleq2) for the rectangle test and the range checks.
            if (p1.X <= p2.X)
            {
                plep1.X = p1.X;
                plep2.X = p2.X;
            }
            else
            {
                plep1.X = p2.X;
                plep2.X = p1.X;
            }
            if (p1.Y <= p2.Y)
            {
                plep1.Y = p1.Y;
                plep2.Y = p2.Y;
            }
            else
            {
                plep1.Y = p2.Y;
                plep2.Y = p1.Y;
            }
            if (q1.X <= q2.X)
            {
                pleq1.X = q1.X;
                pleq2.X = q2.X;
            }
            else
            {
                pleq1.X = q2.X;
                pleq2.X = q1.X;
            }
            if (q1.Y <= q2.Y)
            {
                pleq1.Y = q1.Y;
                pleq2.Y = q2.Y;
            }
            else
            {
                pleq1.Y = q2.Y;
                pleq2.Y = q1.Y;
            }

            Rectangle rect = new Rectangle(plep1.X, plep1.Y, plep2.X - plep1.X, plep2.Y - plep1.Y);
            Rectangle req = new Rectangle(pleq1.X, pleq1.Y, pleq2.X - pleq1.X, pleq2.Y - pleq1.Y);
            // Cheap rejection: segments whose bounding rectangles do not meet cannot cross.
            if (!rect.Intersects(req))
            {
                return false;
            }
            if (p1.X == p2.X && q1.Y == q2.Y)
            {
                X = p1.X;
                Y = q1.Y;
                if (X <= pleq1.X && X >= pleq2.X && Y >= plep1.Y && Y <= plep2.Y)
                {
                    return true;
                }
                return false
                ;
            }
            if (p1.Y == p2.Y && q1.X == q2.X)
            {
                X = p1.X;
                Y = q1.Y;
                if (Y >= pleq1.Y && Y <= pleq2.Y && X >= plep1.X && X <= plep2.X)
                {
                    return true;
                }
                return false;
            }
            // Each non-vertical segment becomes y = slope·x + intercept: a1/a2 for p and b1/b2 for
            // q.
            double a1, a2, b1, b2;
            GetLineFunction(p1,p2, out a1, out a2);
            GetLineFunction(q1, q2, out b1, out b2);
            // A vertical segment fixes X, and the other segment's equation supplies Y.
            if (p1.X == p2.X)
            {
                X = p1.X;
                Y = b1 * X + b2;
                if (Y >= plep1.Y && Y <= plep2.Y && X >= pleq1.X && X <= pleq2.X)
                {
                    return true;
                }
                return false;
            }
            if (q1.X == q2.X)
            {
                X = q1.X;
                Y = a1 * X + a2;
                if (Y >= pleq1.Y && Y <= pleq2.Y && X >= plep1.X && X <= plep2.X)
                {
                    return true;
                }
                return false;
            }
            // Equating the two lines gives X = (a2 - b2) / (b1 - a1). For (0,0)→(4,4) and
            // (0,4)→(4,0), X = (0 - 4)/(-1 - 1) = 2 and Y = 2, inside both ranges, so true.
            // Parallel lines divide by zero and give infinite or NaN values that fail every range
            // check.
            X = (a2- b2) / (b1 - a1);
            Y = X*a1 + a2;
            if (Y >= pleq1.Y && Y <= pleq2.Y && X >= plep1.X && X <= plep2.X)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Slope a and intercept c of the line through two points; returns false with both left at
        /// 0 for a vertical pair, and slope 0 with c = Y for a horizontal one.
        /// </summary>
        public static Boolean GetLineFunction(Point p1, Point p2, out double a, out double c)
        {
            a = 0;
            c = 0;

            if (p1.X == p2.X)
            {
                return false;
            }
            if (p1.Y == p2.Y)
            {
                a = 0;
                c = p1.Y;
                return true;
            }
            a = (double)(p2.Y - p1.Y) / (double)(p2.X - p1.X);
            c = p1.Y - p1.X * a;
            return true;
        }
        
        /// <summary>
        /// Intersects segment l1→l2 with a circle. The points l1 + t·dv are solved against |P - C|²
        /// = radio², which is a quadratic in t. p1 and p2 get both crossings of the infinite line
        /// whenever it touches the circle, even if the method returns false.
        /// </summary>
        public static bool DoesLineIntersectCircle(Vector2 l1, Vector2 l2, Vector2 C, float radio, out Vector2 p1, out Vector2 p2)
        {
            p1 = new Vector2();
            p2 = new Vector2();

            //Calculos para determinar si la linea intersecta con el circulo
            Vector2 dv = new Vector2(l2.X - l1.X, l2.Y - l1.Y);
            Vector2 df = new Vector2(l1.X - C.X, l1.Y - C.Y);

            // Quadratic coefficients: a = |dv|², b = 2·(df·dv), c = |df|² - radio², with df
            // running from the center to l1.
            float a = dv.X * dv.X + dv.Y * dv.Y;
            float b = 2 * (df.X * dv.X + df.Y * dv.Y);
            float c = df.X * df.X + df.Y * df.Y - radio * radio;

            float discriminante = b * b - 4 * a * c;

            // A negative discriminant means the infinite line misses the circle, so p1 and p2 stay
            // at zero.
            if (discriminante < 0)
            {
                return false;
            }
            discriminante = (float)Math.Sqrt(discriminante);
            // t1 is the larger root, the crossing farther along l1→l2. Example: (0,0)→(10,0) with
            // center (5,0) and radius 2 gives a 100, b -100, c 21, a root of the discriminant of
            // 40, t1 0.7 and t2 0.3, so p1 (7,0) and p2 (3,0).
            float t1 = (-b + discriminante) / (2 * a);
            float t2 = (-b - discriminante) / (2 * a);

            p1 = dv * t1 + l1;
            p2 = dv * t2 + l1;
            
            // Only the farther crossing decides the result: true when it lies on the segment, t1
            // in [0,1], whatever t2 is.
            return t1 >= 0 && t1 <= 1;
        }
        /// <summary>
        /// Squared distance without the square root; it is enough for comparing distances: (0,0)
        /// and (3,4) give 25.
        /// </summary>
        public static float CuadraticDistance(Vector2 v1, Vector2 v2)
        {
            float dx = v2.X - v1.X;
            float dy = v2.Y - v1.Y;
            return dx*dx + dy*dy;
        }
        /// <summary>
        /// Returns the cached rectangle; call ActualizarBoundBox first if the endpoints may have
        /// moved.
        /// </summary>
        public Rectangle BoundBox
        {
            get { return _boundBox; }
        }
        /// <summary>
        /// Min corner plus absolute extents of the segment. A horizontal or vertical segment yields
        /// a zero height or width: (5,2)→(1,2) gives X 1, Y 2, width 4, height 0.
        /// </summary>
        public void ActualizarBoundBox()
        {
            if (inicio.X > fin.X)
            {
                _boundBox.X = fin.X;               
            }
            else
            {
                _boundBox.X = inicio.X;              
            }
            if (inicio.Y > fin.Y)
            {
                _boundBox.Y = fin.Y;               
            }
            else
            {
                _boundBox.Y = inicio.Y;                
            }
            _boundBox.Height = Math.Abs(inicio.Y - fin.Y);
            _boundBox.Width = Math.Abs(inicio.X - fin.X);
        }
        /// <summary>
        /// Tests this segment against a Piso.Segmento using its BoundBox, P1 and P2. IntesectPoint
        /// stays (0,0) when there is no hit.
        /// </summary>
        public bool DoesIntersectPiso(Piso.Segmento s, out Point IntesectPoint)
        {
            IntesectPoint = new Point();
            // The cache is refreshed here so the rectangle test uses the current endpoints.
            ActualizarBoundBox();
            if (_boundBox.Intersects(s.BoundBox))
            {
                double x, y;
                if (!DoesLinesIntersectAndReturnIntersection(inicio, fin, s.P1, s.P2, out x, out y))
                {
                    return false;
                }
                // The exact crossing is truncated toward zero into integer coordinates.
                IntesectPoint.X = (int)x;
                IntesectPoint.Y = (int)y;
                return true;
            }
            return false;
        }
    }
}
