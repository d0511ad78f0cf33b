using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework;


namespace XnaAnimationCreator
{
	public class ListaDeImagenes
	{
		public delegate void ImagenAgregadaDelegate(object sender, Imagen i);
		public event ImagenAgregadaDelegate ImagenAgregada;

		/// <summary>
		/// Lista de nombre de archivos referentes a las imagenes del sprite 
		/// a dibujar.
		/// </summary>
		public Dictionary<string, Imagen> m_ListaDeImagenes = new Dictionary<string, Imagen>(StringComparer.OrdinalIgnoreCase);

		public ListaDeImagenes()
		{

		}

		/// <summary>
		/// Busca una imagen por nombre
		/// </summary>
		/// <param name="Nombre"></param>
		/// <returns></returns>
		public Imagen BuscarImagenPorNombre(string Nombre)
		{
			if (m_ListaDeImagenes.Keys.Contains(Nombre))
			{
				return m_ListaDeImagenes[Nombre];
			}
			return (null);
		}

		/// <summary>
		/// Agrega una imagen nueva a la lista.
		/// </summary>
		/// <param name="img">Imagen</param>
		public void AgregarImagen(Imagen img)
		{
			// An existing name is replaced in place and does not raise ImagenAgregada; only new
			// names do.
			if (m_ListaDeImagenes.ContainsKey(img.NombreImagen))
			{
				m_ListaDeImagenes[img.NombreImagen] = img;
				return;
			}

			m_ListaDeImagenes.Add(img.NombreImagen, img);

			if (ImagenAgregada != null)
				ImagenAgregada(this, img);
		}

		/// <summary>
		/// borrar una imagen
		/// </summary>
		/// <param name="Nombre"></param>
		public void BorrarImagenPorNombre(string Nombre)
		{
			m_ListaDeImagenes.Remove(Nombre);
		}
	}

}
