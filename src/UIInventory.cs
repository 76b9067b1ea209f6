/*
 * Shows the player's inventory as an animated panel. The list is rebuilt from the inventory
 * manager whenever items are loaded, gained or lost. A gained item first plays a short animation
 * as a temporary copy under the drag parent. The list is then rebuilt and a new-item counter
 * increases, with a notify animation, until the panel is opened again. Open and close run through
 * animator triggers, and "open" is read back from the tag of the current state on layer 0.
 * Conversations and the phone close the panel, and a conversation also cancels any item drag in
 * progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIInventory : MonoBehaviour
{
    public RectTransform itemList;
    public GameObject inventoryItemPrefab;
    public RectTransform dragParent;
    public Text notificationText;

    private Animator _animator;
    private int _newItems;

    /// <summary>
    /// Hashes are computed once so the animator calls don't hash strings each time.
    /// </summary>
    private readonly int kOpenTrigger = Animator.StringToHash("Open");
    private readonly int kCloseTrigger = Animator.StringToHash("Close");
    private readonly int kNotifyTrigger = Animator.StringToHash("Notify");
    private readonly int kOpenedTag = Animator.StringToHash("opened");
    private readonly int kClosedState = Animator.StringToHash("Closed");
    private readonly int kHiddenState = Animator.StringToHash("Hidden");

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _newItems = 0;
    }

    private void Start()
    {
        // Built in Start so the inventory manager's data is read after the other objects' Awake
        // has run.
        RebuildInventory();
        Messenger.AddListener<string>("OnInventoryItemAcquired", OnItemAcquired);
        Messenger.AddListener<string>("OnInventoryItemLost", OnItemLost);
        Messenger.AddListener("OnInventoryLoaded", RebuildInventory);
        Messenger.AddListener("OnConversationStart", OnConversationStart);
        Messenger.AddListener("OnPhoneOpened", OnPhoneOpened);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<string>("OnInventoryItemAcquired", OnItemAcquired);
        Messenger.RemoveListener<string>("OnInventoryItemLost", OnItemLost);
        Messenger.RemoveListener("OnInventoryLoaded", RebuildInventory);
        Messenger.RemoveListener("OnConversationStart", OnConversationStart);
        Messenger.RemoveListener("OnPhoneOpened", OnPhoneOpened);
    }

    public void OnInventoryButtonClicked()
    {
        if (IsOpened())
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    public void Open()
    {
        // Opening clears the new-item count and jumps layer 1 to its hidden state, which clears
        // the notification display.
        _animator.SetTrigger(kOpenTrigger);
        _newItems = 0;
        _animator.Play(kHiddenState, 1);
        Messenger.Broadcast("OnInventoryOpened");
    }

    public void Close()
    {
        // Only sets the trigger, so IsOpened stays true until the animator leaves the opened
        // state.
        _animator.SetTrigger(kCloseTrigger);
    }

    private void OnItemAcquired(string itemId)
    {
        StartCoroutine(DoItemAcquired(itemId));
    }

    private IEnumerator DoItemAcquired(string itemId)
    {
        var inventoryItem = Instantiate(inventoryItemPrefab);
        // The temporary copy sits under the drag parent rather than the list, and it isn't given a
        // drag parent itself.
        inventoryItem.transform.SetParent(dragParent, false);
        inventoryItem.GetComponent<UIInventoryItem>().Init(SingletonBehaviour<InventoryManager>.Instance.GetItemData(itemId), 1);
        var itemAnimation = inventoryItem.GetComponent<Animation>();
        itemAnimation.Play();
        // Waits the full length of the item's animation clip before replacing the copy with the
        // rebuilt list.
        yield return new WaitForSeconds(itemAnimation.clip.length);

        Destroy(inventoryItem);
        RebuildInventory();

        // The counter grows with each item gained while the panel isn't opened. For example, three
        // pickups show "3" until Open resets it.
        ++_newItems;
        notificationText.text = _newItems.ToString();
        _animator.SetTrigger(kNotifyTrigger);
    }

    private void OnItemLost(string itemId)
    {
        RebuildInventory();
    }

    private void OnConversationStart()
    {
        StartCoroutine(DoConversationStart());
    }

    private IEnumerator DoConversationStart()
    {
        // Any item still being dragged is returned before the conversation starts. Objects without
        // CancelDrag are ignored.
        BroadcastMessage("CancelDrag", SendMessageOptions.DontRequireReceiver);
        if (IsOpened())
        {
            // Each yield of 0 waits one frame, so the close trigger fires two frames after the
            // conversation starts.
            yield return 0;
            yield return 0;
            _animator.SetTrigger(kCloseTrigger);
        }
        yield return 0;
    }

    private void OnPhoneOpened()
    {
        if (IsOpened())
        {
            _animator.SetTrigger(kCloseTrigger);
        }
    }

    private void RebuildInventory()
    {
        // A full rebuild replaces every row, so quantities and removals always match the inventory
        // manager.
        itemList.DestroyAllChildren();

        var itemIds = SingletonBehaviour<InventoryManager>.Instance.GetItems();
        for (int i = 0; i < itemIds.Length; ++i)
        {
            var inventoryItem = Instantiate(inventoryItemPrefab);
            inventoryItem.transform.SetParent(itemList, false);
            // Rows get the drag parent so their icons can leave the scrolling list while dragged.
            inventoryItem.GetComponent<UIInventoryItem>().dragParent = dragParent;
            inventoryItem.GetComponent<UIInventoryItem>().Init(SingletonBehaviour<InventoryManager>.Instance.GetItemData(itemIds[i]),
                                                               SingletonBehaviour<InventoryManager>.Instance.GetItemQuantity(itemIds[i]));
        }
    }
    
    public bool IsOpened()
    {
        // Only the current state on layer 0 counts. A state tagged "opened" means open, whatever
        // its name.
        return _animator.GetCurrentAnimatorStateInfo(0).tagHash == kOpenedTag;
    }
}
