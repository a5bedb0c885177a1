/*
 * Writes seven ranking scores into this object's TextMeshPro text as numbered lines. The text is
 * rebuilt on Start and on every OnEnable, so reopening the panel shows the current scores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankingPannel : MonoBehaviour
{
    TMPro.TextMeshPro myText;

    private void Start()
    {
        myText = GetComponent<TMPro.TextMeshPro>();
        // OnEnable also starts a refresh, so the first activation refreshes twice.
        StartCoroutine(StartRefresh());
    }

    private void OnEnable()
    {
        StartCoroutine(StartRefresh());
        
    }

    IEnumerator StartRefresh()
    {
        // Waits one frame, so that Start has assigned myText even when OnEnable ran first on
        // activation.
        yield return 0;
        Refresh();
    }
    /// <summary>
    /// 랭킹을 새로고침
    /// </summary>
    void Refresh()
    {
        // Reads indexes 0 to 6, so RankingScores needs at least seven entries or this throws.
        myText.text = "1st ";
        myText.text += DataManager.GetInstance.RankingScores[0];
        myText.text += "\n\n";
        myText.text += "2ed ";
        myText.text += DataManager.GetInstance.RankingScores[1];
        myText.text += "\n\n";
        myText.text += "3rd ";
        myText.text += DataManager.GetInstance.RankingScores[2];
        myText.text += "\n\n";
        myText.text += "4th ";
        myText.text += DataManager.GetInstance.RankingScores[3];
        myText.text += "\n\n";
        myText.text += "5th ";
        myText.text += DataManager.GetInstance.RankingScores[4];
        myText.text += "\n\n";
        myText.text += "6th ";
        myText.text += DataManager.GetInstance.RankingScores[5];
        myText.text += "\n\n";
        myText.text += "7th ";
        myText.text += DataManager.GetInstance.RankingScores[6];
    }

}
