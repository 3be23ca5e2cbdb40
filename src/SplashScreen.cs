/*
 * Draws a full-screen image each GUI pass and loads scene index 1 when Space is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class SplashScreen : MonoBehaviour
{
    public Texture2D backgroundTexture;

    public void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture);

        if (Input.GetKeyDown(KeyCode.Space))
            Application.LoadLevel(1);
    }
}
