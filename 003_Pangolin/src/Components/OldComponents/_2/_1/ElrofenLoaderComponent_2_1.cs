/*
 * Obsolete, hidden Grasshopper component that keeps the inputs and outputs of an older model-file
 * loader but performs no loading. It registers one file-path text input and 25 list outputs
 * covering geometry, sections, materials, members, supports, links, load definitions and grouping
 * objects. SolveInstance only raises a warning, so every output stays empty. Its GUID comes from a
 * resource string exposed through a static property, so it can be reached without an instance.
 */
using Grasshopper.Kernel;
using Pangolin.Properties;
using Pangolin.Resources.Strings.General;
using System;
using System.Drawing;
using System.IO;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Parameters.Structure.Material;
using Pangolin.Resources.Strings.Geometry;
using Pangolin.Resources.Strings.Struct;
using Pangolin.Parameters.Structure;
using Pangolin.Resources.Strings.Param;
using OldComponentsStrings = Pangolin.Resources.Strings.Old.OldComponents;
using Pangolin.Components.General;
using Pangolin.Resources.Strings.Loads;

namespace Pangolin.Components.OldComponents._2._1;

  /// <summary>
  /// Marking the class Obsolete makes the C# compiler warn at each place in code that references
  /// it.
  /// </summary>
  [Obsolete]
  public class ElrofenLoaderComponent_2_1 : CSComponent
  {
    public ElrofenLoaderComponent_2_1() : base(ElrofenLoader.ElrofenLoaderComponent_Name,
      ElrofenLoader.ElrofenLoaderComponent_NickName,
      ElrofenLoader.ElrofenLoaderComponent_Description, "Pangolin", "08 | I/O")
    {
    }

    /// <summary>
    /// The GUID is parsed from a resource string on every access, and a malformed string would make
    /// the Guid constructor throw FormatException.
    /// </summary>
    public static Guid ComponentGuidStatic => new Guid( ElrofenLoader.ComponentGuidStatic_2_1 );

    /// <summary>
    /// The instance GUID delegates to the static one, so the two always agree.
    /// </summary>
    public override Guid ComponentGuid => ComponentGuidStatic;

    /// <summary>
    /// Hidden exposure keeps the component out of the ribbon toolbar.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override void RegisterInputParams( GH_InputParamManager pManager )
    {
      // The default path is built from Environment.CurrentDirectory when inputs are registered, so
      // it depends on the process working directory at that moment; Path.Combine inserts the
      // separator.
      pManager.AddTextParameter( ElrofenLoader.FilePath_Name, ElrofenLoader.FilePath_NickName,
        ElrofenLoader.FilePath_Description, GH_ParamAccess.item, Path.Combine(Environment.CurrentDirectory, "DefaultModel.elrofen" ) );
    }

    protected override void RegisterOutputParams( GH_OutputParamManager pManager )
    {
      // Every output uses list access. Because SolveInstance assigns none of them, each output
      // stays empty on every solve.
      pManager.AddParameter( new CSLineParam(), Line.Line_Name, Line.Line_Nick, Line.Line_Description,
        GH_ParamAccess.list );
      pManager.AddParameter( new CSArcParam(), Arc.Arc_Name, Arc.Arc_Nick, Arc.Arc_Description, GH_ParamAccess.list );
      pManager.AddParameter( new CSPolygonParam(), Polygon.Polygon_Name, Polygon.Polygon_Nick, Polygon.Polygon_Description,
        GH_ParamAccess.list );
      pManager.AddParameter( new CSSectionParam(), Section.SectionName, Section.SectionNick, Section.SectionDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSSteelParam(), Steel.SteelName, Steel.SteelNick, Steel.SteelDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSConcreteParam(), Concrete.ConcreteName, Concrete.ConcreteNick, Concrete.ConcreteDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSLayerParam(), Layer.Layer_Name, Layer.Layer_Nick, Layer.Layer_Description, GH_ParamAccess.list );
      pManager.AddParameter( new CSReleaseParam(), Release.ReleaseName, Release.ReleaseNick, Release.ReleaseDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSBeamParam(), Beam.Beam_Name, Beam.Beam_Nick, Beam.Beam_Description, GH_ParamAccess.list );
      pManager.AddParameter( new CSPlateParam(), Plate.Plate_Name, Plate.Plate_Nick, Plate.Plate_Description, GH_ParamAccess.list );
      pManager.AddParameter( new CSSupportParam(), Support.SupportName, Support.SupportNick, Support.SupportDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSSupportPointParam(), SupportPoint.SupportPointName, SupportPoint.SupportPointNick, SupportPoint.SupportPointDesc,
        GH_ParamAccess.list );
      pManager.AddParameter( new CSSupportEdgeParam(), Edge.SupportEdgeName, Edge.SupportEdgeNick, Edge.SupportEdgeDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSSupportPlateParam(), SupportPlate.SupportPlateName, SupportPlate.SupportPlateNick, SupportPlate.SupportPlateDesc,
        GH_ParamAccess.list );
      pManager.AddParameter( new CSLinkParam(), LinkParam.LinkName, LinkParam.LinkNick, LinkParam.LinkDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSLoadGroupParam(), LoadGroup.LoadGroupName, LoadGroup.LoadGroupNick, LoadGroup.LoadGroupDesc,
        GH_ParamAccess.list );
      pManager.AddParameter( new CSLoadCaseParam(), LoadCase.LoadCaseName, LoadCase.LoadCaseNick, LoadCase.LoadCaseDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSLoadCombinationParam(), LoadCombination.LoadCombinationName, LoadCombination.LoadCombinationNick, LoadCombination.LoadCombinationDesc,
        GH_ParamAccess.list );
      pManager.AddParameter( new CSNodeLoadParam(), NodeLoad.NodeLoadName, NodeLoad.NodeLoadNick, NodeLoad.NodeLoadDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSLineLoadParam(), LineLoad.LineLoadName, LineLoad.LineLoadNick, LineLoad.LineLoadDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSLoadTransferSurfaceParam(), LTS.LoadTransferSurfaceName, LTS.LoadTransferSurfaceNick, LTS.LoadTransferSurfaceDesc, GH_ParamAccess.list );
      pManager.AddParameter( new CSSurfaceLoadParam(), SurfaceLoad.SurfaceLoadName, SurfaceLoad.SurfaceLoadNick, SurfaceLoad.SurfaceLoadDesc, GH_ParamAccess.list );
      pManager.AddParameter( new RigidBodyParam(), RigidBody.RigidBodyName, RigidBody.RigidBodyNick, RigidBody.RigidBodyDesc, GH_ParamAccess.list );
      pManager.AddParameter( new DiaphragmParam(), Diaphragm.DiaphragmName, Diaphragm.DiaphragmNick, Diaphragm.DiaphragmDesc, GH_ParamAccess.list );
      pManager.AddParameter( new StructuralGroupParam(), StructuralGroup.StructuralGroupName, StructuralGroup.StructuralGroupNick, StructuralGroup.StructuralGroupDesc,
        GH_ParamAccess.list );
    }

    protected override void SolveInstance( IGH_DataAccess DA )
    {
      // This warning is the component's only action, and the file-path input is never read.
      AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, OldComponentsStrings.ObsoleteComponentMessage );
    }

    protected override Bitmap Icon => Properties.Resources.ReadFromFileComponent;
  }
