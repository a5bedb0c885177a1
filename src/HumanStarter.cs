using UnityEngine;
using System.Collections;

//인간들을 시작하는 컨트롤러
// 같은 오브젝트 내에 인간 컨트롤러가 있다면 인간이 켜지고 작동하도록 한다.
//경쟁상대 여자들 까지도..

public class HumanStarter : MonoBehaviour
{
	//몇초뒤에 시작 할 것인지
	public int StartTime;
	//파괴 할 타임
	public int EndTime;
    private Man myMan;
    private SpriteRenderer mySprite;
    private BoxCollider2D myCollider;

    public bool ManLeader;
	// Use this for initialization
	void Start ()
	{
        if (name.Contains("ManLeader"))
        {
            ManLeader = true;
        }

		myMan = GetComponent<Man>();
		mySprite = GetComponent<SpriteRenderer>();
		myCollider = GetComponent<BoxCollider2D>();

		myCollider.enabled = false;
		mySprite.enabled = false;
		myMan.enabled = false;

		for (int f = 0; f < myMan.CompeteGirlList.Count; f++)
		{
			myMan.CompeteGirlList[f].SetActive(false);
		}
      
		

		StartCoroutine("Starter");
	}

	public IEnumerator Starter()
	{
        //리더의 경우 운동을 3번 다 하면 등장!
        if (ManLeader)
        {
            while (true)
            {
                if (DataManager.GetInstance.ManSportsCount == 3)
                {
                    ManOn();
                    yield break;
                }
                yield return null;
            }
        }

		//0일떄는 바로 실행
		if (StartTime == 0)
		{
			ManOn();
		}
        //다른건 시간 체크
		else
		{

			yield return new WaitForSeconds(StartTime);
			ManOn();
		}

		if (EndTime == 0)
		{
			yield break;
		}

		yield return new WaitForSeconds(EndTime);

		Destroy(gameObject);
	}

	void ManOn()
	{
		myCollider.enabled = true;
		mySprite.enabled = true;
		myMan.enabled = true;

		for (int f = 0; f < myMan.CompeteGirlList.Count; f++)
		{
			myMan.CompeteGirlList[f].SetActive(true);
			myMan.CompeteGirlList[f].GetComponent<Girl>().Starter();
		}
	}
}
