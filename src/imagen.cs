/*
 * Holds an image's name and path. CargarImagenDesdeFile only checks that the path, or its bare
 * file name, exists, returning false otherwise or on any exception.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
	public class Imagen
	{
		public string NombreImagen = "";
		public string PathToImagen = "";

		public Imagen()
		{
			NombreImagen = "";
			PathToImagen = "";
		}
		public Imagen(string Nombre)
		{
			NombreImagen = Nombre;
		}
		public bool CargarImagenDesdeFile()
		{
			try
			{
				if ((File.Exists(PathToImagen) == false) && (File.Exists(Path.GetFileName(PathToImagen)) == false))
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}
	}
}
