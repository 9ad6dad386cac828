using System.Web;
using System.Web.SessionState;
using SelbeRio.Web.Caching;
using System.Security;
using System.Data.SqlClient;
using SelbeRio.Core.Caching;
using SelbeRio.Core.Data;
using SelbeRio.Core;
using SelbeRio.Web.Base;

namespace SelbeRio.Web.Common
{
    /// <summary>
    /// Base class for string resource managers
    /// </summary>
    public abstract class DBStringResourceManagerBase
    {
        /// <summary>
        /// Returns a string resource for the given ressource name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public abstract string this[string name]
        {
            // Derived managers decide where strings come from and what an unknown name yields;
            // callers index by resource name.
            get;
        }
    }
}
