/*
 * Holds a single Point3D as a layered model object and raises OnValueChanged whenever Value is
 * assigned. Its proxy rebuilds a Node from serialized X, Y and Z. The private constructor writes
 * the backing field directly, so no change event fires while the Node is being restored.
 */
using System;
using NorroRex.Serialization;
using System.Collections.Generic;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.CsMath;

namespace DalraVan.ModelObjects.Geometry
{
    public class Node : ModelObjectWithLayer, IPortionable
    {
        Point3D value;

        public Point3D Value
        {
            get => value; set 
            {
                this.value = value;
                OnValueChanged(null, null);
            }
        }

        public double X => value.X;
        public double Y => value.Y;
        public double Z => value.Z;

        public class CSPoint3dProxy : CSModelObjectLayeredProxy<Node>
        {
            /// <summary>
            /// The NaN defaults mark coordinates that were never read, so IsSetDerived can detect
            /// an incomplete record.
            /// </summary>
            double _x = double.NaN, _y = double.NaN, _z = double.NaN;

            public double X { get => _x; set => _x = value; }
            public double Y { get => _y; set => _y = value; }
            public double Z { get => _z; set => _z = value; }
            protected override Node DeserializeLayeredDerived()
            {
                // If any coordinate is missing, null is returned instead of a Node at a wrong
                // position.
                if (IsSetDerived)
                    return new Node(X, Y, Z, InstanceGuid, OwnerGuid);
                else return null;
            }

            protected override bool IsSetDerived => !double.IsNaN(_x) && !double.IsNaN(_y) && !double.IsNaN(_z);
        }

        public Node() : base()
        {
            // This goes through the setter, so OnValueChanged fires during construction.
            Value = new Point3D();
        }

        public Node(double x, double y, double z) : base()
        {
            Value = new Point3D(x, y, z);
        }

        public Node(Point3D point3d) : base()
        {
            Value = point3d;
            InitGUIDs();
        }

        public Node(Point3D point3d, Guid ownerGuid) : this(point3d)
        {
            OwnerGuid = ownerGuid;
        }

        public Node(double x, double y, double z, Guid ownerGuid) : this(x, y, z)
        {
            OwnerGuid = ownerGuid;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public override string ToString()
        {
            return "CSPoint:" + Value.ToString();
        }

        public override bool IsValid()
        {
            // A Node without an instance GUID is invalid, whatever the base class checks.
            if (InstanceGuid == Guid.Empty)
                return false;
            return base.IsValid();
        }

        /// <summary>
        /// Node holds no child model objects, so the recursive owner and layer walks end here.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
        }
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
        }

        /// <summary>
        /// The stored instance GUID is restored as-is, and the ownerless case maps to Guid.Empty.
        /// </summary>
        private Node(double x, double y, double z, Guid instanceGuid, Guid? ownerGuid)
        {
            // This assigns the field rather than Value, so no OnValueChanged is raised while
            // deserializing.
            value = new Point3D(x, y, z);

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid ?? Guid.Empty;
        }
    }
}
