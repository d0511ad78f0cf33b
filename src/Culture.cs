/*
 * Get returns a new es-AR CultureInfo each time it is read.
 */
using System.Globalization;

namespace XnaAnimationCreator
{
    public class Culture
    {
		public static CultureInfo Get {
			get {
				return new System.Globalization.CultureInfo("es-AR");
			}
		}
    }
}
