/*
 * Drives a manual image test from mouse input. Start logs whether a.png exists in the persistent
 * data folder. A left click starts ISave, which reads that file through WWW and writes its bytes
 * to a fixed drive path. A right click starts ILoad, which reads an image from a fixed file URL
 * and shows it on image through Helper.CreateSprite.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using System.Collections;

public class TestDownloadIMG : MonoBehaviour
{
    public Image image;

    private string path { get { return Application.persistentDataPath + "/a.png"; } }

    private void Start()
    {
        Debug.Log(File.Exists(path));
    }

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Debug.Log("Download");
            StartCoroutine(ISave(path));
        }
        else if(Input.GetMouseButtonDown(1))
        {
            Debug.Log("Load");
            StartCoroutine(ILoad(@"file:///G:\a.png", ( __ ) => 
            {
                image.sprite = Helper.CreateSprite(__);
            }));
        }
    }

    private IEnumerator ISave(string path)
    {
        Debug.Log("ISave");
        WWW www = new WWW("file:///" + path);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Save Complete");
            File.WriteAllBytes(@"G:\a.png", www.bytes);
        }
        else
        {
            Debug.LogError("Save Error");
        }
    }

    private IEnumerator ILoad(string path , Action<Texture2D> complete)
    {
        Debug.Log("ILoad");
        WWW www = new WWW(path);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Load Complete");
            if (complete != null)
                complete(www.texture);
        }
        else
        {
            Debug.LogError("Load Error");
        }
    }
}
