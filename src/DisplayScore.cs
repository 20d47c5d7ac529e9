/*
 * Shows a text box for a given number of seconds. Each frame it keeps the box 30 pixels above this
 * object's position on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DisplayScore : MonoBehaviour
{
    [SerializeField] private TMP_Text textBox;

    // example: /DisplayText("Score : 150", 6)
    public void DisplayText(string textToDisplay, int secondsToDisplay)
    {
        textBox.text = textToDisplay;
        textBox.enabled = true;
        // A new call stops the earlier timer, so only the last one disables the box when it ends.
        StopAllCoroutines();
        StartCoroutine(RemoveAfterSeconds(secondsToDisplay, textBox));
    }

    IEnumerator RemoveAfterSeconds(int seconds, TMP_Text tb)
    {
        yield return new WaitForSeconds(seconds);
        tb.enabled = false;
    }

    void Update()
    {
        // The world position is turned into screen pixels, so the Y offset below is in pixels.
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
        textBox.transform.position = screenPosition + new Vector3(0,30,0);
    }
}
