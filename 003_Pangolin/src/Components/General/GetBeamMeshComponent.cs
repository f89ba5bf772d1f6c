/*
 * Takes one beam and outputs the list of meshes returned by its CalculateMeshes call; a beam with
 * a complex cross section can yield more than one mesh.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Resources.Strings.General;
using System;

namespace Pangolin.Components.General
{
    public class GetBeamMeshComponent : CSComponent
    {
        public GetBeamMeshComponent() : base(GetBeamMesh.GetBeamMeshComponent_Name, GetBeamMesh.GetBeamMeshComponent_Nick, GetBeamMesh.GetBeamMeshComponent_Desc, "Pangolin", "09 | Other")
        {
        }

        public override Guid ComponentGuid => new Guid("a3b34beb-2c26-44db-adce-9f83bd4928ff");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.GetBeamMeshComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSBeamParam(), "Beam", "B", "Norrorex beam object.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Meshes describing the beam. Note: can be multiple meshes in case of complex cross sections.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            BeamType beamType = null;
            // When no beam arrives, the method returns early and leaves the mesh output empty.
            if (!DA.GetData(0, ref beamType))
            {
                return;
            }

            DA.SetDataList(0, beamType.CalculateMeshes(null, 1d));
        }
    }
}
