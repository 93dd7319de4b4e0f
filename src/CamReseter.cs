using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Follows the hero up the walls and picks the camera's background colour.
/// </summary>
public class CamReseter : MonoBehaviour
{
    public static CamReseter instance;
    public Transform target;
    public List<Color> bgColors;

    void Awake()
    {
        instance = this;
    }//enda awake

    /// <summary>
    /// x stays 0 and z -10; y stays 0.9 above the target, as RestartGame puts the camera at -1.5
    /// over the hero at -2.4.
    /// </summary>
    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = new Vector3(0, target.position.y + .9f, -10);
        }
    }//enda lateupdate

    public void SetCamBgColor()
    {
        GetComponent<Camera>().backgroundColor = bgColors[Random.Range(0, bgColors.Count)];
    }//enda setcambgcolor
}//enda classe
