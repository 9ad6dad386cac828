using System;
using System.Web.UI.WebControls;

namespace SelbeRio.Web.Common
{
    /// <summary>
    /// Helper for most controls. Do not use in new code! Leave over from old code base.
    /// </summary>
    public class FormHelper
    {
        #region lists
        /// <summary>
        /// For comparing caseSenstive or not when set a value.
        /// </summary>
        public enum CompareCaseKind
        {
            /// <summary>
            /// Compare case sensitive
            /// </summary>
            CaseSensitive,
            /// <summary>
            /// Compare case insensitive
            /// </summary>
            CaseInsensitive
        }

		/// <summary>
		/// set select list with the given value
		/// </summary>
		/// <param name="list">the dropdown list</param>
		/// <param name="value">the value / string</param>
        /// <returns>if successful</returns>
		public static bool SelectDropDownListByValue(DropDownList list, string value)
		{
            // Defaults to a case-sensitive match.
            return SelectDropDownListByValue(list, value, CompareCaseKind.CaseSensitive);
		}

        /// <summary>
		/// set select list with the given value
		/// </summary>
		/// <param name="list">the dropdown list</param>
		/// <param name="value">the value / string</param>
        /// <param name="compareCase">case sensitive or not</param>
        /// <returns>if successful</returns>

        #endregion
        public static bool SelectDropDownListByValue(DropDownList list, string value, CompareCaseKind compareCase)
        {
            bool result = false;
            // A null list or value selects nothing and returns false without touching the items.
            if ((list != null) && (value != null))
            {
                if (compareCase == CompareCaseKind.CaseInsensitive)
                {
                    // Both sides are lowered with the current culture before they are compared.
                    value = value.ToLower();
                }
                foreach (ListItem item in list.Items)
                {
                    string tmpvalue;
                    if (compareCase == CompareCaseKind.CaseInsensitive)
                    {
                        tmpvalue = item.Value.ToLower();
                    }
                    else
                    {
                        tmpvalue = item.Value;
                    }
                    // Only the first match is selected; every other item, including later
                    // duplicates, is cleared, so at most one item ends up selected.
                    if ((tmpvalue == value) && !result)
                    {
                        item.Selected = true;
                        result = true;
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }
            }

            return result;
        }
    }
}
