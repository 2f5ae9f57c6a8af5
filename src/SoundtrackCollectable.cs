/*
 * Soundtrack collectable. Awake sets the category and fills "#value" in the description with the
 * handler's goal, so the handler must be assigned first.
 */
using UnityEngine;

public class SoundtrackCollectable : Collectable {

    public string soundtrack;

    public string Soundtrack
    {
        get
        {
            return soundtrack;
        }
    }

    protected void Awake()
    {
        type = Category.Soundtrack;
        descriptionReplaces.Add("#value", handler.Goal.ToString());
    }
}
