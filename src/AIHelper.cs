/*
 * Finds the first enemy in front of its owner, refilling a reused character list from the owner's
 * map on each call. The map is taken from the character once, at construction.
 */
using System.Collections.Generic;

namespace XnaAnimationCreator
{
    public class AIHelper
    {
        private List<Character> _chars = new List<Character>();
        private Character _chr;
        private XNAMap _map;

        public AIHelper(Character chr)
        {
            _chr = chr;
            _map = chr.Mapa;
        }

        public Character FindTarget(double range)
        {
            _map.GetCharacters(ref _chars);

            for (int iPos = 0; iPos < _chars.Count; iPos++)
            {
                var chrTarget = _chars[iPos];

                // An enemy has a different Team, is less than 200 units away vertically and is
                // less than range away horizontally; both tests are strict.
                if (chrTarget.Team != _chr.Team
                    && System.Math.Abs(chrTarget.PositionY - _chr.PositionY) < 200
                    && System.Math.Abs(chrTarget.PositionX - _chr.PositionX) < range)
                {
                    // Only a character on the side being faced counts. The first match in list
                    // order wins, and null means no match.
                    if (_chr.FaceLeft && chrTarget.PositionX < _chr.PositionX)
                        return chrTarget;
                    if (_chr.FaceRight && chrTarget.PositionX > _chr.PositionX)
                        return chrTarget;
                }
            }
            return null;
        }
    }
}
