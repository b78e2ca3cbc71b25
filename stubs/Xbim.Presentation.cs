// Stand-in for xBIM's Xbim.Presentation (Xbim.WindowsUI, not served here): the members that the project's files call,
// with plain bodies. No renderer is rebuilt: the control keeps what is set, and meshes stay empty.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;

namespace Xbim.Presentation
{
    public enum SelectionBehaviours
    {
        ShowSelection
    }

    public class EntitySelection : List<IPersistEntity>
    {
    }

    public class DrawingControl3D : UserControl
    {
        public DrawingControl3D()
        {
            Content = Viewport;
            MouseDown += Canvas_MouseDown;
        }

        public IModel Model { get; set; }
        public HelixViewport3D Viewport { get; } = new HelixViewport3D();
        public ModelVisual3D Highlighted { get; } = new ModelVisual3D();
        public List<IPersistEntity> HiddenInstances { get; } = new List<IPersistEntity>();
        public List<IPersistEntity> IsolateInstances { get; } = new List<IPersistEntity>();
        public EntitySelection Selection { get; } = new EntitySelection();
        public Color SelectionColor { get; set; } = Colors.Blue;
        public SelectionBehaviours SelectionBehaviour { get; set; }
        public XbimModelPositioningCollection ModelPositions { get; } = new XbimModelPositioningCollection();
        public bool WcsAdjusted { get; set; }

        /// <summary>The stand-in only hit-tests the click; what was hit is not selected.</summary>
        protected virtual void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FindHit(e.GetPosition(Viewport.Viewport));
        }

        protected virtual RayMeshGeometry3DHitTestResult FindHit(Point position)
        {
            // Always null in this stub, so no click hits anything; the xBIM control hit-tests the
            // viewport at the point.
            return null;
        }

        /// <summary>
        /// Only redraws the control in this stub; the xBIM control rebuilds the scene from Model,
        /// taking HiddenInstances and IsolateInstances into account.
        /// </summary>
        public void ReloadModel()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// An empty body in this stub; the xBIM control moves the camera to show the whole model.
        /// </summary>
        public void ViewHome()
        {
        }
    }

    public class WpfMaterial
    {
        private readonly Material _material;

        public WpfMaterial(XbimColour colour)
        {
            _material = new DiffuseMaterial(new SolidColorBrush(Color.FromScRgb(colour.Alpha, colour.Red, colour.Green, colour.Blue)));
        }

        public static implicit operator Material(WpfMaterial material)
        {
            return material._material;
        }
    }

    public class WpfMeshGeometry3D
    {
        private readonly Material _material;
        private readonly Material _backMaterial;

        public WpfMeshGeometry3D()
        {
        }

        public WpfMeshGeometry3D(Material material, Material backMaterial)
        {
            _material = material;
            _backMaterial = backMaterial;
        }

        /// <summary>
        /// Fixed at 0 in this stub, even after Add.
        /// </summary>
        public int PositionCount => 0;
        public XbimMeshFragmentCollection Meshes { get; } = new XbimMeshFragmentCollection();

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        /// <summary>The shape data is not decoded, so the mesh stays empty.</summary>
        public void Add(byte[] shapeData, short typeId, int productLabel, int instanceLabel, XbimMatrix3D? transform, short modelId)
        {
        }

        public static WpfMeshGeometry3D GetGeometry(IIfcShapeRepresentation representation, XbimModelPositioningCollection positions,
            Material material, bool wcsAdjust)
        {
            return new WpfMeshGeometry3D(material, material);
        }

        public static WpfMeshGeometry3D GetGeometry(IPersistEntity entity, XbimMatrix3D transform, Material material)
        {
            return new WpfMeshGeometry3D(material, material);
        }

        public static implicit operator GeometryModel3D(WpfMeshGeometry3D mesh)
        {
            return new GeometryModel3D(new MeshGeometry3D(), mesh._material) { BackMaterial = mesh._backMaterial };
        }
    }

    public class XbimMeshFragmentCollection
    {
        public XbimMeshFragment Find(int vertexIndex)
        {
            return new XbimMeshFragment();
        }
    }

    public struct XbimMeshFragment
    {
        public int EntityLabel { get; set; }
        public short ModelId { get; set; }
        public bool IsEmpty => EntityLabel == 0;
    }

    public class XbimModelPositioning
    {
        public XbimMatrix3D Transform { get; set; }
    }

    public class XbimModelPositioningCollection
    {
        public XbimModelPositioning this[IModel model] => new XbimModelPositioning();
    }
}

// A namespace that the project's files name only in a `using`: it needs one type to exist.
namespace Xbim.Presentation.ModelGeomInfo
{
    public static class Placeholder
    {
    }
}
