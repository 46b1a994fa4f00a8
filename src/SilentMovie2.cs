/*
 * StartCutScene turns the directional light back on, caches the main camera and cameraC2, and
 * starts the peasant and monster animations. While both cameras are cached, onUpdate copies
 * cameraC2's position and rotation to the main camera every frame. The show and hide methods move
 * mMonster to a marker's pose and toggle AssaultTroop1's renderer. Finishing shows a closing text
 * and then loads the main menu.
 */
using UnityEngine;

public class SilentMovie2 : Cutscene
{
    public SilentMovieBlackFrame blackFrame;

    private Camera _main;
    private Camera _c2;


    private GameObject mMonster;
    private GameObject fakeMonster1;
    private GameObject fakeMonster2;
    private GameObject mMonsterInt;


    protected override void onStart()
    {
        _skipable = true;
        _blocking = true;

        blackFrame.initMessageSystem(mainFont);
        // Null cameras keep onUpdate idle until StartCutScene assigns them.
        _main = null;
        _c2 = null;
        textColor = Color.black;
    }

    protected override void onUpdate()
    {
        if (_main != null && _c2 != null)
        {
            _main.transform.position = _c2.transform.position;
            _main.transform.rotation = _c2.transform.rotation;
        }
    }

    public override void finishCutscene()
    {
        gameObject.GetComponent<Animator>().enabled = false;
        textColor = Color.white;
        blackFrame.showMessage(AndroidStringsReader.GetString("cutscene0_cin_5"), new SilentMovieBlackFrame.MsgFinished(finalBlackTextFinished)
        );
    }

    public void stopScene()
    {
        this.finishCutscene();
    }

    private void finalBlackTextFinished()
    {
        // After the closing text, the main menu is reached through onSkip, the same path a skip
        // takes.
        base.finishCutscene();
        onSkip();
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

    public override void StartCutScene()
    {
        GameObject.Find("Directional light").light.enabled = true;
        _main = GameObject.Find("Main Camera").GetComponent<Camera>();
        _c2 = GameObject.Find("cameraC2").GetComponent<Camera>();

        // Field of view is copied once; only position and rotation are updated every frame.
        _main.fieldOfView = _c2.fieldOfView;
        
        mMonster = GameObject.Find("mMonster");

        fakeMonster1 = GameObject.Find("GOMonster");
        fakeMonster2 = GameObject.Find("GOMonster2");

        mMonsterInt = GameObject.Find("AssaultTroop1");
        // AssaultTroop1 stays invisible until one of the show methods runs.
        mMonsterInt.renderer.enabled = false;

        GameObject.Find("Peasant").animation.Play();

        GameObject.Find("intPeasant").GetComponent<Animator>().CrossFade("NPCStanding_Free", 0.1f);

        mMonster.GetComponent<Animator>().CrossFade("Fire_standing", 0.1f);
    }

    public void Walk()
    {
    }

    public void Die()
    {
        GameObject.Find("intPeasant").GetComponent<Animator>().CrossFade("NPCDying_A", 0.1f);
    }

    public void showMonster1()
    {
        // mMonster takes the pose of the GOMonster marker; showMonster2 uses GOMonster2 instead.
        mMonster.transform.position = fakeMonster1.transform.position;
        mMonster.transform.rotation = fakeMonster1.transform.rotation;
        mMonsterInt.renderer.enabled = true;
    }

    public void showMonster2()
    {
        mMonster.transform.position = fakeMonster2.transform.position;
        mMonster.transform.rotation = fakeMonster2.transform.rotation;
        mMonsterInt.renderer.enabled = true;
    }

    public void hideMonster1()
    {
        mMonsterInt.renderer.enabled = false;
    }

    public void hideMonster2()
    {
        mMonsterInt.renderer.enabled = false;
    }
}
