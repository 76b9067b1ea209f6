/*
 * PlayMaker action that registers for the PuzzleSucceeded and PuzzleFailed messenger events, loads
 * the named puzzle scene, and stays active until one of those events arrives. The matching handler
 * sends the succeeded or failed FSM event. End then removes both listeners, cleans up the scene
 * and finishes the action.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Explorers of History")]
[Tooltip("Play a puzzle")]
public class PlayPuzzle : FsmStateAction
{
    [RequiredField]
    [Tooltip("The puzzle id to start")]
    public FsmString puzzleSceneName;

    [Tooltip("Event sent if the puzzle is succeeded")]
    public FsmEvent succeeded;

    [Tooltip("Event sent if the puzzle is failed")]
    public FsmEvent failed;
    
    public override void OnEnter()
    {
        // Listeners are registered before the load request, so a result message sent while
        // LoadPuzzleScene runs still reaches this action.
        Messenger.AddListener("PuzzleSucceeded", OnPuzzleSucceeded);
        Messenger.AddListener("PuzzleFailed", OnPuzzleFailed);
        
        SingletonBehaviour<SceneManager>.Instance.LoadPuzzleScene(puzzleSceneName.Value);
    }

    private void OnPuzzleSucceeded()
    {
        Fsm.Event(succeeded);
        End();
    }
    
    private void OnPuzzleFailed()
    {
        Fsm.Event(failed);
        End();
    }

    /// <summary>
    /// Leaving the state by another transition also removes the listeners.
    /// </summary>
    public override void OnExit()
    {
        Messenger.RemoveListener("PuzzleSucceeded", OnPuzzleSucceeded);
        Messenger.RemoveListener("PuzzleFailed", OnPuzzleFailed);
    }

    private void End()
    {
        // Removing both listeners first means a later puzzle result cannot run either handler
        // again for this action.
        Messenger.RemoveListener("PuzzleSucceeded", OnPuzzleSucceeded);
        Messenger.RemoveListener("PuzzleFailed", OnPuzzleFailed);
        
        SingletonBehaviour<SceneManager>.Instance.CleanupScene();
        
        Finish();
    }
}
