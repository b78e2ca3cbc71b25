// Stand-in for xBIM's Xbim.Common (Xbim.Essentials, not served here): the members that the project's files call,
// with plain bodies. No IFC toolkit is rebuilt: models hold no entities and the geometry store holds no shapes.
using System;
using System.Collections.Generic;
using System.Linq;
using Xbim.Common.Federation;
using Xbim.Common.Geometry;
using Xbim.Common.Metadata;

namespace Xbim.Common
{
    public interface IPersistEntity
    {
        int EntityLabel { get; }
        IModel Model { get; }
        ExpressType ExpressType { get; }
    }

    public interface IModel : IDisposable
    {
        XbimGeometryStore GeometryStore { get; }
        XbimModelFactors ModelFactors { get; }
        int UserDefinedId { get; }
        IEnumerable<IReferencedModel> ReferencedModels { get; }
        IEntityCollection Instances { get; }
    }

    public interface IEntityCollection : IEnumerable<IPersistEntity>
    {
        IPersistEntity this[int label] { get; }
    }

    public class XbimModelFactors
    {
        public double Precision { get; set; }
        public double OneMetre { get; set; }
        public double DeflectionAngle { get; set; }
    }

    public struct XbimInstanceHandle
    {
        private readonly IPersistEntity _entity;

        public XbimInstanceHandle(IPersistEntity entity)
        {
            _entity = entity;
        }

        public IPersistEntity GetEntity()
        {
            return _entity;
        }
    }
}

namespace Xbim.Common.Federation
{
    public interface IReferencedModel
    {
        IModel Model { get; }
    }
}

namespace Xbim.Common.Metadata
{
    public class ExpressType
    {
        public short TypeId { get; set; }
    }
}

namespace Xbim.Common.Geometry
{
    /// <summary>A transform; the stand-in keeps no values, so a product of two is again the plain transform.</summary>
    public struct XbimMatrix3D
    {
        public static XbimMatrix3D operator *(XbimMatrix3D a, XbimMatrix3D b)
        {
            return new XbimMatrix3D();
        }
    }

    public enum XbimGeometryType : byte
    {
        PolyhedronBinary = 1
    }

    public enum XbimGeometryRepresentationType
    {
        OpeningsAndAdditionsExcluded
    }

    public interface IXbimShapeGeometryData
    {
        int IfcShapeLabel { get; }
        byte Format { get; }
        byte[] ShapeData { get; }
    }

    public class XbimShapeGeometry : IXbimShapeGeometryData
    {
        public int IfcShapeLabel { get; set; }
        public XbimGeometryType Format { get; set; }
        byte IXbimShapeGeometryData.Format => (byte)Format;
        public byte[] ShapeData { get; set; } = new byte[0];
    }

    public class XbimShapeInstance
    {
        public XbimGeometryRepresentationType RepresentationType { get; set; }
        public int ShapeGeometryLabel { get; set; }
        public XbimMatrix3D Transformation { get; set; }
        public short IfcTypeId { get; set; }
        public int IfcProductLabel { get; set; }
        public int InstanceLabel { get; set; }
    }

    /// <summary>An empty geometry store: reading it gives no shapes.</summary>
    public class XbimGeometryStore : IDisposable
    {
        public XbimGeometryStoreReader BeginRead()
        {
            return new XbimGeometryStoreReader();
        }

        public void Dispose()
        {
        }
    }

    public class XbimGeometryStoreReader : IDisposable
    {
        public IEnumerable<IXbimShapeGeometryData> ShapeGeometries => Enumerable.Empty<IXbimShapeGeometryData>();

        public IEnumerable<XbimShapeInstance> ShapeInstancesOfEntity(IPersistEntity entity)
        {
            return Enumerable.Empty<XbimShapeInstance>();
        }

        public IXbimShapeGeometryData ShapeGeometry(int shapeGeometryLabel)
        {
            return new XbimShapeGeometry { IfcShapeLabel = shapeGeometryLabel };
        }

        public void Dispose()
        {
        }
    }
}

// Namespaces that the project's files name only in a `using`: each needs one type to exist.
namespace Xbim.Common.Exceptions
{
    public static class Placeholder
    {
    }
}

namespace Xbim.Common.Step21
{
    public static class Placeholder
    {
    }
}
