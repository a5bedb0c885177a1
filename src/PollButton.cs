/*
 * A sprite button that hides its sprite while pressed and restores it when the pointer is released
 * or dragged off. A release over the same collider plays the title click sound, then starts the
 * coroutine named after the GameObject plus "EXE". Each such coroutine carries out one menu
 * action, such as loading a scene, opening a title panel, stepping the tutorial, quitting, or
 * calling GPGSMng. Only the object named "WorldRankingButton" initializes GPGS in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class PollButton : MonoBehaviour
{
    /// <summary>
    /// Cached from the GameObject name in Start and compared with the name of the collider under
    /// the pointer, so the button's collider must be named the same as its GameObject.
    /// </summary>
    string ButtonName;

    public Tutorials tutoMng;

    // Start is called before the first frame update
    void Start()
    {
        ButtonName = gameObject.name;

        // Only the world ranking button sets up GPGS, before the player can press it and reach
        // LogInAddBoard.
        if(ButtonName == "WorldRankingButton")
        {
            GPGSMng.GetInstance.InitializeGPGS();
        }

    }

    private void OnMouseDown()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    private void OnMouseDrag()
    {
        // The mouse point is converted to world space, and a raycast with zero direction finds the
        // 2D collider lying under that point.
        Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(curScreenPoint, Vector2.zero);
        if (hit.collider == null)
        {       
            Up();       
        }
        else
        {

            // The pointer has moved onto another collider, so the pressed look is dropped while
            // the mouse is still held down.
            if(hit.collider.name != ButtonName)
            {
                Up();
            }

        }
    }

    private void OnMouseUp()
    {
        Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(curScreenPoint, Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.collider.name == ButtonName)
                NextLevel();


        }

        // Runs whether or not the release landed on the button, so the sprite always reappears.
        Up();

    }

    void Up()
    {
        GetComponent<SpriteRenderer>().enabled = true;
    }

    void NextLevel()
    {
        SoundManager.GetInstance.SoundOncePlay(SoundManager.GetInstance.titleButtonClip);
        // The coroutine is found by name, so "RetryButton" runs RetryButtonEXE; the GameObject
        // name must match one of the methods below.
        StartCoroutine(gameObject.name + "EXE");

    }

    public IEnumerator StartButtonEXE()
    {
        

        // While the tutorial flag is on, the tutorial panel opens and the game scene is not
        // loaded.
        if (DataManager.GetInstance.TutoOn)
        {
            TitleManager.GetInstance.TutorialPannel.SetActive(true);
        }
        else
        {


            SoundManager.GetInstance.OpBGM.Stop();
            SceneManager.LoadScene("SchoolInner");
            
        }
        yield break;
    }
    public IEnumerator PollButtonEXE()
    {
        TitleManager.GetInstance.ChangeMenuState(TitleManager.MenuState.record);
        yield break;
    }
    public IEnumerator AchieveButtonEXE()
    {
        print(gameObject);
        TitleManager.GetInstance.AchievePannelOn();
        yield break;
    }

    public IEnumerator RankingButtonEXE()
    {
        print(gameObject);
        TitleManager.GetInstance.RankingPannelOn();
        yield break;
    }

    public IEnumerator ReplayButtonEXE()
    {
        print(gameObject);
        yield break;
    }
    public IEnumerator ExitButtonEXE()
    {
        print(gameObject);
        yield break;
    }

    public IEnumerator GoTitleButtonEXE()
    {
        print(gameObject);

        DataManager.GetInstance.BGMOff();


        SceneManager.LoadScene("Opening");

        yield break;
    }

    /// <summary>
    /// Go Title Result
    /// </summary>
    public IEnumerator GoTitleButton2EXE()
    {

        // At seven or more CClickCount the scene stays put and clockTime is set one below
        // overTime, so with an overTime of 60 it becomes 59.
        if(GameManager.GetInstance.CClickCount >= 7)
        {
            GameManager.GetInstance.clockTime = GameManager.GetInstance.overTime-1;

        }
        else
        {
            print(gameObject);

            DataManager.GetInstance.BGMOff();


            SceneManager.LoadScene("Opening");
        }
        yield break;
    }

    public IEnumerator RetryButtonEXE()
    {
        print(gameObject);

        


        SceneManager.LoadScene("SchoolInner");

        yield break;
    }

    public IEnumerator WorldRankingButtonEXE()
    {

        GPGSMng.GetInstance.LogInAddBoard();

        yield break;
    }

    IEnumerator TutoBtnLEXE()
    {
        

      
        // The left tutorial button steps the tutorial state by -1 and the right one by +1.
        TutorialManager.GetInstance.TutoStateChange(-1);

      
        yield break;
    }

    IEnumerator TutoBtnREXE()
    {

  
        TutorialManager.GetInstance.TutoStateChange(1);

        yield break;
    }

    IEnumerator LetsPlayUpEXE()
    {
        
        SoundManager.GetInstance.OpBGM.Stop();
        SceneManager.LoadScene("SchoolInner");
        yield break;
    }


    IEnumerator YesButtonUpEXE()
    {
        

        // Application.Quit has no effect when the game runs in the editor.
        Application.Quit();
        yield break;
    }

    IEnumerator NoButtonUPEXE()
    {
  
        // Calls OnButtonsCol on the title buttons before the end panel is hidden.
        TitleManager.GetInstance.OnButtonsCol();

        TitleManager.GetInstance.EndPannel.SetActive(false);
        yield break;
    }
}
