/*
 * Compares persisted entities by entity label alone and hashes by that label, so equality and
 * hashing stay consistent.
 */
using System;
using System.Collections.Generic;
using Xbim.Common;

namespace DrawControl3dWrapper
{
/// <inheritdoc />
public class PersistEquality : IEqualityComparer<IPersistEntity>
{
        public bool Equals(IPersistEntity x, IPersistEntity y)
        {
            // Neither argument may be null.
            return (x.EntityLabel.Equals(y.EntityLabel)) ;
        }

        public int GetHashCode(IPersistEntity obj)
        {
            return obj.EntityLabel.GetHashCode();
        }
}
}
