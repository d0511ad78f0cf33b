/*
 * Describes one sprite cut from a named image: a source rectangle inside a texture fetched through
 * the attached PaletaDeSprites, plus scale, angle, opacity and frame-timing data. Draw and HitTest
 * both look the texture up by NombreDeImagen in that palette, so a palette must be attached before
 * either one is useful.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class SpriteClass
    {
        /// <summary>
        /// The angle is stored only in radians; AngleGra converts on each access, so setting 90
        /// stores π/2.
        /// </summary>
        private double m_angleRad = 0;

        Textura _textura;
        public Textura Textura
        {
            get { return _textura; }
            set { _textura = value; }
        }
        public PaletaDeSpritesClass PaletaDeSprites { get; set; }

        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public string NombreDeImagen { get { return m_nombreDeImagen; } set { m_nombreDeImagen = value; } }
        public string Categoria { get { return m_categoria; } set { m_categoria = value; } }
        public string PathToImagen { get; set; }
        public Rectangle SourceRect { get; set; }
        public string NombreDeSprite { get { return m_nombreDeSprite; } set { m_nombreDeSprite = value; } }
        public double Opacity { get; set; }
        public double AngleGra { get { return m_angleRad * 180 / Math.PI; } set { m_angleRad = value * Math.PI / 180; } }
        public double AngleRad { get { return m_angleRad; } set { m_angleRad = value; } }
        public double HowManyFramesToTheNext { get; set; }
        public string KeyFrameLabel { get { return m_label; } set { m_label = value; } }
        public Point OffsetPosition { get; set; }

        private string m_nombreDeImagen = "";
        private string m_nombreDeSprite = "";
        private string m_label = "";
        private string m_categoria = "";

        public SpriteClass()
        {
            m_nombreDeImagen = "";
            m_nombreDeSprite = "";
            PathToImagen = "";
            m_label = "";
            m_angleRad = 0;
            ScaleX = 1;
            ScaleY = 1;
            Opacity = 1;
            m_angleRad = 0;
            HowManyFramesToTheNext = 1;         
            SourceRect = new Rectangle(0, 0, 0, 0);
            OffsetPosition = new Point(0, 0);
            PaletaDeSprites = null;
        }
        /// <summary>
        /// Copies the naming, rectangle, label, angle, scale, opacity and timing values; Textura,
        /// PaletaDeSprites, Categoria and OffsetPosition keep their constructor defaults, so the
        /// copy needs a palette before Draw.
        /// </summary>
        public SpriteClass GetCopy()
        {
            SpriteClass newSp = new SpriteClass();
            newSp.NombreDeImagen = this.m_nombreDeImagen;
            newSp.NombreDeSprite = this.NombreDeSprite;
            newSp.PathToImagen = this.PathToImagen;
            newSp.SourceRect = this.SourceRect;
            newSp.KeyFrameLabel = KeyFrameLabel;
            newSp.AngleRad = this.m_angleRad;
            newSp.ScaleX = ScaleX;
            newSp.ScaleY = ScaleY;
            newSp.Opacity = this.Opacity;
            newSp.HowManyFramesToTheNext = this.HowManyFramesToTheNext;
            return newSp;
        }
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Vector2 position, bool centered,Color color)
        {
            // Without a palette there is no texture to draw from, so Draw throws instead of
            // skipping.
            if (PaletaDeSprites == null)
            {
                throw new Exception("no se pudede dibujar el esprite por que no se encontro la paleta de esprites");
            }
            if (centered)
            {
                // Centering shifts by half the source size using integer division, so a width of
                // 33 moves the position left by 16.
                position.X -= SourceRect.Width / 2;
                position.Y -= SourceRect.Height / 2;
            }
          
                // Only the position, source rectangle and color are passed to SpriteBatch.Draw.
                spriteBatch.Draw(PaletaDeSprites.Imagenes.GetTextura(NombreDeImagen).Textura2D, position, 
                    new Rectangle(this.SourceRect.X, this.SourceRect.Y, this.SourceRect.Width, this.SourceRect.Height), color);
           
        }

        /// <summary>
        /// hitPos is relative to the sprite's top-left corner; the result is true when the texel
        /// there is not fully transparent.
        /// </summary>
        public bool HitTest(Vector2 hitPos)
        {
           
            if (PaletaDeSprites == null)
            {
                return false;
            }
            // Points outside the source rectangle's size miss without reading the texture.
            if (hitPos.X < 0 || hitPos.Y < 0 || hitPos.X >= SourceRect.Width || hitPos.Y >= SourceRect.Height)
            {
                return false;
            }
            // Shifts into texture coordinates, so SourceRect at (64, 0) with hitPos (5, 10) reads
            // texel (69, 10).
            hitPos.X += SourceRect.X;
            hitPos.Y += SourceRect.Y;
            Color[] cs = new Color[1];
            // Reads a single pixel from the texture; fractional coordinates are truncated by the
            // int casts.
            PaletaDeSprites.Imagenes.GetTextura(m_nombreDeImagen).Textura2D.GetData<Microsoft.Xna.Framework.Color>(0, new Rectangle((int)(hitPos.X), (int)(hitPos.Y), 1, 1), cs,0,1);
            if (cs[0].A != 0)
            {
                return true;
            }
            return false;

        }
    }
}
