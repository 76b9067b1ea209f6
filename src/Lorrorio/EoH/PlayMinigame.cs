/*
 * PlayMaker action that, on entering its state, asks the SceneManager singleton to load the level
 * named by minigameID behind the "Scene_LoadScreen" load screen.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Lorrorio.EoH
{
    [ActionCategory("Explorers of History")]
    [Tooltip("Play the minigame")]
    public class PlayMinigame : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The minigame id to start")]
        public FsmString minigameID;
        private Fader fader;

        public override void Reset()
        {
            if (minigameID != null) minigameID.Value = null;
        }

        public override void OnEnter()
        {
            SingletonBehaviour<SceneManager>.Instance.LoadLevelWithLoadScreen(minigameID.Value, true, "Scene_LoadScreen");
            
            // Finish is called right after the load request, so the action does not wait for any
            // load result.
            Finish();
        }

        private void ReactivateLoad()
        {
            SingletonBehaviour<SceneManager>.Instance.ActivatePreloadedLevel();
            
            Finish();
        }
    }
}
