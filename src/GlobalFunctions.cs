/*
 * Provides stateless helpers: direction angles, rectangles from two corners, degree normalisation,
 * list and array copies, string chunking, case-insensitive lookup and a line-based tag format.
 * WriteAtributteInFile writes one value per line as <name>value</name>. Each Read...Atribute
 * method recognises a line by its opening tag, strips both tags and parses the rest, and returns
 * false when the tag is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using System.IO;
namespace XnaAnimationCreator
{
    static internal class GlobalFunctions
    {
        /// <summary>
        /// Returns the direction from v1 to v2 in [0, 2π): 0 points along −X, π/2 along −Y, π along
        /// +X and 3π/2 along +Y.
        /// </summary>
        public static float GetAngle(Vector2 v1, Vector2 v2)
        {
            Vector2 r = new Vector2(v2.X - v1.X, v2.Y - v1.Y);

            // Axis-aligned directions return early, so the Atan below never divides a nonzero Y by
            // a zero X.
            if (r.X == 0)
            {
                if (r.Y < 0)
                    return MathHelper.PiOver2;
                else if (r.Y > 0)
                    return MathHelper.Pi + MathHelper.PiOver2;
            }
            else if (r.Y == 0)
            {
                if (r.X < 0)
                    return 0;
                else if (r.X > 0)
                    return MathHelper.Pi;
            }

            // This is the reference angle in [0, π/2), and the three tests below move it into its
            // quadrant. For r = (1, 1): π/4 becomes 3π/4, the second test is skipped, and 2π −
            // 3π/4 gives 5π/4.
            float angle = (float)System.Math.Atan(System.Math.Abs(r.Y) / System.Math.Abs(r.X));

            if ((r.X < 0 || r.Y > 0))
            {
                angle = MathHelper.Pi - angle;
            }

            if ((r.X < 0 || r.Y < 0))
            {
                angle = MathHelper.Pi + angle;
            }


            if ((r.X > 0 || r.Y < 0))
            {
                angle = MathHelper.TwoPi - angle;
            }

            if (angle < 0)
            {
                angle += MathHelper.TwoPi;
            }

            return angle;
        }


        /// <summary>
        /// Orders the corners so width and height are never negative. For example, (5, 8) and (2,
        /// 3) give X 2, Y 3, width 3 and height 5.
        /// </summary>
        public static Rectangle GetRectangleFrom2Points(Point p1, Point p2)
        {
            int[] ym = new int[2];
            int[] xm = new int[2];

            if (p1.X < p2.X)
            {
                xm[0] = p1.X;
                xm[1] = p2.X;
            }
            else
            {
                xm[0] = p2.X;
                xm[1] = p1.X;
            }

            if (p1.Y < p2.Y)
            {
                ym[0] = p1.Y;
                ym[1] = p2.Y;
            }
            else
            {
                ym[0] = p2.Y;
                ym[1] = p1.Y;
            }

            return new Rectangle(xm[0], ym[0], xm[1] - xm[0], ym[1] - ym[0]);
        }

        /// <summary>
        /// Adds or subtracts whole turns until the value lies in [0, 360]. 360 stays as it is
        /// because the test is strict. For example, −90 becomes 270 and 725 becomes 5.
        /// </summary>
        public static double ReduceToFirstQuadrantAngleGra(double AngleGra)
        {
            if (AngleGra < 0)
            {
                while (AngleGra < 0)
                {
                    AngleGra += 360;
                }
            }
            if (AngleGra > 360)
            {
                while (AngleGra > 360)
                {
                    AngleGra -= 360;
                }
            }
            return AngleGra;

        }

        /// <summary>
        /// Gets a string array from a List String.
        /// </summary>
        /// <param name="lista">Original list.</param>
        public static string[] GetStringArrayFromList(List<string> lista)
        {
            string[] temp = new string[lista.Count];
            for (int i = 0; i < lista.Count; i++)
            {
                temp[i] = lista[i];
            }
            return temp;
        }

        /// <summary>
        /// Gets a string list from a string Array.
        /// </summary>
        /// <param name="array">Original Array.</param>
        public static List<string> GetStringListFromArray(string[] array)
        {
            List<string> temp = new List<string>();
            for (int i = 0; i < array.Length; i++)
            {
                temp.Add(array[i]);
            }
            return temp;
        }

        public static Vector2 GetCenter(Point p1, Point p2)
        {
            // The halves use integer division before the float conversion, so odd spans truncate:
            // (0,0) and (3,5) give (1,2).
            Vector2 temp = new Vector2(p1.X + (p2.X - p1.X) / 2, p1.Y + (p2.Y - p1.Y) / 2);
            return temp;
        }
        /// <summary>
        /// Cuts the message into pieces of maxlengh characters and always adds the remainder. With
        /// 2, "abcde" gives "ab", "cd", "e", and "abcd" gives "ab", "cd", "". An empty message
        /// gives one empty string.
        /// </summary>
        public static List<string> GetSubsString(string message, int maxlengh)
        {
            List<string> temp = new List<string>();
            string sub = "";
            int count = 0;
            for (int i = 0; i < message.Length; i++)
            {
                sub += message[i];
                count++;
                if (count >= maxlengh)
                {
                    count = 0;
                    temp.Add(sub);
                    sub = "";
                }
            }
            temp.Add(sub);

            return temp;
        }


        public static bool Contains(List<string> list, string s)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Compares with the current culture, ignoring case, and returns on the first
                // match.
                if (String.Compare(list[i], s, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }


        public static bool ReadIntAtribute(string line, string attributeString, ref int value)
        {
            // This reader sets value to 0 first, so a line without the tag still overwrites it.
            // The other readers leave value unchanged.
            value = 0;
            // The tag test is case-sensitive. Any text outside the tags stays in line, and
            // int.Parse throws a FormatException on it.
            if (line.Contains("<" + attributeString + ">"))
            {
                line = line.Replace("<" + attributeString + ">", "").Replace("</" + attributeString + ">", "");
                value = int.Parse(line);
                return true;
            }
            return false;
        }

        public static bool ReadDoubleAtribute(string line, string attributeString, ref double value)
        {
            if (line.Contains("<" + attributeString + ">"))
            {
                line = line.Replace("<" + attributeString + ">", "").Replace("</" + attributeString + ">", "");
                // double.Parse reads with the current culture, the same culture value.ToString
                // uses in WriteAtributteInFile.
                value = double.Parse(line);
                return true;
            }
            return false;
        }

        public static bool ReadBoolAtribute(string line, string attributeString, ref bool value)
        {
            if (line.Contains("<" + attributeString + ">"))
            {
                line = line.Replace("<" + attributeString + ">", "").Replace("</" + attributeString + ">", "");
                // bool.Parse accepts the True and False text that bool.ToString writes through
                // WriteAtributteInFile.
                value = bool.Parse(line);
                return true;
            }
            return false;
        }

        public static bool ReadStringAtribute(string line, string attributeString, ref string value)
        {
            if (line.Contains("<" + attributeString + ">"))
            {
                line = line.Replace("<" + attributeString + ">", "").Replace("</" + attributeString + ">", "");
                // Keeps the remainder as it is, including any whitespace around the tags.
                value = line;
                return true;
            }
            return false;
        }


        public static bool ReadEnumDurezaAtribute(string line, string attributeString, ref TileGrid.EnumDureza value)
        {
            if (line.Contains("<" + attributeString + ">"))
            {
                line = line.Replace("<" + attributeString + ">", "").Replace("</" + attributeString + ">", "");
                // Finds the enum value by name, trying codes 0 through 25 with a current-culture
                // comparison that ignores case. If the tag is present but no name matches, it
                // throws.
                for (int i = 0; i <= 25; i++)
                {
                    if (String.Compare(((TileGrid.EnumDureza)i).ToString(), line, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        value = (TileGrid.EnumDureza)i;
                        return true;
                    }
                }
                throw new Exception("Valor '" + line + "' no encontrado en EnumDureza");
            }
            return false;
        }


        public static void WriteAtributteInFile(StreamWriter w, string attributeString, object value)
        {
            // Writes the one-line <name>value</name> form that the Read...Atribute methods parse.
            w.WriteLine("<" + attributeString + ">" + value.ToString() + "</" + attributeString + ">");
        }
    }
}
