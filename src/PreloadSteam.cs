/*
 * When load is set, waits two seconds after Start, then initialises localisation and loads the
 * loading scene, repeating every two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreloadSteam : MonoBehaviour {

    public bool load = false;
	public GameObject _SteamManager;

    void Start () 
    {
		Time.timeScale = 1;

        if (load)
        {
            InvokeRepeating("Load", 2.0f, 2.0f);
        }
    }

    void Load()
    {
        Localizator.Init();
        SceneManager.LoadScene("loading");
    }
}
