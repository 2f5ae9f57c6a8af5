/*
 * Moves the object upward at speed units per second and wraps it between its starting height and
 * finalY plus size, so the content loops; each press toggles between paused and moving.
 */
using UnityEngine;

public class UIScrollUp : MonoBehaviour
{

    public float speed;
    public float finalY;
    public float size;

    Vector3 position;
    float startingY;

    bool isClicked;

    void Awake()
    {
        isClicked = false;

        startingY = transform.position.y;
    }

    void Update()
    {
        if (isClicked)
            return;

        position = transform.position;
        position.y += Time.deltaTime*speed;

        // When the bottom edge, size units below the position, passes finalY, the object jumps
        // back to its start; a negative speed wraps the other way, to finalY plus size.
        if (position.y - size > finalY)
        {
            position.y = startingY;
        }

        if (position.y < startingY)
        {
            position.y = finalY + size;
        }

        transform.position = position;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
            isClicked = !isClicked;
    }
}
