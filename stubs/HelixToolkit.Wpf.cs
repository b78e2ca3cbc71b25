// Stand-in for HelixToolkit.Wpf (not served here): the two types that the project's files use, with plain bodies.
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class MeshVisual3D : ModelVisual3D
    {
    }

    public class HelixViewport3D : ContentControl
    {
        public HelixViewport3D()
        {
            Content = Viewport;
        }

        public Viewport3D Viewport { get; } = new Viewport3D();
    }
}
