/*
 * Models a support as a release whose Z stiffness alone may be negative infinity, read as
 * ContactNegative, plus a support type. The Z setter keeps the sign that the base setter strips
 * with Math.Abs, Z_type maps the stored value to a release type, and IsValid accepts
 * ContactNegative on Z only. Its proxy supplies a new Support, which the base proxy constructor
 * then sets to NaN before values arrive.
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Represents a structural support, which is a type of release object.
    /// It is used to define the support conditions for a structural member.
    /// </summary>
    public class Support : ReleaseBase
    {
        /// <summary>
        /// Gets or sets the support type for the Support.
        /// </summary>
        public eSupportType SupportType { get; set; }
        /// <inheritdoc />
        public Support() : base()
        { }
        /// <inheritdoc />
        public Support(string name, eSupportType supportType, double x, double y, double z,
                        double xX, double yY, double zZ,
                        double w) : base(name, x, y, z, xX, yY, zZ, w)
        {
            // The base constructor assigns Z through the virtual setter, so this class's override
            // already applies there and a negative z argument is kept.
            SupportType = supportType;
        }
        /// <inheritdoc />
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        /// <inheritdoc />
        public override double Z
        {
            get { return _z; }
            // Stored without Math.Abs so negative infinity, and any negative value, survives; a Z
            // of -5 reads back as Elastic.
            set { _z = value; }
        }
        /// <inheritdoc />
        public override eReleaseType Z_type
        {
            get
            {
                if (Z == 0) { return eReleaseType.Free; }
                if (Z == double.PositiveInfinity) { return eReleaseType.Fix; }
                // Only exact negative infinity maps here, after the zero and positive infinity
                // checks.
                if (Z == double.NegativeInfinity) { return eReleaseType.ContactNegative; }

                return eReleaseType.Elastic;
            }
            // Elastic and any other type leave Z unchanged, since no single value stands for them.
            set
            {
                if (value == eReleaseType.Fix)
                {
                    Z = double.PositiveInfinity;
                }
                if (value == eReleaseType.ContactNegative)
                {
                    Z = double.NegativeInfinity;
                }
                else if (value == eReleaseType.Free)
                {
                    Z = 0;
                }

            }
        }
        /// <inheritdoc />
        public override bool IsValid()
        {
            // Same checks as the base version except that Z may be ContactNegative; only NaN
            // rejects Z.
            return  Name.Length > 0 &&
                    (!double.IsNaN(X) && X_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(Y) && Y_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(Z) ) &&
                    (!double.IsNaN(XX) && XX_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(YY) && YY_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(ZZ) && ZZ_type != eReleaseType.ContactNegative) &&
                    (!double.IsNaN(W) && W_type != eReleaseType.ContactNegative);
        }

        /// <summary>
        /// Proxy class for deserializing <see cref="Support"/> objects.
        /// </summary>
        public class DeserializationProxy : DeserializationProxyBase<Support>
        {
            /// <inheritdoc />
            public eSupportType SupportType { get => release.SupportType; set => release.SupportType = value; }
            /// <inheritdoc/>
            protected override Support release { get; set; } = new Support();
        }
    }
}
