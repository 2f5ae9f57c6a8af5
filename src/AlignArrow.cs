/*
 * Moves this object, once in Awake, to the upgrades button's height, keeping its x and z.
 */
using UnityEngine;

public class AlignArrow : MonoBehaviour {

    public Transform upgradesButton;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void Awake()
    {
        transform.position = new Vector3(transform.position.x, upgradesButton.position.y, transform.position.z);

    }
}
