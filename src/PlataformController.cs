/*
 * Builds a fixed pool of platforms in Awake and reshuffles the same objects on restart instead of
 * creating new ones. Each platform gets a random sprite, a box collider used by a
 * PlatformEffector2D, a Plataforma component and a timer child. Platforms are stacked
 * plataformDistance apart and placed on either side at random, mirrored and given dir ±1. The
 * lowest platform always goes to the +offset side.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlataformController : MonoBehaviour
{


    public static PlataformController instance;
    public bool isPersistant = true;

    
    public int numPlataforms;


    public float plataformDistance;

    public List<Sprite> plataformsSprites;

    public List<GameObject> plataformas;

    public GameObject prefabTimer;
    public float offsetHorizontalPlataforma;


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


        this.transform.parent = null;

        // The list is recreated before the pool is built, so inspector entries are discarded.
        plataformas = new List<GameObject>();

        GeneratePlataformPool();


    }//enda awake

    void Start()
    {

    }//end start







    void GeneratePlataformPool()
    {

        //Generate Plataforms
        for (int z = 0; z < numPlataforms; z++)
        {
            GameObject ob = new GameObject();
            ob.name = "plataforma" + z;
            ob.transform.SetParent(transform);
            ob.tag = "plataforma";
            ob.layer = 10;
            SpriteRenderer s = ob.AddComponent<SpriteRenderer>();

            BoxCollider2D b = ob.AddComponent<BoxCollider2D>();
            PlatformEffector2D p = ob.AddComponent<PlatformEffector2D>();
            Plataforma pl = ob.AddComponent<Plataforma>();

            GameObject myTimer = GameObject.Instantiate(prefabTimer);
            myTimer.transform.SetParent(ob.transform);
            myTimer.transform.localPosition = new Vector3(-2.45f, 0.07f, 0);

            // prefabTimer must have a direct child named "ImgTimer", otherwise GetComponent is
            // called on null.
            pl.timerImg = myTimer.transform.FindChild("ImgTimer").GetComponent<Image>();





            s.sprite = plataformsSprites[Random.Range(0, plataformsSprites.Count)];

            b.size = new Vector2(2.7f, 0.7f);
            b.offset = new Vector2(-1.5f, -.15f);
            b.isTrigger = false;
            b.usedByEffector = true;

            p.useSideFriction = true;



            // The integer Range gives 0 or 1; z 0 is forced to 0 so the first platform is always
            // on the +offset side with dir 1.
            int rand = Random.Range(0, 2);
            if (z == 0) rand = 0;

            switch (rand)
            {
                case 0:
                    ob.transform.localPosition = new Vector3(offsetHorizontalPlataforma, (z * plataformDistance), 0);
                    ob.transform.localScale = new Vector3(1, 1, 1);
                    pl.dir = 1;
                    break;
                case 1:
                    ob.transform.localPosition = new Vector3(-offsetHorizontalPlataforma, (z * plataformDistance), 0);
                    ob.transform.localScale = new Vector3(-1, 1, 1);
                    pl.dir = -1;



                    break;
            }//emda switch	

            ob.transform.localRotation = Quaternion.Euler(0, 0, 0);



            plataformas.Add(ob);

        }//enda for

    }//emda generateplatafompool

    /// <summary>
    /// Repeats Awake's placement rule for each pooled platform, draws a new sprite and sets the
    /// collider back to solid. It indexes plataformas by numPlataforms, so the pool must hold that
    /// many.
    /// </summary>
    public void RegenPlataformas()
    {
        for (int z = 0; z < numPlataforms; z++)
        {
            int rand = Random.Range(0, 2);
            if (z == 0) rand = 0;

            switch (rand)
            {
                case 0:
                    plataformas[z].transform.localPosition = new Vector3(offsetHorizontalPlataforma, (z * plataformDistance), 0);
                    plataformas[z].transform.localScale = new Vector3(1, 1, 1);
                    plataformas[z].GetComponent<Plataforma>().dir = 1;
                    break;
                case 1:
                    plataformas[z].transform.localPosition = new Vector3(-offsetHorizontalPlataforma, (z * plataformDistance), 0);
                    plataformas[z].transform.localScale = new Vector3(-1, 1, 1);
                    plataformas[z].GetComponent<Plataforma>().dir = -1;
                    break;
            }//emda switch	

            plataformas[z].transform.localRotation = Quaternion.Euler(0, 0, 0);

            plataformas[z].GetComponent<SpriteRenderer>().sprite = plataformsSprites[Random.Range(0, plataformsSprites.Count)];
            plataformas[z].GetComponent<BoxCollider2D>().isTrigger = false;

        }//enda for
    }//enda Regeneratebtplatforms

}
