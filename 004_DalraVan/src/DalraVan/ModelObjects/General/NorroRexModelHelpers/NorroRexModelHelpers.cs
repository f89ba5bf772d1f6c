using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Structural;

namespace DalraVan.ModelObjects.General.NorroRexModelHelpers;

/// <summary>
/// Helper methods for handling portion folders within a <see cref="NorroRexModel"/>.
/// </summary>
public static class NorroRexModelPortionFolderHandler
{
    private static IReadOnlyList<PortionFolder> GetHangingFolders(NorroRexModel model, PortionType type)
    {
        // A model with no folders gives an empty list and therefore no hanging folders.
        var folders = model.GetObjectList<PortionFolder>() ?? [];

        var containedPortionFolders = new List<PortionFolder>();
        // Only direct children count as contained; depth does not matter, because every folder in
        // the model is scanned.
        folders.ToList().ForEach(folder => containedPortionFolders.AddRange(GetContainedFolders(folder.Items, type)));
        // The root counts as contained, so it is never reported as hanging or added to itself.
        containedPortionFolders.Add(GetRootFolder(model, type));
        // Folders of the other type are excluded, so a portion folder placed under a storey folder
        // does not count as contained for either type.
        return folders.Where(folder => folder is not null
                                       && !containedPortionFolders.Contains(folder)
                                       && folder.Type == type).Select(folder => folder).ToList();
    }

    private static PortionFolder GetRootFolder(NorroRexModel model, PortionType type)
    {
        switch (type)
        {
            case PortionType.Portion:
                return model.SystemModelObject.PortionRoot;
            case PortionType.Storey:
                return model.SystemModelObject.StoreyRoot;
            default:
                // For any other type there is no root, so null is added to the contained list,
                // which has no effect on the result.
                return null;
        }
    }

    private static IReadOnlyList<ModelPortion> GetPortionsFromFrameCornerWizards(NorroRexModel model)
    {
        var wizards = model.GetObjectList<FrameCornerWizard>();
        var portions = new List<ModelPortion>();
        // Portions held by frame corner wizards also count as model portions, even when they are
        // not in the model list itself.
        wizards.ToList().ForEach(wizard => portions.AddRange(wizard.Portions));
        return portions;
    }

    /// <summary>
    /// Returns all portions in the model that are not contained in any portion folder.
    /// </summary>
    /// <param name="model">The NorroRex model to search.</param>
    /// <returns>List of hanging portions.</returns>
    public static IReadOnlyList<ModelPortion> GetHangingPortions(NorroRexModel model)
    {
        var folders = model.GetObjectList<PortionFolder>();
        var portions = new List<ModelPortion>();

        // The result is a List, so a portion found both in the model and in a wizard appears twice
        // and is checked twice.
        portions.AddRange(model.GetObjectList<ModelPortion>());
        portions.AddRange(GetPortionsFromFrameCornerWizards(model));

        var containedPortions = new List<ModelPortion>();

        // With no folder list, every portion counts as hanging.
        if (folders is null) return portions;

        folders.ToList().ForEach(folder =>
            containedPortions.AddRange(folder.Items.Where(item => item is ModelPortion).Cast<ModelPortion>().ToList())
        );
        // Contains uses a linear search, so the cost grows with the number of portions times the
        // number of contained items.
        return portions.Where(portion => !containedPortions.Contains(portion)).Select(portion => portion).ToList();
    }

    /// <summary>
    /// Returns all portion folders in the model that are not added to the proper portion root folder.
    /// </summary>
    /// <param name="model">The NorroRex model to search.</param>
    /// <returns>List of hanging portion folders.</returns>
    public static IReadOnlyList<PortionFolder> GetHangingPortionFolders(NorroRexModel model) => GetHangingFolders(model, PortionType.Portion);

    /// <summary>
    /// Returns all storey folders in the model that are not added to the root storey folder.
    /// </summary>
    /// <param name="model">The NorroRex model to search.</param>
    /// <returns>List of hanging storey folders.</returns>
    public static IReadOnlyList<PortionFolder> GetHangingStoreyFolders(NorroRexModel model) => GetHangingFolders(model, PortionType.Storey);

    private static IEnumerable<PortionFolder> GetContainedFolders(IEnumerable<IPortionFolderItem> folders, PortionType type)
    {
        return from item in folders
                where item is PortionFolder && (item as PortionFolder).Type == type
                select item as PortionFolder;
    }

    private static void AddPortionFoldersToRoot(NorroRexModel model, IEnumerable<PortionFolder> folders, PortionType type)
    {
        switch (type)
        {
            case PortionType.Portion:
                // The Contains check keeps repeated fixes from adding the same folder twice.
                foreach (var folder in folders)
                    if (!model.SystemModelObject.PortionRoot.Items.Contains(folder))
                        model.SystemModelObject.PortionRoot.Items.Add(folder);
                break;
            case PortionType.Storey:
                foreach (var folder in folders)
                    if (!model.SystemModelObject.StoreyRoot.Items.Contains(folder))
                        model.SystemModelObject.StoreyRoot.Items.Add(folder);
                break;
        }
    }

    private static void AddPortionsToRoot(NorroRexModel model, IEnumerable<ModelPortion> portions)
    {
        // Portions always go to the portion root, never to the storey root, even when they are
        // storeys.
        foreach (var portion in portions)
            if (!model.SystemModelObject.PortionRoot.Items.Contains(portion))
                model.SystemModelObject.PortionRoot.Items.Add(portion);
    }

    private static void FixHangingFolders(NorroRexModel model, PortionType type)
        => AddPortionFoldersToRoot(model, GetHangingFolders(model, type), type);

    /// <summary>
    /// Fixes all hanging portion and storey folders by adding them to the respective root folders.
    /// </summary>
    /// <param name="model">The NorroRex model to fix.</param>
    public static void FixHangingFolders(NorroRexModel model)
    {
        // Folders are fixed before portions, so a portion inside a newly re-attached folder is
        // already counted as contained.
        FixHangingFolders(model, PortionType.Portion);
        FixHangingFolders(model, PortionType.Storey);
    }

    /// <summary>
    /// Fixes all hanging portions by adding them to the portion root folder.
    /// </summary>
    /// <param name="model">The NorroRex model to fix.</param>
    public static void FixHangingPortions(NorroRexModel model) => AddPortionsToRoot(model, GetHangingPortions(model));

    /// <summary>
    /// Fixes all hanging portion folders and portions.
    /// </summary>
    /// <param name="model">The NorroRex model to fix.</param>
    public static void FixHangingPortionItems(NorroRexModel model)
    {
        // This order matters: fixing portions first could add to the root a portion that a hanging
        // folder already holds.
        FixHangingFolders(model);
        FixHangingPortions(model);
    }
}


/// <summary>
/// Helper methods for resolving and collecting model object references within a <see cref="NorroRexModel"/>.
/// </summary>
public static class NorroRexModelReferenceHandler
{
    /// <summary>
    /// Collects the references of all model objects in the model and adds the collected objects to the model.
    /// </summary>
    public static void CollectAndAddModelObjectReferences(this NorroRexModel model)
    {
        // The HashSet removes duplicates across objects before they are added to the model.
        // Objects already in the model are passed again, because every result includes its own
        // source object.
        var collectedReferences = new HashSet<ModelObject>();
        foreach (var modelObject in model.AsList)
            collectedReferences.UnionWith(AddReferencedModelObjects(modelObject));
        model.Add(collectedReferences);
    }

    /// <summary>
    /// Collects all directly referenced model objects from a given model object instance via reflection.
    /// </summary>
    public static HashSet<ModelObject> AddReferencedModelObjects(ModelObject modelObject)
        => AddReferencedModelObjects(modelObject, []);

    private static HashSet<ModelObject> AddReferencedModelObjects(ModelObject modelObject, HashSet<ModelObject> references)
    {
        // Null properties and null inputs contribute nothing.
        if (modelObject is null) return [];
        // Adding the object to the shared set keeps a self-reference or a cycle from recursing.
        references.Add(modelObject);

        // get all properties from an object
        var properties = modelObject.GetType().GetProperties();
        // Only public instance properties are scanned; collection properties such as Items are not
        // ModelObjects, so their elements are not followed.
        foreach (var prop in properties)
        {
            // get underlying type for Nullable types and standard types
            var propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            // ignore all non-referential (sub)types
            if (!typeof(ModelObject).IsAssignableFrom(propType) && !typeof(IModelObject).IsAssignableFrom(propType))
                continue;

            // get property value of the property of the instance
            if (prop.GetValue(modelObject) is not ModelObject value) continue;

            // ignore already stored references
            if (references.Contains(value)) continue;

            // store reference and do it recursively
            AddReferencedModelObjects(value, references);
        }

        // All recursive calls share one set, so a cycle longer than one step (A to B to A) stops
        // at an object already seen.
        return references;
    }
}
