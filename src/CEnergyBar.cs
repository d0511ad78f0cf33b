/*
 * Draws an energy meter through the Character held in CharBarra: each Draw call pushes this bar's
 * position, sequence and moving line onto that character's sequence player, jumps to a frame
 * chosen from Energy, and then draws it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XnaAnimationCreator
{
    public class CEnergyBar
    {
        private double _energy = 100.0;
        private ids _secuencia = ids.NINGUNO;
        private idl _lineaMovil = idl.NINGUNO;
        private Character _charBarra;

        public ids Secuencia { get { return _secuencia; } set { _secuencia = value; } }
        public double Energy { get { return _energy; } set { _energy = value; } }
        public Point Position = new Point();
        public Character CharBarra { get { return _charBarra; } set { _charBarra = value; } }
        public idl LineaMovil { get { return _lineaMovil; } set { _lineaMovil = value; } }

        public void Draw(SpriteBatch spriteBatch)
        {
            this.CharBarra.Scroll = new Point(0, 0);
            this.CharBarra.Position = this.Position;
            this.CharBarra.SecuenciaPlayer.NombreDeSecActual = this._secuencia;
            this.CharBarra.SecuenciaPlayer.LineaBarra = this.LineaMovil;
            // The frame is 100 minus the energy truncated to an int, so the starting value of 100
            // shows frame 0 and 72.9 shows frame 28; CharBarra must be set before the first Draw.
            this.CharBarra.SecuenciaPlayer.GoToFrameNumber(100 - (int)this.Energy);
            this.CharBarra.Draw(spriteBatch);
        }
    }
}
