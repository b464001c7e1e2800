/*
 * Shows a loading overlay while a scene loads in the background. LevelYukle makes the overlay once
 * from a Resources prefab, keeps it across scene loads, starts the async load and holds back
 * activation. Update fades the panel and text in, shows progress, lets the scene activate once the
 * panel is opaque and hides the overlay when loading is done.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LoadingEkrani : MonoBehaviour
{
    [System.NonSerialized]
    static LoadingEkrani instance;
    public RawImage panel;
    public Text yazi;
    public float animasyonHizi;
    AsyncOperation loadingIslemi;

    public LoadingEkrani ()
    {
        animasyonHizi = 1.25f;
    }

    public static void LevelYukle (string levelAdi)
    {
        if (instance == null)
        {
            instance = ((LoadingEkrani) UnityEngine.Object.Instantiate ((GameObject) Resources.Load ("LoadingEkrani", typeof(GameObject))).GetComponent (typeof(LoadingEkrani)));
            UnityEngine.Object.DontDestroyOnLoad (instance.gameObject);
        }
        instance.gameObject.SetActive (true);
        instance.loadingIslemi = Application.LoadLevelAsync (levelAdi);
        instance.loadingIslemi.allowSceneActivation = false;
    }

    /// <summary>
    /// Alpha starts at 0 so Update fades in from transparent; at the default 1.25 per second the
    /// panel is opaque after 0.8 s.
    /// </summary>
    public virtual void Awake ()
    {
        var panelColor = panel.color;
        panelColor.a=0;
        panel.color=panelColor;

        var yaziColor = yazi.color;
        yaziColor.a=0;
        yazi.color=yaziColor;
    }

    public virtual void Update ()
    {
        // While activation is held back, progress stops at 0.9, shown as 090.
        yazi.text = ("Loading %" + (loadingIslemi.progress * 100).ToString ("000"));
        if (loadingIslemi.isDone)
            gameObject.SetActive (false);
        else
        {
            var panelColor = panel.color;
            panelColor.a=(panel.color.a + (animasyonHizi * Time.deltaTime));
            panel.color=panelColor;

            var yaziColor = yazi.color;
            yaziColor.a=(yazi.color.a + (animasyonHizi * Time.deltaTime));
            yazi.color=yaziColor;

            if ((panel.color.a >= 1))
                loadingIslemi.allowSceneActivation = true;
        }
    }

    public virtual void Main ()
    {
    }

}
