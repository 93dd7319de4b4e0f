using UnityEngine;

public class ParallaxSystem : MonoBehaviour {

	/// <summary>
	/// Unity serializes these public fields; renaming them drops references assigned in scenes.
	/// </summary>
	public Transform planoPerto;
	public Transform planoLonge;
	public Transform camera;

	// Update is called once per frame
	void Update () {
	}
}
