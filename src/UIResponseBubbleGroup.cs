/*
 * Each time it is enabled, places the response bubble group horizontally beside the player on
 * screen and shows the tip pointing toward the player. It waits until the end of the frame, then
 * projects the Player-tagged object through the deepest non-UI camera.
 */
using UnityEngine;
using System.Collections;

public class UIResponseBubbleGroup : MonoBehaviour
{
    public GameObject rightTip;
    public GameObject leftTip;

    private RectTransform _rectTransform;

    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        StartCoroutine(MoveEndFrame());
    }

    private IEnumerator MoveEndFrame()
    {
        yield return new WaitForEndOfFrame();

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Camera[] cameras = FindObjectsOfType<Camera>();
        Camera currentCamera = null;
        for (int i = 0; i < cameras.Length; i++)
        {
            if (!cameras[i].CompareTag("UI"))
            {
                // Because of >=, a later camera of equal depth replaces an earlier one. With no
                // non-UI camera, the group is left as it was.
                if (currentCamera == null || cameras[i].depth >= currentCamera.depth)
                {
                    currentCamera = cameras[i];
                }
            }
        }

        if (currentCamera == null)
        {
            yield break;
        }

        Vector3 screenPosition = currentCamera.WorldToScreenPoint(player.transform.position);

        Vector2 bubblesPosition = _rectTransform.position;

        // Example: on a 1000-pixel-wide screen with a group 300 wide, a player at x 200 puts the
        // group's center at 350 with the left tip on. A player off screen centers the group. Only
        // x changes.
        if (screenPosition.x < Screen.width && screenPosition.x > 0)
        {
            if (screenPosition.x < Screen.width / 2f)
            {
                bubblesPosition.x = screenPosition.x + _rectTransform.rect.width / 2;
                rightTip.SetActive(false);
                leftTip.SetActive(true);
            }
            else
            {
                bubblesPosition.x = screenPosition.x - _rectTransform.rect.width / 2;
                rightTip.SetActive(true);
                leftTip.SetActive(false);
            }
        }
        else
        {
            bubblesPosition.x = Screen.width / 2f;
            rightTip.SetActive(false);
            leftTip.SetActive(true);
        }
        
        _rectTransform.position = bubblesPosition;
    }
}
