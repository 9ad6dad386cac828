// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
namespace SelbeRio.Core.Localization
{
    /// <summary>
    /// A placeholder's name and the value that replaces it
    /// </summary>
    public class ReplacementPair
    {
        private string name;
        private object value;

        public ReplacementPair(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
        }

        public object Value
        {
            get { return value; }
        }
    }

    public class LocalizationHelper
    {
        public static ReplacementPair CreatePair(string name, object value)
        {
            return new ReplacementPair(name, value);
        }

        /// <summary>
        /// Replaces each {name} in the text with its value
        /// </summary>
        public static string Format(string text, ReplacementPair[] pairs)
        {
            foreach (ReplacementPair pair in pairs)
            {
                text = text.Replace("{" + pair.Name + "}", System.Convert.ToString(pair.Value));
            }
            return text;
        }
    }
}
