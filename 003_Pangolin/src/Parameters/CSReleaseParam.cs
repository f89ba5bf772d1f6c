using Grasshopper.Kernel;
using Pangolin.Parameters;
using Pangolin.Properties;
using DalraVan.ModelObjects.Structural;
using System;
using static Pangolin.Resources.Strings.Struct.Release;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter used to define release conditions for structural objects in Norrorex.
    /// </summary>
    /// <remarks>The <see cref="CSReleaseParam"/> class carries release conditions between components in a
    /// structural modeling environment.</remarks>
    public class CSReleaseParam : BaseCSParam<ReleaseType, Release>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSReleaseParam"/> class, representing a parameter  used to
        /// define release conditions for structural objects in Norrorex.
        /// </summary>
        public CSReleaseParam()
          : base(ReleaseName, ReleaseNick, ReleaseDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Specifies the visibility settings for this component within the Grasshopper interface.
        /// </summary>
        /// <remarks>The Exposure property determines whether the component is visible to users in
        /// Grasshopper.  In most cases, components are visible, but certain scenarios may require hiding a component
        /// temporarily.  Available options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary,
        /// and Hidden.</remarks>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Gets the GUID associated with this object.
        /// </summary>
        public override Guid ComponentGuid => new Guid("782c991e-0bf5-46d6-a27c-dbc40c7374f5");
        /// <summary>
        /// The icon comes from embedded resources and is read each time Grasshopper asks for it. A
        /// missing resource shows up as a missing icon, not as an exception at load.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReleaseParameter;
    }
}
