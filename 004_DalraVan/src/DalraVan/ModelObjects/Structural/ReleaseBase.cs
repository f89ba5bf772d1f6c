using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using System;
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Base class for structural release, which can be a flexible connection between a member and a joint.
    /// It provides common properties and methods for various types of releases.
    /// </summary>
    public abstract class ReleaseBase : ModelObject, IName
    {
        /// <inheritdoc />
        protected double _x = double.PositiveInfinity;   // translation around X-axis
        /// <inheritdoc />
        protected double _y = double.PositiveInfinity;   // translation around Y-axis
        /// <inheritdoc />
        protected double _z = double.PositiveInfinity;   // translation around Z-axis
        /// <inheritdoc />
        protected double _xx = double.PositiveInfinity;  // rotation around X-axis
        /// <inheritdoc />
        protected double _yy = double.PositiveInfinity;  // rotation around Y-axis
        /// <inheritdoc />
        protected double _zz = double.PositiveInfinity;  // rotation around Z-axis
        /// <inheritdoc />
        protected double _w = double.PositiveInfinity;   // warping
        /// <inheritdoc />
        public virtual double X
        {
            get { return _x; }
            // Stiffness is stored as a magnitude. For example, setting -5 stores 5, and NaN stays
            // NaN.
            set { _x = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for translation around X-axis.
        /// </summary>
        public virtual eReleaseType X_type
        {
            get
            {
                // The type is derived from the value: 0 means Free and +Infinity means Fix. Any
                // other finite value, including NaN, falls through to Elastic.
                if (X == 0) { return eReleaseType.Free; }
                if (X == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            // Only Fix and Free rewrite the value, to +Infinity or 0. Setting Elastic or any other
            // type keeps the current stiffness, so an elastic release is made by assigning a
            // finite non-zero value.
            set
            {
                if (value == eReleaseType.Fix)
                {
                    X = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    X = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual double Y
        {
            get { return _y; }
            set { _y = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for translation around Y-axis.
        /// </summary>
        public virtual eReleaseType Y_type
        {
            get
            {
                if (Y == 0) { return eReleaseType.Free; }
                if (Y == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            set
            {
                if (value == eReleaseType.Fix)
                {
                    Y = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    Y = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual double Z
        {
            get { return _z; }
            set { _z = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for translation around Z-axis.
        /// </summary>
        public virtual eReleaseType Z_type
        {
            get
            {
                if (Z == 0) { return eReleaseType.Free; }
                if (Z == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            set
            {
                if (value == eReleaseType.Fix)
                {
                    Z = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    Z = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual double XX
        {
            get { return _xx; }
            set { _xx = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for rotation around X-axis.
        /// </summary>
        public virtual eReleaseType XX_type
        {
            get
            {
                if (XX == 0) { return eReleaseType.Free; }
                if (XX == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            set
            {
                if (value == eReleaseType.Fix)
                {
                    XX = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    XX = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual double YY
        {
            get { return _yy; }
            set { _yy = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for rotation around Y-axis.
        /// </summary>
        public virtual eReleaseType YY_type
        {
            get
            {
                if (YY == 0) { return eReleaseType.Free; }
                if (YY == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            set
            {
                if (value == eReleaseType.Fix)
                {
                    YY = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    YY = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual double ZZ
        {
            get { return _zz; }
            set { _zz = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for rotation around Z-axis.
        /// </summary>
        public virtual eReleaseType ZZ_type
        {
            get
            {
                if (ZZ == 0) { return eReleaseType.Free; }
                if (ZZ == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            set
            {
                if (value == eReleaseType.Fix)
                {
                    ZZ = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    ZZ = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual double W
        {
            get { return _w; }
            set { _w = Math.Abs(value); }
        }
        /// <summary>
        /// Gets or sets the release behavior at the hinge for warping.
        /// </summary>
        public virtual eReleaseType W_type
        {
            get
            {
                if (W == 0) { return eReleaseType.Free; }
                if (W == double.PositiveInfinity) { return eReleaseType.Fix; }

                return eReleaseType.Elastic;
            }
            set
            {
                if (value == eReleaseType.Fix)
                {
                    W = double.PositiveInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    W = 0;
                }
            }
        }
        /// <inheritdoc />
        public virtual string Name { get; set; } = "";

        /// <inheritdoc />
        public ReleaseBase() : base()
        {

        }
        /// <inheritdoc />
        public ReleaseBase(string name, double x, double y, double z,
                            double xX, double yY, double zZ,
                            double w)
        {
            // The values go through the virtual setters, so a subclass override, such as the one
            // in Release without Math.Abs, decides how they are stored.
            Name = name;
            X = x;
            Y = y;
            Z = z;
            XX = xX;
            YY = yY;
            ZZ = zZ;
            W = w;
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            // Name must be non-empty, and Name is non-null by default because it starts as "". No
            // axis may report ContactNegative.
            return  Name.Length > 0 &&
                    (!double.IsNaN(X) && X_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(Y) && Y_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(Z) && Z_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(XX) && XX_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(YY) && YY_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(ZZ) && ZZ_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(W) && W_type != eReleaseType.ContactNegative);
        }
        /// <inheritdoc />
        public override string ToString()
        {
            // The units are appended as fixed text, so the values are assumed to be in kN/mm,
            // kNm/rad and kNm2/(rad/m). +Infinity is formatted as Values.NumericFormat renders it.
            return  Name + " " +
                    "X=" + (X).ToString(Values.NumericFormat) + " kN/mm " +
                    "Y=" + (Y).ToString(Values.NumericFormat) + " kN/mm " +
                    "Z=" + (Z).ToString(Values.NumericFormat) + " kN/mm " +
                    "XX=" + (XX).ToString(Values.NumericFormat) + " kNm/rad " +
                    "YY=" + (YY).ToString(Values.NumericFormat) + " kNm/rad " +
                    "ZZ=" + (ZZ).ToString(Values.NumericFormat) + " kNm/rad " +
                    "W=" + (W).ToString(Values.NumericFormat) + " kNm2/(rad/m) " +
                    InstanceGuid.ToString();
        }

        /// <summary>
        /// Abstract base proxy class for the serialization and deserialization of <see cref="ReleaseBase"/> objects.
        /// Provides a common base for proxies that serialize and deserialize <see cref="ReleaseBase"/> objects.
        /// </summary>
        /// <typeparam name="T">Type of the model object being serialized/deserialized.</typeparam>
        public abstract class DeserializationProxyBase<T> : CSModelObjectProxy<T> where T : ReleaseBase, new()
        {
            /// <summary>
            /// Gets or sets the instance of the <see cref="ReleaseBase"/> object for serialization/deserialization.
            /// </summary>
            protected virtual T release { get; set; }

            /// <inheritdoc />
            public string Name { get => release.Name; set => release.Name = value; }
            /// <inheritdoc />
            public double X { get => release.X; set => release.X = double.IsNaN(release.X) ? value : release.X; }
            /// <inheritdoc />
            public double Y { get => release.Y; set => release.Y = double.IsNaN(release.Y) ? value : release.Y; }
            /// <inheritdoc />
            public double Z { get => release.Z; set => release.Z = double.IsNaN(release.Z) ? value : release.Z; }
            /// <inheritdoc />
            public double XX { get => release.XX; set => release.XX = double.IsNaN(release.XX) ? value : release.XX; }
            /// <inheritdoc />
            public double YY { get => release.YY; set => release.YY = double.IsNaN(release.YY) ? value : release.YY; }
            /// <inheritdoc />
            public double ZZ { get => release.ZZ; set => release.ZZ = double.IsNaN(release.ZZ) ? value : release.ZZ; }
            /// <inheritdoc />
            public double W { get => release.W; set => release.W = double.IsNaN(release.W) ? value : release.W; }
            /// <inheritdoc />
            public eReleaseType X_type { get => release.X_type; set => release.X_type = value; }
            /// <inheritdoc />
            public eReleaseType Y_type { get => release.Y_type; set => release.Y_type = value; }
            /// <inheritdoc />
            public eReleaseType Z_type { get => release.Z_type; set => release.Z_type = value; }
            /// <inheritdoc />
            public eReleaseType XX_type { get => release.XX_type; set => release.XX_type = value; }
            /// <inheritdoc />
            public eReleaseType YY_type { get => release.YY_type; set => release.YY_type = value; }
            /// <inheritdoc />
            public eReleaseType ZZ_type { get => release.ZZ_type; set => release.ZZ_type = value; }
            /// <inheritdoc />
            public eReleaseType W_type { get => release.W_type; set => release.W_type = value; }

            /// <inheritdoc />
            public DeserializationProxyBase()
                : base()
            {
                // This sets every axis to NaN as an "unset" marker for the first-write rule above.
                // The derived proxy's release initializer runs before this base constructor, so
                // release is already non-null here.
                release.X = double.NaN;
                release.Y = double.NaN;
                release.Z = double.NaN;
                release.XX = double.NaN;
                release.YY = double.NaN;
                release.ZZ = double.NaN;
                release.W = double.NaN;
            }

            /// <inheritdoc />
            protected override bool IsSetDerived => release?.IsValid() ?? false;

            /// <inheritdoc />
            /// <returns>Deserialized model object</returns>
            protected override T DeserializeDerived()
            {
                // The GUIDs are copied before the IsSet check, so the release holds them even when
                // null is returned.
                release.InstanceGuid = InstanceGuid;
                release.OwnerGuid = OwnerGuid;
                return IsSet ? release : null;
            }
        }
    }
}
