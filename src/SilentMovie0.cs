/*
 * Moves the main camera to cameraC0's pose and starts this object's Animator. It then eases the
 * fog density toward a target that the Phase methods raise in steps from 0.01 to 0.04. Finishing
 * shows a localized line on the black frame; when that message completes, this cutscene ends and
 * nextScene starts. Skipping loads the main menu instead.
 */
using UnityEngine;

public class SilentMovie0 : Cutscene
{
    public ParticleSystem theFog;
    public Cutscene nextScene;
    private float fogDens;
    public SilentMovieBlackFrame blackFrame;

    private bool _sceneActive;

    protected override void onStart()
    {
        _skipable = true;
        _blocking = true;
        _sceneActive = false;
        fogDens = 0.01f;

        blackFrame.initMessageSystem(mainFont);
        // Text is black while the scene runs; finishCutscene switches it to white for the closing
        // message.
        textColor = Color.black;
    }

    public void activateScene()
    {
        _sceneActive = true;
        // SilentMovie0pre calls this once the intro texts have been shown and loading is flagged
        // as done.
        _activated = true;

        Camera c = GameObject.Find("Main Camera").GetComponent<Camera>();
        Camera c2 = GameObject.Find("cameraC0").GetComponent<Camera>();

        c.transform.position = c2.transform.position;
        c.transform.rotation = c2.transform.rotation;
        c.fieldOfView = c2.fieldOfView;

        gameObject.GetComponent<Animator>().enabled = true;
    }

    protected override void onUpdate()
    {
        if (_sceneActive)
        {
            // Using deltaTime as t moves the fog a small share of the remaining gap each frame, so
            // each new Phase target fades in over several seconds.
            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, fogDens, Time.deltaTime);
        }
    }

    public override void finishCutscene()
    {
        gameObject.GetComponent<Animator>().enabled = false;
        textColor = Color.white;
        blackFrame.showMessage(AndroidStringsReader.GetString("cutscene0_cin_3"), new SilentMovieBlackFrame.MsgFinished(finalBlackTextFinished)
        );
    }

    protected override void onCutSceneGUI()
    {
        if (blackFrame != null)
        {
            blackFrame.drawGUI();
        }
    }

    protected override void onSkip()
    {
        Application.LoadLevel(MainConsts.SCENE_MAIN_MENU_S);

    }

    private void finalBlackTextFinished()
    {
        base.finishCutscene();
        // A null message with an empty callback clears the black frame before control passes to
        // the next scene.
        blackFrame.showMessage(null, () => { });
        nextScene.gameObject.SetActive(true);
        // The next scene's Animator is enabled before its StartCutScene runs.
        nextScene.gameObject.GetComponent<Animator>().enabled = true;
        nextScene.StartCutScene();
    }

    public void stopScene()
    {
        this.finishCutscene();
    }

    public void StartPhase()
    {
        GameObject.Find("WoolySheep").GetComponent<Animator>().CrossFade("Walk", 0.1f);
        GameObject.Find("Wooly").animation.Play();
        GameObject.Find("alsation").animation.Play();
        GameObject.Find("pig").animation.Play();
        GameObject.Find("goat").animation.Play();
        GameObject.Find("animalKeeper").animation.Play();
        GameObject.Find("buyer").animation.Play();
    }


    public void Phase1()
    {
        GameObject.Find("sellerWoman1").animation.Play();
        GameObject.Find("sellerWoman2").animation.Play();
        GameObject.Find("seller2").animation.Play("WizardRun");
        GameObject.Find("donkey").animation.Play();

        fogDens = 0.01f;
    }


    public void Phase3()
    {
        GameObject.Find("seller1").animation.Play("WizardRun");

        fogDens = 0.02f;
    }

    public void Phase5()
    {
        fogDens = 0.03f;
    }

    public void Phase7()
    {
        fogDens = 0.04f;
    }
}
