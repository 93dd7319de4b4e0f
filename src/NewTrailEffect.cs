/*
 * Keeps a trail renderer just below its target each frame, turned to match the hero's facing, and
 * swaps the trail material by a one-based id.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewTrailEffect : MonoBehaviour {

    public static NewTrailEffect instance;
    public bool isPersistant = false;
    
    Transform trans;

    TrailRenderer trail;
    public Transform target;

    public List<Material> trailMat;

    void Awake()
    {
        if (isPersistant)
        {
            if (!instance)
            {
                instance = this;
            }
            else
            {
                DestroyObject(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            instance = this;
        }

        trans = transform;
        trail = GetComponent<TrailRenderer>();
    }//enda awake

    // Update is called once per frame
    void Update () {

        if (target != null)
        {
            // Sits 0.1 units below the target; the Vector2 drops z to 0.
            trans.position = new Vector2(target.position.x, target.position.y - .1f);

            if(HeroController.instance.transform.localScale.x < 0)
            {

                trans.eulerAngles = new Vector3(52, 270, 90);

            }
            else
            {
                trans.eulerAngles = new Vector3(52, 90, -90);
            }

        }
    }//endaupdate


    public void ActivaTrail(int id)//Muda o material da trail de acordo com o Item selecionado no Dressing Room
    {
        // Id 1 picks trailMat[0]; 0, or an id past the list count, throws
        // ArgumentOutOfRangeException.
        trail.material = trailMat[(id - 1)];
    }//enda activatrail
}
