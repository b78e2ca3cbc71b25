using System.Globalization;
using System.Resources;

namespace DrawControl3dWrapper
{
    /// <summary>
    /// The strings of Resource1.resx; the build embeds it from src/ as "DrawControl3dWrapper.src.Resource1".
    /// </summary>
    internal class Resource1
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("DrawControl3dWrapper.src.Resource1", typeof(Resource1).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }
    }
}
