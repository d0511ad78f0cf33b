/*
 * Drives the rumble motors of the pad at XNAInput.PIndexOfVP1. Left and Right set one motor's
 * strength and how long it lasts, then send both strengths to the pad. The static Update takes the
 * elapsed seconds, counts the times down and zeroes each motor whose time runs out. All state is
 * static, so every Vibrator instance shares the same two motors.
 */
using Microsoft.Xna.Framework.Input;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Rumbles player one's pad, one motor per side, each until its time runs out.
    /// </summary>
    public class Vibrator
    {
        static float _izq, _der;
        static double _tIzq, _tDer;

        public void Left(double fuerza, double segundos)
        {
            _izq = (float)fuerza;
            _tIzq = segundos;
            Aplicar();
        }

        public void Right(double fuerza, double segundos)
        {
            _der = (float)fuerza;
            _tDer = segundos;
            Aplicar();
        }

        public static void Update(double segundos)
        {
            bool cambio = false;
            // A timer counts down only while it is positive: 0.5 s left and an Update of 0.6 s
            // gives -0.1, which stops that motor, and the pad is told once even if both motors
            // stop.
            if (_tIzq > 0 && (_tIzq -= segundos) <= 0) { _izq = 0; cambio = true; }
            if (_tDer > 0 && (_tDer -= segundos) <= 0) { _der = 0; cambio = true; }
            if (cambio) Aplicar();
        }

        static void Aplicar()
        {
            GamePad.SetVibration(XNAInput.PIndexOfVP1, _izq, _der);
        }
    }
}
