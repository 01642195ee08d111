using System;
using System.Collections;

namespace leagueScheduler.classes.utility {
    public class StringUtils {

        public static string prepareForDB(string pString) {
            return pString.Replace("'", "''");
        }

        public static string vbMid(string pString, int pStart, int pLength) {
            return pString.Substring(pStart - 1, pLength);
        }

        /**
        ** A binding list derived from an enum object.
        **/
        public static ArrayList BindToEnum(Type enumType) {
            // Get the names from the enumerated type.
            string[] names = Enum.GetNames(enumType);

            // Get the values from the enumerated type.
            Array values = Enum.GetValues(enumType);

            // Create our list binding.
            ArrayList list = new ArrayList();

            // Loop through all of the values and add to it to the list binding, in value order
            // (a flags enum's values are not list positions).
            for (int i = 0; i < names.Length; ++i)
                list.Add(names[i]);

            return list;
        }
    }
}
