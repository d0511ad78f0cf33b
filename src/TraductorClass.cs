/*
 * Keeps a two-way map between strings, matched without regard to case, and integer ids handed out
 * in order from a counter, and can save and reload both maps. Add and ReadInfoFromFileBinary are
 * the only writers, and the lookups return -1 or null when a key is absent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
	public class TraductorClass
	{
		private int _count = 0;
		private Dictionary<string, int> _dicSI = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<int, string> _dicIS = new Dictionary<int, string>();
		public TraductorClass()
		{
		}
		/// <summary>
		/// Adding "a", "B" and then "A" returns 0, 1 and 0, since a known string keeps its id and
		/// the counter does not move.
		/// </summary>
		public int Add(string cadena)
		{
			if (_dicSI.ContainsKey(cadena))
			{
				return _dicSI[cadena];
			}
			_dicSI.Add(cadena, _count);
			_dicIS.Add(_count, cadena);
			_count++;

			return _count - 1;
		}

		public int GetId(string cadena)
		{
			if (_dicSI.ContainsKey(cadena))
			{
				return _dicSI[cadena];
			}
			return -1;
		}

		public string GetString(int id)
		{
			if (_dicIS.ContainsKey(id))
			{
				return _dicIS[id];
			}
			return null;
		}

		public bool Exists(int id)
		{
			return _dicIS.ContainsKey(id);
		}

		public bool Exists(string cadena)
		{
			return _dicSI.ContainsKey(cadena);
		}

		/// <summary>
		/// Writes the counter, then each string with its id, the layout that ReadInfoFromFileBinary
		/// reads back.
		/// </summary>
		public void WriteInfoInFileBinary(System.IO.BinaryWriter w)
		{
			w.Write(_count);
			foreach (string Nombre in _dicSI.Keys)
			{
				w.Write(Nombre);
				w.Write(_dicSI[Nombre]);
			}
		}

		/// <summary>
		/// Compares the upper-cased, trimmed name with the enum names of ids values from -1 up to
		/// 99999 and throws if none matches.
		/// </summary>
		public static XnaAnimationCreator.ids GetIds(string nombre)
		{
			nombre = nombre.ToUpper().Trim();
			for (int i = -1; i < 100000; i++)
			{
				if (((ids)i).ToString() == nombre)
				{
					return (ids)i;
				}
			}
			throw new Exception("no se pudo encontrar ids para string '" + nombre);
		}
		/// <summary>
		/// Este método lee ya los IDs también.
		/// </summary>
		/// <param name="r"></param>
		public void ReadInfoFromFileBinary(System.IO.BinaryReader r)
		{
			// Both maps are replaced by the file's pairs, and Add after a load goes on from the
			// count that was written.
			int cantidad = r.ReadInt32();
			_dicSI.Clear();
			_dicIS.Clear();
			_count = cantidad;
			for (int i = 0; i < cantidad; i++)
			{
				int idint;
				string nombre;
				nombre = r.ReadString();
				idint = r.ReadInt32();
				_dicSI.Add(nombre, idint);
				_dicIS.Add(idint, nombre);
			}
		}
	}
}
