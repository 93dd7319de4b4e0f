using UnityEngine;

public class LogoIntro : MonoBehaviour
{
    public GameObject myCanvas;

    /// <summary>
    /// The canvas turns on at 5.9 s, just before this intro object is destroyed at 6 s.
    /// </summary>
    void Start()
    {
        Destroy(this.gameObject, 6.00f);
        Invoke("ActivateCanvas", 5.9f);

    }//enda start

    void ActivateCanvas()
    {
        myCanvas.SetActive(true);
    }//enda Activatecanvas

    // Update is called once per frame
    void Update()
    {

    }//endaupdate
}//enda classe
