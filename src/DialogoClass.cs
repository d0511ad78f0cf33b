/*
 * Holds a dialog script as a list of text lines and keeps a map from each @LABEL name to the
 * zero-based index of its line. Assigning Scripts, SetLineas and CargarDialogo rebuild that map.
 * The line-editing methods (ReplaceLines, InsertLines, AddLinedToTheEnd, RemoveLines) and
 * ReplaceLabel change the list in place without rebuilding it, so Labels keeps old indexes until
 * RecalcularLabels is called. GuardarDialogo and CargarDialogo write and read a sectioned text
 * file, with the properties and character list first and the script lines last.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace XnaAnimationCreator
{
    public class DialogoClass
    {
        /// <summary>
        /// Define o devuelve la lista de scripts del dialogo
        /// </summary>
        public List<string> Scripts
        {
            get { return m_Lineas; }
            // Assigning stores the given list itself rather than a copy, so later changes through
            // either reference reach the same lines.
            set { 
                m_Lineas = value;
                RecalcularLabels();
            }
        }

        /// <summary>
        /// Genrera o setea la lista de personajes que hablan en este dialogo.
        /// Solo sirve para algo decorativo,una ves terminado el juego en xna podra
        /// verse la lista de personajes que hablan en cada dialogo.
        /// </summary>
        public List<string> Personajes { get; set; }

        /// <summary>
        /// Contiene una lista de todos los labels y la linea en el que estan ubicados
        /// </summary>
        public Dictionary<string,int> Labels { get; set; }
        public string Nombre { get; set; }
        
        private List<string> m_Lineas=new List<string>();
        
        public DialogoClass()
        {
            Personajes = new List<string>();
            Labels = new Dictionary<string, int>();
            Nombre = "";
        }

        /// <summary>
        /// En base a los scripts del dialogo suminstrado cada ves que es actualizado recalcula las 
        /// labels y las ubica de nuevo en le diccionario "Labels" que contiene el nombre y la linea del label
        /// </summary>
        public void RecalcularLabels()
        {
            // Labels is cleared first, so a failed or duplicate label leaves no stale entry from
            // an earlier pass.
            Labels.Clear();
            string[] wordsInLine;
            char[] sep = new char[] { ' ' };
            for (int i = 0; i < Scripts.Count; i++)
            {
                // The test is a case-insensitive substring match, so "@LABEL" anywhere in the line
                // counts, and the second space-separated word is taken as the name whatever the
                // first word is.
                if (Scripts[i].ToUpper().Contains("@LABEL"))
                {
                    // Splitting on single spaces keeps empty entries, so "@Label  inicio" with two
                    // spaces leaves word 1 empty and reaches the missing-name error.
                    wordsInLine = Scripts[i].ToUpper().Trim().Split(sep);
                    if (wordsInLine.Length > 1)
                    {
                        if (wordsInLine[1] != "")
                        {
                            if (!Labels.ContainsKey(wordsInLine[1]))
                            {
                                // Names are stored upper-cased with their zero-based line index,
                                // so "@Label inicio" at index 3 gives Labels["INICIO"] = 3. A
                                // duplicate keeps its first index and reports an error.
                                Labels.Add(wordsInLine[1], i);
                            }
                            else
                                XnaGeneral.DisplayError("El label '" + wordsInLine[1] + "' en la linea " + i + " ya fue definido anteriormente");
                        }
                        else
                            XnaGeneral.DisplayError("Error en linea " + i + ", cada ves que utiliza un comando @Label debe suministrar el nombre del label, y este debe ser unico");
                    }
                    else
                        XnaGeneral.DisplayError("Error en linea " + i + ", cada ves que utiliza un comando @Label debe suministrar el nombre del label, y este debe ser unico");
                }
            }
        }

        public void SetLineas(string[] lineas)
        {
            m_Lineas.Clear();
            foreach (string l in lineas)
            {
                m_Lineas.Add(l);
            }
            RecalcularLabels();
        }
        
        #region FILE HANDLING

        /// <summary>
        /// Tracks which section CargarDialogo is reading, based on the last header line seen.
        /// </summary>
        public enum FileReadingState
        {
            Ninguno,
            Propiedades,
            Personajes,
            Scripts
        }

        public void GuardarDialogo(string FileName)
        {
            TextWriter w = null;
            w = new StreamWriter(FileName, false);
            w.WriteLine("#GALVEVIA GAME DIALOG VER 1.0.0");
            w.WriteLine("#JPCDIALOGO_PROPIEDADES");
            w.WriteLine("NOMBRE=" + Nombre);
            // The character and script sections are written only when they have entries, and
            // CargarDialogo accepts files without them.
            if (Personajes.Count > 0)
            {
                w.WriteLine("#LISTA_DE_PERSONAJES");
                foreach (string str in Personajes)
                {
                    // Each character is written as a NOMBRE= line followed by ADD, and
                    // CargarDialogo skips the ADD line.
                    w.WriteLine("NOMBRE=" + str);
                    w.WriteLine("ADD");
                }
            }

            if (Scripts.Count > 0)
            {
                w.WriteLine("#JPCDIALOG_SCRIPTS");
                foreach (string str in Scripts)
                {
                    // Script lines are trimmed on save, so leading indentation does not survive a
                    // save and load.
                    w.WriteLine(str.Trim());
                }
            }
            w.Close();
        }
        public void CargarDialogo(string FileName)
        {
            Nombre = "";
            Scripts.Clear();
            Personajes.Clear();
            Labels.Clear();
            TextReader r = null;
            FileReadingState fileReading = FileReadingState.Ninguno;
            string line = "";

            r = new StreamReader(FileName);
            while ((line = r.ReadLine()) != null)
            {
                // Only the text between the first and second '=' is kept as the value, and it is
                // trimmed and upper-cased, so names come back in upper case.
                string[] variableWithValue = line.Split(new char[] { '=' });
                variableWithValue[0] = variableWithValue[0].Trim().ToLower();
                if (variableWithValue.Length > 1)
                    variableWithValue[1] = variableWithValue[1].Trim().ToUpper();

                
                // Headers must match the whole line exactly, with no trimming or case change. The
                // properties and character headers fall through to the state switch, where their
                // text matches no key, while the scripts header uses continue so it is not stored
                // as a script.
                switch (line)
                {
                    case "#JPCDIALOGO_PROPIEDADES":
                        fileReading = FileReadingState.Propiedades;
                        break;
                    case "#LISTA_DE_PERSONAJES":
                        fileReading = FileReadingState.Personajes;
                        break;
                    case "#JPCDIALOG_SCRIPTS":
                        fileReading = FileReadingState.Scripts;
                        continue;
                           
                }
                switch (fileReading)
                {
                    case FileReadingState.Propiedades:
                        switch (variableWithValue[0])
                        {
                            case "nombre":
                                Nombre = variableWithValue[1].ToUpper();
                                break;
                        }
                        break;

                    case FileReadingState.Personajes:
                        switch (variableWithValue[0])
                        {
                            case "nombre":
                                Personajes.Add(variableWithValue[1].ToUpper());
                                break;

                            case "add":break;
                        }
                        break;

                    case FileReadingState.Scripts:
                        // In the scripts section every line is stored verbatim, including lines
                        // with '='. A later section header line still switches the state.
                        Scripts.Add(line);
                        break;
                }
            }
            if(Scripts.Count >0)
                RecalcularLabels();
            r.Close();
        }
        #endregion



        /// <summary>
        /// Remplaza n cantidad de lineas del dialogo actual con la informacion suministrada
        /// </summary>
        /// <param name="startPos">La posicion inial donde comienza a reemplazar</param>
        /// <param name="lenght">Cuantas lineas sobreescribe.</param>
        /// <param name="lines"></param>
        public void ReplaceLines(int startPos, int lenght, List<string> lines)
        {
            // The first min(lenght, lines.Count) lines are overwritten. With [a,b,c,d], startPos
            // 1, lenght 2 and lines [X], b becomes X and then c is removed at index 2, giving
            // [a,X,d]. With lenght 1 and lines [X,Y], b becomes X and Y is inserted at index 2.
            for (int l = 0; l < lenght || l < lines.Count; l++)
            {
                if (l < lines.Count && l < lenght)
                {
                    Scripts[startPos + l] = lines[l];
                }
                else if (l >= lines.Count)
                {
                    // Each surplus old line shifts down into the same index, so the same position
                    // is removed repeatedly.
                    Scripts.RemoveAt(startPos + lines.Count);
                }
                else if (l >= lenght)
                {
                    Scripts.Insert(startPos + l, lines[l]);
                }
            }
        }
        public void InsertLines(int startPos, List<string> lines)
        {
            // Inserting from the last line to the first at one fixed index leaves the lines in
            // their given order: [X,Y] into [a,b] at 1 gives [a,X,Y,b].
            for (int l = lines.Count - 1; l >= 0; l--)
            {
                Scripts.Insert(startPos, lines[l]);
            }
        }

        public void AddLinedToTheEnd(List<string> lines)
        {
            for (int l = 0; l < lines.Count; l++)
            {
                Scripts.Add(lines[l]);
            }
        }
        public void RemoveLines(int startPos, int lenght)
        {
            // Stops early when no lines remain at startPos, so a lenght past the end removes only
            // what exists.
            for (int l = 0; l < lenght && Scripts.Count - startPos > 0; l++)
            {
                Scripts.RemoveAt(startPos);
            }
        }

        /// <summary>
        /// Cambia el nombre del label en todos los lugares donde aparece. @Goto, @label
        /// </summary>
        /// <param name="oldLabel"></param>
        /// <param name="newLabel"></param>
        /// <returns></returns>
        public string ReplaceLabel(string oldLabel, string newLabel)
        {
            oldLabel = oldLabel.ToUpper().Trim();
            newLabel = newLabel.ToUpper().Trim();

            if (oldLabel == newLabel)
            {
                return "El Label que Que esta intentando cambiar es el mismo";
            }
            if (newLabel != "")
            {
                for (int i = 0; i < Scripts.Count; i++)
                {
                    // This is a substring test on the whole line, so a new name like "INI" is
                    // rejected when "@LABEL INICIO" exists.
                    if (Scripts[i].ToUpper().Contains("@LABEL") && Scripts[i].ToUpper().Contains(newLabel))
                    {
                        return "El nombre de label '" + newLabel + "' ya existe, por favor elija otro";
                    }
                }
            }


            for (int i = 0; i < Scripts.Count; i++)
            {
                // The words come from the original line, and split on single spaces so rejoining
                // keeps the inner spacing. A line holding both commands gets the label replacement
                // first and then the goto one.
                string[] words = Scripts[i].ToUpper().Trim().Split(new char[] { ' ' });
                if (Scripts[i].ToUpper().Contains("@LABEL") && words.Length > 1 && words[1] == oldLabel)
                {
                    if (newLabel == "")
                    {
                        Scripts[i] = "";
                    }
                    else
                    {
                        // The whole changed line is upper-cased, and only the label name word is
                        // replaced.
                        words[1] = newLabel;
                        Scripts[i] = string.Join(" ", words);
                    }
                }
                if (Scripts[i].ToUpper().Contains("@GOTO") && Scripts[i].ToUpper().Contains(oldLabel) && newLabel != "")
                {
                    // Only whole words equal to the old name are replaced.
                    for (int w = 0; w < words.Length; w++)
                        if (words[w] == oldLabel) words[w] = newLabel;
                    Scripts[i] = string.Join(" ", words);
                }
            }
            // Labels is not rebuilt here, and its keys still hold the old name until
            // RecalcularLabels runs.
            return "";
        }

        public bool ContainsLabel(string newLabel)
        {
            newLabel = newLabel.ToUpper().Trim();
            for (int i = 0; i < Scripts.Count; i++)
            {
                // This is a substring match, so an empty or all-space name returns true whenever
                // any @LABEL line exists.
                if (Scripts[i].ToUpper().Contains("@LABEL") && Scripts[i].ToUpper().Contains(newLabel))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
