/*
 * Holds the stored state of one Linea as plain fields, fills them from a binary stream, and builds
 * Linea objects from them. ReadInfoFromFileBinary must run first, since it sets every field and
 * marks the line active. GetCopy then makes a new Linea from those fields on each call, so one
 * loaded LineaS can produce several separate lines.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaAnimationCreator {
    public struct LineaS {
        public idl id;
        public idl idLink;
        public bool linkeadoAInicio;
        public bool estaLinkeado;
        public Point Inicio;
        public Point Fin;
        public double Angulo;
        public double Distancia;
        public Point imagenOffsetXY;
        public double imagenOffsetAngulo;
        public bool tieneImagenAsignada;
        public bool longitudLockeada;
        public double zOrder;
        public Point referencePoint;
        public double Opacity;
        public int NombreDeSpriteCargada;
        public int NombreDeAnimacionCargada;
        public Linea.TipoDeContenido Contenido;
        public double CurrentFrame;
        public double ScaleXImagen;
        public double ScaleYImagen;
        public double AnimPlaySpeed;
        public bool InvertirContenidoH;
        public bool UsarAnguloDelPadre;
        public bool DrawInAdditive;
        public bool AtenuacionInversa;
        public double Atenuacion;
        public bool AnimLoopPlay;
        public bool Activo;

        /// <summary>
        /// Reads fields in a fixed order that must match the writer exactly: Int32 for point
        /// coordinates, ids and the two enum-like values, Double for angles, scales and timing, and
        /// Boolean for flags. Reading any field out of order shifts every later value. The stream
        /// holds no active flag, so Activo is set to true after the read.
        /// </summary>
        public void ReadInfoFromFileBinary(BinaryReader r) {
            Inicio.X = r.ReadInt32();
            Inicio.Y = r.ReadInt32();
            Fin.X = r.ReadInt32();
            Fin.Y = r.ReadInt32();
            Angulo = r.ReadDouble();
            Distancia = r.ReadDouble();
            estaLinkeado = r.ReadBoolean();
            linkeadoAInicio = r.ReadBoolean();
            // Both ids are stored as Int32 and cast to idl.
            idLink = (idl)r.ReadInt32();
            id = (idl)r.ReadInt32();
            tieneImagenAsignada = r.ReadBoolean();
            longitudLockeada = r.ReadBoolean();
            imagenOffsetXY.X = r.ReadInt32();
            imagenOffsetXY.Y = r.ReadInt32();
            imagenOffsetAngulo = r.ReadDouble();
            r.ReadString(); //nombre de la imagen, ya no la uso
            zOrder = r.ReadDouble();
            referencePoint.X = r.ReadInt32();
            referencePoint.Y = r.ReadInt32();
            Contenido = (Linea.TipoDeContenido)r.ReadInt32();
            NombreDeSpriteCargada = r.ReadInt32();
            NombreDeAnimacionCargada = r.ReadInt32();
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
            Activo = true;
        }

        /// <summary>
        /// Builds a new Linea from the start and end points, then copies the stored fields onto it.
        /// The ids are written twice, cast to int into the name fields and as idl into id and
        /// idLink. procesado starts false on every copy, and Activo is carried over as Active.
        /// </summary>
        public Linea GetCopy() {
            Linea l = new Linea(Inicio, Fin);
            l.nombreDeEstaLinea = (int)id;
            l.nombreLineaQueLinkea = (int)idLink;
            l.procesado = false;
            l.linkeadoAInicio = linkeadoAInicio;
            l.estaLinkeado = estaLinkeado;
            l.Inicio = Inicio;
            l.Fin = Fin;
            l.Angulo = Angulo;
            l.Distancia = Distancia;
            l.imagenOffsetXY = new Point(imagenOffsetXY.X, imagenOffsetXY.Y);
            l.imagenOffsetAngulo = imagenOffsetAngulo;
            l.NombreDeSpriteCargada = NombreDeSpriteCargada;
            l.tieneImagenAsignada = tieneImagenAsignada;
            l.longitudLockeada = longitudLockeada;
            l.zOrder = zOrder;
            l.referencePoint = referencePoint;
            l.Opacity = Opacity;
            l.NombreDeSpriteCargada = NombreDeSpriteCargada;
            l.NombreDeAnimacionCargada = NombreDeAnimacionCargada;
            l.Contenido = Contenido;
            l.CurrentFrame = CurrentFrame;
            l.ScaleXImagen = ScaleXImagen;
            l.ScaleYImagen = ScaleYImagen;
            l.AnimPlaySpeed = AnimPlaySpeed;
            l.AnimLoopPlay = AnimLoopPlay;
            l.InvertirContenidoH = InvertirContenidoH;
            l.UsarAnguloDelPadre = UsarAnguloDelPadre;
            l.DrawInAdditive = DrawInAdditive;
            l.id = id;
            l.idLink = idLink;
            l.Active = Activo;
            l.AtenuacionInversa = AtenuacionInversa;
            l.Atenuacion = Atenuacion;
            return l;
        }
    }
}
