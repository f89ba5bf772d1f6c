/*
 * Wraps a LoadCombination as Grasshopper goo and maps ten of its properties to Grasshopper
 * parameters, in the same way the load case wrapper maps its seven. Parameters() builds a fresh
 * list on each call. It pairs each property, found by reflection, with a configured parameter
 * whose labels come from the LoadCombination resource strings. LoadCases and LoadModifiers use
 * list access, so one input carries many values, while the other eight take a single item. The
 * constructors and Duplicate pass the wrapped value between wrappers without cloning it.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.Calculation.Analysis;
using Pangolin.Parameters.EnumParameters;
using DalraVan.Constants;
using DalraVan.ModelObjects.Load;

namespace Pangolin.DataTypes;

/// <summary>
/// The class shares its simple name with the enum DalraVan.Constants.LoadCombinationType. Inside
/// this file's namespace, the simple name LoadCombinationType resolves to this class before any
/// using directive is consulted. That is why both uses of the enum below are written fully
/// qualified, even though DalraVan.Constants is imported.
/// </summary>
public class LoadCombinationType : BaseCSType<LoadCombination> {
    /// <summary>
    /// Entries are built in this order: name, load cases, load modifiers, type, calculate flag,
    /// first-order flag, second-order flag, EigenValueNum, buckling sensitivity and result
    /// settings. Each call returns a new List holding ten new parameter objects, exposed only as
    /// IReadOnlyList. LoadCases takes a list of CSLoadCaseParam items and LoadModifiers a list of
    /// plain numbers. The Type entry is an EnumParam over the enum, built with its INVALID member
    /// passed to the constructor. Each PropertyInfo comes from GetProperty with nameof, so it
    /// follows renames of LoadCombination members. The null-forgiving operator does not check the
    /// lookup at run time.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters() =>
    new List<NorroRexPropertyParameter> {
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.Name))!,
                                                new Param_String {
                                                                     Name        = Pangolin.Resources.Strings.Loads.LoadCombination.Name_Name,
                                                                     NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.Name_NickName,
                                                                     Description = Pangolin.Resources.Strings.Loads.LoadCombination.Name_Description,
                                                                     Access      = GH_ParamAccess.item,
                                                                 }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.LoadCases))!,
                                                new CSLoadCaseParam {
                                                                        Name        = Pangolin.Resources.Strings.Loads.LoadCombination.LoadCases_Name,
                                                                        NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.LoadCases_NickName,
                                                                        Description = Pangolin.Resources.Strings.Loads.LoadCombination.LoadCases_Description,
                                                                        Access      = GH_ParamAccess.list,
                                                                    }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.LoadModifiers))!,
                                                new Param_Number {
                                                                     Name        = Pangolin.Resources.Strings.Loads.LoadCombination.LoadModifiers_Name,
                                                                     NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.LoadModifiers_NickName,
                                                                     Description = Pangolin.Resources.Strings.Loads.LoadCombination.LoadModifiers_Description,
                                                                     Access      = GH_ParamAccess.list,
                                                                 }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.Type))!,
                                                new EnumParam<DalraVan.Constants.LoadCombinationType>(DalraVan.Constants.LoadCombinationType.INVALID) {
                                                                                                                     Name        = Pangolin.Resources.Strings.Loads.LoadCombination.Type_Name,
                                                                                                                     NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.Type_NickName,
                                                                                                                     Description = Pangolin.Resources.Strings.Loads.LoadCombination.Type_Description,
                                                                                                                     Access      = GH_ParamAccess.item
                                                                                                                 }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.Calculate))!,
                                                new Param_Boolean {
                                                                      Name        = Pangolin.Resources.Strings.Loads.LoadCombination.Calculate_Name,
                                                                      NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.Calculate_NickName,
                                                                      Description = Pangolin.Resources.Strings.Loads.LoadCombination.Calculate_Description,
                                                                      Access      = GH_ParamAccess.item,
                                                                  }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.FirstOrder))!,
                                                new Param_Boolean {
                                                                      Name        = Pangolin.Resources.Strings.Loads.LoadCombination.FirstOrder_Name,
                                                                      NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.FirstOrder_NickName,
                                                                      Description = Pangolin.Resources.Strings.Loads.LoadCombination.FirstOrder_Description,
                                                                      Access      = GH_ParamAccess.item,
                                                                  }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.SecondOrder))!,
                                                new Param_Boolean {
                                                                      Name        = Pangolin.Resources.Strings.Loads.LoadCombination.SecondOrder_Name,
                                                                      NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.SecondOrder_NickName,
                                                                      Description = Pangolin.Resources.Strings.Loads.LoadCombination.SecondOrder_Description,
                                                                      Access      = GH_ParamAccess.item
                                                                  }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.EigenValueNum))!,
                                                new Param_Number {
                                                                     Name        = Pangolin.Resources.Strings.Loads.LoadCombination.EigenValueNum_Name,
                                                                     NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.EigenValueNum_NickName,
                                                                     Description = Pangolin.Resources.Strings.Loads.LoadCombination.EigenValueNum_Description,
                                                                     Access      = GH_ParamAccess.item,
                                                                 }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.BucklingSensitivity))!,
                                                new Param_Boolean {
                                                                      Name        = Pangolin.Resources.Strings.Loads.LoadCombination.BucklingSensitivity_Name,
                                                                      NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.BucklingSensitivity_NickName,
                                                                      Description = Pangolin.Resources.Strings.Loads.LoadCombination.BucklingSensitivity_Description,
                                                                      Access      = GH_ParamAccess.item
                                                                  }),
                                            new(
                                                typeof(LoadCombination).GetProperty(nameof(LoadCombination.ResultSettings))!,
                                                new ResultSettingsParam()
                                                    {
                                                        Name        = Pangolin.Resources.Strings.Loads.LoadCombination.ResultSettings_Name,
                                                        NickName    = Pangolin.Resources.Strings.Loads.LoadCombination.ResultSettings_NickName,
                                                        Description = Pangolin.Resources.Strings.Loads.LoadCombination.ResultSettings_Description,
                                                        Access      = GH_ParamAccess.item,
                                                    })
                                        };

    /// <summary>
    /// Leaves Value null, which is the empty state of the wrapper.
    /// </summary>
    public LoadCombinationType() { Value = null; }

    /// <summary>
    /// Wraps the given combination as is; passing null gives the same empty state as the
    /// parameterless constructor.
    /// </summary>
    public LoadCombinationType(LoadCombination value) { Value = value; }

    /// <summary>
    /// Takes source.Value without cloning, so the new wrapper holds the same value as source;
    /// Duplicate relies on this.
    /// </summary>
    public LoadCombinationType(LoadCombinationType source) { Value = source.Value; }

    /// <summary>
    /// Returns a new wrapper through the copying constructor, so the duplicate is a separate goo
    /// object around the same wrapped value, and nothing here copies the combination's cases or
    /// modifiers.
    /// </summary>
    public override IGH_Goo Duplicate() => new LoadCombinationType(this);

    /// <summary>
    /// Always returns false, so this type offers no conversion into a derived target and leaves
    /// target unchanged.
    /// </summary>
    protected override bool CastToDerived<T>(ref T target) { return false; }

    /// <summary>
    /// TypeName reads the nickname resource string, while TypeDescription below reads the name
    /// string, both taken from the same LoadCombination resources as the parameter labels.
    /// </summary>
    public override string TypeName => Pangolin.Resources.Strings.Loads.LoadCombination.LoadCombinationNick;

    public override string TypeDescription => Pangolin.Resources.Strings.Loads.LoadCombination.LoadCombinationName;
}
