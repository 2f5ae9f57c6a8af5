using UnityEngine;

/// <summary>
/// Base for components that measure a collectable's progress; progress defaults to 0, and
/// subclasses must supply a goal.
/// </summary>
public abstract class CollectableHandler : MonoBehaviour
{
    public Collectable collectable;

    public virtual float Progress
    {
        get
        {
            return 0;
        }
    }
    public abstract float Goal
    {
        get;
    }

}
