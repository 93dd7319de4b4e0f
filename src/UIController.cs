using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens and closes the UI's windows, and revives the hero once carrots have paid for it.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController instance;

    // Window 1 is the carrot shop, the same CanvasGroup as GameController.iapWindow.
    public List<CanvasGroup> windows;

    // Set by GameController.RestartGameAfterPay after the carrots are paid.
    public bool isFromAd;

    void Awake()
    {
        instance = this;
    }//enda awake

    /// <summary>
    /// Once the death menu closes after a paid revive, the hero goes back to its last platform
    /// 1 s later, as after a rewarded video.
    /// </summary>
    void Update()
    {
        if (isFromAd && GameController.instance.uiAnimator.GetCurrentAnimatorStateInfo(0).IsName("DeathMenuClose"))
        {
            isFromAd = false;
            GameController.instance.Invoke("RestartGameFromPlataform", 1);
        }
    }//enda update

    /// <summary>
    /// Opens window id, or closes it when it is open; every other window closes.
    /// </summary>
    public void ToggleWindow(int id)
    {
        bool abrir = windows[id].alpha == 0;
        for (int i = 0; i < windows.Count; i++)
        {
            bool aberta = abrir && i == id;
            windows[i].alpha = aberta ? 1 : 0;
            windows[i].interactable = aberta;
            windows[i].blocksRaycasts = aberta;
        }
    }//enda togglewindow
}//enda classe
