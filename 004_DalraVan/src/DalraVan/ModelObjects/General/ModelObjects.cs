namespace DalraVan.ModelObjects.General;

/// <summary>
/// Abstract base class for a Elrofen model object that is assigned to a layer.
/// </summary>
public abstract class ModelObjectWithLayer : ModelObject, ILayered
{
    /// <summary>
    /// The layer assigned to this model object. Defaults to the default Elrofen layer from SingletonElrofenLayer.
    /// </summary>
    public virtual ILayer Layer { get; set; }= SingletonElrofenLayer.Instance.DefaultElrofenLayer;

    /// <summary>
    /// Assigns this model object to the specified layer, optionally recursively to all contained objects.
    /// </summary>
    /// <param name="layer">The layer to assign.</param>
    /// <param name="recursive">If true, recursively assigns the layer to all contained model objects.</param>
    public void SetLayer(ILayer layer, bool recursive = false)
    {
        // The top object is always assigned here, so the recursive pass below starts with it
        // already in the done set.
        Layer = layer;
        // Seeding the set with this object stops a child that refers back to it from being visited
        // again.
        if (recursive)
            SetLayerRecursiveDerived(layer, [this]);
    }

    /// <summary>
    /// Template method to implement recursive layer assignment in derived classes.
    /// </summary>
    /// <param name="layer">The layer to assign.</param>
    /// <param name="alreadyDone">Set of objects already processed to avoid infinite recursion.</param>
    protected abstract void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone);

    /// <summary>
    /// Helper method to assign a layer recursively to a target object and its children, avoiding infinite recursion.
    /// </summary>
    /// <param name="layer">The layer to assign.</param>
    /// <param name="target">The target model object.</param>
    /// <param name="alreadyDone">Set of objects already processed.</param>
    protected static void SetLayerRecursive(ILayer layer, ModelObjectWithLayer? target, HashSet<ModelObjectWithLayer> alreadyDone)
    {
        // Null children are skipped, and a visited object returns at once, so cycles in the object
        // graph end the walk.
        if (target is null || alreadyDone.Contains(target)) return;
        target.Layer = layer;
        // Marking the target before descending is what breaks cycles: a child that points back
        // finds it already done.
        alreadyDone.Add(target);
        target.SetLayerRecursiveDerived(layer, alreadyDone);
    }

    /// <summary>
    /// See <see cref="ModelObject.IsValid"/>.
    /// </summary>
    public override bool IsValid() => Layer as Layer is var cslayer 
                                      && cslayer is not null ? cslayer.IsValid() 
                                      : Layer is not null;

    /// <summary>
    /// Provides safe cast access to this instance as a ModelObjectWithLayer.
    /// </summary>
    public ModelObjectWithLayer? AsCSModelObjectLayered => this;
}


/// <summary>
/// Abstract base class for a Elrofen model object with a name.
/// </summary>
public abstract class ModelObjectWithName : ModelObject, IName
{
    /// <summary>
    /// The name of this model object.
    /// </summary>
    public virtual string Name { get; set; } = "";
}

/// <summary>
/// Singleton class providing a default Elrofen layer instance.
/// </summary>
public class SingletonElrofenLayer
{
    /// <summary>
    /// Lazy creates the instance once, on first access, and is thread-safe by default, so every
    /// caller shares one default layer.
    /// </summary>
    private static readonly Lazy<SingletonElrofenLayer> instanceHolder = new(() => new SingletonElrofenLayer());

    /// <summary>
    /// Gets the singleton instance of SingletonElrofenLayer.
    /// </summary>
    public static SingletonElrofenLayer Instance => instanceHolder.Value;

    /// <summary>
    /// The private constructor leaves Instance as the only way to reach the default layer.
    /// </summary>
    private SingletonElrofenLayer()
    {
    }

    /// <summary>
    /// The default Elrofen layer instance with visibility enabled and style usage enabled.
    /// </summary>
    public Layer DefaultElrofenLayer { get; } = new Layer
    {
        Name = "Default_Elrofen_layer",
        Visible = true,
        UseTypeStyle = true
    };
}
