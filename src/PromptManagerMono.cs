/*
 * Queues prompt popups and shows them one at a time. CreatePromptFromPath instantiates a prompt
 * under the object tagged Level at zero scale and gives it the next id; AddPromptToQueue rejects a
 * prompt whose type is already queued and starts ShowPrompt when nothing is showing. ShowPrompt
 * plays the prompt's animation, waits 0.8 seconds, removes it, then moves on to the queued prompt
 * with the lowest id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PromptManagerMono : MonoBehaviour {

    public static PromptManagerMono Instance;

    public enum PromptType
    {
        ColorAwesome,
        HueWee,
        Tintastic,
        RgbBaby,
        CoolDown,
        Vibrant,
        Infinitone,
        ColorMaster,
        Chromaticool,
        StarsEarned,
    }

    public class PromptContainer
    {
        public int id;
        public GameObject go;

        public PromptType type;

        public PromptContainer(int id, GameObject go, PromptType type)
        {
            this.id = id;
            this.go = go;
            this.type = type;
        }
    }

    private bool isShowingPrompt;
    /// <summary>
    /// Grows by one per created prompt and serves as both dictionary key and display order.
    /// </summary>
    private int myKeyValue = 0;

    /// <summary>
    /// Keyed by id; holds the prompt being shown as well as those waiting.
    /// </summary>
    private Dictionary<int, PromptContainer> promptQueue = new Dictionary<int, PromptContainer>();

    private void Awake()
    {
        Instance = this;
    }

    public void CreatePromptFromPath(string path, PromptType type)
    {
        GameObject go = Instantiate((GameObject)Resources.Load(path)) as GameObject;
        go.transform.parent = GameObject.FindGameObjectWithTag("Level").transform;
        go.transform.localScale = Vector3.zero;

        go.GetComponent<UITexture>().depth = 90;

        PromptContainer pc = new PromptContainer(myKeyValue++, go, type);
        AddPromptToQueue(pc);
    }

    void AddPromptToQueue(PromptContainer promptContainer)
    {
        // If a prompt of this type is already queued, the new one is not queued or shown, and is
        // destroyed.
        KeyValuePair<int, PromptContainer> keyValuePair = promptQueue.FirstOrDefault(p => p.Value.type == promptContainer.type);

        // With no match FirstOrDefault yields a default pair whose Value is null. A prompt stays
        // queued while it shows, so a second HueWee created during the first one's 0.8 seconds is
        // dropped.
        if (keyValuePair.Value == null)
        {
            promptQueue.Add(promptContainer.id, promptContainer);

            // If another prompt is showing, this one waits; the running ShowPrompt picks it up
            // when it finishes.
            if (!isShowingPrompt)
            {
                StartCoroutine(ShowPrompt(promptContainer));
            }
        }
        else
        {
            Destroy(promptContainer.go);
        }
    }

    IEnumerator ShowPrompt(PromptContainer promptContainer)
    {
        isShowingPrompt = true;

        promptContainer.go.animation.Play("ShowPrompt");

        yield return new WaitForSeconds(0.8f);

        promptQueue.Remove(promptQueue.FirstOrDefault(x => x.Value.id == promptContainer.id).Key);

        isShowingPrompt = false;

        if (promptQueue.Count > 0)
        {
            // The next prompt is the oldest one waiting, the one with the lowest id.
            StartCoroutine(ShowPrompt(promptQueue[promptQueue.Keys.Min()]));
        }

    }

}
