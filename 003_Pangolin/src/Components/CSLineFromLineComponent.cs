/*
 * Converts a Rhino line into the plug-in's own Line model object and wraps it for output. The
 * endpoints are copied into two Point3D values. An owned Line at modifyIndex is then updated and
 * modifyIndex advanced, or, once all owned objects are used, a new Line owned by this instance is
 * created.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using ModelObject = DalraVan.ModelObjects.General.ModelObject;
using Line = DalraVan.ModelObjects.Geometry.Line;
using LineStrings = Pangolin.Resources.Strings.Geometry.Line;

namespace Pangolin.Components
{
    public class CSLineFromLineComponent : BaseCSLayeredComponent<Line>
    {
        protected override Bitmap Icon => Properties.Resources.LinefromLineComponent;
        public override Guid ComponentGuid => new("26a1cee9-85d9-49c5-a538-6304d5accbf4");

        public CSLineFromLineComponent()
            : base(
                LineStrings.LineFromLineComponent_Name,
                LineStrings.Line_Nick,
                LineStrings.Line_ComponentDescription,
                "Pangolin",
                "01 | Geometry")
        {
        }

        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddLineParameter("Line", "L", "The native line.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            var csLineParam = new CSLineParam();
            pManager.AddParameter(
                csLineParam,
                LineStrings.Line_Name,
                LineStrings.Line_Nick,
                LineStrings.Line_Description,
                GH_ParamAccess.item);
        }

        protected override GH_Goo<Line> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            Rhino.Geometry.Line native = new Rhino.Geometry.Line();

            // A missing line input returns null, leaving the output without a value for this
            // solve.
            if (!DA.GetData(nextInput++, ref native))
                return null;

            Line res;
            Point3D startPoint = new Point3D(native.FromX, native.FromY, native.FromZ);
            Point3D endPoint = new Point3D(native.ToX, native.ToY, native.ToZ);

            if (modifyIndex < ownedCSObjects.Count)
            {
                // Reusing an object that another component instance owns would edit that
                // instance's geometry, so a mismatch throws instead.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                res = (Line)ownedCSObjects[modifyIndex++];
                // The existing start and end nodes keep their identity and only their point values
                // change, so anything holding these node objects sees the new coordinates.
                res.StartNode.Value = startPoint;
                res.EndNode.Value = endPoint;

                res.SetOwnerGuid(InstanceGuid, true);
            }
            else
            {
                // The new line is tagged with InstanceGuid so that a later solve can pass the
                // owner check above.
                res = new Line(startPoint, endPoint, InstanceGuid);
            }
            return new CSLineType(res);
        }
    }
}
