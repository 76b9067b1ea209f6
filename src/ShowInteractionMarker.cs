/*
 * PlayMaker action that spawns an interaction marker canvas from a pool, creating the pool from
 * Resources on first use. It tints the canvas's Image with markerColor, places it on screen over
 * the FSM's PickedPoint world position, and then finishes.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("Explorers of History")]
[Tooltip("Show the interaction feedback")]
public class ShowInteractionMarker : FsmStateAction
{
    public Color markerColor;

    public override void OnEnter()
    {
        if (!PoolManager.Pools.ContainsKey("InteractionMarkerPool"))
            GameObject.Instantiate(Resources.Load<SpawnPool>("InteractionMarkerPool"));
        SpawnPool pool = PoolManager.Pools["InteractionMarkerPool"];

        Transform spawned = pool.Spawn("InteractionMarkerCanvas");
        // When Spawn returns null, pooled children are despawned one by one, and spawning is
        // retried after each despawn.
        if (spawned == null)
        {
            foreach (Transform child in pool)
            {
                PoolManager.Pools["InteractionMarkerPool"].Despawn(child);
                spawned = pool.Spawn("InteractionMarkerCanvas");
            }
        }

        FsmVector3 pickedPoint = Fsm.GetFsmVector3("PickedPoint");
        Image image = spawned.GetComponentInChildren<Image>();
        image.color = markerColor;
        image.rectTransform.position = Camera.main.WorldToScreenPoint(pickedPoint.Value);
        Finish();
    }
}
