/*
 * Wraps a LoadTransferSurface model object as Grasshopper goo, so it can pass along component
 * wires, draw in the viewport and be cast to related types. Parameters() lists the six properties
 * exposed as component inputs, each tied by reflection to a LoadTransferSurface property. Setting
 * Value moves the ValueChanged subscription from the old object to the new one. Any change then
 * clears a cached GH_Surface, and DisplayProxy rebuilds it from the polygon on its next read.
 * Casting goes through CastToDerived, where the GH_Surface case chains through CSPolygonType.
 */
using System;
using System.Collections.Generic;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Resources.Strings.Loads;
using DalraVan;
using DalraVan.Constants;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Pangolin.DataTypes.General;

namespace Pangolin.DataTypes
{
    public class LoadTransferSurfaceType : BaseCSType<LoadTransferSurface>, IGH_PreviewData, ICSSurfaceLoadBearingType
    {
        /// <summary>
        /// Builds a new list on every call. Each property is looked up by a name string, so the
        /// string must match a LoadTransferSurface property exactly.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameterList = new List<NorroRexPropertyParameter>();

            parameterList.Add(new NorroRexPropertyParameter(
                typeof(LoadTransferSurface).GetProperty("Name"),
                new Param_String()
                {
                    Name = LTS.Name_Name,
                    NickName = LTS.Name_NickName,
                    Description = LTS.Name_Description,
                    Access = GH_ParamAccess.item
                })
            );

            parameterList.Add(new NorroRexPropertyParameter(
                typeof(LoadTransferSurface).GetProperty("Polygon"),
                new CSPolygonParam()
                {
                    Name = LTS.PolygonParam_Name,
                    NickName = LTS.PolygonParam_NickName,
                    Description = LTS.PolygonParam_Description,
                    Access = GH_ParamAccess.item
                })
            );

            // Beams uses list access, so this input takes many beams, while every other input
            // takes a single item.
            parameterList.Add(new NorroRexPropertyParameter(
                typeof(LoadTransferSurface).GetProperty("Beams"),
                new CSBeamParam()
                {
                    Name = LTS.Beams_Name,
                    NickName = LTS.Beams_NickName,
                    Description = LTS.Beams_Description,
                    Access = GH_ParamAccess.list
                })
            );

            parameterList.Add(new NorroRexPropertyParameter(
                typeof(LoadTransferSurface).GetProperty("LoadEccZ"),
                new Param_Number()
                {
                    Name = LTS.LoadEccZ_Name,
                    NickName = LTS.LoadEccZ_NickName,
                    Description = LTS.LoadEccZ_Description,
                    Access = GH_ParamAccess.item
                })
            );

            // DisMethodUniform (area division) is the value used when the input is left unset.
            parameterList.Add(new NorroRexPropertyParameter(
                typeof(LoadTransferSurface).GetProperty("DistributionMethod"),
                new EnumParam<eDistMethod>(DalraVan.Constants.eDistMethod.DisMethodUniform)
                {
                    Name = LTS.DistributionMethod_Name,
                    NickName = LTS.DistributionMethod_NickName,
                    Description = LTS.DistributionMethod_Description,
                    Access = GH_ParamAccess.item
                })
            );

            // ByPlane (beams not defined one by one) is the value used when the input is left unset.
            parameterList.Add(new NorroRexPropertyParameter(
                typeof(LoadTransferSurface).GetProperty("BeamDefType"),
                new EnumParam<eBeamDefType>(DalraVan.Constants.eBeamDefType.ByPlane)
                {
                    Name = LTS.BeamDefType_Name,
                    NickName = LTS.BeamDefType_NickName,
                    Description = LTS.BeamDefType_Description,
                    Access = GH_ParamAccess.item
                })
            );

            return parameterList;
        }

        /// <summary>
        /// Built lazily and cached, so repeated wire and mesh draws reuse one surface until
        /// HandleValueChange clears it.
        /// </summary>
        public GH_Surface DisplayProxy
        {
            get
            {
                // Create proxy if it doesn't already exist
                if (_displayProxy == null)
                {
                    _displayProxy = new GH_Surface();
                    // The out argument replaces the empty surface created just above with whatever
                    // the polygon cast produces.
                    new CSPolygonType(Value.Polygon).CastTo(out _displayProxy);
                }
                return _displayProxy;
            }
        }
        private GH_Surface _displayProxy;

        public override LoadTransferSurface Value
        {
            get => base.Value;
            // Unsubscribes before the swap, so the previous model object stops clearing this
            // wrapper's cache and no longer holds a handler pointing back to it.
            set
            {
                if (base.Value != null)
                {
                    base.Value.ValueChanged -= HandleValueChange;
                }
                base.Value = value;
                if (value != null)
                {
                    base.Value.ValueChanged += HandleValueChange;
                }
            }
        }

        /// <summary>
        /// Explicit interface member that returns the same object, typed as ISurfaceLoadBearing.
        /// </summary>
        ISurfaceLoadBearing ICSSurfaceLoadBearingType.Value => this.Value;

        public LoadTransferSurfaceType() { Value = null; }
        public LoadTransferSurfaceType(LoadTransferSurface value) { Value = value; }
        /// <summary>
        /// Copies the reference, not the model object, so both wrappers share one
        /// LoadTransferSurface and each subscribes to its ValueChanged event; Duplicate relies on
        /// this.
        /// </summary>
        public LoadTransferSurfaceType(LoadTransferSurfaceType source) { Value = source.Value; }

        public override IGH_Goo Duplicate() => new LoadTransferSurfaceType(this);

        /// <summary>
        /// Each branch tests Q for an exact type match, so base or derived types of these targets
        /// fall through to false.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // LoadTransferSurfaceType
            if (typeof(Q) == typeof(LoadTransferSurfaceType))
            {
                target = (Q)(object)this;
                return true;
            }

            // SurfaceLoadBearing
            if (typeof(Q) == typeof(SurfaceLoadBearingType))
            {
                target = (Q)(object)new SurfaceLoadBearingType((ISurfaceLoadBearing)Value);
                return true;
            }

            // CSPolygonType
            if (typeof(Q) == typeof(CSPolygonType))
            {
                target = (Q)(object)new CSPolygonType(Value.Polygon);
                return true;
            }

            // GH_Surface
            if (typeof(Q) == typeof(GH_Surface))
            {
                // Casts to GH_Surface in two steps: this object becomes a CSPolygonType through
                // this same method, then the polygon casts itself to the surface. If the first
                // step fails, control falls through to the final false.
                if (this.CastTo(out CSPolygonType polygonType))
                {
                    return polygonType.CastTo(out target);
                }
            }

            return false;
        }

        #region IGH_PreviewData members

        /// <summary>
        /// Only drops the cache; the rebuild waits until DisplayProxy is next read, normally by the
        /// next viewport draw.
        /// </summary>
        public void HandleValueChange(object sender, EventArgs e)
        {
            _displayProxy = null;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            DisplayProxy?.DrawViewportWires(args);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            DisplayProxy?.DrawViewportMeshes(args);
        }

        /// <summary>
        /// Returns BoundingBox.Empty when there is no proxy, so an empty box is used for viewport
        /// clipping.
        /// </summary>
        public BoundingBox ClippingBox => DisplayProxy?.ClippingBox ?? BoundingBox.Empty;

        #endregion

        #region IGH_CasterObject members

        /// <summary>
        /// The out parameter must be assigned before the call, so it starts as null; the result is
        /// exactly that of the generic CastTo.
        /// </summary>
        public bool GetGHSurface(out GH_Surface surface)
        {
            surface = null;
            return this.CastTo(out surface);
        }
        
        #endregion

        #region Helper methods

        /// <summary>
        /// TypeName uses the nickname string, while TypeDescription below uses the full name.
        /// </summary>
        public override string TypeName => LTS.LoadTransferSurfaceNick;

        public override string TypeDescription => LTS.LoadTransferSurfaceName;

        #endregion
    }
}
