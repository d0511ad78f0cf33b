/*
 * Stores one animation as an ordered list of key frames, each starting at a frame number and
 * lasting FramesEntreKeyFrames frames. It produces any in-between frame by copying a key frame and
 * blending its lines linearly toward the next one. ReadInfoFromFileBinary and
 * RefrescarCuadrosEntreSecuencia both set each key frame's start to the running sum of the lengths
 * before it, and the frame lookups rely on those starts. GetFrame works from the stored key
 * frames, while GetFrameTransition blends two frames the caller passes in. Both write into a
 * caller-supplied KeyFrameClass and end by recalculating its link points.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using System.Diagnostics;

using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
	public class SecuenciaDeAnimacion
	{
		public SecuenciaDeAnimacion()
		{
			// PaletaDeSprites and Traductor stay null until assigned, and they must be set before
			// ReadInfoFromFileBinary, which hands them to every key frame it creates.
			this.ScrollVars = new Point(200, 180);
			this.LineaEnEdicion = null;
			this.CurrentKeyFrameNumber = 0;
			this.Zoom = 100.0f;

			this.PaletaDeSprites = null;
		}

		public KeyFrameClassS this[int index]
		{
			get
			{
				return this.m_CuadrosAnimacion[index];
			}
		}

		public int Count
		{
			get
			{
				return this.m_CuadrosAnimacion.Count;
			}
		}

		public int GetIndexOf(KeyFrameClassS keyFrame)
		{
			return this.m_CuadrosAnimacion.IndexOf(keyFrame);
		}

		/// <summary>
		/// Retorna el keyframe de la secuencia que se pide (por número)
		/// </summary>
		/// <param name="nSec"></param>
		/// <returns></returns>
		public KeyFrameClassS ObtenerSecuencia(int nSec)
		{
			return this.m_CuadrosAnimacion[nSec];
		}

		/// <summary>
		/// Retorna la cantidad de frames que tiene la secuencia que se pide (por número)
		/// </summary>
		/// <param name="SecInd"></param>
		/// <returns></returns>
		public int GetFramesEntreSecuencia(int SecInd)
		{
			return this.m_CuadrosAnimacion[SecInd].FramesEntreKeyFrames;
		}

		/// <summary>
		/// Returns a new, empty dictionary on each call, keyed through IDSEqualityComparer.Default.
		/// </summary>
		public Dictionary<ids, Linea> GetCopyLineasPrincipal()
		{
            Dictionary<ids, Linea> dic = new Dictionary<ids, Linea>(IDSEqualityComparer.Default);
            return dic;
		}

		/// <summary>
		/// Retorna el valor exponencial del y del progreso
		/// esto se debe calcular así para todo cuadro de animación...
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="pow"></param>
		/// <returns></returns>

		private double CuadraticProgress(double progress, double pow, bool inverse)
		{
			// Progress is clamped to 0..1 first; for progress 0.5 and pow 2 the normal curve gives
			// 0.25 and the inverse curve gives 1 - 0.5² = 0.75.
			if (progress > 1) progress = 1;
			if (progress < 0) progress = 0;

			if (inverse)
			{
				return (1 - Math.Pow(1 - progress, pow));
			}
			else
			{
				return (Math.Pow(progress, pow));
			}
		}

		/// <summary>
		/// Fills outframe with the pose at dFrame and returns it, reporting the reference point,
		/// its angle and the flip. With fewer than two key frames, or dFrame past the total, it
		/// returns null before touching outframe, RefPoint or the angle.
		/// </summary>
		public KeyFrameClass GetFrame(double dFrame, KeyFrameClass outframe, ref Point RefPoint, ref Double anguloRefPoint, out bool InvertH)
		{
			Double progress = 0;
			int i;

			InvertH = false;

			if (m_CuadrosAnimacion.Count < 2)
			{
				return null;
			}
			if (dFrame > m_CantTotFrames)
			{
				return null;
			}

			// Find in which KeyFrame we are by start/finish frame
			long fstart = Stopwatch.GetTimestamp();
			// Stops at the first key frame whose range [start, start + length) holds dFrame; if
			// none does, i ends at Count - 1.
			for (i = 0; i < m_CuadrosAnimacion.Count - 1; i++)
			{
				if (dFrame >= m_CuadrosAnimacion[i].NumeroFrameEmpieza)
				{
					if (dFrame < m_CuadrosAnimacion[i].NumeroFrameEmpieza + m_CuadrosAnimacion[i].FramesEntreKeyFrames)
					{
						break;
					}
				}
			}
			fstart = Stopwatch.GetTimestamp() - fstart;


			// Keeps i at most Count - 2 so that key frame i + 1 always exists as the blend target:
			// with ranges 0-9, 10-19 and 20-24 and dFrame 22, the search ends at 2 and is pulled
			// back to 1.
			if (i >= m_CuadrosAnimacion.Count - 2) i = m_CuadrosAnimacion.Count - 2;
			if (i < 0) i = 0;

			KeyFrameClass ret = outframe;

			// that may take time
			long StartTimeCopy = Stopwatch.GetTimestamp();
			// The returned object is outframe itself, so each call overwrites what the previous
			// call left there.
			outframe.CopyFrom(m_CuadrosAnimacion[i]);
			long LastTimeCopy = Stopwatch.GetTimestamp() - StartTimeCopy;

			// A key frame marked for a hard cut is returned unblended, with no reference point,
			// angle or link-point update.
			if (ret.SaltoBruscoEntreCuadros == true)
			{
				return ret;
			}

			// Fraction of the segment already played: with start 10, length 10 and dFrame 12 this
			// is 0.2.
			progress = Convert.ToDouble(dFrame - m_CuadrosAnimacion[i].NumeroFrameEmpieza) / Convert.ToDouble( m_CuadrosAnimacion[i].FramesEntreKeyFrames);

			for (int k = 0; k < ret.m_Lineas.Length; k++)
			{
				Linea l = ret.m_Lineas[k];

				// A line is blended only if it is present and active here and active in key frame
				// i + 1; lines are paired by using their id as an index into m_Lineas.
				if (l == null || l.Active == false) continue;
				if (m_CuadrosAnimacion[i + 1].m_Lineas[(int)l.id].Activo == false) continue;

				LineaS l2 = m_CuadrosAnimacion[i + 1].m_Lineas[(int)l.id];

				// Each value moves as a + progress * (b - a): an angle going from 30 to 90 at
				// progress 0.25 becomes 45.
				l.Angulo = l.Angulo + progress * (l2.Angulo - l.Angulo);
				l.Distancia = l.Distancia + progress * (l2.Distancia - l.Distancia);
				l.ScaleXImagen = l.ScaleXImagen + progress * (l2.ScaleXImagen - l.ScaleXImagen);
				l.ScaleYImagen = l.ScaleYImagen + progress * (l2.ScaleYImagen - l.ScaleYImagen);
				l.Opacity = l.Opacity + progress * ((double)(l2.Opacity - l.Opacity));
				l.zOrder = l.zOrder + progress * (l2.zOrder - l.zOrder);

				// si ambas líneas tiene el mismo contenido y ese es Sprite no animado o Sprite Animado
				// entonces se puede interpolar
				if (
					((l.Contenido == l2.Contenido)
					&&
					(l.Contenido == Linea.TipoDeContenido.Sprite)
					&&
					(l.NombreDeSpriteCargada == l2.NombreDeSpriteCargada))
					||
					((l.Contenido == l2.Contenido)
					&&
					(l.Contenido == Linea.TipoDeContenido.SpriteAnim)
					&&
					(l.NombreDeAnimacionCargada == l2.NombreDeAnimacionCargada))
					)
				{
					// Offsets and reference point are blended only when both key frames show the
					// same sprite or the same animation; otherwise the values copied from key
					// frame i stay.
					l.imagenOffsetAngulo = l.imagenOffsetAngulo + progress * (l2.imagenOffsetAngulo - l.imagenOffsetAngulo);
					l.imagenOffsetXY.X = (int)(l.imagenOffsetXY.X + progress * (l2.imagenOffsetXY.X -
						l.imagenOffsetXY.X));
					l.imagenOffsetXY.Y = (int)(l.imagenOffsetXY.Y + progress * (l2.imagenOffsetXY.Y -
						l.imagenOffsetXY.Y));

					l.referencePoint.X = (int)(l.referencePoint.X + progress * (l2.referencePoint.X - l.referencePoint.X));
					l.referencePoint.Y = (int)(l.referencePoint.Y + progress * (l2.referencePoint.Y - l.referencePoint.Y));

					if (l.Contenido == Linea.TipoDeContenido.SpriteAnim)
					{
						// A non-looping animation moves its current frame linearly between the two
						// key frames' values.
						if (l.AnimLoopPlay == false)
						{

							l.CurrentFrame = l.CurrentFrame + progress * (l2.CurrentFrame - l.CurrentFrame);
						}
						else
						{
							// For a looping animation, the walk goes back while the previous key
							// frame shows the same looping animation on an active line, stopping
							// at the first key frame of that unbroken run.
							int indexOfKeyframeWithAnimation = i;
							int totalAccumFrames = 0;
							bool again = false;
							do
							{
								again = false;
								if (indexOfKeyframeWithAnimation > 0 &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].Activo &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].Contenido == Linea.TipoDeContenido.SpriteAnim &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].NombreDeAnimacionCargada ==l.NombreDeAnimacionCargada &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].AnimLoopPlay)
								{
									indexOfKeyframeWithAnimation--;
									again = true;
								}
							} while (again);

							// The summed lengths before that key frame give the run's start frame.
							// The elapsed frames times AnimPlaySpeed are then added to the copied
							// CurrentFrame and wrapped: start 10, dFrame 22, speed 0.5,
							// CurrentFrame 1 and 4 frames give (6 + 1) % 4 = 3.
							for (; indexOfKeyframeWithAnimation > 0; indexOfKeyframeWithAnimation--)
							{
								totalAccumFrames += m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].FramesEntreKeyFrames;
							}

							// calculamos el nuevo currentframe .. 
							l.CurrentFrame = ((int)((dFrame - totalAccumFrames) * l.AnimPlaySpeed) + l.CurrentFrame) % (int)ret.PaletaDeSprites.AnimArray[l.NombreDeAnimacionCargada].TotalFrames;
						}
					}

				}
				// Lines not linked to another line get an interpolated start point; linked lines
				// keep the start copied from key frame i.
				if (l.estaLinkeado == false)
				{
					l.Move(new Point((int)(l.Inicio.X + progress * (l2.Inicio.X - l.Inicio.X)),
									(int)(l.Inicio.Y + progress * (l2.Inicio.Y - l.Inicio.Y))));
				}
			}

			if (i >= m_CuadrosAnimacion.Count - 1)
			{
				RefPoint.X =  m_CuadrosAnimacion[i].NewPosReferencePoint.X;
				RefPoint.Y =  m_CuadrosAnimacion[i].NewPosReferencePoint.Y;

				anguloRefPoint =  m_CuadrosAnimacion[i].ReferencePointAngle;
			}
			else
			{
				// Convert.ToInt32 rounds halves to even: going from x 10 to 20 at progress 0.25,
				// the offset 2.5 becomes 2, giving 12.
				RefPoint.X = m_CuadrosAnimacion[i].NewPosReferencePoint.X +
					Convert.ToInt32((
						Convert.ToDouble(m_CuadrosAnimacion[i + 1].NewPosReferencePoint.X -
						m_CuadrosAnimacion[i].NewPosReferencePoint.X)
					) * progress);

				RefPoint.Y = m_CuadrosAnimacion[i].NewPosReferencePoint.Y +
					Convert.ToInt32((
						Convert.ToDouble(m_CuadrosAnimacion[i + 1].NewPosReferencePoint.Y -
						m_CuadrosAnimacion[i].NewPosReferencePoint.Y)
					) * progress);

				anguloRefPoint = m_CuadrosAnimacion[i].ReferencePointAngle + (m_CuadrosAnimacion[i + 1].ReferencePointAngle -
									m_CuadrosAnimacion[i].ReferencePointAngle) * progress;
			}

			// The flip is not blended; key frame i's value holds for the whole segment.
			InvertH = m_CuadrosAnimacion[i].InvertidoHorizontal;
			// Link points are recalculated only after every line has its blended values.
			ret.CalcularLinkPoints();
			return ret;
		}

		/// <summary>
		/// Blends startFrame toward endFrame at currentFrame out of totalFrames into outFrame and
		/// returns true. It returns false when currentFrame is past totalFrames, but by then
		/// outFrame already holds a copy of startFrame.
		/// </summary>
		public bool GetFrameTransition(KeyFrameClass startFrame, KeyFrameClass endFrame, KeyFrameClass outFrame, float currentFrame, float totalFrames, ref Point RefPoint, ref Double anguloRefPoint, out bool InvertH, bool Invertido)
		{
			outFrame.CopyFrom(startFrame);
			Linea[] Lineas = outFrame.m_Lineas;
			double progress;
			int i = 0;

			InvertH = false;

			if (currentFrame > totalFrames)
			{
				return false;
			}

			progress = currentFrame / totalFrames;

			foreach (Linea l in Lineas)
			{
				if (l == null)
					continue;

				// Unlike GetFrame, lines are paired by id without checking their active flags; a
				// line missing from either frame is left as copied.
				Linea l2 = endFrame.m_Lineas[(int)l.id];
				if (l2 == null)
					continue;

				l.Angulo = l.Angulo + progress * (l2.Angulo - l.Angulo);
				l.Distancia = l.Distancia + progress * (l2.Distancia - l.Distancia);
				l.ScaleXImagen = l.ScaleXImagen + progress * (l2.ScaleXImagen - l.ScaleXImagen);
				l.ScaleYImagen = l.ScaleYImagen + progress * (l2.ScaleYImagen - l.ScaleYImagen);
				l.Opacity = l.Opacity + progress * ((double)(l2.Opacity - l.Opacity));
				l.zOrder = l.zOrder + progress * (l2.zOrder - l.zOrder);

				if (
					((l.Contenido == l2.Contenido)
						&&
					(l.Contenido == Linea.TipoDeContenido.Sprite)
						&&
					(l.NombreDeSpriteCargada == l2.NombreDeSpriteCargada))
					||
					((l.Contenido == l2.Contenido)
						&&
					(l.Contenido == Linea.TipoDeContenido.SpriteAnim)
						&&
					(l.NombreDeAnimacionCargada == l2.NombreDeAnimacionCargada))
					)
				{
					l.imagenOffsetAngulo = l.imagenOffsetAngulo + progress *
						(l2.imagenOffsetAngulo - l.imagenOffsetAngulo);

					l.imagenOffsetXY.X = (int)(l.imagenOffsetXY.X +
						progress * (l2.imagenOffsetXY.X - l.imagenOffsetXY.X));

					l.imagenOffsetXY.Y = (int)(l.imagenOffsetXY.Y +
						progress * (l2.imagenOffsetXY.Y - l.imagenOffsetXY.Y));
					
					l.referencePoint.X = (int)(l.referencePoint.X + progress * (l2.referencePoint.X - l.referencePoint.X));
					l.referencePoint.Y = (int)(l.referencePoint.Y + progress * (l2.referencePoint.Y - l.referencePoint.Y));

					if (l.Contenido == Linea.TipoDeContenido.SpriteAnim)
					{
						if (l.AnimLoopPlay == false)
						{
							l.CurrentFrame = l.CurrentFrame + progress * (l2.CurrentFrame - l.CurrentFrame);
						}
						else
						{
							// Here i is always 0, so the walk back and the sum do nothing. The
							// looping frame becomes the copied CurrentFrame plus currentFrame
							// times AnimPlaySpeed, wrapped by the animation's frame count.
							int indexOfKeyframeWithAnimation = i;
							int totalAccumFrames = 0;
							bool again = false;
							do
							{
								again = false;
								if (indexOfKeyframeWithAnimation > 0 &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].Activo &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].Contenido == Linea.TipoDeContenido.SpriteAnim &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].NombreDeAnimacionCargada == l.NombreDeAnimacionCargada &&
									m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].m_Lineas[(int)l.id].AnimLoopPlay)
								{
									indexOfKeyframeWithAnimation--;
									again = true;
								}
							} while (again);

							for (; indexOfKeyframeWithAnimation > 0; indexOfKeyframeWithAnimation--)
							{
								totalAccumFrames += m_CuadrosAnimacion[indexOfKeyframeWithAnimation - 1].FramesEntreKeyFrames;
							}

							// calculamos el nuevo currentframe .. 
							l.CurrentFrame = ((int)((currentFrame - totalAccumFrames) * l.AnimPlaySpeed) + l.CurrentFrame) % (int)outFrame.PaletaDeSprites.AnimArray[l.NombreDeAnimacionCargada].TotalFrames;
						}
					}
				}

				if (l.estaLinkeado == false)
				{
					l.Move(new Point((int)(l.Inicio.X + progress * (l2.Inicio.X - l.Inicio.X)),
									(int)(l.Inicio.Y + progress * (l2.Inicio.Y - l.Inicio.Y))));
				}
			}

			// With i at 0, this branch is taken only when the sequence has at most one key frame,
			// and then startFrame's reference point and angle are used unblended.
			if (i >= m_CuadrosAnimacion.Count - 1)
			{
				RefPoint.X = startFrame.NewPosReferencePoint.X;
				RefPoint.Y = startFrame.NewPosReferencePoint.Y;

				anguloRefPoint = startFrame.ReferencePointAngle;
			}
			else
			{
				RefPoint.X = startFrame.NewPosReferencePoint.X +
					Convert.ToInt32((
						(endFrame.NewPosReferencePoint.X -
						startFrame.NewPosReferencePoint.X)
					) * progress);

				RefPoint.Y = startFrame.NewPosReferencePoint.Y +
					Convert.ToInt32((
						(endFrame.NewPosReferencePoint.Y -
						startFrame.NewPosReferencePoint.Y)
					) * progress);

				anguloRefPoint = startFrame.ReferencePointAngle + (endFrame.ReferencePointAngle -
									startFrame.ReferencePointAngle) * progress;
			}

			InvertH = startFrame.InvertidoHorizontal;
			outFrame.CalcularLinkPoints();
			return true;
		}


		/// <summary>
		/// Reasigna los numeros de inicio a cada KeyFrame de la secuencia
		/// </summary>
		public void RefrescarCuadrosEntreSecuencia()
		{
			// Lengths 10, 10 and 5 give starts 0, 10 and 20 and a total of 25.
			int FramesSoFar = 0;
			for (int i = 0; i < m_CuadrosAnimacion.Count; i++)
			{
				KeyFrameClassS TempKeyFrame = m_CuadrosAnimacion[i];
				TempKeyFrame.NumeroFrameEmpieza = FramesSoFar;
				m_CuadrosAnimacion[i] = TempKeyFrame;
				FramesSoFar += TempKeyFrame.FramesEntreKeyFrames;
			}

			m_CantTotFrames = FramesSoFar;
		}

		/// <summary>
		/// Borra una secuencia especificada por numero
		/// </summary>
		/// <param name="iSecId"></param>
		public void BorrarSecuencia(int iSecId)
		{
			// Renumbering right after the removal shifts the later key frames' starts and updates
			// the total.
			m_CuadrosAnimacion.RemoveAt(iSecId);
			RefrescarCuadrosEntreSecuencia();
		}

		/// <summary>
		/// Retorna el siguiente frame de la animación en el frame que se suministra por parámetro, o 0 si ya no hay más.
		/// </summary>
		/// <param name="iCurFrame">Current Frame</param>
		/// <returns></returns>
		public int GetNextFrame(int iCurFrame)
		{
			// Renumbers on every call, then wraps at the total: with 25 frames, 10 gives 11 and 24
			// gives 0.
			RefrescarCuadrosEntreSecuencia();
			iCurFrame++;
			if (iCurFrame >= this.m_CantTotFrames)
			{
				iCurFrame = 0;
			}
			return iCurFrame;
		}

		/// <summary>
		/// retorna el primer KeyFrame de la secuencia de animacion... se presupone que
		/// es la base (raiz)
		/// </summary>
		/// <returns></returns>
		public KeyFrameClassS GetFirstKeyFrameOfSecuencia()
		{
			// Throws ArgumentOutOfRangeException when the sequence has no key frames.
			return m_CuadrosAnimacion[0];
		}


		/// <summary>
		/// Retorna el número de frame en el cual la label corresponde...
		/// </summary>
		/// <param name="label"></param>
		/// <returns></returns>
		public int GetFrameNumberOfLabel(ids label)
		{
			// Returns the start of the first key frame with that label and throws if none has it.
			foreach (KeyFrameClassS x in m_CuadrosAnimacion)
			{
				if (x.KeyFrameLabel == label)
				{
					return x.NumeroFrameEmpieza;
				}
			}

			throw new Exception("No se encontro el Frame '" + label + "'");
		}

		public KeyFrameClassS GetKeyFrameOfFrameNumber(int frame)
		{
			// Same search as GetFrame but without the clamp: a frame that matches no range,
			// including one past the end, yields the last key frame, and an empty list throws on
			// the final index.
			int i;

			// Find in which KeyFrame we are by start/finish frame
			for (i = 0; i < this.m_CuadrosAnimacion.Count - 1; i++)
			{
				if (frame >= this.m_CuadrosAnimacion[i].NumeroFrameEmpieza)
				{
					if (frame < this.m_CuadrosAnimacion[i].NumeroFrameEmpieza + this.m_CuadrosAnimacion[i].FramesEntreKeyFrames)
					{
						break;
					}
				}
			}
			return this.m_CuadrosAnimacion[i];
		}

		public KeyFrameClassS GetKeyFrameOfFrameNumber(int frame, out int keyFrame)
		{
			int i;

			// Find in which KeyFrame we are by start/finish frame
			for (i = 0; i < this.m_CuadrosAnimacion.Count - 1; i++)
			{
				if (frame >= this.m_CuadrosAnimacion[i].NumeroFrameEmpieza)
				{
					if (frame < this.m_CuadrosAnimacion[i].NumeroFrameEmpieza + this.m_CuadrosAnimacion[i].FramesEntreKeyFrames)
					{
						break;
					}
				}
			}
			keyFrame = i;
			return this.m_CuadrosAnimacion[i];
		}


		public int GetKeyFrameNumOfFrameNumber(int frame)
		{
			// Gives the index GetKeyFrameOfFrameNumber would use; for an empty list this is 0,
			// with no exception because nothing is indexed.
			int i;

			// Find in which KeyFrame we are by start/finish frame
			for (i = 0; i < this.m_CuadrosAnimacion.Count - 1; i++)
			{
				if (frame >= this.m_CuadrosAnimacion[i].NumeroFrameEmpieza)
				{
					if (frame < this.m_CuadrosAnimacion[i].NumeroFrameEmpieza + this.m_CuadrosAnimacion[i].FramesEntreKeyFrames)
					{
						break;
					}
				}
			}
			return i;
		}

		public TraductorClass Traductor
		{
			get;
			set;
		}

		public PaletaDeSpritesClass PaletaDeSprites
		{
			get;
			set;
		}
		
		/// <summary>
		/// Cantidad de keyframes
		/// </summary>
		public int TotalKeyFrames
		{
			get
			{
				return m_CuadrosAnimacion.Count;
			}
		}

		/// <summary>
		/// Counts frames across all key frames, as set by the last load or renumbering;
		/// TotalKeyFrames counts key frames instead.
		/// </summary>
		public int TotalFrames
		{
			get
			{
				return m_CantTotFrames;
			}
		}

		/// <summary>
		/// Cuadros de animación de esta secuencia
		/// </summary>
		public List<KeyFrameClassS> m_CuadrosAnimacion = new List<KeyFrameClassS>();

		public Linea[] m_LineasPrincipal;

		/// <summary>
		/// Holds one fully computed frame per frame number, filled by
		/// CharacterInfoClass.PrecalcularFrames.
		/// </summary>
		public KeyFrameClass[] _cuadrosPreCalculados;

		public int CantidadDeLineas
		{
			get
			{
				return m_LineasPrincipal.Length;
			}
		}


		private int m_CantTotFrames; // cantidad de frames contando todos los keys
		private int m_totalCuadros;  // CUADROS de animación, no confundir cuadros de animación con frames cómo créditos, un cuadro tendrá X frames.

		public Point ScrollVars
		{
			get;
			set;
		}

		public ListaDeHitPoints m_HitPoints;
		
		public List<Linea> LineasSeleccionadas
		{
			get;
			set;
		}

		public Linea LineaEnEdicion
		{
			get;
			set;
		}

		public int CurrentKeyFrameNumber
		{
			get;
			set;
		}

		public double Zoom
		{
			get;
			set;
		}

		public ids NombreDeEstaSecuanciaDeAnimacion = ids.NINGUNO;

		public Point ReferencePoint;

		public void ReadInfoFromFileBinary(BinaryReader r)
		{
			// Reads in fixed order: sequence id, m_CantTotFrames, m_totalCuadros, ScrollVars X and
			// Y, Zoom and CrearEsqueletoDeFisica, then the key frame count and each key frame.
			this.NombreDeEstaSecuanciaDeAnimacion = (ids)r.ReadInt32();
			// The total comes from the file as stored, not from summing the key frames read below.
			this.m_CantTotFrames = r.ReadInt32();
			this.m_totalCuadros = r.ReadInt32();

			

			this.ScrollVars = new Point(r.ReadInt32(), r.ReadInt32());
			this.Zoom = r.ReadDouble();
			this.CrearEsqueletoDeFisica = r.ReadBoolean();

			int cuadros = r.ReadInt32();


			// i know how many frames i have counted the total
			// in order to calculate the key frames numbers...
			int TotalFramesCalculados = 0;

			for (int i = 0; i < cuadros; i++)
			{
				// Each key frame gets this sequence's translator and palette before reading, and
				// its start is the sum of the lengths read so far; key frames are appended to
				// whatever the list already holds.
				KeyFrameClassS kf = new KeyFrameClassS();
				kf.Traductor = this.Traductor;
				kf.PaletaDeSprites = this.PaletaDeSprites;
				kf.ReadInfoFromBinary(r);
				kf.NumeroFrameEmpieza = TotalFramesCalculados;
				TotalFramesCalculados += kf.FramesEntreKeyFrames;
				m_CuadrosAnimacion.Add(kf);
			}
		}

		private bool _crearEsqueletoDeFisica = false;

		public bool CrearEsqueletoDeFisica
		{
			get
			{
				return _crearEsqueletoDeFisica;
			}

			 set
			{
				_crearEsqueletoDeFisica = value;
			}
		}

	}
}
