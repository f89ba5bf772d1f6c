using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Represents a structural release, which is a flexible connection between a member and a joint.
    /// It extends the <see cref="ReleaseBase"/> class and adds support for elastic diagrams.
    /// </summary>
    public class Release : ReleaseBase
    {
        /// <summary>
        /// Gets or sets the elastic diagram for translation around the X-axis.
        /// </summary>
        private ElasticDiagram _diagramX { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for rotation around the X-axis.
        /// </summary>
        private ElasticDiagram _diagramXX { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for translation around the Y-axis.
        /// </summary>
        private ElasticDiagram _diagramY { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for rotation around the Y-axis.
        /// </summary>
        private ElasticDiagram _diagramYY { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for translation around the Z-axis.
        /// </summary>
        private ElasticDiagram _diagramZ { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for rotation around the Z-axis.
        /// </summary>
        private ElasticDiagram _diagramZZ { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for warping.
        /// </summary>
        private ElasticDiagram _diagramW { get; set; }

        /// <summary>
        /// Gets or sets the elastic diagram for translation around the X-axis.
        /// </summary>
        public virtual ElasticDiagram DiagramX
        {
            // A non-null diagram overrides X_type, which then reports ElasticDiagram whatever the
            // numeric X holds.
            get { return _diagramX; }
            set { _diagramX = value; }
        }

        /// <summary>
        /// Gets or sets the elastic diagram for rotation around the X-axis.
        /// </summary>
        public virtual ElasticDiagram DiagramXX
        {
            get { return _diagramXX; }
            set { _diagramXX = value; }
        }

        /// <summary>
        /// Gets or sets the elastic diagram for translation around the Y-axis.
        /// </summary>
        public virtual ElasticDiagram DiagramY
        {
            get { return _diagramY; }
            set { _diagramY = value; }
        }

        /// <summary>
        /// Gets or sets the elastic diagram for rotation around the Y-axis.
        /// </summary>
        public virtual ElasticDiagram DiagramYY
        {
            get { return _diagramYY; }
            set { _diagramYY = value; }
        }

        /// <summary>
        /// Gets or sets the elastic diagram for translation around the Z-axis.
        /// </summary>
        public virtual ElasticDiagram DiagramZ
        {
            get { return _diagramZ; }
            set { _diagramZ = value; }
        }

        /// <summary>
        /// Gets or sets the elastic diagram for rotation around the Z-axis.
        /// </summary>
        public virtual ElasticDiagram DiagramZZ
        {
            get { return _diagramZZ; }
            set { _diagramZZ = value; }
        }

        /// <summary>
        /// Gets or sets the elastic diagram for warping.
        /// </summary>
        public virtual ElasticDiagram DiagramW
        {
            get { return _diagramW; }
            set { _diagramW = value; }
        }
        /// <inheritdoc />
        public Release() : base() { }
        /// <inheritdoc />
        public Release(string name, double x, double y, double z,
                        double xX, double yY, double zZ,
                        double w) : base(name, x, y, z, xX, yY, zZ, w)
        {
        }
        /// <inheritdoc />
        public override double X
        {
            // Unlike ReleaseBase, this setter does not apply Math.Abs, so a negative stiffness is
            // stored as given.
            get { return _x; }
            set { _x = value; }
        }
        /// <inheritdoc />
        public override eReleaseType X_type
        {
            // A diagram takes precedence over the numeric value. Setting the type only changes the
            // numeric value, so the getter keeps returning ElasticDiagram until the diagram is
            // cleared to null.
            get { return (DiagramX != null) ? eReleaseType.ElasticDiagram : base.X_type; }
            // Only Fix and Free have an effect in the base setter; other types leave X unchanged.
            set { base.X_type = value; }
        }
        /// <inheritdoc />
        public override double Y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <inheritdoc />
        public override eReleaseType Y_type
        {
            get { return (DiagramY != null) ? eReleaseType.ElasticDiagram : base.Y_type; }
            set { base.Y_type = value; }
        }
        /// <inheritdoc />
        public override double Z
        {
            get { return _z; }
            set { _z = value; }
        }
        /// <inheritdoc />
        public override eReleaseType Z_type
        {
            get { return (DiagramZ != null) ? eReleaseType.ElasticDiagram : base.Z_type; }
            set { base.Z_type = value; }
        }
        /// <inheritdoc />
        public override double XX
        {
            get { return _xx; }
            set { _xx = value; }
        }
        /// <inheritdoc />
        public override eReleaseType XX_type
        {
            get { return (DiagramXX != null) ? eReleaseType.ElasticDiagram : base.XX_type; }
            set { base.XX_type = value; }
        }
        /// <inheritdoc />
        public override double YY
        {
            get { return _yy; }
            set { _yy = value; }
        }
        /// <inheritdoc />
        public override eReleaseType YY_type
        {
            get { return (DiagramYY != null) ? eReleaseType.ElasticDiagram : base.YY_type; }
            set { base.YY_type = value; }
        }
        /// <inheritdoc />
        public override double ZZ
        {
            get { return _zz; }
            set { _zz = value; }
        }
        /// <inheritdoc />
        public override eReleaseType ZZ_type
        {
            get { return (DiagramZZ != null) ? eReleaseType.ElasticDiagram : base.ZZ_type; }
            set { base.ZZ_type = value; }
        }
        /// <inheritdoc />
        public override double W
        {
            get { return _w; }
            set { _w = value; }
        }
        /// <inheritdoc />
        public override eReleaseType W_type
        {
            // Same rule as the other axes: a non-null warping diagram makes W_type report
            // ElasticDiagram.
            get { return (DiagramW != null) ? eReleaseType.ElasticDiagram : base.W_type; }
            set { base.W_type = value; }
        }
        /// <inheritdoc />
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        /// <summary>
        /// The diagram properties forward straight to the wrapped release, so they are not guarded
        /// by the NaN first-write rule that applies to the numeric values.
        /// </summary>
        public class DeserializationProxy : DeserializationProxyBase<Release>
        {
            /// <inheritdoc />
            protected override Release release { get; set; } = new Release();
            /// <inheritdoc />
            public ElasticDiagram DiagramX { get => release.DiagramX; set => release.DiagramX = value; }
            /// <inheritdoc />
            public ElasticDiagram DiagramXX { get => release.DiagramXX; set => release.DiagramXX = value; }
            /// <inheritdoc />
            public ElasticDiagram DiagramY { get => release.DiagramY; set => release.DiagramY = value; }
            /// <inheritdoc />
            public ElasticDiagram DiagramYY { get => release.DiagramYY; set => release.DiagramYY = value; }
            /// <inheritdoc />
            public ElasticDiagram DiagramZ { get => release.DiagramZ; set => release.DiagramZ = value; }
            /// <inheritdoc />
            public ElasticDiagram DiagramZZ { get => release.DiagramZZ; set => release.DiagramZZ = value; }
            /// <inheritdoc />
            public ElasticDiagram DiagramW { get => release.DiagramW; set => release.DiagramW = value; }
        }
    }
}
