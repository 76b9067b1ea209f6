/*
 * Holds the racing game's tunable settings and live state as a singleton: a score derived from
 * coins, elapsed gameplay time, segment counts and the set of active powerups. Segment records
 * from the engine update the counts and forward each segment's leave and enter events through the
 * dispatcher. Powerup activation and deactivation events from the dispatcher maintain the active
 * set. Gameplay time advances only between StartMonitoringGameplayTime and
 * StopMonitoringGameplayTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Main model for the racing game.
/// </summary>
public class RacingGameModel : SingletonBehaviour<RacingGameModel> {
    /// <summary>
    /// Raised on every CoinsCollected assignment, even when the value is unchanged.
    /// </summary>
    public Action OnScoreUpdated;

    #region SETTABLE VALUES
    
    [Header("General Gameplay Settings")] 
    public float GameDurationInSeconds = 60;
    [Range(1, 5)]
    public float CarAnimationSpeed = 1;
    public int PointsPerCoin = 10;
    public int PointsToWin = 100;
    public int PointsPerCheckpoint = 10;
    [Range(1, 10)]
    public int GameSegmentsBetweenPowerups = 4;
    public float ViewDistance = 45;
    
    [Header("Transitions Settings")] 
    public bool AllowTransitions = true;
    [Range(1, 10)]
    public int GameSegmentsBetweenTransitions = 1;
    [Range(0, 10)]
    public int TransitionOccurenceVariance;
    
    [Header("Collision Settings")]
    [Range(0, 1)]
    public float SpeedLossOnCollision = 0.25f;
    public int CoinLossPerCollision = 5;
    public float GracePeriodDurationInSeconds = 5;
    
    [Header("Debug Settings")]
    [SerializeField]
    private bool _forceTutorial;
    [SerializeField]
    private bool _disableTutorial;

    public bool DisableIntro;

    [SerializeField]
    private bool _disablePowerups;

    [SerializeField]
    private bool _logSegments;

    [SerializeField]
    private bool _logEvents;
    
    [Header("Game Flow Settings")] 
    public String[] TutorialSegmentIds;
    public String[] IntroSegmentIds;
    public String[] OutroSegmentIds;

    #endregion

    #region GAME STATE

    /// <summary>
    /// Read-only; it changes only through CoinsCollected.
    /// </summary>
    public int Score {
        get { return _score; }
    }

    public int CoinsCollected {
        get { return _coinsCollected; }
        set {
            _coinsCollected = value;
            // The score is recomputed from coins; with PointsPerCoin 10, 7 coins give 70.
            _score = PointsPerCoin * _coinsCollected;
            if (OnScoreUpdated != null) OnScoreUpdated();
        }
    }

    public int CheckpointReached {
        // Integer division: a score of 95 with 10 points per checkpoint gives checkpoint 9.
        get { return Score / PointsPerCheckpoint; }
    }

    public float GameplayTime {
        get { return _gameplayTime; }
    }

    public int SegmentsSeen {
        get { return _segmentsSeen; }
    }

    public int GameplaySegmentsSeen {
        get { return _gameplaySegmentsSeen; }
    }

    public int ThresholdToTransition {
        // With 1 segment between transitions and a variance of 2, the threshold is 3.
        get { return GameSegmentsBetweenTransitions + TransitionOccurenceVariance; }
    }

    public SegmentData CurrentSegmentData {
        get { return _currentSegmentData; }
    }

    public bool IsTutorialComplete {
        get {
            // _disableTutorial wins over _forceTutorial when both are set.
            if (_disableTutorial) return true;
            if (_forceTutorial) return false;
            return _isTutorialComplete;
        }
    }
    #endregion

    [Header("Debug Info")]
    [ReadOnlyInEditor, SerializeField]
    private int _score;

    [ReadOnlyInEditor, SerializeField]
    private int _coinsCollected;

    [ReadOnlyInEditor, SerializeField]
    private float _gameplayTime;

    [ReadOnlyInEditor, SerializeField]
    private int _segmentsSeen;

    [ReadOnlyInEditor, SerializeField]
    private int _gameplaySegmentsSeen;

    private SegmentData _currentSegmentData;
    private MinigameDispatcher _dispatcher;
    private MinigameTime _time;
    private float _startTime;
    private bool _monitorGameplayTime;
    private HashSet<PowerupType> _activePowerups = new HashSet<PowerupType>();

    private int[] _unlockedPowerups;
    private bool _isTutorialComplete;

    private void Start() {
        _time = MinigameTime.Instance;
        _dispatcher = MinigameDispatcher.Instance;
        _dispatcher.OnPowerupActivated += OnPowerupActivated;
        _dispatcher.OnPowerupDeactivated += OnPowerupDeactivated;
        _unlockedPowerups = new int[10];
        _isTutorialComplete = true;

        _dispatcher = MinigameDispatcher.Instance;
        if (!_isTutorialComplete) _dispatcher.OnTutorialComplete += OnTutorialComplete;
    }

    private void Update() {
        if (_monitorGameplayTime) {
            // Elapsed time is measured on the MinigameTime clock from the moment monitoring
            // started.
            _gameplayTime = _time.CurrentTime - _startTime;
        }
    }

    /// <summary>
    /// Each call restarts the clock at zero.
    /// </summary>
    public void StartMonitoringGameplayTime() {
        _startTime = _time.CurrentTime;
        _gameplayTime = 0;
        _monitorGameplayTime = true;
    }

    public void StopMonitoringGameplayTime() {
        _monitorGameplayTime = false;
    }

    /// <summary>
    /// Every segment counts toward SegmentsSeen, but transitions are excluded from
    /// GameplaySegmentsSeen; the previous segment's leave events go out before the new segment's
    /// enter events.
    /// </summary>
    public void RecordSegment(SegmentData segment) {
        _segmentsSeen++;
        if (segment.Difficulty != SegmentDifficulty.Transition) _gameplaySegmentsSeen++;

        // There are no leave events on the first record, since no previous segment exists.
        if (_currentSegmentData != null && _dispatcher.OnTrackEventsReceived != null) _dispatcher.OnTrackEventsReceived(_currentSegmentData.LeaveSegmentEvents);
        _currentSegmentData = segment;
        if (_dispatcher.OnTrackEventsReceived != null) _dispatcher.OnTrackEventsReceived(_currentSegmentData.EnterSegmentEvents);
    }

    public bool IsPowerupUnlocked(int powerupID) {
        if (_disablePowerups) return false;

        // A powerup counts as unlocked when its ID appears in _unlockedPowerups; _disablePowerups
        // makes every check false.
        return Array.IndexOf(_unlockedPowerups, powerupID) > -1;
    }

    public bool IsPowerupActive(PowerupType type) {
        return _activePowerups.Contains(type);
    }

    private void OnPowerupActivated(PowerupType type) {
        // Repeated activations of a type keep a single entry, so one deactivation clears it.
        if (_activePowerups.Contains(type)) return;

        _activePowerups.Add(type);
    }

    private void OnPowerupDeactivated(PowerupType type) {
        if (!_activePowerups.Contains(type)) return;

        _activePowerups.Remove(type);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        _dispatcher.OnTutorialComplete -= OnTutorialComplete;
    }

    /// <summary>
    /// Destroys the touch-input singleton's object, then returns to the previous scene through the
    /// scene manager using the named load screen.
    /// </summary>
    public void OnMinigameComplete() {
        Destroy(EasyTouch.Instance.gameObject);
        SceneManager.Instance.LoadLevelWithLoadScreen(SceneManager.Instance.PreviousScene, true, "Scene_LoadScreen");
    }

    private void OnTutorialComplete() {
        _isTutorialComplete = true;
    }
}
