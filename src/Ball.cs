using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
public class Ball : MonoBehaviour
{
    // Reference to the root to fetch the main camera
    private PuzzleRoot _root;

    // Checks if the ball can move.
    private bool _interactable;

    private Vector3 screenPoint;
    private Vector3 offset;

    // The distance between the ball camera and ball.
    // We need this distance to calculate the mouse position in world space.
    private float  _zDistanceBallCamera;

    // the ball's collider
    private Collider2D _collider;

    /// <summary>
    /// The Pachinko Manager this ball is tied to.
    /// </summary>
    public PachinkoManager Manager;
    /// <summary>
    /// The lower bound
    /// </summary>
    public Transform LowerBound;
    /// <summary>
    /// The higher bound
    /// </summary>
    public Transform HigherBound;

    /// <summary>
    /// The camera ball will always use
    /// </summary>
    public Camera CurrentCam;

    /// <summary>
    /// How much Time the Ball should take to stick
    /// </summary>
    private static float STUCK_TIME = 2.0f;

    /// <summary>
    /// Timer counting down to the next stuck check.
    /// </summary>
    private float _stuckTimer = STUCK_TIME;

    /// <summary>
    /// The position of the ball the player releases the ball.
    /// </summary>
    private Vector3 _stuckPos;

    /// <summary>
    /// used for error checking
    /// </summary>
    private bool _stuckCheck;

    /// <summary>
    /// Used when wrongly instantiating the ball so it doesn't look like it's stuck
    /// Distance between the release positon and waiting positon. When this distance is passed by the ball, it's not realy
    /// stuck.
    /// </summary>
    public float StuckDistance;

    /// <summary>
    /// Reference to the secret area
    /// </summary>
    public CircleCollider2D SecretArea;
    // Use this for initialization
    public void Start()
    {
        _interactable = true;
        // Used as the depth for ScreenToWorldPoint. It is measured once, so CurrentCam must be set
        // before Start; SpawnBall sets it right after Instantiate.
        _zDistanceBallCamera = Mathf.Abs(transform.position.z - CurrentCam.transform.position.z);
        // This finds a PuzzleRoot only because SpawnBall parents the ball before Start runs.
        _root = gameObject.GetComponentInParent<PuzzleRoot>();
    }

    /// <summary>
    /// This will handle the ball being stuck situation
    /// </summary>
    private void Update()
    {
        //It can only be stuck when it gets dropped
        if (!_interactable)
        {
            //Run the timer only once the ball is dropped
            _stuckTimer -= Time.deltaTime;

            // Check by the stuck position if it's the first frame.
            if (_stuckPos == Vector3.zero)
            {
                _stuckPos = gameObject.transform.position;
                // Zero counts as "no reference position yet". When one is recorded, the timer
                // restarts for a full STUCK_TIME window.
                _stuckTimer = STUCK_TIME;
            }

            //Double check and reset only if the ball is still in the same position
            if (_stuckCheck && _stuckTimer <= 0)
            {
                //yep it's stuck, reset the game
                if (Vector3.Distance(gameObject.transform.position, _stuckPos) < StuckDistance)
                {
                    Manager.ResetBall();
                }
                _stuckCheck = false;
                _stuckPos = Vector3.zero;
                _stuckTimer = STUCK_TIME;
            }
            else if(!_stuckCheck && _stuckTimer <= 0)
            {
                //It's not stuck, but we mmust doucble check
                if (Vector3.Distance(gameObject.transform.position, _stuckPos) < StuckDistance)
                {
                    _stuckCheck = true;
                }
                _stuckTimer = STUCK_TIME;
                _stuckPos = gameObject.transform.position;
            }
        }
    }

    /// <summary>
    /// Helper function when the user clicks on a ball
    /// </summary>
    public void OnMouseDown()
    {
        if (_root.IsPopupShown())
            return;

        //Offset the position of the ball with the mouse by passing 
        // world position of the object in question
        //convert them from Screen point to viewport point or the other way around,
        // Then convet then back into world point.
        // with the new positon we calculated, add the offset we get since the
        //pivot of the ball is not at the center, create an offset up to adjust it
        offset = gameObject.transform.position - CurrentCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceBallCamera));

        // make sure the ball is not kinematic.
        Rigidbody2D r2d = GetComponent<Rigidbody2D>();
        r2d.isKinematic = false;

        if (SecretArea != null)
            SecretArea.gameObject.SetActive(false);
    }

    public void OnMouseUp()
    {
        if (_root.IsPopupShown())
            return;

        Rigidbody2D r2d = GetComponent<Rigidbody2D>();
        r2d.isKinematic = false;
        // A negative scale reverses world gravity for this body only.
        r2d.gravityScale = -1;
        // After release, further drags are ignored and Update starts the stuck timer.
        _interactable = false;
    }

    /// <summary>
    /// Called while the mouse drags the ball
    /// </summary>
    public void OnMouseDrag()
    {
        if (_root.IsPopupShown())
            return;

        if (!_interactable)
            return;

        //determine the next position
        Vector3 newPosition = CurrentCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceBallCamera)) + offset;

        // the new position we set needs to be set in the middle of the glass basket only on the x axis.
        newPosition = new Vector3(newPosition.x, transform.position.y, transform.position.z);

        // check if the ball is within the bounds
        if(LowerBound.position.x > newPosition.x 
            || HigherBound.position.x < newPosition.x)
        { return; }

        //set the position
        transform.position = newPosition;
    }

}
