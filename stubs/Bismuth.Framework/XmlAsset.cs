// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
namespace Bismuth.Framework
{
    /// <summary>
    /// An asset read from an XML file by XmlContentManager.
    /// </summary>
    public abstract class XmlAsset
    {
        /// <summary>
        /// Builds the runtime object; an asset that needs none is its own.
        /// </summary>
        public virtual object Load(XmlContentManager content)
        {
            return this;
        }
    }
}
