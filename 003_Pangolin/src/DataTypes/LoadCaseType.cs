/*
 * Wraps a LoadCase as Grasshopper goo and describes, for each of seven LoadCase properties, the
 * Grasshopper parameter used to read or write it. Parameters() pairs each property, found by
 * reflection through nameof, with a freshly configured parameter whose labels come from the
 * LoadCase resource strings. All seven entries use item access. The constructors and Duplicate
 * only pass the wrapped value from one wrapper to another and never clone it.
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
/// The generic argument fixes LoadCase as the value the base class holds, so Value in every member
/// below is a LoadCase.
/// </summary>
public class LoadCaseType : BaseCSType<LoadCase> {
    /// <summary>
    /// Because this is expression-bodied, every call builds a new list and new parameter objects,
    /// so callers get their own instances. Using nameof inside GetProperty ties each lookup to the
    /// actual LoadCase member, so renaming a property either updates the lookup or fails to
    /// compile. The null-forgiving operator only silences the nullable warning and does no check at
    /// run time.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters() =>
    [
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.Name))!,
            new Param_String {
                                 Name        = Pangolin.Resources.Strings.Loads.LoadCase.Name_Name,
                                 NickName    = Pangolin.Resources.Strings.Loads.LoadCase.Name_NickName,
                                 Description = Pangolin.Resources.Strings.Loads.LoadCase.Name_Description,
                                 Access      = GH_ParamAccess.item,
                             }),
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.LoadGroup))!,
            new CSLoadGroupParam {
                                   Name        = Pangolin.Resources.Strings.Loads.LoadCase.LoadGroup_Name,
                                   NickName    = Pangolin.Resources.Strings.Loads.LoadCase.LoadGroup_NickName,
                                   Description = Pangolin.Resources.Strings.Loads.LoadCase.LoadGroup_Description,
                                   Access      = GH_ParamAccess.item,
                               }),
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.CanBeFavourable))!,
            new Param_Boolean {
                                   Name        = Pangolin.Resources.Strings.Loads.LoadCase.CanBeFavourable_Name,
                                   NickName    = Pangolin.Resources.Strings.Loads.LoadCase.CanBeFavourable_NickName,
                                   Description = Pangolin.Resources.Strings.Loads.LoadCase.CanBeFavourable_Description,
                                   Access      = GH_ParamAccess.item,
                               }),
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.NotMainInTransientComb))!,
            new Param_Boolean {
                                  Name        = Pangolin.Resources.Strings.Loads.LoadCase.NotMainInTransientComb_Name,
                                  NickName    = Pangolin.Resources.Strings.Loads.LoadCase.NotMainInTransientComb_NickName,
                                  Description = Pangolin.Resources.Strings.Loads.LoadCase.NotMainInTransientComb_Description,
                                  Access      = GH_ParamAccess.item,
                              }),
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.NotMainInAccidentalComb))!,
            new Param_Boolean {
                                  Name        = Pangolin.Resources.Strings.Loads.LoadCase.NotMainInAccidentalComb_Name,
                                  NickName    = Pangolin.Resources.Strings.Loads.LoadCase.NotMainInAccidentalComb_NickName,
                                  Description = Pangolin.Resources.Strings.Loads.LoadCase.NotMainInAccidentalComb_Description,
                                  Access      = GH_ParamAccess.item,
                              }),
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.Calculate))!,
            new Param_Boolean {
                                  Name        = Pangolin.Resources.Strings.Loads.LoadCase.Calculate_Name,
                                  NickName    = Pangolin.Resources.Strings.Loads.LoadCase.Calculate_NickName,
                                  Description = Pangolin.Resources.Strings.Loads.LoadCase.Calculate_Description,
                                  Access      = GH_ParamAccess.item,
                              }),
        new(
            typeof(LoadCase).GetProperty(nameof(LoadCase.ResultSettings))!,
            new ResultSettingsParam {
                                        Name        = Pangolin.Resources.Strings.Loads.LoadCase.ResultSettings_Name,
                                        NickName    = Pangolin.Resources.Strings.Loads.LoadCase.ResultSettings_NickName,
                                        Description = Pangolin.Resources.Strings.Loads.LoadCase.ResultSettings_Description,
                                        Access      = GH_ParamAccess.item,
                                    })
    ];

    /// <summary>
    /// Leaves Value null, which is the empty state of the wrapper.
    /// </summary>
    public LoadCaseType() { Value = null; }

    /// <summary>
    /// Wraps the given LoadCase as is; a null argument gives the same empty state as the
    /// parameterless constructor.
    /// </summary>
    public LoadCaseType(LoadCase value) { Value = value; }

    /// <summary>
    /// Takes source.Value as is with no cloning, so a wrapper made here holds exactly the value
    /// that source holds.
    /// </summary>
    public LoadCaseType(LoadCaseType source) { Value = source.Value; }

    /// <summary>
    /// Builds the new wrapper through the copying constructor above, so the duplicate is a new goo
    /// object around the same wrapped value.
    /// </summary>
    public override IGH_Goo Duplicate() => new LoadCaseType(this);

    /// <summary>
    /// Returning false tells the caller that this type supplies no conversion into a derived
    /// target, and target is left unchanged.
    /// </summary>
    protected override bool CastToDerived<T>(ref T target) { return false; }

    /// <summary>
    /// TypeName reads the short nickname string, while TypeDescription below reads the longer name
    /// string, both from the LoadCase resources.
    /// </summary>
    public override string TypeName => Pangolin.Resources.Strings.Loads.LoadCase.LoadCaseNick;

    public override string TypeDescription => Pangolin.Resources.Strings.Loads.LoadCase.LoadCaseName;
}
