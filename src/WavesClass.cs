/*
 * Loads enemy waves from a text file and hands them out in order, and each Wave hands out its
 * enemies one at a time. ReadFromFile fills the list, and GetNextWave and IsTherMoreWaves walk it
 * using CurrentWaveNumber. GetNextCharacter then counts down a wave's six enemy counts. Wave is a
 * struct, so a returned wave is a copy, and drawing characters from it leaves the stored wave
 * unchanged.
 */
namespace XnaAnimationCreator
{
    using System.Collections.Generic;
    using System.IO;

    public struct Wave
    {
        public int Citizens;
        public int Pendejos;
        public int Panchos;
        public int Gordas;
        public int Cornudos;
        public int Motoqueros;
        /// <summary>
        /// Read from the file but not checked by IsCompleted.
        /// </summary>
        public int Nivel;

        /// <summary>
        /// Round-robin position: _count % 6 picks which enemy type is tried next, and it keeps
        /// advancing across calls.
        /// </summary>
        private int _count;

        public bool IsCompleted()
        {
            return Citizens == 0 && Pendejos == 0 && Gordas == 0 && Cornudos == 0 && Motoqueros == 0 && Panchos == 0;
        }

        /// <summary>
        /// With Citizens=2, Gordas=1 and the other counts at 0: the first call returns CITIZEN at
        /// _count 0; the second call skips positions 1 to 3 and returns GORDA at 4; the third call
        /// skips 5 and returns CITIZEN at 6; the fourth returns NINGUNO.
        /// </summary>
        public ids GetNextCharacter()
        {
            ids siguiente = ids.NINGUNO;
            // Types with a zero count are skipped; once every count is zero, ids.NINGUNO is
            // returned.
            while (!IsCompleted() && siguiente == ids.NINGUNO)
            {
                if (_count%6 == 0 && Citizens > 0)
                {
                    Citizens--;
                    siguiente = ids.CITIZEN;
                }
                if (_count%6 == 1 && Pendejos > 0)
                {
                    Pendejos--;
                    siguiente = ids.PENDEJO;
                }
                if (_count%6 == 2 && Motoqueros > 0)
                {
                    Motoqueros--;
                    siguiente = ids.MOTOQUERO;
                }
                if (_count%6 == 3 && Panchos > 0)
                {
                    Panchos--;
                    siguiente = ids.PANCHO;
                }
                if (_count%6 == 4 && Gordas > 0)
                {
                    Gordas--;
                    siguiente = ids.GORDA;
                }
                if (_count%6 == 5 && Cornudos > 0)
                {
                    Cornudos--;
                    siguiente = ids.CORNUDO;
                }
                _count++;
            }
            return siguiente;
        }
    }

    public class WavesClass
    {
        private List<Wave> _waves = new List<Wave>();
        private int _currentWaveNumber;

        public int CurrentWaveNumber
        {
            get { return _currentWaveNumber; }
            set { _currentWaveNumber = value; }
        }

        public Wave GetNextWave()
        {
            // Returns the wave at the current number, then advances it; past the end, the list
            // indexer throws, so IsTherMoreWaves guards this.
            return _waves[_currentWaveNumber++];
        }

        public bool IsTherMoreWaves()
        {
            return (_currentWaveNumber < _waves.Count);
        }

        public Wave this[int i]
        {
            get { return _waves[i]; }
        }

        public int Count
        {
            get { return _waves.Count; }
        }

        public void ReadFromFile(string fileName)
        {
            // Backslashes become forward slashes before the file is opened.
            fileName = fileName.Replace('\\', '/');
            TextReader reader = null;

            reader = new StreamReader(fileName);

            string str = "";

            Wave w = new Wave();
            while ((str = reader.ReadLine()) != null)
            {
                // Each line is lowercased, trimmed and split at '=' into a key and a value; a line
                // with an unknown key changes nothing.
                string[] s = str.ToLower().Trim().Split('=');
                // The #add test uses the raw line, so it matches only that exact text. It stores
                // the wave built so far and starts an empty one, so values after the last #add are
                // never stored.
                if (str == "#add")
                {
                    _waves.Add(w);
                    w = new Wave();
                    continue;
                }
                switch (s[0])
                {
                    case "citizens":
                        // For a known key, a line with no '=' leaves no s[1], and a non-numeric
                        // value makes int.Parse throw.
                        w.Citizens = int.Parse(s[1]);
                        break;

                    case "panchos":
                        w.Panchos = int.Parse(s[1]);
                        break;

                    case "motoqueros":
                        w.Motoqueros = int.Parse(s[1]);
                        break;

                    case "cornudos":
                        w.Cornudos = int.Parse(s[1]);
                        break;

                    case "pendejos":
                        w.Pendejos = int.Parse(s[1]);
                        break;

                    case "gordas":
                        w.Gordas = int.Parse(s[1]);
                        break;

                    case "nivel":
                        w.Nivel = int.Parse(s[1]);
                        break;
                }
            }
            reader.Close();
        }
    }
}
