/*
 * Stores the results for one support point: the per-load-combination results and three vectors X,
 * Y and Z. The nested DeserializationProxy gathers the support point, the list of combination
 * results and nine separate numbers, then builds the object through the private constructor.
 * Validity depends only on the support point being present and itself valid.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using System;
using System.Collections.Generic;
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Result
{
    public class PointSupportResult : DalraVan.ModelObjects.General.ModelObject, IResult
    {

        ModObjRef<SupportPoint> _supportPoint;

        ModObjRefList<PointSupportLoadCombResult> _loadCombResults;

        public SupportPoint SupportPoint => (SupportPoint)_supportPoint;

        /// <summary>
        /// Returns the reference list as a read-only view, so callers cannot add to it through this
        /// property.
        /// </summary>
        public IReadOnlyList<PointSupportLoadCombResult> LoadCombinationResults => _loadCombResults;

        public Vector3D X { get; private set; }
        public Vector3D Y { get; private set; }
        public Vector3D Z { get; private set; }

        public class DeserializationProxy : CSModelObjectProxy<PointSupportResult>
        {
            public SupportPoint SupportPoint { get; set; }
            /// <summary>
            /// Starts as an empty list, so a result read without any combination results still has
            /// a list to pass on.
            /// </summary>
            public List<PointSupportLoadCombResult> LoadCombResults { get; set; } = new List<PointSupportLoadCombResult>();
            
            public double XX { get; set; }
            public double XY { get; set; }
            public double XZ { get; set; }
            public double YX { get; set; }
            public double YY { get; set; }
            public double YZ { get; set; }
            public double ZX { get; set; }
            public double ZY { get; set; }
            public double ZZ { get; set; }

            protected override bool IsSetDerived => SupportPoint != null;

            /// <summary>
            /// The nine numbers are grouped by their first letter: XX, XY, XZ become vector X, and
            /// likewise YX to YZ become Y and ZX to ZZ become Z; for example XX=1, XY=0, XZ=0 gives
            /// X = (1, 0, 0).
            /// </summary>
            protected override PointSupportResult DeserializeDerived()
            {
                return new PointSupportResult(SupportPoint, LoadCombResults,
                    new Vector3D(XX, XY, XZ),
                    new Vector3D(YX, YY, YZ),
                    new Vector3D(ZX, ZY, ZZ),
                    InstanceGuid, OwnerGuid);
            }
        }

        #region Constructors
        private PointSupportResult()
        {
            _supportPoint = new ModObjRef<SupportPoint>(this);
            _loadCombResults = new ModObjRefList<PointSupportLoadCombResult>(this);
        }


        private PointSupportResult(SupportPoint supportPoint,
            IReadOnlyList<PointSupportLoadCombResult> loadCombResults,
            Vector3D x, Vector3D y, Vector3D z,
            Guid instanceGuid, Guid ownerGuid) : this()
        {

            _supportPoint.Set(supportPoint);
            _loadCombResults.AddMultiple(loadCombResults);

            X = x;
            Y = y;
            Z = z;

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }
        #endregion

        public General.IModelObject OriginObject => SupportPoint;


        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION
        public override bool IsValid()
        {
            // A missing support point yields null from the conditional call, which ?? turns into
            // false.
            return _supportPoint.Get?.IsValid() ?? false;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        #endregion
    }
}
