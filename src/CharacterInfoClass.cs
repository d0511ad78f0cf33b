using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace XnaAnimationCreator
{
	/// <summary>
	/// One character: its class, id, sprite palette, and animation sequences keyed by name.
	/// </summary>
	public class CharacterInfoClass
	{
		private int m_id;

		public int Id
		{
			get { return m_id; }
			set { m_id = value; }
		}
		private ids m_claseDeCharacter = ids.NINGUNO;

		public ids ClaseDeCharacter
		{
			get { return m_claseDeCharacter; }
			set { m_claseDeCharacter = value; }
		}
		private PaletaDeSpritesClass m_paleta;

		public PaletaDeSpritesClass Paleta
		{
			get { return m_paleta; }
			set { m_paleta = value; }
		}
		private Dictionary<ids, SecuenciaDeAnimacion> m_secuencias = new Dictionary<ids, SecuenciaDeAnimacion>(IDSEqualityComparer.Default);

		public Dictionary<ids, SecuenciaDeAnimacion> Secuencias
		{
			get { return m_secuencias; }
			set { m_secuencias = value; }
		}
		/// <summary>
		/// Auxiliar properties, para guardar transiciones y demás
		/// </summary>
		private Dictionary<ids, SecuenciaDeAnimacion> m_secuenciasAux = new Dictionary<ids, SecuenciaDeAnimacion>(IDSEqualityComparer.Default);

		public string SpriteFolder
		{
			get;
			set;
		}

		public CharacterInfoClass()
		{
			this.SpriteFolder = "";
		}

		public CharacterInfoClass(string spritefolder)
		{
			this.SpriteFolder = spritefolder;
		}

		private List<string> _nombresDeLineas = new List<string>();

		/// <summary>
		/// Sirve para obtener un id en string y lo convierte a entero
		/// </summary>
		/// <param name="nombre"></param>
		/// <returns></returns>
		public int ObtenerIdDeLinea(string nombre)
		{
			if (_nombresDeLineas.Contains(nombre) == false)
			{
				_nombresDeLineas.Add(nombre);
			}

			return _nombresDeLineas.IndexOf(nombre);

		}

		/// <summary>
		/// Retorna la secuencia de animación correspondiente al nombre.
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public SecuenciaDeAnimacion this[ids Name]
		{
			get
			{
				if (m_secuencias.ContainsKey(Name))
				{
					return m_secuencias[Name];
				}
				else
				{
					return null;
				}
			}
			// Assignment replaces only a sequence already present; a new name is ignored, so use
			// Add for new ones.
			set
			{
				if (m_secuencias.ContainsKey(Name))
				{
					m_secuencias[Name] = value;
				}
			}
		}
		/// <summary>
		/// Computes every frame of every sequence in advance, so playback only indexes
		/// _cuadrosPreCalculados[frame]. Uses TotalFrames as stored, so the start numbers must be
		/// current first.
		/// </summary>
		public void PrecalcularFrames()
		{
			// esto es muy útil para no pasar tanto tiempo en c# y (en xna lo es aún más si es en el pc) es por eso que 
			// se precalcula cada cuadro de cada animación
			foreach (SecuenciaDeAnimacion sec in this.m_secuencias.Values)
			{
				int FramesEncontrados = sec.TotalFrames;
				sec._cuadrosPreCalculados = new KeyFrameClass[FramesEncontrados];

				for (int i = 0; i < FramesEncontrados; i++)
				{
					Point cp = new Point(0, 0);
					double angle = 0;
					bool invertido = false;

					KeyFrameClass temp = new KeyFrameClass();
					long StartTime = Stopwatch.GetTimestamp();
					// GetFrame returns null for sequences with fewer than two keyframes, but temp
					// is still stored and filled below with only the default reference point and
					// angle.
					sec.GetFrame(i, temp, ref cp, ref angle, out invertido);
					long LastTime = Stopwatch.GetTimestamp() - StartTime;
					sec._cuadrosPreCalculados[i] = temp;
					// The blended reference point, angle and flip are kept on the frame itself,
					// since the cached frame is all that playback sees.
					temp.ReferencePointAngle = angle;
					temp.NewPosReferencePoint = cp;
					temp.InvertidoHorizontal = invertido;
					long Start_time_cl = Stopwatch.GetTimestamp();
					temp.CalcularLinkPoints();
					long Last_time_cl = Stopwatch.GetTimestamp() - Start_time_cl;
					
					long Start_time = Stopwatch.GetTimestamp();
					temp.CalcularBoundCircleRadius();
					long Last_time = Stopwatch.GetTimestamp() - Start_time;
					
					
					
					long Start_timexCB = Stopwatch.GetTimestamp();
					
					temp.CalculateBoundBox();
					long Last_timexCB = Stopwatch.GetTimestamp() - Start_timexCB;

					long Start_time2 = Stopwatch.GetTimestamp();
					temp.RecalcularHitpoints(false);
					long Last_time2 = Stopwatch.GetTimestamp() - Start_time2;
				}
			}
		}

		/// <summary>
		/// Bueno, esta función abre el archivo y lee todos los caracteres que encuentra.
		/// Retorna una cadena vacía en caso de poder abrirlo; si no, lanza una excepción.
		/// </summary>
		/// <param name="FileName"></param>
		/// <returns></returns>
		public string AbrirBinario(string FileName)
		{
			FileName = FileName.Replace('\\', '/');
			StreamReader s2 = null;
			if (File.Exists(FileName))
			{
				s2 = new StreamReader(FileName);
			}
			else
			{
				throw new Exception("Archivo no se pudo abrir el archivo " + FileName);
			}

			// The reader shares the stream of s2, so closing s2 ends the reader too. An exception
			// while reading leaves the file open.
			BinaryReader br = new BinaryReader(s2.BaseStream);
			ReadInfoFromFileBinary(br);
			s2.Close();

			return "";
		}

		/// <summary>
		/// Comprueba que el archivo se pueda abrir.
		/// Retorna una cadena vacía en caso de poder abrirlo o caso contrario un mensaje de error.
		/// </summary>
		/// <param name="FileName"></param>
		/// <returns></returns>
		public string Abrir(string FileName)
		{
			StreamReader s2 = null;
			if (File.Exists(FileName))
			{
				s2 = new StreamReader(FileName);
			}
			else
			{
				return ("Archivo no se pudo abrir");
			}

			s2.Close();

			return "";
		}

		/// <summary>
		/// Agrega una secuencia de animacion nueva al character
		/// </summary>
		/// <param name="secuencia"></param>
		public bool Add(SecuenciaDeAnimacion secuencia)
		{
			// One sequence per name: a duplicate returns false and keeps the sequence already
			// there.
			if (this.m_secuencias.ContainsKey(secuencia.NombreDeEstaSecuanciaDeAnimacion))
			{
				return false;
			}

			m_secuencias.Add(secuencia.NombreDeEstaSecuanciaDeAnimacion, secuencia);

			return true;
		}

		public TraductorClass Traductor
		{
			get
			{
				return _traductor;
			}
			set
			{
				_traductor = value;
			}
		}

		private TraductorClass _traductor = new TraductorClass();

		/// <summary>
		/// Field order follows the binary layout: class, two unused strings, id, palette name,
		/// sequences, then the name table.
		/// </summary>
		public void ReadInfoFromFileBinary(BinaryReader r)
		{
			this.Paleta = new PaletaDeSpritesClass();
			this.m_claseDeCharacter = (ids)r.ReadInt32();
			string sinUso = "";
			sinUso = r.ReadString();
			sinUso = r.ReadString();
			this.m_id = r.ReadInt32();
			// The palette loads before any sequence, because each sequence and keyframe takes this
			// palette as it reads.
			this.Paleta.CargarPaletaDeSprites(r.ReadString(), this.SpriteFolder);
			int totalciclos = r.ReadInt32();

			for (int c = 0; c < totalciclos; c++)
			{
				SecuenciaDeAnimacion sec = new SecuenciaDeAnimacion();
				sec.Traductor = this.Traductor;
				sec.PaletaDeSprites = this.Paleta;
				sec.ReadInfoFromFileBinary(r);
				// A duplicate sequence name in the file throws here, unlike Add, which returns
				// false.
				this.m_secuencias.Add(sec.NombreDeEstaSecuanciaDeAnimacion, sec);
			}
			// The name table is read last, after the sequences, even though they already hold a
			// reference to it.
			_traductor.ReadInfoFromFileBinary(r);
		}
	}
}
