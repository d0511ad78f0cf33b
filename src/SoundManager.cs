/*
 * Loads sound files by name on first request and caches them, missing ones as null; Play fires an
 * effect and records when it ends, PlayMusic replaces the looped track, and IsPlaying answers from
 * either.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Plays the sound effects (Content/Sounds/NAME.wav) and the looped music (Content/Music/NAME.wav),
    /// each loaded on first use. A missing file leaves that sound silent.
    /// </summary>
    public class SoundManager
    {
        public static readonly SoundManager Instance = new SoundManager();

        /// <summary>
        /// Keyed by relative path; a null value marks a missing file, so it is not looked for
        /// again.
        /// </summary>
        Dictionary<string, SoundEffect> _sonidos = new Dictionary<string, SoundEffect>();
        // When each effect's last play ends, for IsPlaying.
        Dictionary<string, DateTime> _finEfecto = new Dictionary<string, DateTime>();
        SoundEffectInstance _musica;
        string _nombreMusica;

        public bool MusicOn { get; set; } = true;
        public bool SoundEffectsOn { get; set; } = true;

        public void Play(string cue)
        {
            SoundEffect s = Cargar("Sounds", cue);
            if (!SoundEffectsOn || s == null) return;
            s.Play();
            // Only the latest play of a cue is tracked: a second play overwrites the end time.
            _finEfecto[cue] = DateTime.UtcNow + s.Duration;
        }

        public void PlayMusic(string nombre)
        {
            SoundEffect s = Cargar("Music", nombre);
            // The file is loaded and cached even when music is off.
            if (!MusicOn || s == null) return;
            // Disposing the old instance stops it before the new track starts.
            StopAll();
            _musica = s.CreateInstance();
            _musica.IsLooped = true;
            _musica.Play();
            _nombreMusica = nombre;
        }

        public void StopAll()
        {
            if (_musica != null) _musica.Dispose();
            _musica = null;
        }

        public bool IsPlaying(string nombre)
        {
            // While a track is loaded, its name is answered from the music state even if an effect
            // shares it.
            if (_musica != null && nombre == _nombreMusica) return _musica.State == SoundState.Playing;
            DateTime fin;
            return _finEfecto.TryGetValue(nombre, out fin) && fin > DateTime.UtcNow;
        }

        SoundEffect Cargar(string carpeta, string nombre)
        {
            string archivo = Path.Combine("Content", carpeta, nombre + ".wav");
            SoundEffect s;
            if (!_sonidos.TryGetValue(archivo, out s))
            {
                s = File.Exists(archivo) ? SoundEffect.FromFile(archivo) : null;
                _sonidos[archivo] = s;
            }
            return s;
        }
    }
}
