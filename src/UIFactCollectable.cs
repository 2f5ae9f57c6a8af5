/*
 * Passes the collectable, cast to FactCollectable, to ShowFact on screen.
 */
using UnityEngine;

public class UIFactCollectable : UICollectable
{
    private void Open()
    {
        screen.ShowFact((FactCollectable)Collectable);
    }
}
