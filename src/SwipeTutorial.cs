/*
 * Waits, during a frozen tutorial step, for a swipe in one of the directions enabled by the jump,
 * slide, left and right flags. The start point is recorded on the first held frame and checked on
 * later frames and on release. An accepted swipe activates target, can re-enable the hero's
 * controller, tells Gameplay which move the tutorial taught, and sets the time scale back to 1.
 */
using UnityEngine;

public class SwipeTutorial : MonoBehaviour
{
	private Vector2 mousePos;
	private Vector2 movementPos;

	private bool inputRegistered;
    private bool heldDown;
    public bool jump;
    public bool slide;
    public bool left;
    public bool right;
    public bool enableControlAfter;

    public GameObject target;
    

    /// <summary>
    /// Two thresholds apply: the dominant axis must pass 80 pixels for the swipe to be spent, and
    /// 88 for it to act, so a move of 85 is consumed with no effect.
    /// </summary>
    float inputMinimalDistance = 80;
    float minSwipe = 88;
	/// <summary>
	/// Update runs at time scale 0, so swipes are read while the step keeps the game frozen.
	/// </summary>
	void Update ()
	{
		 SwipeControl();
	}
	private void SwipeControl()
    {
		if (InputHeld())
		{
			if (!heldDown)
			{
                inputRegistered = true;
                heldDown = true;

                mousePos = GetInputPosition();
            }
            else
            {
				if(inputRegistered && heldDown)
                {
					CheckSwipeInput();
                }
            }
        }
		else
		{
			//Check if value is true to keep movement after removing the hold
			if (InputRemoved() && heldDown)
			{
				heldDown = false;

				if(inputRegistered)
				{
					CheckSwipeInput();
				}

				ResetInput();
			}
		}
    }

	private Vector2 GetInputPosition()
    {
		return Input.mousePosition;
    }

	private bool InputHeld()
    {
		return Input.touchCount > 0;
    }

	private bool InputRemoved()
    {
		return Input.touchCount == 0;
    }

	private void CheckSwipeInput()
	{
		movementPos = GetInputPosition() - mousePos;

		// Ties go to the vertical check: a move of (100, 100) is tested as a jump or a slide.
		if (Mathf.Abs(movementPos.x) > Mathf.Abs(movementPos.y))
		{
			CheckHorizontalInput();
		}
		else if (Mathf.Abs(movementPos.y) > inputMinimalDistance)
		{
			CheckVerticalInput();
		}
	}

    private void CheckHorizontalInput()
    {
		if (Mathf.Abs(movementPos.x) > inputMinimalDistance)
		{
			if (movementPos.x > minSwipe)
			{
                if (right)
                {
                    Right();
                }
				
			}
			else if (movementPos.x < -minSwipe)
			{
                if (left)
                {
                    Left();
                }
					
			}
			// Runs even when the direction is disabled, so a swipe the wrong way is spent without
			// effect.
			ResetInput();
		}
	}

	private void CheckVerticalInput()
	{
		if (Mathf.Abs(movementPos.y) > inputMinimalDistance)
		{
			if (movementPos.y > minSwipe)
			{
                if (jump)
                {
                    Jump();
                }
			}
            else if (movementPos.y < -minSwipe)
			{
                if (slide)
                {
                    Slide();
                }
			}
			ResetInput();
		}
	}

	private void ResetInput()
	{
		inputRegistered = false;
		mousePos = Vector2.zero;
		movementPos = Vector2.zero;
	}

    void Jump()
    {
        // target is activated before the flag test, which callers have already passed.
        target.SetActive(true);
        if (jump)
        {
            if (enableControlAfter)
            SingletonMonoBehaviour<Gameplay>.Instance.EnableController();

            SingletonMonoBehaviour<Gameplay>.Instance.tutorialToJump();
            Time.timeScale = 1;
        }
    }

    void Slide()
    {
        target.SetActive(true);

        if (slide)
        {
            if (enableControlAfter)
            SingletonMonoBehaviour<Gameplay>.Instance.EnableController();

            SingletonMonoBehaviour<Gameplay>.Instance.tutorialToSlide();
            Time.timeScale = 1;
        }

    }

    void Left()
    {
        target.SetActive(true);

        if (left)
        {
            if (enableControlAfter)
            SingletonMonoBehaviour<Gameplay>.Instance.EnableController();

            SingletonMonoBehaviour<Gameplay>.Instance.tutorialToLeft();
            Time.timeScale = 1;
        }

    }

    void Right()
    {
        target.SetActive(true);
        if (right)
        {
            if (enableControlAfter)
            SingletonMonoBehaviour<Gameplay>.Instance.EnableController();

            SingletonMonoBehaviour<Gameplay>.Instance.tutorialToRight();
            Time.timeScale = 1;
        }
    }
}
