/*
 * Shows a three-page comic that turns pages on horizontal touch swipes. Update records where a
 * touch hold starts. On every held frame, and once on release, CheckSwipeInput measures how far
 * the pointer has moved. Past 100 pixels, one page turns, the page dots are redrawn and the hold
 * is spent. The page index drives the animator's Page integer, and reaching the last page swaps
 * the dots for a close button that ends the comic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ComicStrip : MonoBehaviour
{
    private Vector2 initialPos;
    private Vector2 movementPos;
    public Animator anim;
    public Button closeButton;
    public Image PageNo1, PageNo2, PageNo3, onActive, onDeActive;

    /// <summary>
    /// inputDown marks a held touch, so only its first frame records initialPos; inputValid is
    /// cleared after a page turn, so the rest of that hold turns nothing.
    /// </summary>
    private bool inputDown, inputValid;
    private int page;
    /// <summary>
    /// Pixels of horizontal travel needed: a finger moving from x 300 to 420 travels 120 and turns
    /// a page, while one moving to 380 travels only 80 and does not.
    /// </summary>
    private float inputMinimalDistance = 100;
    void Start()
    {
        SetPageDotsActive(true);
        // ResetPage must run before CheckPage, since CheckPage lights one dot and never dims the
        // others.
        ResetPage();
        CheckPage();
    }

    void Update()
    {
        if (IsInputHold())
        {
            if (!inputDown)
            {
                inputValid = true;
                inputDown = true;

                initialPos = GetInputPosition();
            }

            if (inputValid)
            {
                CheckSwipeInput();
            }
        }
        else
        {
            //Check if value is true to keep movement after removing the hold
            if (InputRemoved())
            {
                inputDown = false;

                if (inputValid) { CheckSwipeInput(); }
            }
        }
    }

    bool IsInputHold()
    {
        return Input.touchCount > 0;
    }

    bool InputRemoved()
    {
        return Input.touchCount == 0;
    }

    private void CheckSwipeInput()
    {
        movementPos = GetInputPosition() - initialPos;

        // HORIZONTAL SWIPING
        if ((Mathf.Abs(movementPos.x) > inputMinimalDistance))
        {
            // A rightward move steps back a page and a leftward one steps forward; both stop at
            // the ends, yet the dots are redrawn and the hold is spent anyway.
            if(movementPos.x > 0)
            {
                SwipeRight();
            }
            else
            { 
                SwipeLeft();
            }

            ResetPage();
            CheckPage();
            ResetInput();
        }
    }

    Vector2 GetInputPosition()
    {
        // Input.mousePosition follows the first touch while Unity's mouse simulation is on.
        return Input.mousePosition;
    }

    private void ResetInput()
    {
        inputValid = false;
        initialPos = Vector2.zero;
        movementPos = Vector2.zero;
    }

    void SwipeRight()
    {
        if(page > 0)
        {
            page--;
            anim.SetInteger("Page", page);
            closeButton.gameObject.SetActive(false);
            SetPageDotsActive(true);
        }
    }

    void SwipeLeft()
    {
        if(page < 2)
        {
            page++;
            anim.SetInteger("Page", page);
            if (page == 2)
            {
                closeButton.gameObject.SetActive(true);
                SetPageDotsActive(false);
            }
        }
    }

    private void SetPageDotsActive(bool active)
    {
        PageNo1.gameObject.SetActive(active);
        PageNo2.gameObject.SetActive(active);
        PageNo3.gameObject.SetActive(active);
    }

    void ResetPage()
    {
        PageNo1.sprite = onDeActive.sprite;
        PageNo2.sprite = onDeActive.sprite;
        PageNo3.sprite = onDeActive.sprite;
    }

    void CheckPage()
    {
        if(page == 0)
        {
            PageNo1.sprite = onActive.sprite;
        }

        if (page == 1)
        {
            PageNo2.sprite = onActive.sprite;
        }

        if (page == 2)
        {
            PageNo3.sprite = onActive.sprite;
        }
    }

    public void OnCloseButtonPressed()
    {
        Destroy(gameObject);
        GameManager.Instance.ToMainMenu();
        PlayerPrefs.SetInt(Config.comicKey, 1);
    }
}
