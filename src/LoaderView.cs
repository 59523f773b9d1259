/*
 * Drives the loading bar. It fills slowly over WAIT_ONE_SIGNAL seconds and then hides itself,
 * unless a config event or an engine state change starts a quick 0.4-second finish first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoaderView : MonoBehaviour
{
    [SerializeField]
    Text tf_loader;
    [SerializeField]
    Image img_progress;

    float currentTime;

    bool closed = false;
    bool fastMode = false;

    void Awake()
    {
        AddListener();
        StartCoroutine(LoaderLogic());
    }

    IEnumerator LoaderLogic()
    {
        float progress = 0f;
        // At 5 of 10 seconds, progress is 0.5 and the text reads "Loading 50%".
        while (currentTime < Globals.WAIT_ONE_SIGNAL && !fastMode)
        {
            currentTime += Time.deltaTime;
            progress = System.Math.Min(currentTime / Globals.WAIT_ONE_SIGNAL, 1f);
            img_progress.fillAmount = progress;
            tf_loader.text = "Loading " + (int)(progress * 100f) + '%';
            yield return null;
        }
        // Skipped in fast mode, because FastCloseLogic then does the hiding and removes the
        // listeners.
        if (!fastMode)
        {
            closed = true;
            RemoveListener();
            this.gameObject.SetActive(false);
        }
    }

    void AddListener()
    {
        GameEvents.addListener(GameEvents.LOAD_MAIN_CONFIG, LoadConfig);
        GameEvents.addListener(GameEvents.ENGINE_CHANGE_STATE, FastClose);
    }

    void RemoveListener()
    {
        GameEvents.removeListener(GameEvents.LOAD_MAIN_CONFIG, LoadConfig);
        GameEvents.removeListener(GameEvents.ENGINE_CHANGE_STATE, FastClose);
    }

    void LoadConfig(object data)
    {
        // A null payload closes quickly; a config closes quickly only when its type flag is true,
        // otherwise the slow bar keeps running.
        if(data == null)
        {
            FastClose();
            return;
        }

        Config config = data as Config;

        if (config != null && config.type)
        {
            FastClose();
        }

    }

    IEnumerator FastCloseLogic()
    {
        float progress = 0f;
        float finishTime = currentTime + 0.4f;
        while (currentTime < finishTime)
        {
            currentTime += Time.deltaTime;
            // Progress is a ratio against the end time, not a fresh 0 to 1 span: at 3 seconds the
            // end is 3.4, so the bar jumps to about 88% and reaches 100% within 0.4 seconds.
            progress = System.Math.Min(currentTime / finishTime, 1f);
            img_progress.fillAmount = progress;
            tf_loader.text = "Loading " + (int)(progress * 100f) + '%';
            yield return null;
        }
        closed = true;
        RemoveListener();
        this.gameObject.SetActive(false);
    }

    public void FastClose(object data = null)
    {
        // Once the view has closed, a later event cannot start the finish again.
        if (closed) return;
        fastMode = true;
        StartCoroutine(FastCloseLogic()); 
    }
}
