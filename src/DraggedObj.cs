/*
 * Lets the mouse drag this object while the button is held, and turns off every Hole-tagged
 * collider once it touches a Player-tagged collider.
 */
using UnityEngine;

public class DraggedObj : MonoBehaviour {

    private bool isPressed = false;

    void OnMouseDown()
    {
        isPressed = true;
    }

    void OnMouseUp()
    {
        isPressed = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject[] holes = GameObject.FindGameObjectsWithTag("Hole");
            foreach (GameObject hole in holes)
            {
                hole.collider.enabled = false;
            }
        }
    }

	void FixedUpdate () {
        if (isPressed)
        {
            // Depth 10 puts the dragged point ten units in front of the main camera.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        }
	}
}
