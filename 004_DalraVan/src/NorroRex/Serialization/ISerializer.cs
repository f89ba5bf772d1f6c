/*
 * A visitor that writes model objects, with one Serialize overload per model type, grouped into
 * general, geometry, section, material, structural, load, reinforced concrete, purlin and elastic
 * diagram regions. ISerializable.Serialize passes the serializer to an object, which can then call
 * the overload for its own type. Overloads are chosen at compile time from the argument's static
 * type, so any object held in a ModelObject variable reaches the ModelObject overload.
 */
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization.Desc;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Material;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Structural.Purlin;

namespace NorroRex.Serialization
{
    public interface ISerializer
    {
        /// <summary>
        /// This overload is chosen whenever the argument's static type is ModelObject itself rather
        /// than one of the more specific types below.
        /// </summary>
        void Serialize(ModelObject obj);
        #region GENERAL
        void Serialize(Style style);
        void Serialize(Layer layer);
        void Serialize(DocPicture picture);
        #endregion

        #region GEOMETRY

        void Serialize(Node vector3d);
        void Serialize(CoordinateSystem cSCoordinateSystem);
        void Serialize(Line cSLine);
        void Serialize(Arc cSArc);
        void Serialize(Polygon cSPolygon);
        #endregion

        #region SECTIONS

        void Serialize(Section cSSection);
        /// <summary>
        /// The NorroRex namespace is written out in full to name this SectionMacro type exactly.
        /// </summary>
        void Serialize(NorroRex.ModelObjects.Sections.SectionMacro sectionMacro);
        void Serialize(SectionItem sectionItem);
        void Serialize(SectionDesignParam_Steel sectionDesignParam_Steel);
        void Serialize(SecDraft_Section sectionItem);
        void Serialize(SecDraft_PlateSegment sectionItem);
        void Serialize(SecDraft_IntermediateStiffener intermediateStiffener);
        void Serialize(SecDraft_EdgeStiffener edgeStiffener);
        void Serialize(SecDraft_DesignStiffener designStiffener);
        void Serialize(RolledConnection rolledConnection);
        #endregion

        #region MATERIALS

        void Serialize(Steel steel);
        void Serialize(CoatedSteel coatedSteel);
        void Serialize(Rebar rebar);
        void Serialize(Concrete concrete);
        #endregion

        #region STRUCTURAL
        void Serialize(Release cSRelease);
        void Serialize(Beam cSBeam);
        void Serialize(Plate Plate);
        void Serialize(Support support);
        void Serialize(SupportPoint supportPoint);
        void Serialize(SupportEdge SupportEdge);
        void Serialize(SupportPlate SupportPlate);
        void Serialize(Link link);
        void Serialize(RigidBody rigidBody);
        void Serialize(Diaphragm diaphragm);
        void Serialize(StructuralGroup structuralGroup);
        #endregion

        #region LOAD

        void Serialize(LoadGroupData loadGroup);
        void Serialize(LoadCase loadCase);
        void Serialize(NodeLoad nodeForce);
        void Serialize(LineLoad lineLoad);
        void Serialize(LoadTransferSurface loadTransferSurface);
        void Serialize(SurfaceLoad plateLoad);
        void Serialize(LoadCombination loadCombination);
        void Serialize(LoadCombItem loadCombItem);
        void Serialize(MassDirection massDirection);
        void Serialize(MassGroup massGroup);
        void Serialize(MassCase massCase);
        void Serialize(MassCombination massCombination);
        void Serialize(MassCombItem massCombItem);
        void Serialize(HaunchedMember haunchedMember);
        void Serialize(TaperedMember taperedMember);
        void Serialize(CompositeParams compositeParams);
        #endregion

        #region Reinforced Concrete
        void Serialize(Rebar_Longitudinal rebar);
        void Serialize(Rebar_Transverse rebar);
        void Serialize(ConcreteBeamParams concreteBeamParams);
        #endregion
        #region Purlin
        void Serialize(PurlinSupportZone purlinSupportZone);
        void Serialize(PurlinJoint purlinJoint);
        void Serialize(PurlinJointPlace purlinJointPlace);
        void Serialize(PurlinLine purlinLine);
        void Serialize(PurlinLinePlace purlinLinePlace);
        #endregion
        #region Elastic Diagram
        void Serialize(ElasticDiagram elasticDiagram);
        #endregion
        /// <summary>
        /// This overload sits outside the regions. As with every member, adding an overload here
        /// means every ISerializer implementation must add it too.
        /// </summary>
        void Serialize(SectionGroupColdFormed sectionGroupColdFormed);
    }
}
