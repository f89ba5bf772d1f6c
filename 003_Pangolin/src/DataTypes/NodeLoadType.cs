/*
 * Wraps a node load as Grasshopper goo that exposes the load's properties as component parameters
 * and draws it in the viewport as force arrows and moment arcs. Parameters() pairs each reflected
 * NodeLoad property with a Grasshopper parameter. Preview geometry is built on demand by
 * GetArrowShafts into a NodeLoadDisplayProxy, cached in _displayProxy, and dropped whenever Value
 * is set. The draw methods and the clipping box read that cache through DisplayProxy. Each drawn
 * shaft or arc is matched to its labelled value by list position.
 */
using DalraVan.ModelObjects.Load;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Strings = Pangolin.Resources.Strings;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Pangolin.DataTypes
{
    public class NodeLoadType : BaseCSLoadType<NodeLoad>
    {
        /// <summary>
        /// Builds a new list on every call. Each entry joins a NodeLoad property, found by
        /// reflection through nameof, with a parameter that carries its localized name, nickname
        /// and description, all with item access.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            List<NorroRexPropertyParameter> parameters = new()
            {
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Name)),
                    new Param_String()
                    {
                        Name = Strings.Loads.NodeLoad.Name_Name,
                        NickName = Strings.Loads.NodeLoad.Name_NickName,
                        Description = Strings.Loads.NodeLoad.Name_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.LoadCase)),
                    new CSLoadCaseParam()
                    {
                        Name = Strings.Loads.NodeLoad.LoadCase_Name,
                        NickName = Strings.Loads.NodeLoad.LoadCase_NickName,
                        Description = Strings.Loads.NodeLoad.LoadCase_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.StructuralObject)),
                    new CSStructuralObjectParam()
                    {
                        Name = Strings.Loads.NodeLoad.StructuralObject_Name,
                        NickName = Strings.Loads.NodeLoad.StructuralObject_NickName,
                        Description = Strings.Loads.NodeLoad.StructuralObject_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Point)),
                    new CSPointParam()
                    {
                        Name = Strings.Loads.NodeLoad.Point_Name,
                        NickName = Strings.Loads.NodeLoad.Point_NickName,
                        Description = Strings.Loads.NodeLoad.Point_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.LocalCoordinateSystem)),
                    new Param_Plane()
                    {
                        Name = Strings.Loads.NodeLoad.LocalCoordinateSystem_Name,
                        NickName = Strings.Loads.NodeLoad.LocalCoordinateSystem_NickName,
                        Description = Strings.Loads.NodeLoad.LocalCoordinateSystem_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.X)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.X_Name,
                        NickName = Strings.Loads.NodeLoad.X_NickName,
                        Description = Strings.Loads.NodeLoad.X_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Y)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.Y_Name,
                        NickName = Strings.Loads.NodeLoad.Y_NickName,
                        Description = Strings.Loads.NodeLoad.Y_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Z)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.Z_Name,
                        NickName = Strings.Loads.NodeLoad.Z_NickName,
                        Description = Strings.Loads.NodeLoad.Z_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Mx)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.Mx_Name,
                        NickName = Strings.Loads.NodeLoad.Mx_NickName,
                        Description = Strings.Loads.NodeLoad.Mx_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.My)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.My_Name,
                        NickName = Strings.Loads.NodeLoad.My_NickName,
                        Description = Strings.Loads.NodeLoad.My_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Mz)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.Mz_Name,
                        NickName = Strings.Loads.NodeLoad.Mz_NickName,
                        Description = Strings.Loads.NodeLoad.Mz_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.Multiplier)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.Multiplier_Name,
                        NickName = Strings.Loads.NodeLoad.Multiplier_NickName,
                        Description = Strings.Loads.NodeLoad.Multiplier_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.EccType)),
                    new EnumParam<eEccType>(eEccType.EccType_C)
                    {
                        Name = Strings.Loads.NodeLoad.EccType_Name,
                        NickName = Strings.Loads.NodeLoad.EccType_NickName,
                        Description = Strings.Loads.NodeLoad.EccType_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.EccY)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.EccY_Name,
                        NickName = Strings.Loads.NodeLoad.EccY_NickName,
                        Description = Strings.Loads.NodeLoad.EccY_Description,
                        Access = GH_ParamAccess.item,
                    }),
                new NorroRexPropertyParameter(
                    typeof(NodeLoad).GetProperty(nameof(NodeLoad.EccZ)),
                    new Param_Number()
                    {
                        Name = Strings.Loads.NodeLoad.EccZ_Name,
                        NickName = Strings.Loads.NodeLoad.EccZ_NickName,
                        Description = Strings.Loads.NodeLoad.EccZ_Description,
                        Access = GH_ParamAccess.item,
                    }),
            };

            return parameters;
        }

        /// <summary>
        /// Holds the preview geometry for one build, plus the values written beside it. Each Add
        /// method also grows BoundingBox. forces must stay index-aligned with Shafts and
        /// bendingMoments with Arcs, because the draw code walks them with one shared counter.
        /// </summary>
        public class NodeLoadDisplayProxy : LoadDisplayProxy
        {
            /// <summary>
            /// This is a mutable struct field, so the Union calls below change it in place; as an
            /// auto-property, Union would only change a returned copy.
            /// </summary>
            public BoundingBox BoundingBox;

            public IReadOnlyList<Line> Shafts => shafts;
            public IReadOnlyList<Line> MomentShafts => momentShafts;
            public IReadOnlyList<Arc> Arcs => arcs;

            /// <summary>
            /// A straight line's box is fixed by its two endpoints, so adding From and To is
            /// enough.
            /// </summary>
            public void AddShaft(Line shaft)
            {
                shafts.Add(shaft);

                BoundingBox.Union(shaft.From);
                BoundingBox.Union(shaft.To);
            }
            public void AddMomentShaft(Line shaft)
            {
                momentShafts.Add(shaft);

                BoundingBox.Union(shaft.From);
                BoundingBox.Union(shaft.To);
            }
            /// <summary>
            /// An arc bulges past its endpoints, so its own bounding box is merged instead.
            /// </summary>
            public void AddArc(Arc arc)
            {
                arcs.Add(arc);

                BoundingBox.Union(arc.BoundingBox());
            }

            readonly List<Line> shafts = new();
            readonly List<Line> momentShafts = new();
            readonly List<Arc> arcs = new();

            /// <summary>
            /// Public lists that GetArrowShafts fills right after adding the matching shafts and
            /// arcs.
            /// </summary>
            public readonly List<double> forces = new();
            public readonly List<double> bendingMoments = new();
            /// <summary>
            /// The factor given here is the one GetArrowShafts later reads back as
            /// GlobalScalingFactorUsed to size the geometry.
            /// </summary>
            public NodeLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed)
            {
            }
        }


        /// <summary>
        /// Null means the preview has not been built for the current Value.
        /// </summary>
        NodeLoadDisplayProxy _displayProxy;
        NodeLoadDisplayProxy DisplayProxy
        {
            get
            {
                // GetArrowShafts assigns _displayProxy itself, so the first read after a change
                // builds the cache and later reads reuse it.
                if (_displayProxy == null)
                    GetArrowShafts();
                return _displayProxy;
            }
        }

        public override NodeLoad Value
        {
            get => base.Value;
            // Clears the cache first, so the next draw or bounding-box read rebuilds the geometry
            // from the new load.
            set
            {
                _displayProxy = null;
                base.Value = value;
            }
        }

        public NodeLoadType()
        {
            // Assigning through the property also leaves the display cache empty.
            Value = null;
        }

        public NodeLoadType(NodeLoad value)
        {
            Value = value;
        }

        /// <summary>
        /// The setter clears the cache, so the copy builds its own preview geometry the first time
        /// it is drawn.
        /// </summary>
        public NodeLoadType(NodeLoadType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new NodeLoadType(this);
        }

        /// <summary>
        /// Only a cast to CSPointType is handled, by wrapping the load's Point. The detour through
        /// object is what lets a concrete value be cast to the generic Q. Every other target
        /// returns false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSPointType))
            {
                target = (Q)(object)new CSPointType(Value.Point);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zero-valued components are skipped because their shafts and arcs have zero length. The
        /// label sits at shaft.From, the tail end away from the node.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
        {
            int count = 0;
            foreach (Line shaft in DisplayProxy.Shafts)
            {
                if (DisplayProxy.forces[count] != 0)
                {
                    args.Pipeline.DrawArrow(shaft, color, 0, 0.3);
                    args.Pipeline.Draw2dText(DisplayProxy.forces[count].ToString(Values.NumericFormat) + " kN", color, shaft.From, true, 16);
                }
                count++;
            }

            count = 0;
            foreach (Arc arc in DisplayProxy.Arcs)
            {
                if (DisplayProxy.bendingMoments[count] != 0)
                {
                    args.Pipeline.DrawArc(arc, color);
                    // Adds an arrowhead at the arc's start, pointing against the start tangent.
                    // Its length uses the current static ScalingFactor, not the factor the proxy
                    // recorded at build time.
                    args.Pipeline.DrawArrow(new Line(arc.StartPoint, -arc.TangentAt(0), 100 * LoadDisplayProxy.ScalingFactor), color, 0, 1);
                    args.Pipeline.Draw2dText(DisplayProxy.bendingMoments[count].ToString(Values.NumericFormat) + " kNm", color, arc.EndPoint, true, 16);
                }
                count++;
            }
        }

        /// <summary>
        /// Nothing is drawn as meshes; the load appears only as wires.
        /// </summary>
        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
        {
        }

        /// <summary>
        /// Builds all geometry around the world origin along the world axes, then maps it into the
        /// load's plane with one plane-to-plane transform. Value, its Point and its
        /// LocalCoordinateSystem must be set, because they are read without checks.
        /// </summary>
        public void GetArrowShafts()
        {
            _displayProxy = new NodeLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);

            Point3d location = Adapter.Point3dToPoint3d(Value.Point.Value);
            // The plane's origin is the load point and its axes come from the local system's X and
            // Y axes, converted to Rhino types by Adapter.
            Plane plane = new Plane(location, Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X), Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y));

            // Only for a beam is the plane moved by eccentricity and, in the Global direction
            // case, rotated.
            if (Value.StructuralObject is DalraVan.ModelObjects.Structural.Beam beam)
            {
                BeamType beamType = new(beam);
                // The eccentricity offset is applied only when a rotated section plane can be
                // found at the load point.
                if (beamType.GetRotatedSectionPlaneAtPoint(out Plane planeR, location))
                {
                    SectionType sectionType = new(beam.Section);
                    double ecc_y = 0;
                    double ecc_z = 0;
                    // Starts from the offset for the chosen section corner, then adds the load's
                    // and the beam's own eccentricities. For example, a corner offset of ecc_y =
                    // 0.1 with EccY = 0.05 and beam Eccentricity_Y = 0 gives 0.15.
                    sectionType.TranslationBySectionCorner(Value.EccType, out ecc_y, out ecc_z);
                    ecc_y += Value.EccY + beam.Eccentricity_Y;
                    ecc_z += Value.EccZ + beam.Eccentricity_Z;

                    // The offsets run along the section plane's axes, not the load plane's axes.
                    plane.Translate(planeR.XAxis * ecc_y);
                    plane.Translate(planeR.YAxis * ecc_z);
                }
                if (Value.DirectionType == eDirectionType.Global)
                {
                    // Rotates the plane about its own X axis, through its origin, by the beam's
                    // direction angle.
                    plane.Transform(Transform.Rotation(beam.Direction_Rad, plane.XAxis, plane.Origin));
                }

            }


            // Maps world X, Y and Z onto the plane's X axis, Y axis and normal, with the world
            // origin going to the plane origin.
            Transform translation = Transform.PlaneToPlane(Plane.WorldXY, plane);
            // Each shaft runs from a point on the opposite side of the force to the origin, so the
            // arrowhead lands on the node and points along the force. For example, X = 2,
            // Multiplier = 1.5 and factor 1 give a shaft from (-30,0,0) to the origin.
            Line xShaft = new Line(new Point3d(-Value.X * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0), Point3d.Origin);
            Line yShaft = new Line(new Point3d(0, -Value.Y * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10, 0), Point3d.Origin);
            Line zShaft = new Line(new Point3d(0, 0, -Value.Z * Value.Multiplier * _displayProxy.GlobalScalingFactorUsed * 10), Point3d.Origin);

            // Each arc has radius 100 × factor, spans 1.5π in size, and lies in the plane normal
            // to its axis. The sign of the angle comes from the sign of the scaled moment, and
            // zero takes the −1.5π branch.
            Arc mxArc = new Arc(Plane.WorldYZ, 100 * _displayProxy.GlobalScalingFactorUsed, (Value.Mx * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);
            Arc myArc = new Arc(Plane.WorldZX, 100 * _displayProxy.GlobalScalingFactorUsed, (Value.My * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);
            Arc mzArc = new Arc(Plane.WorldXY, 100 * _displayProxy.GlobalScalingFactorUsed, (Value.Mz * Value.Multiplier >= 0 ? -1.5 : 1.5) * Math.PI);

            // Moves each arc to the middle of its axis's shaft, on the tail side chosen by the
            // sign of the unscaled force. For example, a shaft of length 30 with X ≥ 0 puts the
            // arc center at x = −15.
            mxArc.Transform(Transform.Translation(new Vector3d(xShaft.Length / (Value.X >= 0 ? -2 : 2), 0, 0)));
            myArc.Transform(Transform.Translation(new Vector3d(0, yShaft.Length / (Value.Y >= 0 ? -2 : 2), 0)));
            mzArc.Transform(Transform.Translation(new Vector3d(0, 0, zShaft.Length / (Value.Z >= 0 ? -2 : 2))));

            // Each moment is added right after its arc, in Mx, My, Mz order, so Arcs and
            // bendingMoments share indices.
            mxArc.Transform(translation);
            _displayProxy.AddArc(mxArc);
            _displayProxy.bendingMoments.Add(Value.Mx * Value.Multiplier);
            myArc.Transform(translation);
            _displayProxy.AddArc(myArc);
            _displayProxy.bendingMoments.Add(Value.My * Value.Multiplier);
            mzArc.Transform(translation);
            _displayProxy.AddArc(mzArc);
            _displayProxy.bendingMoments.Add(Value.Mz * Value.Multiplier);

            // Shafts and forces are both added in X, Y, Z order, so the draw loop pairs each arrow
            // with its own value.
            xShaft.Transform(translation);
            yShaft.Transform(translation);
            zShaft.Transform(translation);
            _displayProxy.AddShaft(xShaft);
            _displayProxy.AddShaft(yShaft);
            _displayProxy.AddShaft(zShaft);

            _displayProxy.forces.Add(Value.X * Value.Multiplier);
            _displayProxy.forces.Add(Value.Y * Value.Multiplier);
            _displayProxy.forces.Add(Value.Z * Value.Multiplier);
        }

        public override string TypeName
        {
            get { return Strings.Loads.NodeLoad.NodeLoadNick; }
        }

        public override string TypeDescription
        {
            get { return Strings.Loads.NodeLoad.NodeLoadName; }
        }

        /// <summary>
        /// Reading this builds the preview if needed. ClippingBox reuses it, so viewport clipping
        /// covers the arrows and arcs rather than just the load point.
        /// </summary>
        public BoundingBox Boundingbox => DisplayProxy.BoundingBox;
        public override BoundingBox ClippingBox => Boundingbox;
    }
}
