/*
 * Runs the plug-in's model components the way a canvas user would. Each test emits components
 * through PluginHost into a document, sets their persistent inputs, solves, and then checks
 * outputs and runtime messages. One S235 steel and one I 200 section built from it are shared by
 * every test, and BeamAlongX makes beams on the X axis with that section. ClickButton and
 * ClickMenu reach the component's bottom button and context menu, as a click would. Tests that
 * change process-wide state (the load display scaling factor, the global preview flags, locked
 * components) put it back before they end.
 */
using System.Drawing;
using System.Windows.Forms;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using DalraVan.ModelObjects.Structural;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using NorroRex.ModelObjects.Sections;
using Pangolin.Components;
using Pangolin.Components.Comparison;
using Pangolin.Components.Deconstruct;
using Pangolin.Components.General;
using Pangolin.Components.Structural;
using Pangolin.Components.Structure;
using Pangolin.DataTypes;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Util;
using Xunit;
using Line = DalraVan.ModelObjects.Geometry.Line;

namespace Pangolin.Tests
{
    public class ModelJobsTests
    {
        /// <summary>
        /// Load has an empty body; calling it only makes sure PluginHost's static constructor,
        /// which loads Pangolin.gha, has run.
        /// </summary>
        public ModelJobsTests() => PluginHost.Load();

        private static readonly Steel S235 = new Steel("S235", 210000, 0.3, 1.2e-5, 1.2e-5, 7850, 235, 215, 360, 340, 40, 80);
        /// <summary>
        /// The builder's out value is discarded. The GetBeamMesh test checks its outline against
        /// the mesh bounds: 100 wide in Y and 200 high in Z.
        /// </summary>
        private static readonly Section Ipe = SectionBuilder.BuildSectionByMacro(new RolledIorH(200, 100, 6, 10, 15), S235, "I 200", eShapingMethod.ShapingMethod_HotRolled, out _);

        /// <summary>
        /// Both ends get a default Release, and each call builds a new Beam. The compare test
        /// copies one beam's InstanceGuid onto another to make them count as the same object.
        /// </summary>
        private static Beam BeamAlongX(double from, double to)
            => new Beam(new Line(new Point3D(from, 0, 0), new Point3D(to, 0, 0)), Ipe, new Release(), new Release());

        /// <summary>
        /// params lets a caller list sections and materials next to the beams that use them in a
        /// single call.
        /// </summary>
        private static NorroRexModel Model(params ModelObject[] objects)
        {
            var model = new NorroRexModel();
            model.Add(objects);
            return model;
        }

        /// <summary>
        /// Finds an output by Name instead of by index, because the update button builds
        /// DeconstructComponent's outputs at run time, so their positions are not fixed.
        /// </summary>
        private static List<T> Out<T>(GH_Component component, string name) => component.Out<T>(component.Params.Output.FindIndex(p => p.Name == name));

        /// <summary>Lays the component out as the canvas does and left-clicks the middle of the strip its button takes at the bottom.</summary>
        private static void ClickButton(GH_Component component)
        {
            // PerformLayout computes Bounds for a component that was never drawn; without it the
            // click point would be taken from stale bounds.
            component.Attributes.PerformLayout();
            var bounds = component.Attributes.Bounds;
            // The point is centred horizontally and 11 units above the bottom edge. The canvas
            // argument is null because the tests have no canvas.
            component.Attributes.RespondToMouseDown(null, new GH_CanvasMouseEvent(MouseButtons.Left, new PointF(bounds.X + bounds.Width / 2, bounds.Bottom - 11), Point.Empty));
        }

        /// <summary>Opens the object's context menu and clicks the item with the given text.</summary>
        private static ToolStripMenuItem ClickMenu(IGH_DocumentObject obj, string text)
        {
            var menu = new ContextMenuStrip();
            // AppendMenuItems fills the new menu with the object's own items. First throws,
            // failing the test, when no item has exactly this text.
            obj.AppendMenuItems(menu);
            var item = menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
            item.PerformClick();
            // Callers read Checked on the returned item.
            return item;
        }

        [Fact]
        public void ModelCompare_SplitsTwoModelsIntoUnchangedDeletedAddedAndBothChangedSides()
        {
            var kept = BeamAlongX(0, 5);
            var removed = BeamAlongX(5, 10);
            var moved = BeamAlongX(0, 6);
            // Sharing the InstanceGuid makes the comparison pair kept and moved as one object
            // whose end went from 5 to 6. removed is only in the main model and added only in the
            // second.
            moved.InstanceGuid = kept.InstanceGuid;
            var added = BeamAlongX(10, 15);
            // Input 0 is the main model and input 1 the model compared with it; both hold Ipe and
            // S235 unchanged.
            var compare = PluginHost.Add<ModelCompareComponent>()
                .Set(0, Model(Ipe, S235, kept, removed))
                .Set(1, Model(Ipe, S235, moved, added)).Solve();

            Assert.Empty(compare.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // Reads the single model on each output in order: 0 unchanged, 1 deleted, 2 added, 3
            // the changed objects as in the main model, 4 the same objects as in the second.
            var outputs = compare.Params.Output.Select(p => compare.Out<NorroRexModel>(compare.Params.Output.IndexOf(p)).Single()).ToList();
            Assert.Contains(Ipe, outputs[0].AsList);
            Assert.Equal(new[] { removed }, outputs[1].GetObjectList<Beam>());
            Assert.Equal(new[] { added }, outputs[2].GetObjectList<Beam>());
            Assert.Equal(new[] { kept }, outputs[3].GetObjectList<Beam>());
            Assert.Equal(new[] { moved }, outputs[4].GetObjectList<Beam>());
        }

        [Fact]
        public void ModelCompare_MissingMainModelIsAnErrorAndLeavesEveryOutputEmpty()
        {
            // The cast makes params receive an array holding one null instead of a null array, so
            // input 0 gets an empty value.
            var compare = PluginHost.Add<ModelCompareComponent>().Set(0, (object)null).Set(1, Model(Ipe)).Solve();

            // The text names input 0 by its Name, so renaming that input changes the expected
            // message.
            Assert.Equal(new[] { "Empty " + compare.Params.Input[0].Name + " input!" }, compare.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // Every output is checked, so no side may hold data after the failed solve.
            Assert.All(compare.Params.Output, p => Assert.Equal(0, p.VolatileDataCount));
        }

        [Fact]
        public void ModelObjectCompare_ListsOnlyTheDifferingAttributesWithBothValues()
        {
            // The releases differ only in name and in their second value, 20 against 25, which the
            // component reports as attribute Y.
            var compare = PluginHost.Add<ModelObjectCompareComponent>()
                .Set(0, new Release("R1", 10, 20, 30, 0, 0, 0, 0))
                .Set(1, new Release("R2", 10, 25, 30, 0, 0, 0, 0)).Solve();

            Assert.Empty(compare.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // The three outputs are parallel lists: attribute names, the first object's values and
            // the second object's values, each value as a string.
            Assert.Equal(new[] { "Name", "Y" }, compare.Out<string>(0));
            Assert.Equal(new[] { "R1", "20" }, compare.Out<string>(1));
            Assert.Equal(new[] { "R2", "25" }, compare.Out<string>(2));
            // The two value outputs describe different inputs, so their descriptions must differ.
            Assert.NotEqual(compare.Params.Output[1].Description, compare.Params.Output[2].Description);
        }

        [Fact]
        public void ModelObjectCompare_ObjectsOfDifferentTypesAreAnError()
        {
            // A Release and a Steel cannot be compared attribute by attribute, so exactly one
            // error is expected and the names output stays empty.
            var compare = PluginHost.Add<ModelObjectCompareComponent>().Set(0, new Release()).Set(1, S235).Solve();

            Assert.Single(compare.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Equal(0, compare.Params.Output[0].VolatileDataCount);
        }

        [Fact]
        public void DeconstructModel_UpdateButtonAddsOneOutputPerTypeInPriorityOrder_AndSavingKeepsThem()
        {
            var beams = new[] { BeamAlongX(0, 5), BeamAlongX(5, 10) };
            // Besides two beams, the model holds objects of other types: the material, the section
            // and one beam's edge line.
            var model = Model(new ModelObject[] { S235, Ipe, beams[1].Edge as Line, beams[0], beams[1] });
            var deconstruct = PluginHost.Add<DeconstructNorrorexModel>().Set(0, model).Solve();
            // Until the button is pressed the component has no outputs at all, even with a model
            // wired in.
            Assert.Empty(deconstruct.Params.Output);

            ClickButton(deconstruct);
            // The click rebuilds the outputs; this Solve then fills them.
            deconstruct.Solve();

            var types = deconstruct.OutputObjectTypes;
            // The output types must come out sorted by ModelObjectPriority. Beam sorts first here,
            // so output 0 carries both beams in model order.
            Assert.Equal(types.OrderBy(ModelObjectPriority.GetPriority), types);
            Assert.Equal(typeof(Beam), types[0]);
            Assert.Equal(types.Count, deconstruct.Params.Output.Count);
            Assert.Equal(beams, deconstruct.Out<Beam>(0));
            // The model matches the outputs it built, so there is no outdated warning, unlike the
            // next test.
            Assert.Empty(deconstruct.RuntimeMessages(GH_RuntimeMessageLevel.Warning));

            // The round trip goes through GH_Archive XML into a new component, and both the type
            // list and the output names must survive it.
            var reloaded = deconstruct.SaveAndReload();
            Assert.Equal(types, reloaded.OutputObjectTypes);
            Assert.Equal(deconstruct.Params.Output.Select(p => p.Name), reloaded.Params.Output.Select(p => p.Name));

            // A saved type that no longer resolves is left out when the document opens.
            var opened = deconstruct.SaveAndReload(saved => saved.Replace("!" + typeof(Beam).FullName + ",", "!Gone.Beam,"));
            // The edit targets Beam's full name between '!' and ','. The unknown name is dropped,
            // and the remaining types keep their order.
            Assert.Equal(types.Skip(1), opened.OutputObjectTypes);
        }

        [Fact]
        public void DeconstructModel_AModelWithFewerObjectsThanOutputsIsOutdated()
        {
            var deconstruct = PluginHost.Add<DeconstructNorrorexModel>().Set(0, Model(S235, Ipe, BeamAlongX(0, 5))).Solve();
            ClickButton(deconstruct);

            // Outputs were built for a material, a section and a beam; the input is now a model
            // holding only a release.
            deconstruct.Set(0, Model(new Release())).Solve();

            // The new model has fewer objects than there are outputs, so there is one warning and
            // every output is cleared instead of the matching ones being filled.
            Assert.Single(deconstruct.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.All(deconstruct.Params.Output, p => Assert.Equal(0, p.VolatileDataCount));
        }

        [Fact]
        public void Deconstruct_UpdateButtonMakesOneOutputPerProperty_AndSavingKeepsThem()
        {
            var release = new Release("Hinge", 10, 20, 30, 0, 0, 0, 0);
            // With no output type chosen yet, any input is an error.
            var deconstruct = PluginHost.Add<DeconstructComponent>().Set(0, release).Solve();
            Assert.Single(deconstruct.RuntimeMessages(GH_RuntimeMessageLevel.Error));   // outputs are for no type yet

            ClickButton(deconstruct);
            deconstruct.Solve();

            Assert.Empty(deconstruct.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // The button fixes the output type to the type of the current input.
            Assert.Equal(typeof(Release), deconstruct.OutputObjectType);
            Assert.Equal(new object[] { "Hinge" }, Out<object>(deconstruct, "Name"));
            // Y is the release's second numeric argument, 20, and comes out as a double.
            Assert.Equal(new object[] { 20.0 }, Out<object>(deconstruct, "Y"));

            var reloaded = deconstruct.SaveAndReload();
            Assert.Equal(deconstruct.Params.Output.Select(p => p.Name), reloaded.Params.Output.Select(p => p.Name));

            // A different input type keeps the Release outputs until the button is pressed again.
            deconstruct.Set(0, new DalraVan.ModelObjects.Load.LoadCombination("ULS 1")).Solve();
            ClickButton(deconstruct);
            // Enum properties come out as their names. A combination made with only a name has
            // type ULS_Other.
            Assert.Equal(new object[] { "ULS_Other" }, Out<object>(deconstruct.Solve(), "Type"));

            // A load transfer surface hands out all its beams.
            var beams = new[] { BeamAlongX(0, 5), BeamAlongX(5, 10) };
            // A 10000 by 2000 rectangle in the XY plane that encloses both beams.
            Point3D[] corners = { new(0, -1000, 0), new(10000, -1000, 0), new(10000, 1000, 0), new(0, 1000, 0) };
            // (i + 1) % 4 joins each corner to the next, and for i = 3 it joins back to corner 0,
            // which closes the polygon.
            var polygon = new Polygon(corners.Select((p, i) => (IEdge)new Line(p, corners[(i + 1) % 4])).ToList());
            deconstruct.Set(0, new DalraVan.ModelObjects.Load.LoadTransferSurface(polygon, beams, "LTS", eBeamDefType.BySelection)).Solve();
            ClickButton(deconstruct);
            // A list property becomes one output that holds every item, here both beams in order.
            Assert.Equal(beams, Out<object>(deconstruct.Solve(), "Beams"));
        }

        [Fact]
        public void ModelOrganisation_PortionFolderWizardAndStructuralGroupTakeWhatIsWiredIn()
        {
            // All four components share one document, so a single solve covers them, including the
            // unwired group.
            var document = new GH_Document();
            var beams = new[] { BeamAlongX(0, 5), BeamAlongX(5, 10) };
            var portion = PluginHost.Add<ModelPortionComponent>(document).Set(0, "Frame").Set(2, beams[0], beams[1]);
            var folder = PluginHost.Add<PortionFolderComponent>(document).Set(0, "Folder");
            var wizard = PluginHost.Add<FrameCornerWizardComponent>(document).Set(0, false);
            var group = PluginHost.Add<StructuralGroupComponent>(document).Set(0, "Group");
            // The portion feeds the folder's input 2 and the wizard's input 1.
            portion.Wire(0, folder, 2);
            portion.Wire(0, wizard, 1);
            portion.Solve();

            var made = portion.Out<ModelPortion>().Single();
            // Visible comes out true even though no visibility input was set.
            Assert.Equal(("Frame", true), (made.Name, made.Visible));
            Assert.Equal(beams, made.Items);
            // OwnerGuid ties the portion to the component that made it.
            Assert.Equal(portion.InstanceGuid, made.OwnerGuid);
            var portionFolder = folder.Out<PortionFolder>().Single();
            Assert.Equal(new IPortionFolderItem[] { made }, portionFolder.Items);
            var frameCornerWizard = (FrameCornerWizard)wizard.Out<IModelObject>().Single();
            Assert.False(frameCornerWizard.On);
            Assert.Equal(new[] { made }, frameCornerWizard.Portions);
            Assert.Equal("Group", group.Out<StructuralGroup>().Single().Name);
        }

        [Fact]
        public void ModelOrganisation_ObjectsThatCannotBePortionedOrAFolderWithoutNameAreErrors()
        {
            // The steel is refused with one error, but the beam is still kept, so the portion has
            // a single item.
            var portion = PluginHost.Add<ModelPortionComponent>().Set(0, "Frame").Set(2, BeamAlongX(0, 5), S235).Solve();
            // An empty string counts as no name. Each of these components sits in its own document
            // and is solved on its own.
            var folder = PluginHost.Add<PortionFolderComponent>().Set(0, "").Set(2, portion.Out<ModelPortion>().Single()).Solve();
            // The wizard gets a portion, an empty portion and a beam. Only the beam is refused, so
            // two portions remain.
            var wizard = PluginHost.Add<FrameCornerWizardComponent>().Set(0, true).Set(1, portion.Out<ModelPortion>().Single(), new ModelPortion(), BeamAlongX(0, 5)).Solve();

            Assert.Equal(new[] { "Objects of type Steel can not be assigned to a portion." }, portion.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Single(portion.Out<ModelPortion>().Single().Items);
            Assert.Equal(new[] { "Name is required!" }, folder.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Equal(0, folder.Params.Output[0].VolatileDataCount);
            Assert.Equal(new[] { "An item that is not a model portion can not be assigned as a portion." }, wizard.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Equal(2, ((FrameCornerWizard)wizard.Out<IModelObject>().Single()).Portions.Count);
        }

        [Fact]
        public void EnumInput_ValueMenuAndAWiredValueListBothChooseTheValue()
        {
            var document = new GH_Document();
            var portion = PluginHost.Add<ModelPortionComponent>(document).Set(0, "Frame").Set(2, BeamAlongX(0, 5));
            // Input 3 is an EnumParam over the component's FrameCornerTypeUI; the cast fails the
            // test if that input moves.
            var cornerType = (EnumParam<ModelPortionComponent.FrameCornerTypeUI>)portion.Params.Input[3];

            // An item's check mark shows the value as the menu opened, before the click.
            Assert.True(ClickMenu(cornerType, "NotSet").Checked);
            // NotSet is the starting value. The menu opened before Box is chosen shows it
            // unchecked, and the menu opened after shows it checked.
            Assert.False(ClickMenu(cornerType, "Box").Checked);
            Assert.True(ClickMenu(cornerType, "Box").Checked);
            portion.Solve();
            // The Box chosen in the UI enum reaches the portion as FrameCornerType.Box.
            Assert.Equal(FrameCornerType.Box, portion.Out<ModelPortion>().Single().CornerType);

            var valueList = new GH_ValueList();
            document.AddObject(valueList, false);
            // Wiring a new value list into the enum input renames the list after the enum type and
            // fills it with every name, in the order Enum.GetNames gives.
            cornerType.AddSource(valueList);
            Assert.Equal("FrameCornerTypeUI", valueList.Name);
            Assert.Equal(Enum.GetNames(typeof(ModelPortionComponent.FrameCornerTypeUI)), valueList.ListItems.Select(i => i.Name));
            valueList.ListItems.Single(i => i.Name == "Diagonal").Selected = true;
            // The wired list's Diagonal now wins over the Box chosen from the menu.
            portion.Solve();
            Assert.Equal(FrameCornerType.Diagonal, portion.Out<ModelPortion>().Single().CornerType);
        }

        [Fact]
        public void Configuration_OnlyTheOneUnlockedInstanceSetsTheForcePreviewScale()
        {
            var document = new GH_Document();
            var first = PluginHost.Add<ConfigurationComponent>(document).Set(0, 2.5);
            var second = PluginHost.Add<ConfigurationComponent>(document).Set(0, 4.0);
            // The factor is process-wide, so it is set to a known value before the first solve.
            LoadDisplayProxy.ScalingFactor = 1;

            first.Solve();
            // With two unlocked instances, the first refuses to apply its value and reports one
            // error.
            Assert.Equal(1, LoadDisplayProxy.ScalingFactor);
            Assert.Single(first.RuntimeMessages(GH_RuntimeMessageLevel.Error));

            // Locking the second instance leaves the first as the only unlocked one, so its 2.5 is
            // applied.
            second.Locked = true;
            first.Solve();
            Assert.Equal(2.5, LoadDisplayProxy.ScalingFactor);
            Assert.Empty(first.RuntimeMessages(GH_RuntimeMessageLevel.Error));

            var archive = new GH_Archive();
            archive.AppendObject(first, "Configuration");
            LoadDisplayProxy.ScalingFactor = 1;
            // Reading the saved component into a new instance sets the factor again, without any
            // solve.
            archive.ExtractObject(PluginHost.Add<ConfigurationComponent>(), "Configuration");
            Assert.Equal(2.5, LoadDisplayProxy.ScalingFactor);
            // Puts the process-wide factor back for other tests.
            LoadDisplayProxy.ScalingFactor = 1;
        }

        [Fact]
        public void GetBeamMesh_MeshesTheBeamWithItsSectionOutline()
        {
            var beam = BeamAlongX(0, 5000);
            var component = PluginHost.Add<GetBeamMeshComponent>().Set(0, beam).Solve();

            var box = component.Out<Rhino.Geometry.Mesh>().Single().GetBoundingBox(true);
            // The box spans the beam's length of 5000 along X and the section's width of 100 and
            // height of 200.
            Assert.Equal((5000.0, 100.0, 200.0), (box.Max.X - box.Min.X, box.Max.Y - box.Min.Y, box.Max.Z - box.Min.Z));
            // A Rhino triangle repeats C as D, so a quad needs four distinct vertices and a
            // triangle three; a collapsed face fails.
            Assert.All(component.Out<Rhino.Geometry.Mesh>().Single().Faces, f => Assert.Equal(f.IsQuad ? 4 : 3, new[] { f.A, f.B, f.C, f.D }.Distinct().Count()));
        }

        [Fact]
        public void CommonMenuItems_LockAllPangolinComponentsAndToggleThePreviewFlags()
        {
            var document = new GH_Document();
            var group = PluginHost.Add<StructuralGroupComponent>(document).Set(0, "Group");
            var compare = PluginHost.Add<ModelObjectCompareComponent>(document);

            // The item is opened on compare but locks both components.
            ClickMenu(compare, "Disable All Pangolin components.");
            Assert.True(group.Locked && compare.Locked);
            group.Solve();
            // A locked component gives no output when its document solves.
            Assert.Equal(0, group.Params.Output[0].VolatileDataCount);
            ClickMenu(group, "Enable All Pangolin components.");
            Assert.False(group.Locked || compare.Locked);
            // Unlocking lets the group solve again.
            Assert.Equal("Group", group.Out<StructuralGroup>().Single().Name);

            var colour = GlobalMenuItemContainer.PreviewColorOverride;
            var refLines = GlobalMenuItemContainer.WireFrameRefLines;
            // Each check mark shows the global flag as it was before the click, and the click
            // flips the flag.
            Assert.Equal(colour, ClickMenu(compare, "Toggle preview color override with layer style").Checked);
            Assert.Equal(refLines, ClickMenu(compare, "Toggle wireframe preview only shows reference lines").Checked);
            Assert.Equal((!colour, !refLines), (GlobalMenuItemContainer.PreviewColorOverride, GlobalMenuItemContainer.WireFrameRefLines));
            // Clicking both items again restores the process-wide flags for other tests.
            ClickMenu(compare, "Toggle preview color override with layer style");
            ClickMenu(compare, "Toggle wireframe preview only shows reference lines");
        }
    }
}
