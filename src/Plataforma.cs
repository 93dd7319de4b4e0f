/*
 * Runs a per-platform countdown that fills a UI image and lowers the hero's score multiplier as
 * time passes. When time runs out, it explodes the hero if the hero still stands on this platform
 * and the game is not paused. StartTimer starts the countdown only when none is running, and
 * StopThaTimer cancels it and clears the fill.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Plataforma : MonoBehaviour {

    public int dir;
    public bool isCounting;
    public Image timerImg;

    public void StartTimer(float secs) {
        if (!isCounting) {
            // The coroutine is started by name so that StopCoroutine with the same string can
            // cancel it.
            StartCoroutine ("StartTimerFor", secs);
        }
    }

    public void StopThaTimer() {
        StopCoroutine ("StartTimerFor");
        isCounting = false;
        timerImg.fillAmount = 0;
    }

    IEnumerator StartTimerFor(float secs) {

        isCounting = true;
        float temp = 0;

        while (temp < secs) {
            temp += Time.deltaTime;
            float tempPorSecs = temp / secs;
            // The multiplier falls from 20 toward 0, e.g. a quarter of the way through gives
            // (1-0.25)*20 = 15.
            HeroController.instance.scoreMultiplier = (int)Mathf.Abs((1-tempPorSecs)*20);
            timerImg.fillAmount = tempPorSecs;
            yield return new WaitForEndOfFrame ();
        }

        isCounting = false;
        timerImg.fillAmount = 0;


        // Platforms are matched by object name.
        if (HeroController.instance.currentPlataforma != null && GameController.instance.paused == false && HeroController.instance.currentPlataforma.name == this.name) {
            HeroController.instance.ExplodeHero ();
        }
    }

}
