/*
 * One inventory row whose icon can be dragged into the 3D scene. Dropping it on an interactable or
 * drop-zone collider passes the item id and the target to the player's PlayMaker FSM as an
 * "OnItemDrop" event. During a drag the icon is moved under the drag parent, if one is set, and
 * then restored on drop or on CancelDrag. The _dragging flag makes the end and cancel paths run
 * only once per drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIInventoryItem : MonoBehaviour, IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public LocalizedText nameDisplay;
    public Image icon;
    public Transform dragParent;
    public GameObject quantityDisplay;
    public Text quantityText;

    private string _id;
    private Transform _initialParent;
    private bool _dragging;

    public void Init(InventoryItemData data, int quantity)
    {
        _id = data.id;
        nameDisplay.SetTextKey(data.name);
        icon.sprite = data.icon;
        // The quantity badge shows only for stacks above one, and the name label only when the
        // item has no icon.
        quantityDisplay.SetActive(quantity > 1);
        quantityText.text = quantity.ToString();
        nameDisplay.gameObject.SetActive(data.icon == null);
        _dragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (dragParent != null)
        {
            // The icon's own parent is remembered so it can be put back, and the icon moves above
            // the list while it follows the pointer.
            _initialParent = icon.transform.parent;
            icon.transform.SetParent(dragParent, false);
        }
        icon.transform.position = Input.mousePosition;
        _dragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_dragging)
        {
            icon.transform.position = Input.mousePosition;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_dragging)
        {
            if (dragParent != null)
            {
                icon.transform.SetParent(_initialParent, false);
            }
            // Casts from the main camera through the release point for up to 100 units. The first
            // hit on any of the four layers decides the result.
            Ray ray = Camera.main.ScreenPointToRay(eventData.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, LayerMask.GetMask("DropZone", "Interactable", "InputBlocker", "Ground")))
            {
                // Hits on the ground or input-blocker layers stop the ray but trigger no drop, so
                // an item can't be dropped through them.
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Interactable") || hit.collider.gameObject.layer == LayerMask.NameToLayer("DropZone"))
                {
                    // The player object is found by tag on each drop, and the id and target are
                    // written to FSM variables before the event is sent.
                    var player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayMakerFSM>();
                    if ((bool)player)
                    {
                        player.FsmVariables.GetFsmString("DroppedItemId").Value = _id;
                        player.FsmVariables.GetFsmGameObject("DropTarget").Value = hit.collider.gameObject;
                        player.SendEvent("OnItemDrop");
                    }
                }
            }
            _dragging = false;
        }
    }

    /// <summary>
    /// Ends a drag without a drop. Called by the inventory when a conversation starts.
    /// </summary>
    public void CancelDrag()
    {
        if (_dragging)
        {
            if (dragParent != null)
            {
                icon.transform.SetParent(_initialParent, false);
            }
            _dragging = false;
        }
    }
}
