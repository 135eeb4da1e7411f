/*
 * Watches touch holds during a tutorial step and resumes game time on a vertical swipe. The first
 * held frame records the start point, and later frames and the release frame compare the pointer
 * against it. The hold is spent once a vertical-dominant move passes 80 pixels;
 * horizontal-dominant moves do nothing and leave the hold live.
 */
using UnityEngine;

public class SwipSlideTutorial : MonoBehaviour
{
    private Vector2 mousePos;
    private Vector2 movementPos;

    private bool inputRegistered;
    private bool heldDown;
    float inputMinimalDistance = 80;

    void Update()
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
                if (inputRegistered && heldDown)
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

                if (inputRegistered)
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

        // The larger axis wins: a move of (100, -90) counts as horizontal and is ignored.
        if (Mathf.Abs(movementPos.x) > Mathf.Abs(movementPos.y))
        {
        }
        else if (Mathf.Abs(movementPos.y) > inputMinimalDistance)
        {
            CheckVerticalInput();
        }
    }

    private void CheckVerticalInput()
    {
        if (Mathf.Abs(movementPos.y) > inputMinimalDistance)
        {
            if (movementPos.y > 0)
            {
                Debug.Log("MoveJump");
            }
            else
            {
                InputSlide();
                Debug.Log("MoveSlide");
            }
            ResetInput();
        }
        {
            Time.timeScale = 1;
        }

    }

    private void ResetInput()
    {
        inputRegistered = false;
        mousePos = Vector2.zero;
        movementPos = Vector2.zero;
    }

    private void InputSlide()
    {
        Time.timeScale = 1;
    }
}
