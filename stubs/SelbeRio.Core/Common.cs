// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
using System;

namespace SelbeRio.Core.Common
{
    /// <summary>
    /// Converts values that may be null, DBNull or of another type
    /// </summary>
    public class ConvertHelper
    {
        public static string ToString(object value)
        {
            return (value == null || value is DBNull) ? string.Empty : value.ToString();
        }

        public static int ToInt32(object value)
        {
            return ToInt32(value, 0);
        }

        public static int ToInt32(object value, int fallback)
        {
            try
            {
                return (value == null || value is DBNull) ? fallback : Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        public static bool ToBoolean(object value)
        {
            try
            {
                return (value != null) && !(value is DBNull) && Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
