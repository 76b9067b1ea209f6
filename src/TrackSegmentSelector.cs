using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the track's segments from the track data (the TextAsset at Resources "TrackData") as
/// RacingGameModel says: its intro segments (unless DisableIntro), its tutorial segments until the
/// tutorial is complete, then random gameplay segments, with a transition after every
/// ThresholdToTransition of them when AllowTransitions, turning only a way World allows, until
/// GameplayTime reaches GameDurationInSeconds; then its outro segments. OnComplete is raised as the
/// last one is handed out.
/// </summary>
public class TrackSegmentSelector : MonoBehaviour, ITrackSegmentSelector
{
	private const string TRACK_DATA_RESOURCE = "TrackData";

	private ISegmentRepository _repository;
	private RacingGameModel _model;
	private int _introIndex;
	private int _tutorialIndex;
	private int _outroIndex;
	private int _gameplaySinceTransition;
	private bool _gameplayOver;

	public Action OnComplete { get; set; }

	private void Awake()
	{
		_repository = new TrackSegmentRepository(new TrackDataParser(Resources.Load<TextAsset>(TRACK_DATA_RESOURCE).text));
		_model = RacingGameModel.Instance;
		Activate();
	}

	/// <summary>
	/// Starts the track over from its intro.
	/// </summary>
	public void Activate()
	{
		_introIndex = 0;
		_tutorialIndex = 0;
		_outroIndex = 0;
		_gameplaySinceTransition = 0;
		_gameplayOver = false;
	}

	/// <summary>
	/// Ends the gameplay part: the outro comes next.
	/// </summary>
	public void Deactivate()
	{
		_gameplayOver = true;
	}

	public SegmentData Next()
	{
		if (!_model.DisableIntro && _introIndex < _model.IntroSegmentIds.Length)
		{
			return _repository.GetSegmentData(_model.IntroSegmentIds[_introIndex++]);
		}
		if (!_model.IsTutorialComplete && _tutorialIndex < _model.TutorialSegmentIds.Length)
		{
			return _repository.GetSegmentData(_model.TutorialSegmentIds[_tutorialIndex++]);
		}
		_gameplayOver |= _model.GameplayTime >= _model.GameDurationInSeconds;
		if (!_gameplayOver)
		{
			return NextGameplaySegment();
		}
		// With no outro, the track ends on a gameplay segment.
		string[] outroIds = _model.OutroSegmentIds;
		SegmentData next = _outroIndex < outroIds.Length ? _repository.GetSegmentData(outroIds[_outroIndex++]) : NextGameplaySegment();
		if (_outroIndex >= outroIds.Length && OnComplete != null)
		{
			OnComplete();
		}
		return next;
	}

	private SegmentData NextGameplaySegment()
	{
		if (_model.AllowTransitions && _gameplaySinceTransition >= _model.ThresholdToTransition)
		{
			_gameplaySinceTransition = 0;
			List<Direction> directions = SingletonBehaviour<World>.Instance.GetValidDirections();
			return _repository.GetRandomTransitionSegmentData(directions[UnityEngine.Random.Range(0, directions.Count)]);
		}
		_gameplaySinceTransition++;
		return _repository.GetRandomGameplaySegmentData();
	}
}
