/*
 * Builds a structural link between two lines of equal length inside a Grasshopper component, and
 * outputs it wrapped as a `LinkType`. The inputs are registered after the base class's own inputs
 * and are read back in that same order. The lines are then checked: equal length, parallel, and
 * placed so that start joins start and end joins end. Lines with no owner are claimed by this
 * component instance. Each solve either updates the owned `LinkLine` at the base class's
 * `modifyIndex` or creates a new one, then stamps it with this instance's GUID.
 */
using System;
using System.Linq;

using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Pangolin.Util;
using Pangolin.Parameters;
using Pangolin.DataTypes;

using DalraVan.CsMath;

namespace Pangolin.Components
{
    /// <summary>
    /// Grasshopper component whose output per iteration is one `LinkLine` built from two
    /// `CSLineType` inputs, a release and an interface ratio.
    /// </summary>
    public class LinkLineComponent : BaseCSLayeredComponent<Link>
    {
        public LinkLineComponent()
          : base(
                Resources.Strings.Struct.LinkLine.LinkLineComponent_Name,
                Resources.Strings.Struct.LinkLine.LinkLineNick,
                Resources.Strings.Struct.LinkLine.LinkLineComponent_Desc,
                "Pangolin",
                "04 | Structural")
        { }

        public override Guid ComponentGuid => new Guid("04331cfb-4449-4f33-9e6c-244e80d49f8c");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LinkBetweenLinesComponent;

        /// <summary>
        /// The order of these five inputs must match the order of the `GetData` calls in
        /// `SolveInstanceLayeredDerived`, which reads them from `nextInput` onward.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {

            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, NorroRex will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            nextIndex++;

            pManager.AddParameter(new CSLineParam(), "LinkA", "A", "First line to be linked. (Hint: can also be specified by pulling a CSBeam directly here.)", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddParameter(new CSLineParam(), "LinkB", "B", "Second line to be linked. (Hint: can also be specified by pulling a CSBeam directly here.)", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddParameter(new CSReleaseParam(), "Release", "R", "The Release model at the interface point.", GH_ParamAccess.item);
            nextIndex++;
            
            // The default of 0.0 puts the interface at the LinkA line unless the user sets another
            // value.
            pManager.AddNumberParameter("InterfacePosition", "IP", "The position of the interface between the two endpoints, " +
                "specified as a ratio between 0 and 1, with 0 meaning right at LinkA point, 0.5 right in the midle, 1 right at LinkB, etc.",
                GH_ParamAccess.item, 0.0);
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLinkParam(), Resources.Strings.Struct.LinkLine.LinkLineNick, "L", "The created NorroRex link point.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Returning null yields no link for this iteration, whether a read failed or a check did;
        /// errors are reported through runtime messages.
        /// </summary>
        protected override GH_Goo<Link> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            string Name = null;

            CSLineType LinkA = null;
            CSLineType LinkB = null;
            ReleaseType Release = null;

            double interfaceRatio = 0;

            // Each read advances `nextInput`, so the inputs are taken strictly in registration
            // order; a failed read ends this iteration with no output.
            if (!DA.GetData(nextInput++, ref Name)) return null;

            if (!DA.GetData(nextInput++, ref LinkA)) return null;
            if (!DA.GetData(nextInput++, ref LinkB)) return null;
            if (!DA.GetData(nextInput++, ref Release)) return null;

            if (!DA.GetData(nextInput++, ref interfaceRatio)) return null;

            // Out-of-range ratios are clamped, not rejected; for example 1.3 becomes 1 and -0.2
            // becomes 0, each with a remark.
            if (interfaceRatio < 0)
            {
                interfaceRatio = 0;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }
            else if (interfaceRatio > 1)
            {
                interfaceRatio = 1;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }

            var a = LinkA?.Value;
            var b = LinkB?.Value;

            // A successful read can still give a wrapper whose geometry is null, so this is
            // checked separately.
            if (a is null || b is null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must not be null!");
                return null;
            }

            // Lengths that differ only by rounding count as equal.
            if (!a.Length.EqualsWithTolerance(b.Length, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must be of equal length!");
                return null;
            }

            // The check is made against B's direction vector, after the lengths have already been
            // confirmed equal.
            if (!a.IsParalell(b.LineVector))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must be paralell!");
                return null;
            }

            var aS = a.StartNode.Value;
            var aE = a.EndNode.Value;
            var bS = b.StartNode.Value;
            var bE = b.EndNode.Value;

            //both lines on same X and Y, but other is translated along it's axis
            if (!(aS - bS).EqualsWithTolerance(aE - bE) || (aS - bE == aE - bS))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines must be not translated in axis direction relative to each other. (eg, they must form a rectangle, wtih their ends connected)");
                return null;
            }

            // Only lines that are not already owned get this instance's GUID; lines owned by
            // another component keep their owner.
            if (a.OwnerGuid == Guid.Empty) a.SetOwnerGuid(InstanceGuid, false);
            if (b.OwnerGuid == Guid.Empty) b.SetOwnerGuid(InstanceGuid, false);

            LinkLine result;
            // `modifyIndex` and `ownedCSObjects` come from the base class; an object already owned
            // at this index is updated in place and the index advances, otherwise a new `LinkLine`
            // is built.
            if (modifyIndex < ownedCSObjects.Count)
            {

                // A reused slot must belong to this instance; any other owner aborts the solve
                // with an exception instead of overwriting a foreign object.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                result = (LinkLine)ownedCSObjects[modifyIndex++];

                result.Name = Name;
                result.LinkA = a;
                result.LinkB = b;

                result.InterfacePosition = interfaceRatio;

                result.Release = Release.Value;
            }
            else result = new LinkLine(a, b, Release.Value, interfaceRatio, Name);


            // Both the reused and the new object end up owned by this instance, so later solves
            // can find them in `ownedCSObjects`.
            result.SetOwnerGuid(InstanceGuid);

            return new LinkType(result);
        }
    }
}
