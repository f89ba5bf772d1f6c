/*
 * Wraps a TaperedMember model object as Grasshopper data. Parameters maps TaperedMember
 * properties, found by reflection, to Grasshopper inputs. The constructors, Duplicate and the type
 * names give the wrapper its Grasshopper identity.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters.EnumParameters;
using System.Collections.Generic;
using DalraVan.ModelObjects.Structural;
using DalraVan.Constants;
using Struct = Pangolin.Resources.Strings.Struct;
using Rhino.Geometry;
using Pangolin.DataTypes.General;

namespace Pangolin.DataTypes
{ /// <summary >
  /// API CLASS BRIDGE
  /// </summary >
public class TaperedMemberType : BaseCSType<TaperedMember>
{
    /// <summary>
    /// Builds a new list on each call. Entries keep the order in which they are added and all use
    /// item access, so each input takes a single value: a name, start and end heights as numbers,
    /// then two enum choices.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
        var propertyParameters = new List<NorroRexPropertyParameter>();

        // Add Name parameter.
        propertyParameters.Add(new NorroRexPropertyParameter(
                typeof(TaperedMember).GetProperty(nameof(TaperedMember.Name)),
                new Param_String()
                {
                    Name = Struct.TaperedMember.Name_Name,
                    NickName = Struct.TaperedMember.Name_NickName,
                    Description = Struct.TaperedMember.Name_Description,
                    Access = GH_ParamAccess.item
                }
            ));

        propertyParameters.Add(new NorroRexPropertyParameter(
                typeof(TaperedMember).GetProperty(nameof(TaperedMember.StartHeight)),
                new Param_Number()
                {
                    Name = Struct.TaperedMember.StartHeight_Name,
                    NickName = Struct.TaperedMember.StartHeight_NickName,
                    Description = Struct.TaperedMember.StartHeight_Description,
                    Access = GH_ParamAccess.item
                }
            ));

        propertyParameters.Add(new NorroRexPropertyParameter(
                typeof(TaperedMember).GetProperty(nameof(TaperedMember.EndHeight)),
                new Param_Number()
                {
                    Name = Struct.TaperedMember.EndHeight_Name,
                    NickName = Struct.TaperedMember.EndHeight_NickName,
                    Description = Struct.TaperedMember.EndHeight_Description,
                    Access = GH_ParamAccess.item
                }
            ));

        // Format starts at the Placement enum's zero value, default(Placement).
        propertyParameters.Add(new NorroRexPropertyParameter(
                typeof(TaperedMember).GetProperty(nameof(TaperedMember.Format)),
                new EnumParam<Placement>(default(Placement))
                {
                    Name = Struct.TaperedMember.Format_Name,
                    NickName = Struct.TaperedMember.Format_NickName,
                    Description = Struct.TaperedMember.Format_Description,
                    Access = GH_ParamAccess.item

                }
            ));


        // Unlike Format, this input starts at an explicit member, TaperedEccAdjustment.SecOriginal, not at
        // the enum's zero value.
        propertyParameters.Add(new NorroRexPropertyParameter(
                typeof(TaperedMember).GetProperty(nameof(TaperedMember.EccentricityAdjustment)),
                new EnumParam<TaperedEccAdjustment>(TaperedEccAdjustment.SecOriginal)
                {
                    Name = Struct.TaperedMember.EccAdjustment_Name,
                    NickName = Struct.TaperedMember.EccAdjustment_NickName,
                    Description = Struct.TaperedMember.EccAdjustment_Description,
                    Access = GH_ParamAccess.item
                }
            ));

        return propertyParameters;
        }
        /// <summary>
        /// Overrides Value with an auto-property, so every read and write of Value on this type
        /// uses this type's own backing field rather than any storage the base type keeps.
        /// </summary>
        public override TaperedMember Value { get; set; }

        /// <summary>
        /// Leaves Value null until a member is assigned.
        /// </summary>
        public TaperedMemberType()
            : base()
        {
            this.Value = null;
        }

        public TaperedMemberType(TaperedMember taper)
            : base()
        {
            this.Value = taper;
        }

        /// <summary>
        /// Used by Duplicate. It assigns source.Value directly without calling anything on the
        /// TaperedMember, and a null source throws NullReferenceException.
        /// </summary>
        public TaperedMemberType(TaperedMemberType source)
        {
            this.Value = source.Value;
        }

        /// <summary>
        /// Returns a new wrapper that holds the same Value, built through the copy constructor.
        /// </summary>
        public override IGH_Goo Duplicate()
            => new TaperedMemberType(this);
        /// <summary>
        /// Both type names read Struct.TaperedMember resource strings, not literals.
        /// </summary>
        public override string TypeName => Struct.TaperedMember.TaperingNick;

        public override string TypeDescription => Struct.TaperedMember.TaperingName;

        /// <summary>
        /// Reports every cast to a derived type as failed, without assigning target.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
    }
}
