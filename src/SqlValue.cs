/*
 * Formats values for SQL statements built as text. Text doubles single quotes for use inside a
 * quoted literal, and Number leaves number-like text bare but falls back to a quoted literal
 * otherwise.
 */
using System;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    internal static class SqlValue
    {
        #region internal methods

        internal static string Text(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        internal static string Number(object value)
        {
            string text = Convert.ToString(value);
            // Examples: 12, -3.5 and abc stay bare, while 1,2 is returned as '1,2' and any value
            // containing -- is quoted. Null or empty input gives an empty string.
            bool plain = text.IndexOf("--") < 0;
            foreach (char ch in text)
            {
                if (!char.IsLetterOrDigit(ch) && ch != '.' && ch != '-')
                {
                    plain = false;
                    break;
                }
            }
            return plain ? text : "'" + Text(value) + "'";
        }

        #endregion
    }
}
