/*
 * Schedules timed spawns across the school floors. GetTexts reads the Resources text asset
 * Text/Gen as whitespace-separated records of six tokens (time, map, prefab name, x, y, z) into
 * GenWaitList and starts ReGen. Each frame, ReGen compares entries with GameManager.clockTime and
 * releases due ones through AddGenFList, which instantiates an entry at once when its map is the
 * active scene and files it in a per-floor list. ReGen then prints the 1F to 3F lists into three
 * Text fields. LoadGenList replays the current floor's list after a floor change, and ObjectToInfo
 * requeues live objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReGenSingleton : Singleton<ReGenSingleton>
{
    public string [] SplitToString;
    protected System.IO.FileInfo sourceFile;
    protected System.IO.StreamReader reader;
    public Text text1F;
    public Text text2F;
    public Text text3F;
    private GameObject GenObject;
    /// <summary>
    /// Pending spawns in file order; ReGen only ever inspects the front entry.
    /// </summary>
    public List<RegenInfo> GenWaitList = new List<RegenInfo> { };
    public List<RegenInfo> AliveList = new List<RegenInfo> { };
    protected string text = " "; 
    public List<RegenInfo> Genned1FList = new List<RegenInfo> { };
    public List<RegenInfo> Genned2FList = new List<RegenInfo> { };
    public List<RegenInfo> Genned3FList = new List<RegenInfo> { };
    public List<RegenInfo> Genned4FList = new List<RegenInfo> { };
    void Start()
    {
        GetTexts();
    }
    private void GetTexts()
    {
        TextAsset Data = Resources.Load<TextAsset>("Text/Gen");
        SplitToString = Data.text.Split(new char[] { ' ', '\n' });
        // Steps six tokens at a time and requires a complete record, so a trailing partial record
        // is ignored. Example: "3.5 SchoolInner2F Desk 1 2 0" becomes time 3.5, map SchoolInner2F,
        // route Prefab/Desk and position (1, 2, 0).
        for (int i = 0; (i + 6) <= SplitToString.Length; i = i + 6)
        {
            GenWaitList.Add(new RegenInfo(float.Parse(SplitToString[i]),
                SplitToString[i + 1], "Prefab/" + SplitToString[i + 2],
                new Vector3(float.Parse(SplitToString[i + 3]),
                float.Parse(SplitToString[i + 4]),
                float.Parse(SplitToString[i + 5]))));
        }
        StartCoroutine(ReGen());
    }
    public IEnumerator ReGen()
    {
        while (true)
        {
            if (GenWaitList.Count >0 )
            {
                // Releases entries from the front while they are due and stops at the first that
                // is not. The file must therefore be sorted by time, because a due entry behind a
                // later one waits until that one is released.
                while (true)
                {
                    if (GenWaitList[0].Time <= GameManager.GetInstance.clockTime)
                    {
                        AddGenFList(GenWaitList[0]);
                        GenWaitList.Remove(GenWaitList[0]);
                        if(GenWaitList.Count == 0)
                        {
                            break;
                        }
                    }
                    else
                        break;
                }
            }
            // Rebuilt every frame, one prefab name per line with the Prefab/ prefix removed; 4F
            // has no display.
            string F1 = string.Empty;
            for(int i = 0; i < Genned1FList.Count; i++)
            {
                F1 = F1 + Genned1FList[i].PrefabRoute.Replace("Prefab/",string.Empty) + "\n";
            }
            text1F.text = F1;
            string F2 = string.Empty;
            for (int i = 0; i < Genned2FList.Count; i++)
            {
                F2 = F2 + Genned2FList[i].PrefabRoute.Replace("Prefab/", string.Empty) + "\n";
            }
            text2F.text = F2;
            string F3 = string.Empty;
            for (int i = 0; i < Genned3FList.Count; i++)
            {
                F3 = F3 + Genned3FList[i].PrefabRoute.Replace("Prefab/", string.Empty) + "\n";
            }
            text3F.text = F3;
            yield return null;
        }
    }
    /// <summary>
    /// Instantiates at the stored position with this object's rotation. GenObject holds only the
    /// most recent instance.
    /// </summary>
    public void GenTheObject(RegenInfo GenInfo)
    {
        GenObject = Instantiate(Resources.Load(GenInfo.PrefabRoute) as GameObject,GenInfo.Position, transform.rotation);
    }
    public void AddGenFList(RegenInfo Add)
    {
        // Whether it spawns now depends on the active scene, but the entry is still filed by map
        // name so LoadGenList can recreate it later. Maps other than the four floors are spawned
        // if active but never filed.
        if (Add.Map == SceneManager.GetActiveScene().name)
        {
            GenTheObject(Add);
        }
        if (Add.Map == "SchoolInner1F")
        {
            Genned1FList.Add(Add);
        }
        else if(Add.Map == "SchoolInner2F")
        {
            Genned2FList.Add(Add);
        }
        else if (Add.Map == "SchoolInner3F")
        {
            Genned3FList.Add(Add);
        }
        else if (Add.Map == "SchoolInner4F")
        {
            Genned4FList.Add(Add);
        }
    }
    /// <summary>
    /// Undoes the filing done by AddGenFList. RegenInfo does not override Equals, so entries are
    /// matched by reference.
    /// </summary>
    public void RemoveGenList(RegenInfo Sub)
    {
        if (Sub.Map == "SchoolInner1F")
        {
            Genned1FList.Remove(Sub);
        }
        else if (Sub.Map == "SchoolInner2F")
        {
            Genned2FList.Remove(Sub);
        }
        else if (Sub.Map == "SchoolInner3F")
        {
            Genned3FList.Remove(Sub);
        }
        else if (Sub.Map == "SchoolInner4F")
        {
            Genned4FList.Remove(Sub);
        }
    }
    /// <summary>
    /// Builds "SchoolInner" + floor + "F" and instantiates every entry filed under it. Floor 2
    /// gives SchoolInner2F and replays Genned2FList, while a floor outside 1..4 spawns nothing.
    /// </summary>
    public void LoadGenList()
    {
        if ("SchoolInner" + GameManager.GetInstance.floor + "F" == "SchoolInner1F")
        {
            for(int i = 0; i < Genned1FList.Count; i++)
            {
                GenTheObject(Genned1FList[i]);
            }
        }
        else if ("SchoolInner" + GameManager.GetInstance.floor + "F" == "SchoolInner2F")
        {
            Debug.Log("Enter2F");
            for (int i = 0; i < Genned2FList.Count; i++)
            {
                GenTheObject(Genned2FList[i]);
            }
        }
        else if ("SchoolInner" + GameManager.GetInstance.floor + "F" == "SchoolInner3F")
        {
            for (int i = 0; i < Genned3FList.Count; i++)
            {
                GenTheObject(Genned3FList[i]);
            }
        }
        else if ("SchoolInner" + GameManager.GetInstance.floor + "F" == "SchoolInner4F")
        {
            for (int i = 0; i < Genned4FList.Count; i++)
            {
                GenTheObject(Genned4FList[i]);
            }
        }
    }
    public List<RegenInfo> ObjectToInfo(List<GameObject> objectList)
    {
        List<RegenInfo> F = new List<RegenInfo>();
        for(int i = 0; i < objectList.Count; i++)
        {
            // Each object goes to the front of GenWaitList with time 0, so the next ReGen frame
            // releases it again for the active scene. Stripping the "(Clone)" suffix Unity adds to
            // instantiated names recovers the prefab path.
            GenWaitList.Insert(0, new RegenInfo(0, SceneManager.GetActiveScene().name, "Prefab/" + objectList[i].name.Replace("(Clone)",string.Empty), objectList[i].transform.position));
        }
        return F;
    }
    /// <summary>
    /// Holds one spawn: its time in clockTime seconds, the scene name, the Resources path and the
    /// world position.
    /// </summary>
    public class RegenInfo
    {
        private float time;
        private string map;
        private string prefabRoute;
        private Vector3 position;
        public RegenInfo(float Time, string Map, string PrefabRoute, Vector3 Position)
        {
            time = Time;
            map = Map;
            prefabRoute = PrefabRoute;
            position = Position;
        }
        public float Time
        {
            get { return time; }
            set { time = value; }
        }
        public string Map
        {
            get { return map; }
            set { map = value; }
        }
        public string PrefabRoute
        {
            get { return prefabRoute; }
            set { prefabRoute = value; }
        }
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
    }
}
