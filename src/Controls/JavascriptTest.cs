using System.Web.UI;

namespace SelbeRio.Web.Controls
{
    /// <summary>
    /// Renders a hidden field whose value a small script changes, so a postback tells whether the
    /// browser runs JavaScript
    /// </summary>
    public class JavascriptTest : Control
    {
        private const string EnabledValue = "1";

        /// <summary>
        /// True when the posted form carries the value that the script sets; false on a first
        /// request and on a postback from a browser without script
        /// </summary>
        public bool Enabled
        {
            get
            {
                return Page.Request.Form[this.UniqueID] == EnabledValue;
            }
        }

        /// <summary>
        /// Renders the hidden field and the script
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"hidden\" id=\"{0}\" name=\"{1}\" value=\"0\" />", this.ClientID, this.UniqueID);
            writer.Write("<script type=\"text/javascript\">document.getElementById('{0}').value = '{1}';</script>",
                this.ClientID, EnabledValue);
        }
    }
}
