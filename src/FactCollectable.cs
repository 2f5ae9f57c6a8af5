/*
 * Fact collectable. Awake sets its category and fills the "#value" token in the description with
 * the handler's goal. The handler must already be assigned when Awake runs.
 */
using UnityEngine;

public class FactCollectable : Collectable {
    public string fact;
    
    public string Fact
    {
        get
        {
            return fact;
        }
    }

    protected void Awake()
    {
        type = Category.Fact;
        descriptionReplaces.Add("#value", handler.Goal.ToString());
    }
}
