/*
 * On enable, hands Init to CustomResourcesManager.isInitPlugin; Init starts a coroutine that reads
 * a named asset bundle from streaming assets, then loads the configured first scene.
 */
using CustomCode;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleLoader : MonoBehaviour
{
    public string assetBundleName;
    public string firstScene;
    private void OnEnable()
    {
        CustomResourcesManager.isInitPlugin(Init);
    }


    private void Init()
    {
        StartCoroutine(Loader());
    }


    IEnumerator Loader()
    {
        WWW www = new WWW(Path.Combine("file://" + Application.streamingAssetsPath, assetBundleName));
        // Waits frame by frame until the request finishes, so the bundle is read only afterward.
        yield return new WaitUntil(() => www.isDone);
        var myLoadedAssetBundle = www.assetBundle;
        SceneManager.LoadScene(firstScene);
    }
}
