using System.Xml;
using System.Configuration;

namespace SelbeRio.Web
{
    /// <summary>
    /// Returns the raw configuration section node
    /// </summary>
    sealed class LibraryConfigurationSectionHandler : IConfigurationSectionHandler
    {
        /// <summary>
        /// Hands back the section node unchanged so Current can read it as an XmlNode.
        /// </summary>
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }
}
