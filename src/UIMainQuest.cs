/*
 * Shows quest-title banners one at a time. Titles are queued, and a banner starts in a frame only
 * when none is playing. Each banner plays Show, stays three seconds, then plays Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMainQuest : MonoBehaviour
{
    private const float kDisplayTime = 3f;

    [SerializeField]
    private Animator _panel;
    [SerializeField]
    private LocalizedText _text;
    private Queue<string> _updatesQueue;
    private bool _playing;
    private readonly int kShowHash = Animator.StringToHash("Show");
    private readonly int kHideHash = Animator.StringToHash("Hide");

    private void Awake()
    {
        _updatesQueue = new Queue<string>();
        _playing = false;
        _panel.gameObject.SetActive(true);
    }

    public void QueueUpdate(string questTitle)
    {
        _updatesQueue.Enqueue(questTitle);
    }

    private void Update()
    {
        // StartCoroutine runs ShowUpdate up to its first yield immediately, so _playing is already
        // true before the next frame checks it.
        if (!_playing && _updatesQueue.Count > 0)
        {
            StartCoroutine(ShowUpdate(_updatesQueue.Dequeue()));
        }
    }

    private IEnumerator ShowUpdate(string questTitle)
    {
        _playing = true;

        // set text and show
        _text.SetTextKey(questTitle);
        _panel.SetTrigger(kShowHash);
        // One frame is skipped so the trigger has started its transition before IsInTransition is
        // polled. Otherwise the loop could exit at once.
        yield return 0;
        while (_panel.IsInTransition(0))
        {
            yield return 0;
        }

        // show panel for the display time
        yield return new WaitForSeconds(kDisplayTime);

        // hide panel
        _panel.SetTrigger(kHideHash);
        yield return 0;
        while (_panel.IsInTransition(0))
        {
            yield return 0;
        }

        _playing = false;
    }
}
