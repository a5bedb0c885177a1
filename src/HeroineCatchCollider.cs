using UnityEngine;

//이 콜라이더는 주인공이 봤을 수도 있는 상황에서
//주인공이 자연스럽게 쫒아 오게 맨이 도망가면 설치 되어있다.

//오른쪽으로 눌리면 걸린게 왼쪽에 있는것이고
//왼쪽으로 눌리면 걸린게 오른쪽에 있는 것이다.
public class HeroineCatchCollider : MonoBehaviour
{
    public GirlLeader Leader;
	public bool oneRun = true;
	
    void OnTriggerStay2D(Collider2D col)
    {
        //리더의 x와 자신의 x값을 비교 한뒤 리더가 오른쪽에 있으면 리더는 왼쪽으로 달리고(닿으면) 
        //리더가 왼쪽에 있으면 오른쪽으로 달여야 한다. 리더는 꾸준히 도망을 가기 때문에 스테이트 상태로 판별 한다.
		if (col.name == "Heroine" && oneRun&&col.GetComponent<Heroine>().SeeOneMan)
        {

            if (Leader.transform.position.x > col.transform.position.x)
            {
                if (Leader.GirlState == GirlLeader.GirlAction.LeftWalk)
                {
					oneRun = false;
                    Leader.RunStart(true);
                }

            }
            else
            {
                if (Leader.GirlState == GirlLeader.GirlAction.RightWalk)
                {
					oneRun = false;
                    Leader.RunStart(false);
                }
            }

        }
    }
}
