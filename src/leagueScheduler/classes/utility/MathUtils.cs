/*
 * Tests whether an integer is odd by halving, truncating, doubling and comparing.
 */
using System;

namespace leagueScheduler.classes.utility {
    public class MathUtils {
        public static bool isOdd(int pNumber) {
            int i = Convert.ToInt32(pNumber / 2);
            i *= 2;
            return i != pNumber;

        }
    }
}
