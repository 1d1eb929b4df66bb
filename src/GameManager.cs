/*
 * Toggles pause with Escape and plays a fade before loading the game scene or quitting. Pausing
 * sets Time.timeScale to 0, shows the pause panel and frees the cursor, and unpausing reverses
 * each of those steps. StartGame and Exit share one fade, driven by _screenTime and written to the
 * alpha of _panel's CanvasGroup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public float _screenTime;

    [SerializeField]
    private bool _pauzeOn;
    public GameObject _panel, _panelPause;
    private void Update()
    {
        // Both branches test the same key press, and the flag decides which one runs, so each
        // press toggles exactly once.
        if (Input.GetKeyDown(KeyCode.Escape) && _pauzeOn == false)
        {
            _pauzeOn = true;
            _panelPause.SetActive(true);
            Time.timeScale = 0;
            Cursor.lockState = CursorLockMode.None;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && _pauzeOn == true)
        {
            _pauzeOn = false;
            _panelPause.SetActive(false);
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
    public void StartGame()
    {
        StartCoroutine(NextLevel());
    }

    public void Exit()
    {
        StartCoroutine(ExitLevel());
    }

    public void MenuGame()
    {
        // Time.timeScale is global and stays 0 across a scene load, so it is set back to 1 before
        // loading scene 0.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    IEnumerator NextLevel()
    {
        _panel.SetActive(true);
        // _screenTime is not reset here, so the fade continues from its current value. If it is
        // already 1 or more, the scene loads at once; from 0 it takes about one second of scaled
        // time.
        while (_screenTime < 1)
        {
            _screenTime += Time.deltaTime;
            // _panel must have a CanvasGroup, or GetComponent returns null and this line throws.
            _panel.GetComponent<CanvasGroup>().alpha = _screenTime;
            yield return null;
        }
        SceneManager.LoadScene(1);
    }

    IEnumerator ExitLevel()
    {
        _panel.SetActive(true);
        while (_screenTime < 1)
        {
            _screenTime += Time.deltaTime;
            _panel.GetComponent<CanvasGroup>().alpha = _screenTime;
            yield return null;
        }
        Application.Quit();
    }
}
