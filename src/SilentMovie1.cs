/*
 * StartCutScene plays two animations, moves the main camera to cameraC1's pose and turns the
 * directional light off. Finishing shows a localized closing text on the black frame. When that
 * text is done, the cutscene ends and nextScene starts with its Animator enabled. Skipping loads
 * the main menu.
 */
using UnityEngine;

public class SilentMovie1 : Cutscene
{
    public Cutscene nextScene;
    public SilentMovieBlackFrame blackFrame;

    protected override void onStart()
    {
        _skipable = true;
        _blocking = true;

        blackFrame.initMessageSystem(mainFont);
        // Text is black during the scene; it turns white when the closing text is shown.
        textColor = Color.black;
    }

    protected override void onUpdate()
    {

    }

    public override void finishCutscene()
    {
        blackFrame.showMessage(AndroidStringsReader.GetString("cutscene0_cin_4"), new SilentMovieBlackFrame.MsgFinished(finalBlackTextFinished)
        );
        textColor = Color.white;
    }

    private void finalBlackTextFinished()
    {
        base.finishCutscene();
        // Clears the black frame before handing off to the next scene.
        blackFrame.showMessage(null, () => { });
        nextScene.gameObject.SetActive(true);
        nextScene.gameObject.GetComponent<Animator>().enabled = true;
        nextScene.StartCutScene();
    }

    protected override void onSkip()
    {
        Application.LoadLevel(MainConsts.SCENE_MAIN_MENU_S);

    }

    protected override void onCutSceneGUI()
    {
        if (blackFrame != null)
        {
            blackFrame.drawGUI();
        }
    }

    public void stopScene()
    {
        this.finishCutscene();
    }

    public override void StartCutScene()
    {
        GameObject.Find("phan1").animation.Play();
        GameObject.Find("extProfesor").animation.Play();

        Camera c = GameObject.Find("Main Camera").GetComponent<Camera>();
        Camera c2 = GameObject.Find("cameraC1").GetComponent<Camera>();
        c.transform.position = c2.transform.position;
        c.transform.rotation = c2.transform.rotation;
        c.fieldOfView = c2.fieldOfView;
        // SilentMovie2 turns this light back on when it starts.
        GameObject.Find("Directional light").light.enabled = false;
    }

    public void Walk()
    {
    }
}
