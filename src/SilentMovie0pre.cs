/*
 * Prepares the first cutscene. It loads the "system" localization and a font, then shows two
 * localized black-frame texts one after the other while sceneC0 is loaded additively. Once the
 * second text has finished and the load is flagged, it clears the frame and activates SilentMovie0
 * on locationC0. Skipping becomes possible once the load is flagged.
 */
using UnityEngine;
using System.Collections;

public class SilentMovie0pre : Cutscene
{
    private float fogDens;
    public SilentMovieBlackFrame blackFrame;
    private bool _preActive;
    private bool _loaded;
    private bool _loadingStarted;

    /// <summary>
    /// A value of 1 or 2 means that text should be shown next, -1 means a text is playing, and 0
    /// means both have finished.
    /// </summary>
    private int blackFrameIndex;

    protected override void onStart()
    {
        AndroidStringsReader.LoadLocalization("system");
        
        _skipable = false;
        _blocking = true;

        Font f = Resources.Load<Font>("berylium bd");
        blackFrame.initMessageSystem(f);
        blackFrameIndex = 1;

        _preActive = true;
        _activated = true;
        _loaded = false;
        _loadingStarted = false;

        textColor = Color.white;

    }

    protected override void onUpdate()
    {
        if (_preActive)
        {
            if (!_loadingStarted)
            {
                // The coroutine sets _loadingStarted on its first line, which runs inside
                // StartCoroutine before the first yield, so the load starts only once.
                StartCoroutine("loadCutscene");
            }

            if (blackFrameIndex == 1)
            {
                showBlackFrame(AndroidStringsReader.GetString("cutscene0_cin_1"), new SilentMovieBlackFrame.MsgFinished(blackText1Finished));
            }
            else
            if (blackFrameIndex == 2)
            {
                showBlackFrame(AndroidStringsReader.GetString("cutscene0_cin_2"), new SilentMovieBlackFrame.MsgFinished(blackText2Finished));
            }

            if (_loaded)
            {
                _skipable = true;
            }

            // Moving the index to -1 stops this branch from running again, so the handoff happens
            // once.
            if (blackFrameIndex == 0 && _loaded)
            {
                blackFrameIndex = -1;
                blackFrame.showMessage(null, () => { });
                onSkip();
            }
        }
    }

    protected override void onSkip()
    {
        // Clearing _preActive stops onUpdate, whether the handoff comes from skipping or from
        // finishing.
        _preActive = false;
        GameObject goc0 = GameObject.Find("locationC0");
        if (goc0 == null)
        {
            Debug.LogError("Cutscene was not preloaded properly");
        }
        else
        {
            goc0.GetComponent<SilentMovie0>().activateScene();
        }
    }

    private void showBlackFrame(string msg, SilentMovieBlackFrame.MsgFinished onF)
    {
        // Setting the index to -1 before showing the text means each text starts once rather than
        // every frame; the finish callbacks then advance the index.
        blackFrameIndex = -1;
        blackFrame.showMessage(msg, onF);
    }

    private void blackText1Finished()
    {
        blackFrameIndex = 2;
    }

    protected override void onCutSceneGUI()
    {
        if (blackFrame != null)
        {
            blackFrame.drawGUI();
        }
    }

    private void blackText2Finished()
    {
        blackFrameIndex = 0;
    }

    private IEnumerator loadCutscene()
    {
        _loadingStarted = true;

        Application.LoadLevelAdditive("sceneC0");
        // The loaded flag is set right after the additive load is requested.
        _loaded = true;
        yield return new WaitForSeconds(0.1f);
    }
}
