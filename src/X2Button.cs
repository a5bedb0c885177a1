using UnityEngine;

/// <summary>
/// While held, this button doubles the heroine's movement speed and animation speed. A release or a
/// drag off the button halves them again.
/// </summary>
public class X2Button : MonoBehaviour
{
    string ButtonName;

    Heroine myHeroine;
    
    
    /// <summary>
    /// Set on press and cleared in Up, so each press halves the speed only once, even if the drag
    /// leaves the button and the mouse is then released. For example, a speed of 3 becomes 6 on
    /// press and 3 again afterwards.
    /// </summary>
    bool mousedrag;



    void Start()
    {

        // Requires GameManager.heroine to have a Heroine component when this starts.
        myHeroine = GameManager.GetInstance.heroine.GetComponent<Heroine>();


        ButtonName = gameObject.name;

    }

    private void OnMouseDown()
    {
        mousedrag = true;
        GetComponent<SpriteRenderer>().enabled = false;
        SpeedX2();
    }

    private void OnMouseDrag()
    {
        if(mousedrag)
        {


            Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(curScreenPoint, Vector2.zero);
            
            
            // The pointer over empty space or another collider ends the double speed while the
            // button is still held.
            if (hit.collider == null)
            {
                Up();
                
            }
            else
            {
                if(hit.collider.name != ButtonName)
                {
                    Up();
                }
            
            }


        }
    }

    private void OnMouseUp()
    {

        if(mousedrag)
        {

            Up();
        }

    }

    void Up()
    {
        mousedrag = false;
        print("Up");
        speedX1();
        GetComponent<SpriteRenderer>().enabled = true;
    }

    void speedX1()
    {
        

        // Undoes SpeedX2 by division, so the speed comes back to its value before the press only
        // if nothing else changed it while the button was held.
        myHeroine.speed /= 2;
        myHeroine.GetComponent<Animator>().speed /= 2;
        myHeroine.ManSpeedX1();
        
    }

    void SpeedX2()
    {

        myHeroine.speed *= 2;
        myHeroine.GetComponent<Animator>().speed *= 2;
        myHeroine.ManSpeedX2();

    }
}
