/*
 * Holds analysis results for one beam: the parameters along the beam's edge where results are
 * given, plus references to load-combination results, mass-combination results and a steel design
 * object. The point lists and the doubled element-end parameters are derived from Parameters on
 * first access and then cached. Instances come only through the deserialization proxy, which calls
 * the private constructor. The parameterless constructor runs first, so the reference holders
 * exist before they are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Errors;
using DalraVan.Util.Other;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Result
{
    public class BeamResult : General.ModelObject, IStructuralResult, ISerializable
    {
        /// <summary>
        /// Only the private constructor sets this. The property cannot be reassigned after
        /// construction, so each cache built from it is computed once.
        /// </summary>
        public IReadOnlyList<double> Parameters { get; } = new List<double>();

        private ModObjRef<Beam> _beam;
        public Beam Beam
        {
            get { return _beam; }
        }
        private ModObjRefList<LoadCombinationResult>
            _loadCombRes;

        public IReadOnlyList<LoadCombinationResult> LoadCombinationResults { get { return _loadCombRes; } }

        private ModObjRefList<MassCombinationResult>
            _massCombRes;

        public IReadOnlyList<MassCombinationResult> MassCombinationResults { get { return _massCombRes; } }

        private ModObjRef<DesignSteelBeam> _designSteelBeam;
        public DesignSteelBeam DesignSteelBeam
        {
            get { return _designSteelBeam; }
        }

        public IStructuralObject StructuralObject
        {
            get { return Beam; }
        }

        /// <summary>
        /// In edge parameters, there will be two of the same within the middle, so the two parts of the element will have separate results.
        /// </summary>
        private IReadOnlyList<double> _elementEndParameters;
        
        /// <summary>
        /// Built lazily from Parameters on first read. With Parameters [0, 0.5, 1] it returns [0,
        /// 0.5, 0.5, 1], so element k starts at index 2k and ends at index 2k+1.
        /// </summary>
        public IReadOnlyList<double> ElementEndParameters
        {
            get
            {
                if (_elementEndParameters == null)
                {
                    _elementEndParameters = CreateElementEndParams(Parameters);
                }

                return _elementEndParameters;
            }
        }

        /// <summary>
        /// Repeats each inner parameter so that consecutive pairs describe one element. Capacity is
        /// 2n-2 for n parameters, which is the exact count when n is at least 2. One parameter
        /// gives a one-item list, none gives an empty list, and a null list throws on Count.
        /// </summary>
        public static List<double> CreateElementEndParams(IReadOnlyList<double> simpleParams)
        {
            List<double> elemEnds = new List<double>(Math.Max(0, (simpleParams.Count - 1) * 2));
            for (var i = 0; i < simpleParams.Count; i++)
            {
                // The first and last parameters each end only one element, so they are added once.
                if (i == 0)
                    elemEnds.Add(simpleParams[i]);
                else if (i == simpleParams.Count - 1)
                    elemEnds.Add(simpleParams[i]);
                else
                {
                    // middle params need to be added twice
                    elemEnds.Add(simpleParams[i]);
                    elemEnds.Add(simpleParams[i]);
                }
            }
            return elemEnds;
        }


        private IReadOnlyList<Point3D> _points;
        /// <summary>
        /// Evaluates the beam's edge at each parameter and caches the list on first access. A
        /// parameter is skipped when Beam or its Edge is null or evaluation returns false, so the
        /// list can be shorter than Parameters and its indexes then no longer line up. A missing
        /// beam at first access leaves an empty list cached.
        /// </summary>
        public IReadOnlyList<Point3D> GetResultPoints
        {
            get
            {
                if (_points == null)
                {
                    List<Point3D> points = new List<Point3D>();
                    // A null Parameters is treated as an empty sequence instead of throwing.
                    foreach (double curPar in Parameters ?? Enumerable.Empty<double>())
                    {
                        var point = default(Point3D);
                        if (Beam?.Edge?.EvaluateEdgeAtParameter(out point, curPar) == true)
                        {
                            points.Add(point);
                        }
                    }
                    _points = points;
                }
                return _points;
            }
        }



        private IReadOnlyList<Point3D> _elementEndpoints;
        /// <summary>
        /// Holds the points of ElementEndParameters: every inner parameter appears twice.
        /// </summary>
        public IReadOnlyList<Point3D> ElementEndpoints
        {
            get
            {
                if (_elementEndpoints == null)
                {
                    List<Point3D> points = new List<Point3D>();
                    // Uses the same evaluation and skipping rules as GetResultPoints on the
                    // doubled list, so each inner point is evaluated twice.
                    foreach (double curPar in ElementEndParameters ?? Enumerable.Empty<double>())
                    {
                        var point = default(Point3D);
                        if (Beam?.Edge?.EvaluateEdgeAtParameter(out point, curPar) == true)
                        {
                            points.Add(point);
                        }
                    }
                    _elementEndpoints = points;
                }
                return _elementEndpoints;
            }
        }
        
        /// <summary>
        /// Resolves through StructuralObject, so it yields the same Beam.
        /// </summary>
        public IModelObject OriginObject
        {
            get { return StructuralObject; }
        }

        #region Constructors

        /// <summary>
        /// Creates all four reference holders with eNotSet. The other constructor chains here so
        /// the holders exist before Set and AddMultiple are called on them.
        /// </summary>
        private BeamResult()
            : base()
        {
            _beam = new ModObjRef<Beam>(this, General.eReferenceType.eNotSet);
            _loadCombRes = new ModObjRefList<LoadCombinationResult>(this, General.eReferenceType.eNotSet);
            _massCombRes = new ModObjRefList<MassCombinationResult>(this, General.eReferenceType.eNotSet);
            _designSteelBeam = new ModObjRef<DesignSteelBeam>(this, General.eReferenceType.eNotSet);
        }
        /// <summary>
        /// Stores the given parameters list itself, not a copy, so the proxy's Params list becomes
        /// Parameters.
        /// </summary>
        private BeamResult(Beam beam, IReadOnlyList<double> parameters, IReadOnlyList<LoadCombinationResult> loadCombinationResults,
            IReadOnlyList<MassCombinationResult> massCombinationResults, DesignSteelBeam designSteelBeam,
            Guid instanceGuid, Guid ownerGuid)
            : this()
        {
            _beam.Set(beam);
            Parameters = parameters;
            _loadCombRes.AddMultiple(loadCombinationResults);
            _massCombRes.AddMultiple(massCombinationResults);
            _designSteelBeam.Set(designSteelBeam);
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        #endregion

        /// <summary>
        /// IsSetDerived requires at least one parameter and a beam. The combination lists default
        /// to empty, and DesignSteelBeam may stay null.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<BeamResult>
        {
            public List<double> Params { get; set; } = new List<double>();
            public Beam Beam { get; set; }
            public List<LoadCombinationResult> LoadCombinationResults { get; set; } = new List<LoadCombinationResult>();
            public List<MassCombinationResult> MassCombinationResults { get; set; } = new List<MassCombinationResult>();
            public DesignSteelBeam DesignSteelBeam { get; set; }

            protected override bool IsSetDerived
            {
                get
                {
                    return Params.Count > 0 && Beam != null;
                }
            }
            protected override BeamResult DeserializeDerived()
            {
                return
                    new BeamResult(
                        Beam,
                        Params,
                        LoadCombinationResults,
                        MassCombinationResults,
                        DesignSteelBeam,
                        InstanceGuid, OwnerGuid
                        );
            }
        }


        /// <summary>
        /// Checks whether object is initialized properly
        /// </summary>
        /// <returns>True when the beam is set and there is at least one parameter</returns>
        public override bool IsValid()
        {
            // Mirrors the proxy's IsSetDerived condition.
            return Beam != null && Parameters.Count > 0;
        }

        /// <summary>
        /// Written through the serializer's BeamResult layout, with its referenced results.
        /// </summary>
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
    }
}
