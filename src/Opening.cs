/*
 * Scrolls an opening walk: this object and the main camera move right at walkingSpeed while three
 * 192-wide road pieces are leapfrogged ahead and filled with random passers-by. ManCounts and
 * GenManList record spawned men in spawn order, one count per batch, so the oldest batch can be
 * destroyed from the front when a road is recycled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Opening : MonoBehaviour {

    int index;
    public GameObject[] Roads;
    public float walkingSpeed = 30;
    public List<int> ManCounts = new List<int>();
    public List<GameObject> GenManList = new List<GameObject>();
    public string[] randoms;

    public GameObject EndPannel;

    // Use this for initialization
    void Start()
    {
        Singleton<SoundManager>.GetInstance.OpBGM.Play();
        Singleton<SoundManager>.GetInstance.BGM.Stop();

        RandomGens(new Vector3(0, 0, 0));
        RandomGens(new Vector3(192, 0, 0));
        this.GetComponent<Animator>().speed = 0.5f;
        StartCoroutine("CameraFollowing");
    }

    void Update()
    {

    }

    public IEnumerator CameraFollowing()
    {
        int i = 0;

        while(true)
        {
            transform.position += new Vector3(walkingSpeed * Time.deltaTime, 0, 0);
            
            Camera.main.transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y, -10);

            // Example: with index 0 and road 0 at x = 0, passing x = 192 moves that road to 576
            // and spawns a batch there; index then cycles 0, 1, 2.
            if(transform.position.x >= Roads[index].transform.position.x + 192)
            {
                // The first recycle keeps every batch; afterwards each recycle removes one batch
                // and adds one, keeping three alive.
                if(i > 0)
                {
                    RemoveMans();
                }

                Roads[index].transform.position += new Vector3(192 * 3, 0, 0);
                RandomGens(Roads[index].transform.position);
                
                if (index == 2)
                {
                   index = 0;
                }
                else
                {
                    index++;
                }
                i++;

            }
            yield return null;
        }
    }

    void RandomGens(Vector3 GenPosi)
    {
        // Integer Random.Range excludes its upper bound, so a batch has 3 to 5 men, each at an x
        // offset of -96 to 95 on the upper (y 32) or lower (y -64) lane.
        int GenCount = Random.Range(3, 6);
        ManCounts.Add(GenCount);

        for (int i = 0; i < GenCount; i++)
        {
            int UpDown = Random.Range(0, 2);
            Vector3 GenTgPosi;

            if (UpDown == 1)
            {
                GenTgPosi = new Vector3(Random.Range(-96, 96), 32, 0);
            }
            else
            {
                GenTgPosi = new Vector3(Random.Range(-96, 96), -64, 0);
            }

            GenMans(GenPosi + GenTgPosi, randoms[Random.Range(0,randoms.Length)]);
        }
    }

    void GenMans(Vector3 GenPosi, string name)
    {
        GenManList.Add(Instantiate(Resources.Load("Prefab/" + name), GenPosi, transform.rotation) as GameObject);
        GenManList[GenManList.Count - 1].GetComponent<SpriteRenderer>().sortingOrder = -3;
    }

    void RemoveMans()
    {
        for(int i = 0; i < ManCounts[0]; i++)
        {
            Destroy(GenManList[0]);
            GenManList.RemoveAt(0);
        }

        ManCounts.RemoveAt(0);
    }
}
