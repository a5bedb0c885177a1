/*
 * Turns mouse clicks and up to two touches into flag fields that other scripts poll each frame. It
 * finds the pressed sprite with a zero-length 2D raycast at the pointer's world position. Outside
 * battle mode it drives two things: a left/right arrow pair that acts as a two-way selector, and
 * two hit buttons that are pressed and released. A button's sprite is hidden while it counts as
 * pressed. In battle mode any click, or the first touch anywhere, becomes the single OneButton
 * state. Flags ending in Down or Up are raised for one frame and cleared at the start of that
 * mode's next Update, while flags ending in ing stay set until the matching release.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Button : Singleton<Button>
{

    /// <summary>
    /// Chooses which half of Update runs. Only the active mode has its one-frame flags cleared, so
    /// the other mode's Down or Up flags keep their values across a mode switch.
    /// </summary>
    public bool BattleModeOn = false;

    [SerializeField]
    GameObject UpButton;    
    [SerializeField]
    GameObject HitButton;
    [SerializeField]
    GameObject LeftArrowButton, RightArrowButton;
    [SerializeField]
    GameObject UpperHitButton, LowerHitButton;
    public Text TouchCount;

    /// <summary>
    /// Battle-mode state: OneButtonDown and OneButtonUp are one-frame edges, and OneButtoning holds
    /// between press and release.
    /// </summary>
    public bool OneButtonDown = false, OneButtoning = false, OneButtonUp = false;

    public bool UpperHitButtonDown = false, UpperHitButtoning = false;
    public bool UpperHitButtonUp = false, LowerHitButtonDown = false, LowerHitButtoning = false;
    public bool LowerHitButtonUp = false;
    /// <summary>
    /// LeftButtoning and RightButtoning are cleared only by pressing the opposite arrow or by
    /// ArrowButtonChange, never by lifting the finger. The two are never true together, so after
    /// the first press exactly one side stays selected.
    /// </summary>
    public bool LeftButtonDown = false, LeftButtoning = false;
    public bool RightButtonDown = false, RightButtoning = false;
    /// <summary>
    /// Starts true, so arrow presses are ignored until the coroutine started in Start clears it one
    /// second later.
    /// </summary>
    public bool HoldArrowButton = true;
    /// <summary>
    /// While true, HitButtonDownC ignores new hit-button presses; releases still go through.
    /// </summary>
    public bool HoldHitButton = false;

    /// <summary>
    /// Per-touch buffers sized for two fingers; the loop bound keeps touches beyond index 1 from
    /// ever being read.
    /// </summary>
    private Touch[] touch = new Touch[2];
    private Vector3[] tpos = new Vector3[2];
    private RaycastHit2D[] thit = new RaycastHit2D[2];

    private void Start()
    {
        StartCoroutine(HoldingArrow(1.0f));
    }

    public void HoldingArrowT(float time)
    {
        HoldArrowButton = true;
        // Each call adds its own timer, and whichever timer ends first clears the flag. For
        // example, HoldingArrowT(3) at 0 s followed by HoldingArrowT(1) at 1 s unlocks the arrows
        // at 2 s.
        StartCoroutine(HoldingArrow(time));
    }

    public IEnumerator HoldingArrow(float time)
    {
        yield return new WaitForSeconds(time);
        HoldArrowButton = false;
    }

    void Update()
    {
        if (!BattleModeOn)
        {
            // Clears the previous frame's edges before reading new input, so each Down or Up of
            // this mode is seen for exactly one frame.
            if(UpperHitButtonDown)
                UpperHitButtonDown = false;
            if (UpperHitButtonUp)
                UpperHitButtonUp = false;
            if (LeftButtonDown)
                LeftButtonDown = false;
            if (RightButtonDown)
                RightButtonDown = false;
            if (LowerHitButtonDown)
                LowerHitButtonDown = false;
            if (LowerHitButtonUp)
                LowerHitButtonUp = false;

            // Desktop devices read the mouse; every other device type reads touches.
            if (SystemInfo.deviceType == DeviceType.Desktop)
            {
                Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A zero-direction raycast returns the 2D collider lying under the pointer, or a
                // hit whose collider is null.
                RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);

                if (Input.GetMouseButtonDown(0))
                {
                    if (hit.collider != null)
                    {

                        // Arrows react on press. Hit buttons are pressed only on the frame the
                        // mouse button goes down, so dragging onto a hit button does not press it.
                        if (hit.collider.tag == "ArrowButton")
                        {
                            UpButton = hit.collider.gameObject;
                            ArrowButtonDownC(UpButton);
                        }
                        else if (hit.collider.tag == "HitButton")
                        {
                            UpButton = hit.collider.gameObject;
                            HitButtonDownC(UpButton);
                        }
                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    if (hit.collider != null)
                    {
                        // While the mouse is held, ArrowButtonDownC runs again every frame the
                        // pointer is over an arrow. Sliding from one arrow to the other therefore
                        // switches sides, and the held arrow's Down flag is raised again on each
                        // frame.
                        if (hit.collider.tag == "ArrowButton")
                        {
                            UpButton = hit.collider.gameObject;
                            ArrowButtonDownC(UpButton);
                        }
                        // A held hit button is released as soon as the pointer rests on any other
                        // collider. Because of the else, at most one of the two is released per
                        // frame.
                        if (UpperHitButtoning == true
                            && hit.collider.gameObject != UpperHitButton)
                        {
                            HitButtonUpC(UpperHitButton);
                        }
                        else if (LowerHitButtoning == true
                            && hit.collider.gameObject != LowerHitButton)
                        {
                            HitButtonUpC(LowerHitButton);
                        }
                    }
                    // A pointer over empty space also releases the held hit button.
                    if (hit.collider == null)
                    {
                        if (UpperHitButtoning == true)
                        {
                            HitButtonUpC(UpperHitButton);
                        }
                        else if (LowerHitButtoning == true)
                        {
                            HitButtonUpC(LowerHitButton);
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // The release frame releases a button only if it is still under the pointer;
                    // releases elsewhere rely on the drag checks of earlier frames.
                    if (hit.collider != null &&
                        hit.collider.tag == "HitButton")
                    {
                        HitButtonUpC(hit.collider.gameObject);
                    }
                }

            }
            else
            {
                int tcount = Input.touchCount;
                // Whenever at least one touch exists, this text is replaced inside the loop, so
                // the count stays visible only with no touches.
                TouchCount.text = "TouchCount: " + tcount;
                // Resets the stored hits of fingers that are no longer down, so their old
                // colliders are not taken as still holding a hit button. For example, with one
                // touch, thit[1] becomes a hit with no collider.
                for (int i = tcount; i < thit.Length; i++)
                    thit[i] = new RaycastHit2D();
                for (int i = 0; i < tcount && i < touch.Length; i++)
                {
                    touch[i] = Input.GetTouch(i);
                    tpos[i] = Camera.main.ScreenToWorldPoint(touch[i].position);
                    thit[i] = Physics2D.Raycast(tpos[i], Vector2.zero);

                    // Began presses, Moved handles sliding on and off buttons, and Ended releases;
                    // Stationary touches change nothing.
                    if (touch[i].phase == TouchPhase.Began)

                    {
                        if (thit[i].collider != null)
                        {
                            if (thit[i].collider.tag == "ArrowButton")
                            {
                                UpButton = thit[i].collider.gameObject;
                                Debug.Log("I'm hitting " + thit[i].collider);
                                ArrowButtonDownC(UpButton);
                            }
                            else if (thit[i].collider.tag == "HitButton")
                            {
                                // A touch press of a hit button is ignored while either hit button
                                // is held, so two fingers cannot hold both at once.
                                if (LowerHitButtoning == false
                                    && UpperHitButtoning == false)
                                {
                                    UpButton = thit[i].collider.gameObject;
                                    Debug.Log("I'm hitting " + thit[i].collider);
                                    HitButtonDownC(UpButton);
                                }
                            }

                        }
                    }
                    else if (touch[i].phase == TouchPhase.Moved)
                    {
                        if (thit[i].collider != null)
                        {
                            if (thit[i].collider.tag == "ArrowButton")
                            {
                                UpButton = thit[i].collider.gameObject;
                                Debug.Log("I'm hitting " + thit[i].collider);
                                ArrowButtonDownC(UpButton);
                            }
                            // A held hit button is released only when neither this finger nor the
                            // other finger is on it, so one finger moving elsewhere does not
                            // release the other finger's press. For finger 0, the other finger's
                            // hit is the one stored for index 1 on the previous frame, because
                            // index 1 is raycast later in this loop.
                            if (i > 0)
                            {
                                if (UpperHitButtoning == true
                                    && thit[i].collider.gameObject != UpperHitButton
                                    && (thit[0].collider == null || thit[0].collider.gameObject != UpperHitButton))
                                {
                                    HitButtonUpC(UpperHitButton);
                                }
                                else if (LowerHitButtoning == true
                                    && thit[i].collider.gameObject != LowerHitButton
                                    && (thit[0].collider == null || thit[0].collider.gameObject != LowerHitButton))
                                {
                                    HitButtonUpC(LowerHitButton);
                                }
                            }
                            else
                            {
                                if (UpperHitButtoning == true
                                    && thit[i].collider.gameObject != UpperHitButton
                                    && (thit[1].collider == null || thit[1].collider.gameObject != UpperHitButton))
                                {
                                    HitButtonUpC(UpperHitButton);
                                }
                                else if (LowerHitButtoning == true
                                    && thit[i].collider.gameObject != LowerHitButton
                                    && (thit[1].collider == null || thit[1].collider.gameObject != LowerHitButton))
                                {
                                    HitButtonUpC(LowerHitButton);
                                }
                            }
                        }
                        // For a finger sliding onto empty space, finger 1 uses the same
                        // other-finger check, while finger 0 releases the held button without
                        // checking finger 1.
                        if (thit[i].collider == null)
                        {
                            if (i > 0)
                            {
                                if (UpperHitButtoning == true
                                    && (thit[0].collider == null || thit[0].collider.gameObject != UpperHitButton))
                                {
                                    HitButtonUpC(UpperHitButton);
                                }
                                else if (LowerHitButtoning == true
                                    && (thit[0].collider == null || thit[0].collider.gameObject != LowerHitButton))
                                {
                                    HitButtonUpC(LowerHitButton);
                                }
                            }
                            else
                            {
                                if (UpperHitButtoning == true)
                                {
                                    HitButtonUpC(UpperHitButton);
                                }
                                else if (LowerHitButtoning == true)
                                {
                                    HitButtonUpC(LowerHitButton);
                                }
                            }
                        }
                    }
                    else if (touch[i].phase == TouchPhase.Ended)
                    {

                        // Release on Ended matches the collider's name rather than its tag, and
                        // happens only when the finger lifts on the held button itself; lifting
                        // elsewhere relies on the Moved checks.
                        if (thit[i].collider != null

                            && UpperHitButtoning == true
                            && thit[i].collider.name == "UpperHitButton")
                        {
                            HitButtonUpC(thit[i].collider.gameObject);
                        }
                        else if (thit[i].collider != null
                            && LowerHitButtoning == true
                            && thit[i].collider.name == "LowerHitButton")
                        {
                            HitButtonUpC(thit[i].collider.gameObject);
                        }
                    }
                    // Debug display of two lines, each a finger index followed by that finger's
                    // collider, or nothing when it hit none.
                    TouchCount.text = "0: ";
                    if (thit[0].collider)
                        TouchCount.text += thit[0].collider;
                    TouchCount.text = TouchCount.text + "\n" + "1: ";
                    if (thit[1].collider)
                        TouchCount.text += thit[1].collider;
                }
            }
        }
        else
        {
            // Battle mode ignores colliders: the mouse button, or touch 0 anywhere on screen, is
            // the one button.
            if (OneButtonDown)
                OneButtonDown = false;
            if (OneButtonUp)
                OneButtonUp = false;
            if (SystemInfo.deviceType == DeviceType.Desktop)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    OneButtonDown = true;
                    OneButtoning = true;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    OneButtonUp = true;
                    OneButtoning = false;
                }
            }
            else if (Input.touchCount > 0)
            {
                // Only touch 0 is read; further fingers neither press nor release.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    OneButtonDown = true;
                    OneButtoning = true;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {

                    OneButtonUp = true;
                    OneButtoning = false;
                }
            }
        }
    }

    void ArrowButtonDownC(GameObject Button)
    {
        // While arrows are locked, the press is dropped entirely, leaving sprites and flags
        // unchanged.
        if (!HoldArrowButton)
        {
            // Hiding the pressed arrow's sprite and showing the other arrow's sprite marks which
            // side is selected.
            Button.GetComponent<SpriteRenderer>().enabled = false;
            if (Button.name == "LeftArrowButton")
            {
                // The sound plays only when the selection switches sides, not when the already
                // selected arrow is pressed again.
                if (RightButtoning == true)
                {
                    Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.arrowButtonClip);
                    RightButtoning = false;
                }
                LeftButtonDown = true;
                LeftButtoning = true;
                RightArrowButton.GetComponent<SpriteRenderer>().enabled = true;
            }
            else if (Button.name == "RightArrowButton")
            {
                if (LeftButtoning == true)
                {
                    Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.arrowButtonClip);
                    LeftButtoning = false;
                }
                RightButtonDown = true;
                RightButtoning = true;
                LeftArrowButton.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Flips the selected side from code, without sound and without checking HoldArrowButton. If
    /// neither side is held it does nothing; otherwise it raises only the newly selected side's
    /// Down flag.
    /// </summary>
    public void ArrowButtonChange()
    {
        if (RightButtoning == true)
        {
            LeftButtonDown = true;
            LeftButtoning = true;
            RightButtoning = false;
            LeftArrowButton.GetComponent<SpriteRenderer>().enabled = false;
            RightArrowButton.GetComponent<SpriteRenderer>().enabled = true;
            Debug.Log("R->L");
        }
        else if (LeftButtoning == true)
        {
            RightButtonDown = true;
            LeftButtoning = false;
            RightButtoning = true;
            LeftArrowButton.GetComponent<SpriteRenderer>().enabled = true;
            RightArrowButton.GetComponent<SpriteRenderer>().enabled = false;
            Debug.Log("L->R");
        }
    }

    void HitButtonDownC(GameObject Button)
    {
        if (!HoldHitButton)
        {
            // The role comes from the object's name. A HitButton-tagged object with any other name
            // still has its sprite hidden but sets no flag.
            if (Button.name == "UpperHitButton")
            {
                UpperHitButtonDown = true;
                UpperHitButtoning = true;
            }
            else if (Button.name == "LowerHitButton")
            {
                LowerHitButtonDown = true;
                LowerHitButtoning = true;
            }
            Button.GetComponent<SpriteRenderer>().enabled = false;
        }

    }
    /// <summary>
    /// Raises the Up edge even if the button was not held. Touch and drag callers check the ing
    /// flags first, but the mouse release path does not.
    /// </summary>
    void HitButtonUpC(GameObject Button)
    {
        if (Button.name == "UpperHitButton")
        {
            UpperHitButtonUp = true;
            UpperHitButtoning = false;
        }
        else if (Button.name == "LowerHitButton")
        {
            LowerHitButtonUp = true;
            LowerHitButtoning = false;
        }
        Button.GetComponent<SpriteRenderer>().enabled = true;
    }
    /// <summary>
    /// Releases both hit buttons at once, raising both Up edges whichever one was held.
    /// </summary>
    public void AllHitButtonUp()
    {
        UpperHitButtonUp = true;
        UpperHitButtoning = false;
        LowerHitButtonUp = true;
        LowerHitButtoning = false;
        UpperHitButton.GetComponent<SpriteRenderer>().enabled = true;
        LowerHitButton.GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// With the four objects deactivated, the raycasts in Update no longer find them, so no button
    /// flags change.
    /// </summary>
    public void ButtonErase()
    {
        LeftArrowButton.SetActive(false);
        RightArrowButton.SetActive(false);
        UpperHitButton.SetActive(false);
        LowerHitButton.SetActive(false);
    }

}
