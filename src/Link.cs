/*
 * Opens a URL: off mobile through the statically linked openWindow plugin function, and on mobile
 * through Application.OpenURL.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Link : MonoBehaviour
{
   [DllImport("__Internal")]
    private static extern void openWindow(string url);
    public void OpenLinkJSPlugin(string url)
    {
        if (!Jogo.celular)
        {
            openWindow(url);
        }
        else
        {
            Application.OpenURL(url);
        }
    }
}
