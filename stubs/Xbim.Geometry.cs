// Stand-in for xBIM's geometry (Xbim.Geometry and Xbim.ModelGeometry.Scene, not served here): the members that the
// project's files call, with plain bodies. No geometry engine is rebuilt: nothing is tessellated.
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Ifc4.Interfaces;
using Xbim.Presentation;

namespace Xbim.Geometry.Engine.Interop
{
    public interface IXbimGeometryObject
    {
    }

    public class XbimGeometryEngine
    {
        /// <summary>Without an engine no item gives a solid: null.</summary>
        public IXbimGeometryObject Create(IIfcGeometricRepresentationItem item)
        {
            return null;
        }

        public XbimShapeGeometry CreateShapeGeometry(IXbimGeometryObject geometry, double precision, double deflection,
            double angle, XbimGeometryType format)
        {
            return new XbimShapeGeometry { Format = format };
        }
    }
}

namespace Xbim.ModelGeometry.Scene
{
    public class Xbim3DModelContext
    {
        public Xbim3DModelContext(IModel model)
        {
        }

        public void CreateContext()
        {
        }
    }

    public class XbimPlacementTree
    {
        public XbimPlacementTree(IModel model, bool adjustWcs)
        {
        }

        public XbimMatrix3D this[int placementLabel] => new XbimMatrix3D();
    }

    public class XbimMeshLayer<TMesh, TMaterial> where TMesh : WpfMeshGeometry3D
    {
        public TMesh Visible { get; set; }
    }
}
