/*
 * Soundtrack item; all its behaviour is inherited from UICollectable.
 */
using UnityEngine;

public class UISoundtrackCollectable : UICollectable
{    
}
