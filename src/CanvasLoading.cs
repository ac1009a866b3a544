/*
 * Runs a door transition around scene loads. Closing slides the doors in, shows a swallow image
 * and then a spinner, and loads the "Loading" scene. Opening slides the doors out and destroys
 * this canvas. Awake sets the door animations' start and end points from the canvas width, so it
 * must run before either transition.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class CanvasLoading : MonoBehaviour
{
    public Transform doorLeft, doorRight;
    public Transform closeDoorsAnimation, openDoorsAnimation;
    public Transform swallow, spinner;

    [Header("Door animations")]
    public CanvasAnimation openLeft;

    public CanvasAnimation openRight;
    public CanvasAnimation closeLeft;
    public CanvasAnimation closeRight;

    private float _canvasWidth;

    void Awake()
    {
        // The doors rest one canvas width off each side: with an 800-wide canvas, the left door
        // opens to x=-800 and closes from there.
        _canvasWidth = GetComponentInParent<Canvas>().GetComponent<RectTransform>().rect.width;

        openLeft.target_Position = new Vector3(-_canvasWidth, 0, 0);
        openRight.target_Position = new Vector3(_canvasWidth, 0, 0);
        closeLeft.initial_Position = new Vector3(-_canvasWidth, 0, 0);
        closeRight.initial_Position = new Vector3(_canvasWidth, 0, 0);
    }

    public void OpenAndDestroy()
    {
        OpenDoors();
    }

    public void CloseDoorsAndGoLoadingScene()
    {
        // Places both doors at their off-screen start so the closing animation always begins from
        // the same spot.
        doorLeft.position = new Vector3(-_canvasWidth, 0, 0);
        doorRight.position = new Vector3(_canvasWidth, 0, 0);

        Application.targetFrameRate = 60;

        swallow.gameObject.SetActive(true);
        spinner.gameObject.SetActive(false);

        AudioManager.instance.loadingMixerSnapshot.TransitionTo(1);

        StartCoroutine(CloseDoorsCoroutine());
    }

    IEnumerator CloseDoorsCoroutine()
    {
        closeDoorsAnimation.gameObject.SetActive(true);

        // A real-time wait lets the doors finish even when Time.timeScale is 0. The time scale is
        // reset only after this.
        yield return new WaitForSecondsRealtime(1f);

        spinner.gameObject.SetActive(true);

        // Reset time scale
        Time.timeScale = 1;

        Application.targetFrameRate = 30;

        SceneManager.LoadScene("Loading");
    }

    void OpenDoors()
    {
        Application.targetFrameRate = 60;

        swallow.gameObject.SetActive(false);
        spinner.gameObject.SetActive(false);

        AudioManager.instance.defaultMixerSnapshot.TransitionTo(.5f);
        StartCoroutine(OpenDoorsCoroutine());
    }

    IEnumerator OpenDoorsCoroutine()
    {
        // This first pause uses scaled time, unlike the realtime wait after it.
        yield return new WaitForSeconds(.5f);

        openDoorsAnimation.gameObject.SetActive(true);

        yield return new WaitForSecondsRealtime(1f);
        
        // The frame rate stays at 60 only in the "Game" scene; other scenes drop to 30.
        if (SceneManager.GetActiveScene().name.Equals("Game"))
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
        Destroy(gameObject);
    }
}
