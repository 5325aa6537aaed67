/*
 * Moves one item around the edges of a square in the XY plane, using a second item only to turn
 * each corner. Every frame Update calls _AutoRotate, where stateOne records which side or corner
 * the first item is on and stateTwo the second item's part in a corner. Along a side only itemOne
 * moves. Near the end of a side itemTwo is placed at the corner, turned -90 degrees about z, and
 * both slide for one ItemLength; then itemOne takes itemTwo's pose and carries on alone in the new
 * direction. The sides follow each other UP, RIGHT, DOWN, LEFT and back to UP.
 */
using UnityEngine;

public class AutoRotateAroundPoint : MonoBehaviour
{

    /// <summary>
    /// stateOne only ever holds a side value or its END value, while stateTwo holds HIDE or a BEGIN
    /// value; HIDE means the second item is not moved.
    /// </summary>
    private enum ITEMSTATE
    {
        HIDE,
        LEFTBEGIN,
        LEFT,
        LEFTEND,
        DOWNBEGIN,
        DOWN,
        DOWNEND,
        RIGHTBEGIN,
        RIGHT,
        RIGHTEND,
        UPBEGIN,
        UP,
        UPEND,
    };
    private ITEMSTATE stateOne;
    private ITEMSTATE stateTwo;

    private float _itemLength = -1.0f;
    public float ItemLength
    {
        get
        {
            // The world-space height of itemOne's collider bounds is cached the first time it is
            // positive, so later turns of itemOne don't change it; a zero height is read again on
            // every access. itemOne must carry a BoxCollider.
            if (_itemLength <= 0.0f)
            {
                _itemLength = itemOne.GetComponent<BoxCollider>().bounds.size.y;
            }
            return _itemLength;
        }
    }

    /// <summary>
    /// Unit directions for each item; each frame they are scaled by rotateSpeed and Time.deltaTime
    /// to get that frame's step.
    /// </summary>
    private Vector3 moveDirOne = Vector3.zero;
    private Vector3 moveDirTwo = Vector3.zero;

    /// <summary>
    /// World units per second: with rotateSpeed 1, a side of length 1 takes about one second.
    /// </summary>
    public float rotateSpeed = 1;
    /// <summary>
    /// Each side splits into a solo run of squareSideLength - ItemLength and a corner handover of
    /// ItemLength.
    /// </summary>
    public float squareSideLength = 1;
    public bool reverse;
    public Transform itemOne;
    public Transform itemTwo;
    /// <summary>
    /// Distance covered in the current phase along itemOne's axis. It is signed, so the checks use
    /// its absolute value, and it is reset to 0 at each phase change, dropping any overshoot.
    /// </summary>
    private float movedDistance;

    void Awake()
    {
        // Awake runs even when the component starts disabled, so this turns Update on whatever the
        // Inspector setting is.
        enabled = true;
        // The loop starts inside the corner handover at the end of the up side, with itemOne
        // rising and itemTwo moving right.
        stateOne = ITEMSTATE.UPEND;
        stateTwo = ITEMSTATE.RIGHTBEGIN;
        this.moveDirOne.y = 1;
        this.moveDirTwo.x = 1;
    }
    // Update is called once per frame
    void Update()
    {
        this._AutoRotate();
    }

    private void _AutoRotate()
    {
        // Each case either advances the current phase by one frame's step or, once the limit is
        // passed, sets up the next phase; the frame that crosses the limit moves nothing.
        switch (this.stateOne)
        {
            case ITEMSTATE.UPEND:
                switch (this.stateTwo)
                {
                    // Any other stateTwo leaves both items still.
                    case ITEMSTATE.RIGHTBEGIN:
                        // The handover ends after ItemLength of travel: itemOne takes itemTwo's
                        // position and rotation, so it now faces along the new side, and stateTwo
                        // goes to HIDE.
                        if (Mathf.Abs(this.movedDistance) > this.ItemLength)
                        {
                            this.movedDistance = 0;
                            this.stateOne = ITEMSTATE.RIGHT;
                            this.stateTwo = ITEMSTATE.HIDE;
                            this.moveDirOne.Set(1, 0, 0);
                            this.itemOne.position = itemTwo.position;
                            this.itemOne.eulerAngles = itemTwo.eulerAngles;
                        }
                        else
                        {
                            var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                            var moveTwo = this.moveDirTwo * Time.deltaTime * this.rotateSpeed;
                            // Only itemOne's travel is measured; itemTwo moves at the same speed,
                            // so both finish together.
                            this.movedDistance += moveOne.y;

                            this.itemOne.position += moveOne;
                            this.itemTwo.position += moveTwo;
                        }
                        break;
                    default:
                        break;
                }
                break;
            case ITEMSTATE.RIGHT:
                // Example: squareSideLength 1 and ItemLength 0.2 end the solo run after more than
                // 0.8, leaving 0.2 for the handover, which together make one side.
                if (Mathf.Abs(this.movedDistance) > this.squareSideLength - this.ItemLength)
                {
                    this.movedDistance = 0;
                    this.stateOne = ITEMSTATE.RIGHTEND;
                    this.stateTwo = ITEMSTATE.DOWNBEGIN;
                    this.moveDirTwo.Set(0, -1, 0);
                    // itemTwo starts half an item up and to the right of itemOne. Each corner uses
                    // its own diagonal offset (+,- after DOWN, -,- after LEFT, -,+ after UP), and
                    // the four -90 degree turns add up to -360 per lap.
                    this.itemTwo.position = this.itemOne.position + new Vector3(this.ItemLength / 2, this.ItemLength / 2, 0);
                    this.itemTwo.eulerAngles = this.itemOne.eulerAngles + new Vector3(0, 0, -90);

                }
                else
                {
                    var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                    this.movedDistance += moveOne.x;
                    this.itemOne.position += moveOne;
                }
                break;
            case ITEMSTATE.RIGHTEND:
                switch (this.stateTwo)
                {
                    case ITEMSTATE.DOWNBEGIN:
                        if (Mathf.Abs(this.movedDistance) > this.ItemLength)
                        {
                            this.movedDistance = 0;
                            this.stateOne = ITEMSTATE.DOWN;
                            this.stateTwo = ITEMSTATE.HIDE;
                            this.moveDirOne.Set(0, -1, 0);
                            this.itemOne.position = itemTwo.position;
                            this.itemOne.eulerAngles = itemTwo.eulerAngles;
                        }
                        else
                        {
                            var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                            var moveTwo = this.moveDirTwo * Time.deltaTime * this.rotateSpeed;
                            // itemOne still moves along x during this handover, so x is the
                            // measured axis.
                            this.movedDistance += moveOne.x;

                            this.itemOne.position += moveOne;
                            this.itemTwo.position += moveTwo;
                        }

                        break;
                    default:
                        break;
                }

                break;
            case ITEMSTATE.DOWN:
                // Same rule as RIGHT, measured on y; movedDistance goes negative while moving
                // down, which the absolute value handles.
                if (Mathf.Abs(this.movedDistance) > this.squareSideLength - this.ItemLength)
                {
                    this.movedDistance = 0;
                    this.stateOne = ITEMSTATE.DOWNEND;
                    this.stateTwo = ITEMSTATE.RIGHTBEGIN;
                    this.moveDirTwo.Set(-1, 0, 0);
                    this.itemTwo.position = this.itemOne.position + new Vector3(this.ItemLength / 2, -this.ItemLength / 2, 0);
                    this.itemTwo.eulerAngles = this.itemOne.eulerAngles + new Vector3(0, 0, -90);

                }
                else
                {
                    var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                    this.movedDistance += moveOne.y;
                    this.itemOne.position += moveOne;
                }
                break;
            case ITEMSTATE.DOWNEND:
                if (this.stateTwo == ITEMSTATE.RIGHTBEGIN)
                {
                    if (Mathf.Abs(this.movedDistance) > this.ItemLength)
                    {
                        this.movedDistance = 0;
                        this.stateOne = ITEMSTATE.LEFT;
                        this.stateTwo = ITEMSTATE.HIDE;
                        this.moveDirOne.Set(-1, 0, 0);
                        this.itemOne.position = itemTwo.position;
                        this.itemOne.eulerAngles = itemTwo.eulerAngles;
                    }
                    else
                    {
                        var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                        var moveTwo = this.moveDirTwo * Time.deltaTime * this.rotateSpeed;
                        this.movedDistance += moveOne.y;

                        this.itemOne.position += moveOne;
                        this.itemTwo.position += moveTwo;
                    }

                }
                break;
            case ITEMSTATE.LEFT:
                if (Mathf.Abs(this.movedDistance) > this.squareSideLength - this.ItemLength)
                {
                    this.movedDistance = 0;
                    this.stateOne = ITEMSTATE.LEFTEND;
                    this.stateTwo = ITEMSTATE.UPBEGIN;
                    this.moveDirTwo.Set(0, 1, 0);
                    this.itemTwo.position = this.itemOne.position + new Vector3(-this.ItemLength / 2, -this.ItemLength / 2, 0);
                    this.itemTwo.eulerAngles = this.itemOne.eulerAngles + new Vector3(0, 0, -90);

                }
                else
                {
                    var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                    this.movedDistance += moveOne.x;
                    this.itemOne.position += moveOne;
                }
                break;
            case ITEMSTATE.LEFTEND:
                if (this.stateTwo == ITEMSTATE.UPBEGIN)
                {
                    if (Mathf.Abs(this.movedDistance) > this.ItemLength)
                    {
                        this.movedDistance = 0;
                        this.stateOne = ITEMSTATE.UP;
                        this.stateTwo = ITEMSTATE.HIDE;
                        this.moveDirOne.Set(0, 1, 0);
                        this.itemOne.position = itemTwo.position;
                        this.itemOne.eulerAngles = itemTwo.eulerAngles;
                    }
                    else
                    {
                        var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                        var moveTwo = this.moveDirTwo * Time.deltaTime * this.rotateSpeed;
                        this.movedDistance += moveOne.x;

                        this.itemOne.position += moveOne;
                        this.itemTwo.position += moveTwo;
                    }

                }
                break;
            case ITEMSTATE.UP:
                if (Mathf.Abs(this.movedDistance) > this.squareSideLength - this.ItemLength)
                {
                    this.movedDistance = 0;
                    this.stateOne = ITEMSTATE.UPEND;
                    this.stateTwo = ITEMSTATE.RIGHTBEGIN;
                    this.moveDirTwo.Set(1, 0, 0);
                    this.itemTwo.position = this.itemOne.position + new Vector3(-this.ItemLength / 2, this.ItemLength / 2, 0);
                    this.itemTwo.eulerAngles = this.itemOne.eulerAngles + new Vector3(0, 0, -90);

                }
                else
                {
                    var moveOne = this.moveDirOne * Time.deltaTime * this.rotateSpeed;
                    this.movedDistance += moveOne.y;
                    this.itemOne.position += moveOne;
                }
                break;
        }
    }
}
