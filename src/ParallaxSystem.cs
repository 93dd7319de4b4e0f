/*
 * Sets two planes' heights to fixed fractions of the camera's height, keeping their x and z, for a
 * parallax effect.
 */
using UnityEngine;

public class ParallaxSystem : MonoBehaviour {

	public Transform planoPerto;
	public Transform planoLonge;
	public Transform camera;

	// Update is called once per frame
	void Update () {
		// With the camera at y 10, this plane goes to 8 and the near plane to 5.
		planoLonge.position = new Vector3 (planoLonge.position.x, camera.position.y * .8f, planoLonge.position.z);
		planoPerto.position = new Vector3 (planoPerto.position.x, camera.position.y * .5f, planoPerto.position.z);
	}
}
