/*
 * Runs an ending sequence. Start hides the skip button, shows the leaves particles, gives every
 * road tile the FallRoad sprite and starts Ending. Ending launches the endless Walking loop and
 * shows the score. It shows achievement text only when AchieveCount is above zero, then turns on
 * the end buttons and clears the record flag and achievement count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class End0 : MonoBehaviour
{
    public Sprite FallRoad;
    public GameObject LeavesParticle;
    public GameObject[] Roads;
    public GameObject Heroine;
    int index = 0;

    void Start()
    {
        Singleton<EndDirManager>.GetInstance.SkipButton.SetActive(false);
        LeavesParticle.SetActive(true);
        for (int i = 0; i < Roads.Length; i++)
        {
            Roads[i].GetComponent<SpriteRenderer>().sprite = FallRoad;
        }
        StartCoroutine("Ending");
    }

    public IEnumerator Ending()
    {
        StartCoroutine(Walking());
        yield return new WaitForSeconds(2f);
        Singleton<EndDirManager>.GetInstance.AddScoreText(Singleton<DataManager>.GetInstance.Score);

        yield return new WaitForSeconds(1f);
        if (Singleton<DataManager>.GetInstance.AchieveCount > 0)
        {
            yield return new WaitForSeconds(1f);
            Singleton<EndDirManager>.GetInstance.AddAchievemnetText();
        }

        Singleton<EndDirManager>.GetInstance.EndButtonsOn();
        Singleton<DataManager>.GetInstance.SetRecord = false;
        Singleton<DataManager>.GetInstance.AchieveCount = 0;
    }

    public IEnumerator Walking()
    {
        float speed = 25f;

        while (true)
        {
            Heroine.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
            // Tiles are 192 units wide. Once the heroine passes the current tile's right edge,
            // that tile jumps 576 units ahead: a tile at 0 moves to 576 when she reaches 192.
            // Because index cycles 0, 1, 2, Roads needs at least three entries.
            if (Heroine.transform.position.x >= Roads[index].transform.position.x + 192)
            {
                Roads[index].transform.position += new Vector3(192 * 3, 0, 0);
                if (index == 2)
                {
                    index = 0;
                }
                else
                {
                    index += 1;
                }
            }
            Camera.main.transform.position = new Vector3(Heroine.transform.position.x, Camera.main.transform.position.y, -10);
            yield return null;
        }
    }
}
