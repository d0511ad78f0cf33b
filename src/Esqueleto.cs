/*
 * Holds a list of Linea objects and a reference point starting at the origin.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework;
namespace XnaAnimationCreator
{
	public class Esqueleto
	{
		public Esqueleto()
		{

		}
		public List<Linea> m_lineas;
		public Point m_ReferencePoint=new Point(0,0);
	}
}
