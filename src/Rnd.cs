/*
 * Static helpers that draw random ints, booleans and doubles from one shared Random, each scaling
 * a NextDouble sample from [0, 1).
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XnaAnimationCreator
{
    public static class Rnd
    {
        static Random _rnd = new Random();

        /// <summary>
        /// Scales the sample to max - min and rounds it, so both ends are reachable but get about
        /// half the odds of inner values. For GetInt(0, 2), samples up to about 0.25 give 0, up to
        /// about 0.75 give 1, and the rest give 2.
        /// </summary>
        public static int GetInt(int min, int max)
        {
            double res = _rnd.NextDouble();

            return (min + (int)(Math.Round((max - min) * res)));
        }

        public static bool GetBinary() //True o False
        {
            double res = _rnd.NextDouble();

            // Samples of 0.5 or more give true, which splits [0, 1) in half.
            if (res >= 0.5)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static double GetDouble()
        {
            return _rnd.NextDouble();
        }

        /// <summary>
        /// Maps the sample linearly into [min, max), so max itself is never returned when min &lt;
        /// max.
        /// </summary>
        public static double GetDouble(double min, double max)
        {
            double res = _rnd.NextDouble();
            return min + ((max - min) * res);
        }
    }
}
