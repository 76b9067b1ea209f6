/*
 * Drives one puzzle session from start to teardown. Start broadcasts PuzzleStarted, finds the hint
 * and success popups among children when not assigned, sets the title, starts three random music
 * playlists and shows the instructions. SucceedPuzzle and FailPuzzle are reached by name through
 * SendMessage. Success waits _winDelay, plays the jingle, fades music and shows the success popup
 * before setting _finished. Update then counts _timerFinish down, stops music, broadcasts the
 * result, tags analytics and destroys the object. SkipPuzzle does the same teardown at once.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PuzzleRoot : MonoBehaviour
{
	/// <summary>
	/// Keeps SucceedPuzzle from starting the success sequence twice.
	/// </summary>
	private bool _endTriggered = false;
	private bool _finished = false;
	/// <summary>
	/// Seconds accumulated since the first Update; reported as TimeSpent.
	/// </summary>
	private float _timerPlay = 0;

	[SerializeField] private LocalizedText WinMessageLabel;
	private static string WIN_MESSAGE = "PUZZLE_MSG_WIN";
	private static string LOSE_MESSAGE = "PUZZLE_MSG_LOSE";
	[SerializeField] private string _puzzleID;
	[SerializeField] private string _puzzleTitle;
	[SerializeField] private LocalizedText _puzzleTitleLabel;
	[SerializeField] private PuzzleUIPopup _popup;
	[SerializeField] private string[] _hintMessageIds;
	[SerializeField] private string _instructionMessage;
	private PuzzleSuccessPopup _successPopup;
	
	private bool _success = true;

	/// <summary>
	/// Seconds to wait after finishing before music stops and the object is destroyed.
	/// </summary>
	private float _timerFinish = 3;

	private bool _firstUpdate = true;
	
	/// <summary>
	/// Incremented by AddPuzzleReset and reported as Attempts.
	/// </summary>
	private int _puzzleResets = 1; // puzzle starts out active
	
	[SerializeField]
	private float _winDelay = 0.5f;
	
	/// <summary>
	/// Start picks three distinct entries from this list, so it must hold at least three.
	/// </summary>
	[SerializeField] 
	private string[] _musicPlayLists = new string[] {
		"PuzzlePlaylistController1", 
		"PuzzlePlaylistController2", 
		"PuzzlePlaylistController3", 
		"PuzzlePlaylistController4", 
		"PuzzlePlaylistController5", 
		"PuzzlePlaylistController6",
		"PuzzlePlaylistController7", 
		"PuzzlePlaylistController8", 
		"PuzzlePlaylistController9", 
		"PuzzlePlaylistController10", 
		"PuzzlePlaylistController11",
		"PuzzlePlaylistController12"};

	[SerializeField] 
	private string _winSound = "SFX_UI_Puzzle_Win_Jingle";

	public bool CanBeReset = true;

	void Start ()
	{
		Messenger.Broadcast("PuzzleStarted");

        // Set popup
        if(_popup == null)
        {
			PuzzleUIPopup[] popUps = GetComponentsInChildren<PuzzleUIPopup>(true);
			if(popUps.Length > 0)
			{
				_popup = popUps[0];
			}
        }
		
		// Set success popup
		if(_successPopup == null)
		{
			PuzzleSuccessPopup[] popUps = GetComponentsInChildren<PuzzleSuccessPopup>(true);
			if(popUps.Length > 0)
			{
				_successPopup = popUps[0];
			}
		}
		
		if (_puzzleTitleLabel != null)
		{
			_puzzleTitleLabel.SetTextKey(_puzzleTitle);
		}

        // Works on a copy so that removals leave the serialized array intact for the later fade
        // and stop loops.
        List<string> remainingControllers = new List<string>(_musicPlayLists);
        for (int i = 0; i < 1; i++)
        {
            // The int overload of Random.Range excludes the max, so the index is always inside the
            // shrinking list.
            int listIndex = UnityEngine.Random.Range(0, remainingControllers.Count);
            MasterAudio.RestartPlaylist(remainingControllers[listIndex]);
            MasterAudio.FadePlaylistToVolume(remainingControllers[listIndex], 0.8f, 3);
            remainingControllers.RemoveAt(listIndex);
        }

        // With the default 12 lists, one plays at 0.8 volume, two play at 0.4, and the remaining
        // nine are stopped; each fade takes 3 seconds.
        for (int i = 0; i < 2; i++)
        {
            int listIndex = UnityEngine.Random.Range(0, remainingControllers.Count);
            MasterAudio.RestartPlaylist(remainingControllers[listIndex]);
            MasterAudio.FadePlaylistToVolume(remainingControllers[listIndex], 0.4f, 3);
            remainingControllers.RemoveAt(listIndex);
        }

        for (int i = 0; i < remainingControllers.Count; i++)
        {
            MasterAudio.StopPlaylist(remainingControllers[i]);
        }

        // By default, show Instructions panel from the start
		ShowInstructionPopup();
	}

	private void SucceedPuzzle()
	{
		if(!_endTriggered)
		{
			_endTriggered = true;
			// The win effects run in a coroutine so the _winDelay wait does not block the frame.
			StartCoroutine(StartSuccessAnim());
		}
			
	}

	/// <summary>
	/// Tears down immediately without the finish countdown and reports Success as "Skipped".
	/// </summary>
	private void SkipPuzzle()
	{
		foreach(string playList in _musicPlayLists)
		{
			MasterAudio.FadePlaylistToVolume(playList, 0, 0);
			MasterAudio.StopPlaylist(playList);
		}
		
		Messenger.Broadcast("PuzzleSucceeded");		
		SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.Puzzle,  "ID", _puzzleID, "Attempts", _puzzleResets.ToString(), "TimeSpent", _timerPlay.ToString(), "Success", "Skipped");
        SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.SkipPuzzle, "ID", _puzzleID.ToString() );
		Destroy(this.gameObject);				
	}
	
	
	// Triggered by SucceedPuzzle
	private IEnumerator StartSuccessAnim()
	{
		yield return new WaitForSeconds(_winDelay);
		 //Play success jingle
		MasterAudio.PlaySoundAndForget(_winSound);

		//Fade out all playlist music
		foreach(string music in _musicPlayLists)
		{
			MasterAudio.FadePlaylistToVolume(music, 0.0f, 1);
		}

		// _finished is set only after the delay, so the Update countdown begins after the popup
		// appears.
		_successPopup.gameObject.SetActive(true);
		
		_success = true;
		_finished = true;
	}

	/// <summary>
	/// Only the label and flags change here; teardown happens in Update once _timerFinish runs out.
	/// </summary>
	private void FailPuzzle()
	{
		if(WinMessageLabel != null)
		{
			WinMessageLabel.SetTextKey(LOSE_MESSAGE);
		}
		_success = false;
		_finished = true;
	}

	public string GetHintID (int id) {
		// With three hints, ids 0 to 2 return entries and id 3 returns string.Empty.
		if(id < _hintMessageIds.Length) {
			return _hintMessageIds[id];
		}else {
			return string.Empty;
		}
	}
	
	public void ShowInstructionPopup()
	{
		// An empty instruction message shows nothing.
		if(_popup != null && _instructionMessage != string.Empty)
		{
			// Show instructions
			_popup.ShowInstruction(_instructionMessage);
		}
	}

	public void ShowHintPopup()
	{
		// The hint popup opens only when at least one hint id exists.
		if(_popup != null && _hintMessageIds.Length > 0)
		{
			_popup.TogglePopup(true);
		}
	}

	public void AddPuzzleReset()
	{
		_puzzleResets++;
	}
	
	void Update ()
	{
		_timerPlay += Time.deltaTime;

		if(_finished)
		{
			// While finished, the hint popup is hidden every frame so it cannot be reopened during
			// the countdown.
			_popup.HidePopup();
			_timerFinish -= Time.deltaTime;
			if(_timerFinish <= 0)
			{
				foreach(string playList in _musicPlayLists)
				{
					MasterAudio.FadePlaylistToVolume(playList, 0, 0);
					MasterAudio.StopPlaylist(playList);
				}

				Messenger.Broadcast("PuzzleEnded");
				if(_success)
				{
					Messenger.Broadcast("PuzzleSucceeded");
					SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.Puzzle, "ID", _puzzleID, "Attempts", _puzzleResets.ToString(), "TimeSpent", _timerPlay.ToString(), "Success", "true");
				}
				else
				{
					Messenger.Broadcast("PuzzleFailed");
					SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.Puzzle, "ID", _puzzleID, "Attempts", _puzzleResets.ToString(), "TimeSpent", _timerPlay.ToString(), "Success", "false");
				}
				Destroy(this.gameObject);				
			}
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape toggles the popup only while the puzzle is unfinished.
			if(_popup.gameObject.activeInHierarchy) {
				_popup.HidePopup();
			}else {
				_popup.ShowInstruction();
			}
		}
	}
	public int GetNumberHints()
	{
		return _hintMessageIds.Length;
	}

    public bool IsPopupShown()
    {
        // True if either the hint popup or the success popup is active.
        return _popup.gameObject.activeInHierarchy || _successPopup.gameObject.activeInHierarchy;
    }

}
