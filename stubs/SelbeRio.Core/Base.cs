// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
namespace SelbeRio.Core.Base
{
    /// <summary>
    /// Base of the libraries' configuration classes
    /// </summary>
    public abstract class LibraryConfigurationBase
    {
    }

    /// <summary>
    /// Marks a library's configuration class
    /// </summary>
    public interface ILibraryConfiguration
    {
    }
}
