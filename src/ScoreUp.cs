/*
 * Gives callers ways to set the text and color of a TextMeshPro label.
 */
using UnityEngine;

public class ScoreUp : MonoBehaviour
{
    public TMPro.TextMeshPro scoreUpText;

    public float UpSpeed = 50f;
    public float UpTime = 1f;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetText(string text)
    {

        scoreUpText.text = text;
    }
    public void SetTran(float Tran)
    {
        // Sets white with the given alpha, replacing any color set earlier through SetColor.
        scoreUpText.color = new Color (1,1,1,Tran);
    }

    public void SetColor(Color32 color)
    {
        scoreUpText.color = color;
    }
}
