/*
 * PlayMaker action that broadcasts the StartInteractiveZoom message, passing the camera's
 * ManagedCamera component, the interactable objects and the exit-button flag, and then finishes.
 */
using Lorrorio.EoH;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Explorers of History")]
[Tooltip("Start interactive zoom with the specified camera.")]
public class StartInteractiveZoom : FsmStateAction
{
    [RequiredField]
    [Tooltip("The interactive zoom managed camera")]
    [CheckForComponent(typeof(ManagedCamera))]
    public FsmGameObject managedCamera;

    [Tooltip("The interactable game objects")]
    public GameObject[] zoomInteractables;

    public FsmBool showExitButton;

    public override void Reset()
    {
        if (managedCamera != null) managedCamera.Value = null;
        zoomInteractables = null;
        // After Reset, the exit button is shown by default.
        showExitButton = true;
    }

    public override void OnEnter()
    {
        // Without a camera, the action logs an error and returns without calling Finish or sending
        // the message.
        if (managedCamera == null || managedCamera.Value == null)
        {
            LogError("PlayMaker Action StartInteractiveZoom - managed Camera is null");
            return;
        }
        
        ManagedCamera camera = managedCamera.Value.GetComponent<ManagedCamera>();
       
        Messenger.Broadcast("StartInteractiveZoom", camera, zoomInteractables, showExitButton.Value);
        
        Finish();
    }
}
