/*
 * Sets the hero's animator controller from a list of skins, indexed by the saved "skinActual"
 * preference.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReSkinHero : MonoBehaviour {

	public static ReSkinHero instance;
	public List<RuntimeAnimatorController> heroAcList;
	public bool isPersistant = true;

	public void UpdateSkin() {
		if (PlayerPrefs.HasKey ("skinActual")) {
			int index = PlayerPrefs.GetInt ("skinActual");

			HeroController.instance.heroAc.runtimeAnimatorController = heroAcList [index];

		} else {
			HeroController.instance.heroAc.runtimeAnimatorController = heroAcList [0];
		}
	}

	public void UpdateSkinById(int id){
		HeroController.instance.heroAc.runtimeAnimatorController = heroAcList [id];
		PlayerPrefs.SetInt ("skinActual", id);

		// Skin 23 also turns on trail effect 2.
		if (id == 23) {
			NewTrailEffect.instance.ActivaTrail (2);
		}
	}

	void Awake(){
		if (isPersistant) {
			// The first instance stays and survives scene loads, and any later duplicate destroys
			// its own object.
			if (!instance) {
				instance = this;
			} else {
				DestroyObject(gameObject);
			}
			DontDestroyOnLoad (gameObject);
		} else {
			instance = this;
		}
		transform.parent = null;
	}

	void Start () {
        // GetInt returns 0 when the key is missing, so skin 0 is applied and saved.
        UpdateSkinById(PlayerPrefs.GetInt("skinActual"));
	}
}
