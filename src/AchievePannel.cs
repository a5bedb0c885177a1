/*
 * Activates the unlocked achievement objects each time the panel is enabled, and shows a speech
 * bubble for a pressed achievement button. SetTextOnOff fills the bubble text, places its tail and
 * box near the button, then fades the bubble in or out. The fade coroutine and SetTextOnOff share
 * ConversOn, which is true while a fade runs.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class AchievePannel : MonoBehaviour {
    public bool ConversOn;
    public GameObject Convertail;
    public GameObject ConverScale;

    public TextMeshPro ConverText;

    /// <summary>
    /// Indexed by the numbers in DataManager's MyAchievementDatas, so it needs an entry for every
    /// number that list can hold.
    /// </summary>
    public GameObject[] AchievementObjects;

    // Use this for initialization
    void Start () {
        ConversOn = false;
    }

    void OnEnable()
    {
        StartCoroutine(StartRefresh());
    }

    IEnumerator StartRefresh()
    {
        yield return 0;
        Refresh();
    }

    /// <summary>
    /// Only switches objects on; an achievement missing from the list keeps whatever active state
    /// it already had.
    /// </summary>
    public void Refresh()
    {
        for(int i = 0; i < Singleton<DataManager>.GetInstance.MyAchievementDatas.Count; i++)
        {
            print(Singleton<DataManager>.GetInstance.MyAchievementDatas[i]);
            AchievementObjects[Singleton<DataManager>.GetInstance.MyAchievementDatas[i]].SetActive(true);
        }
    }

    /// <summary>
    /// Buttons above y = -4 get the bubble below them, others above. Example: a button at y = 10
    /// puts the tail at -11 and the box at -29; a button at y = -20 puts the tail at 1 and the box
    /// at 19.
    /// </summary>
    public void SetConverPosi(GameObject Button)
    {
        bool IsButtonInTop;
        if(Button.transform.position.y > -4)
        {
            IsButtonInTop = true;
        }
        else
        {
            IsButtonInTop = false;
        }

        if (IsButtonInTop)
        {
            Convertail.transform.position = new Vector3(Button.transform.position.x, Button.transform.position.y - 21, 0);
            Convertail.transform.eulerAngles = new Vector3(0, 0, 0);

            // The box keeps the panel's own x while the tail follows the button's x.
            ConverScale.transform.position = new Vector3(transform.position.x, Convertail.transform.position.y - 18, 0);
        }
        else
        {
            Convertail.transform.position = new Vector3(Button.transform.position.x, Button.transform.position.y + 21, 0);
            Convertail.transform.eulerAngles = new Vector3(180, 0, 0);

            ConverScale.transform.position = new Vector3(transform.position.x, Convertail.transform.position.y + 18, 0);
        }
    }

    public void SetConverText(string text)
    {
        ConverText.text = text;
    }

    private void SetConversTrans(float degree)
    {
        Convertail.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, degree);
        ConverScale.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, degree);
        ConverText.color = new Color(0, 0, 0, degree);
    }

    public IEnumerator IEConversTrans(bool IsGoingOn)   //전환 딜레이, 코루틴 다이렉트로 호출시 본인 텍스트에 컬러 변수를 갱신하므로 반영 됨.
    {
        float FullLeadTime = 0.2f;                         //몇초동안 밝혀질지
        // Alpha moves 5 per second (1 / 0.2) from the text's current alpha, so a reversal mid-fade
        // continues from where it stopped; e.g. from 0.4 a fade-in takes 0.12 s.
        float TransDegree = ConverText.color.a;             //텍스트 알파값 안받으면 이전 알파값 사용.

        ConversOn = true;

        while (true)
        {
            if (IsGoingOn)
            {
                TransDegree += Time.deltaTime * (1 / FullLeadTime);

                if (TransDegree >= 1)
                {
                    TransDegree = 1;
                    SetConversTrans(TransDegree);
                    ConversOn = false;
                    yield break;
                }
                SetConversTrans(TransDegree);
            }
            else
            {
                TransDegree -= Time.deltaTime * (1 / FullLeadTime);

                if (TransDegree <= 0)
                {
                    TransDegree = 0;
                    SetConversTrans(TransDegree);
                    ConversOn = false;
                    yield break;
                }
                SetConversTrans(TransDegree);
            }
            yield return null;
        }
    }

    public void SetTextOnOff(bool IsGoingOn, GameObject Button)
    {
        SetConverText(Button.GetComponent<AchieveExplainButton>().Explain);
        SetConverPosi(Button);

        // A coroutine started by name can be stopped by that name, so a running fade is halted
        // before the new one starts and both don't set the colors.
        if (ConversOn)
        {
            StopCoroutine("IEConversTrans");
        }
        StartCoroutine("IEConversTrans", IsGoingOn);
    }
}
