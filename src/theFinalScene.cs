/*
 * StartCutScene sets finishGameEvent to "finalStarted", records a difficulty bonus, and starts a
 * speech and the animation. While following is on, each frame hands the main camera controller the
 * pose and field of view of planeCamera or lagrangeCamera. Other public methods trigger speeches,
 * the broken parts, explosions and fire. Finishing stops the camera follow and shows the credits;
 * when that message ends, closeTheGame sets the saved key to 0 and returns to the menu.
 */
using UnityEngine;

public class theFinalScene : Cutscene
{
    public GameObject plane4;
    public Camera planeCamera;
    public Camera lagrangeCamera;
    public GameObject brokenParts;

    public GameObject particlesExplosions;
    public GameObject particlesFire;

    private bool _camFollow;
    private bool _lagrangeFollow;

    private CameraController mainCamContr;

    protected override void onStart()
    {
        _skipable = false;
        _blocking = true;
        _camFollow = false;
        _lagrangeFollow = false;

        // The controller is found under this object's root "Main Camera" child, not by a global
        // search.
        mainCamContr = transform.root.FindChild("Main Camera").GetComponent<CameraController>();
    }

    protected override void onUpdate()
    {
        if (_camFollow)
        {
            // showLagrange and dontshowLagrange switch which camera the main camera follows.
            if (_lagrangeFollow)
            {
                mainCamContr.controlCamera(lagrangeCamera.transform, lagrangeCamera.fieldOfView, false, null);
            }
            else
            {
                mainCamContr.controlCamera(planeCamera.transform, planeCamera.fieldOfView, false, null);
            }

        }
    }

    protected override void onSkip()
    {
        base.onSkip();
        this.finishCutscene();
    }

    public override void finishCutscene()
    {
        _camFollow = false;
        gameObject.transform.root.GetComponent<GUIManager>().showMessageAnimated(AndroidStringsReader.GetString("credits"), closeTheGame);
    }

    public override void StartCutScene()
    {
        base.StartCutScene();
        GameObject.Find("finishGameEvent").GetComponent<ItemInfo>().eventBehaviour = "finalStarted";
        // The item's eventBehaviour becomes "finalStarted" and Serialize is called on it right
        // away.
        GameObject.Find("finishGameEvent").GetComponent<ItemInfo>().Serialize();
        _camFollow = true;
        GameState gs = GameState.getInstance();
        int diff = gs.getDifficultyLevel();
        // The key is "bonus_" plus the ID of the current difficulty plus "_A", and its value is
        // "1".
        gs.addSuperVar("bonus_"+gs.getDifficultyID(diff)+"_A", "1");

        gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s50_final1", null);

        gameObject.animation.Play();
        plane4.SetActive( false);
    }

    private void endScene()
    {
        this.finishCutscene();
    }

    public void closeTheGame()
    {
        base.finishCutscene();

        // The saved key is set to 0 before going back to the menu.
        SaveManager.setIntKey("saved", 0);

        gameObject.transform.root.GetComponent<GUIManager>().skipToMenu(true);
        
    }

    public void middleTurn()
    {
        gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s50_final2", null);
        brokenParts.SetActive( true);
        brokenParts.animation.Play();
    }

    public void fireExplosions()
    {
        GameObject.Find("bombonSteamFactory").audio.PlayDelayed(0.0f);
        particlesExplosions.SetActive(true);
    }

    public void fireFire()
    {
        particlesFire.SetActive(true);
    }

    public void showLagrange()
    {
        gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s5x_LagrangeShout", null);

        // The far clip plane becomes 50 while the Lagrange camera is followed; dontshowLagrange
        // leaves it unchanged.
        GameObject.Find("Main Camera").camera.farClipPlane = 50;
        _lagrangeFollow = true;
    }

    public void dontshowLagrange()
    {
        gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s50_final3", null);
        _lagrangeFollow = false;
    }
}
