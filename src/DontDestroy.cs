/*
 * Keeps game-wide state alive: on Awake it survives scene loads, stops the screen from sleeping
 * and loads the Menu scene. Its public fields hold shared progress and settings; the energy ring
 * reads damage and curhelimaxdamage from them.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public int state;
    public int played_levels;
    public int current_level;
    public int max_levels=30;
    public bool levelsunlocked=true;
    public int current_heli;
    public int max_heli;
    public int damage;
    public float curhelimaxdamage=50;
    public float physic_koef=0.3f;
    public string control_type="accel";
    public float control_sensitivity=1;
    // Use this for initialization
    void Start ()
    {

        // A square screen gets portrait orientation, and any other aspect gets landscape left.
        if (Screen.width == Screen.height)
            Screen.orientation = ScreenOrientation.Portrait;
        else
        	Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.LoadLevel("Menu");
    }
    public void HideAll(GameObject parent)
    {
        // GetComponentsInChildren also returns the parent's own Transform, so the parent is
        // toggled along with its children.
        Component[] kids = parent.GetComponentsInChildren(typeof(Transform));
        foreach (Transform kid in kids)
            kid.gameObject.renderer.enabled = false;
    }
    public void ShowAll(GameObject parent)
    {
        Component[] kids = parent.GetComponentsInChildren(typeof(Transform));
        foreach (Transform kid in kids)
            kid.gameObject.renderer.enabled = true;
    }

}
