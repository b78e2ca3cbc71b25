// Stand-in for xBIM's Xbim.Ifc and Xbim.Ifc4.Interfaces (Xbim.Essentials, not served here): the members that the
// project's files call, with plain bodies. No IFC toolkit is rebuilt: an opened store reads nothing and holds no entities.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xbim.Common;
using Xbim.Common.Federation;
using Xbim.Common.Geometry;

namespace Xbim.Ifc
{
    public class IfcStore : IModel, IEntityCollection
    {
        public static IfcStore Open(string path)
        {
            return new IfcStore();
        }

        public XbimGeometryStore GeometryStore => new XbimGeometryStore();
        public XbimModelFactors ModelFactors { get; } = new XbimModelFactors();
        public int UserDefinedId { get; set; }
        public IEnumerable<IReferencedModel> ReferencedModels => Enumerable.Empty<IReferencedModel>();
        public IEntityCollection Instances => this;

        public IPersistEntity this[int label] => null;

        public IEnumerator<IPersistEntity> GetEnumerator()
        {
            return Enumerable.Empty<IPersistEntity>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class XbimColour
    {
        public XbimColour(string name, float red, float green, float blue, float alpha)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public float Red { get; }
        public float Green { get; }
        public float Blue { get; }
        public float Alpha { get; }
    }
}

namespace Xbim.Ifc4.Interfaces
{
    public interface IIfcRoot : IPersistEntity
    {
        string GlobalId { get; }
    }

    public interface IIfcProduct : IIfcRoot
    {
        IPersistEntity ObjectPlacement { get; }
        IIfcProductRepresentation Representation { get; }
    }

    public interface IIfcProductRepresentation : IPersistEntity
    {
        IEnumerable<IPersistEntity> Representations { get; }
    }

    public interface IIfcShapeRepresentation : IPersistEntity
    {
    }

    public interface IIfcRepresentationItem : IPersistEntity
    {
    }

    public interface IIfcGeometricRepresentationItem : IIfcRepresentationItem
    {
    }

    public interface IIfcRelVoidsElement : IIfcRoot
    {
        IIfcProduct RelatedOpeningElement { get; }
    }
}

// A namespace that the project's files name only in a `using`: it needs one type to exist.
namespace Xbim.IO.Memory
{
    public static class Placeholder
    {
    }
}
