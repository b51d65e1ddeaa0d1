/*
 * Joins the items' string forms with the separator, a comma by default; an empty sequence gives an
 * empty string.
 */
using System.Collections.Generic;
using System.Linq;

public static class IEnumarableExtension
{
    public static string ItemsToString<T>(this IEnumerable<T> items, string seperator = ",")
    {
        string ret = "";
        // Count and ElementAt may walk the whole sequence again on every iteration.
        for (int i = 0; i < items.Count(); i++)
        {
            if (i == 0)
                ret += items.ElementAt(i).ToString();
            else
                ret += seperator + items.ElementAt(i).ToString();
        }

        return ret;
    }
}
