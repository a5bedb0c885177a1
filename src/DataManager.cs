/*
 * Keeps game-wide state in a singleton: sound and tutorial settings, per-run catch counters, a
 * top-seven score table, and the numbers of unlocked achievements. Settings, scores and
 * achievements are stored through ES2 as tagged values in one file. At Start they are loaded, or
 * written with the current values when the file is missing. At the end of a run, AchievementFilter
 * compares the counters against ending tiers and per-achievement checks. PopUP then reveals the
 * score, record and achievement lines and resets the per-run flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class DataManager : Singleton<DataManager> {

    private int test = 0;
    public int Gheight;
    public int admobHeight;
    public bool IsUp;

    /// <summary>
    /// Inspector entry whose name, joined with "Filtering", selects the check method that
    /// AchievementFilterC invokes.
    /// </summary>
    [System.Serializable]
    public class Achievement
    {
        public int number;
        public string name;
        public string explain;
    }
    /// <summary>
    /// Base stats that ManStatSet copies onto a Man whose object name contains this entry's name.
    /// </summary>
    [System.Serializable]
    public class ManInfo
    {
        public string name;
        public int Score;
        public float MoveSpeed;
        public float LoveGageFullStat;
        public float Range;
    }

    public Achievement[] AchievementDatas;
    public ManInfo[] ManInfos;
    public EndDirManager EndManager;

    public bool TutoOn, SEOn, BGMOn;

    //Score & Achieve

    public int CatchMansCount;
    public int ManBlackCount;
    public int ManElvisCount;
    public int ManSportsCount;
    public int ManBaldCount;
    public int ManFlower1Count;
    public int ManFlower2Count;
    public int ManLeaderCount;
    public int SwingCount;
    public int EndNum;

    /// <summary>
    /// Ordered from highest at index 0 to lowest at index 6 by AddRankingData, and stored under the
    /// tags "Rank.0" to "Rank.6".
    /// </summary>
    public int[] RankingScores = new int[7];
    public int Score;
    public bool SetRecord = false;

    /// <summary>
    /// Unlocked achievement numbers, without duplicates, in order of unlock.
    /// </summary>
    public List<int> MyAchievementDatas = new List<int>();
    /// <summary>
    /// Achievements newly unlocked in the current run, counted by the filtering methods and reset
    /// by PopUP.
    /// </summary>
    public int AchieveCount = 0;


    string filename = "DataManager.txt";

    private string methodName;
    private MethodInfo mi;

    public Text TestText;
    public Text TestTextO;

    /// <summary>
    /// Resets only per-run counters; rankings, unlocked achievements and SetRecord are kept.
    /// </summary>
    public void DataClear()
    {
        EndNum = 0;
        AchieveCount = 0;
        Score = 0;
        CatchMansCount = 0;
        ManBlackCount = 0;
        ManElvisCount = 0;
        ManBaldCount = 0;
        ManFlower1Count = 0;
        ManFlower2Count = 0;
        ManLeaderCount = 0;
        ManSportsCount = 0;
        SwingCount = 0;
    }

    public void ManStatSet(GameObject myMan)
    {
        Man temp = myMan.GetComponent<Man>();
        // The first entry whose name is a substring wins, so entry order matters when one name
        // contains another. With no match, the Man keeps its own values. For example, an object
        // named "ManBald(Clone)" takes the stats of an entry named "ManBald".
        for (int i = 0; i < ManInfos.Length; i++)
        {
            if (myMan.name.Contains(ManInfos[i].name))
            {
                temp.manScore = ManInfos[i].Score;
                temp.MoveSpeed = ManInfos[i].MoveSpeed;
                temp.LoveGageFullStat = ManInfos[i].LoveGageFullStat;
                temp.MovingRange = ManInfos[i].Range;
                break;
            }
        }
    }

    public void AddMan(string ManName)
    {
        // Checks run in this order and only the first matching counter is increased.
        // CatchMansCount is not changed here, and a name that matches none is not counted by type.
        if (ManName.Contains("Man1"))
            ManBlackCount++;
        else if (ManName.Contains("Man2"))
            ManElvisCount++;
        else if (ManName.Contains("ManBald"))
            ManBaldCount++;
        else if (ManName.Contains("ManFlower1"))
            ManFlower1Count++;
        else if (ManName.Contains("ManFlower2"))
            ManFlower2Count++;
        else if (ManName.Contains("ManLeader"))
            ManLeaderCount++;
        else if (ManName.Contains("ManSports"))
            ManSportsCount++;
    }

    void Start ()
    {
        TestText.text = Screen.width + " x " + Screen.height;
        TestTextO.text = TestText.text;

        // When the file is missing, the current inspector values are written as defaults so that
        // later loads find every tag.
        if (ES2.Exists(filename))
        {
            LoadUserSettingData();
            LoadRankingData();
            LoadAchievemnetData();
            LoadUserSettingData();
        }
        else
        {
            SaveUserSettingData();
            SaveRankingData();
            SaveAchievemnetData();
            SaveUserSettingData();
        }
        // Applies the saved sound settings to SoundManager once at start.
        if (BGMOn == false)
        {
            Singleton<SoundManager>.GetInstance.BGMOff();
        }
        if (SEOn == false)
        {
            Singleton<SoundManager>.GetInstance.SEOff();
        }
        
    }

    public void SaveUserSettingData()
    {
        SaveBool(TutoOn, "TutoOn");
        SaveBool(SEOn, "SEOn");
        SaveBool(BGMOn, "BGMOn");
    }
    public void LoadUserSettingData()
    {
        TutoOn = LoadBool("TutoOn");
        SEOn = LoadBool("SEOn");
        BGMOn = LoadBool("BGMOn");
    }

    public void AddRankingData(int AddingData)
    {
        // Only a score strictly above the lowest entry can enter. It goes into the first slot it
        // beats, lower entries shift down one and the last is dropped. A score equal to an entry
        // reached first is discarded. Example: adding 60 to [90,80,50,40,30,20,10] gives
        // [90,80,60,50,40,30,20]; adding 80 stops at index 1 and changes nothing.
        if(AddingData > RankingScores[6])
        {
            for (int i =0;i<7;i++)
            {
                if (AddingData>RankingScores[i])
                {
                    for(int j=6;j>i;j--)
                    {
                        RankingScores[j] = RankingScores[j - 1];
                        print(j);
                    }
                    RankingScores[i] = AddingData;
                    break;
                }
                else if(AddingData == RankingScores[i])
                {
                    break;
                }
            }
        }
        // The table is saved even when nothing changed.
        SaveRankingData();
    }

    public void LoadRankingData()
    {
        for (int i = 0; i < RankingScores.Length; i++)
        {
            RankingScores[i] = LoadInt("Rank." + i);
        }
    }
    public void SaveRankingData()
    {
        for (int i = 0; i < RankingScores.Length; i++)
        {
            SaveInt(RankingScores[i], "Rank." + i);
        }
    }

    public void SaveAchievemnetData()
    {
        // The count is saved first so LoadAchievemnetData knows how many "MyAchieve.i" tags to
        // read.
        int count = MyAchievementDatas.Count;
        SaveInt(count, "MyAchieveCount");

        for (int i=0;i<count;i++)
        {
            SaveInt(MyAchievementDatas[i], "MyAchieve."+i);
        }
    }
    public void LoadAchievemnetData()
    {
        // Loaded numbers go through AddAchievementData, so numbers already in the list are skipped
        // and the list is added to rather than replaced.
        int count = LoadInt("MyAchieveCount");

        for (int i = 0; i < count; i++)
        {
            AddAchievementData(LoadInt("MyAchieve." + i));
        }
    }

    /// <summary>
    /// Returns true only when the number was new and got appended, which lets the filtering methods
    /// count each unlock once.
    /// </summary>
    public bool AddAchievementData(int AddingNumber)
    {
        bool isSame= false;

        for (int i=0;i<MyAchievementDatas.Count;i++)
        {
            if(MyAchievementDatas[i]== AddingNumber)
            {
                isSame = true;
            }
        }

        if (isSame == false)
        {
            MyAchievementDatas.Add(AddingNumber);
        }
        return !isSame;
    }

    /// <summary>
    /// Each value lives under its own tag inside the single file named by filename.
    /// </summary>
    private int LoadInt(string tag)
    {
        return ES2.Load<int>(filename + "?tag=" + tag);
    }
    private string LoadString(string tag)
    {
        return ES2.Load<string>(filename + "?tag=" + tag);
    }
    private void SaveInt(int integer, string tag)
    {
        ES2.Save<int>(integer, (filename + "?tag=" + tag));
    }
    private void SaveString(string str, string tag)
    {
        ES2.Save<string>(str, (filename + "?tag=" + tag));
    }
    private bool LoadBool(string tag)
    {
        return ES2.Load<bool>(filename + "?tag=" + tag);
    }
    private void SaveBool(bool TnF, string tag)
    {
        ES2.Save<bool>(TnF, filename + "?tag=" + tag);
    }

    /// <summary>
    /// Reads SetRecord and AchieveCount, so it must start after AchievementFilterC has finished.
    /// Without skipping, each present line appears one second after the previous one; for example,
    /// a record with no achievement shows the score at 1 s and the record at 2 s.
    /// </summary>
    public IEnumerator PopUP(bool IsSkip)
    {
        print("3초기달.");
        if(IsSkip == false)
        {
            yield return new WaitForSeconds(1.0f);
            EndManager.AddScoreText(Score);
            if (SetRecord == true)
            {
                yield return new WaitForSeconds(1.0f);
                EndManager.AddSetRecordText();
            }
            if (AchieveCount>0)
            {
                yield return new WaitForSeconds(1.0f);
                EndManager.AddAchievemnetText();
            }
        }
        else
        {
            EndManager.AddScoreText(Score);
            if (SetRecord == true)
            {
                EndManager.AddSetRecordText();
            }
            if (AchieveCount > 0)
            {
                EndManager.AddAchievemnetText();
            }
        }
        // Resetting the flags keeps the next run from showing this run's record or achievement
        // lines.
        Singleton<EndDirManager>.GetInstance.EndButtonsOn();
        SetRecord = false;
        AchieveCount = 0;
    }

    public void AchievementFilter()
    {
        StartCoroutine(AchievementFilterC());
    }

    private IEnumerator AchievementFilterC()
    {
        // SetRecord is raised only while Score is still above the stored best, so this must run
        // before Score is added with AddRankingData.
        if (RankingScores[0]<Score)
        {
            SetRecord = true;
        }

        EndingFiltering();

        float timer = 0;


        // Each check is scheduled by name through Invoke, and the loop waits one frame per entry.
        // An entry whose name has no matching Filtering method adds nothing.
        for (int i=0;i<AchievementDatas.Length;i++)
        {
            Invoke(AchievementDatas[i].name + "Filtering", 0.0f);
            print(timer + Time.deltaTime);
            yield return 0;
        }
        //다돌고나서 .추가가 되므로.따로넣어줌  


        yield return 0;

        // The extra frame gives the checks scheduled with Invoke time to run before the list is
        // saved.
        print("filter" + ++test);
        SaveAchievemnetData();

    }

    void LuckygirlFiltering()
    {
        // The && short-circuits, so AddAchievementData is called only when the count matches, and
        // AchieveCount rises only on a first-time unlock.
        if(CatchMansCount == 7 && AddAchievementData(9))
        {
            print("LuckygirlAdd");
            AchieveCount++;
        }
        print("lucky" + ++test);
    }

    void BlackjackFiltering()
    { 
        if (CatchMansCount == 21 && AddAchievementData(10))
        {
            print("BlackjackAdd");
            AchieveCount++;
        }
        print("youwin"+ ++test);
    }

    void MonogamyFiltering()
    {
        if (CatchMansCount == 1 && AddAchievementData(8))
        {
            print("MonogamyAdd");
            AchieveCount++;
        }
        print("youwin" + ++test);
    }

    void End0Filtering()
    {
        if (CatchMansCount == 1 && AddAchievementData(8))
        {
            print("MonogamyAdd");
            AchieveCount++;
        }
        print("youwin" + ++test);
    }

    //대머리좋아해
    void BaldloverFiltering()
    {
        // Requires at least one catch and every catch to be bald.
        if (ManBaldCount>0 && ManBaldCount == CatchMansCount && AddAchievementData(11))
        {
            print("BaldloverAdd");
            AchieveCount++;
        }
        print("youwin" + ++test);
    }

    //프로골퍼 맨휘두룬횟수
    void ProGolferFiltering()
    {
        if (SwingCount >= 25 && AddAchievementData(4))
        {
            print("ProGoflerAdd");
            AchieveCount++;
        }
        print("youwin" + ++test);
    }
    //BigAch

    void EndingFiltering()
    {
        // Tiers are tested from highest to lowest; the first match sets EndNum and unlocks that
        // tier's achievement. Example: Flower1 1, Flower2 1, Leader 0, 18 catches and 2 bald fail
        // tier 4 on Leader and pass tier 3, giving EndNum 3 and achievement 14. Exactly one catch
        // matches no tier, keeping EndNum 1 with no ending achievement.
        EndNum = 1;
        if (ManFlower1Count>0 && ManFlower2Count>0 && ManLeaderCount>0
            && CatchMansCount >20 && ManBaldCount>1)
        {
            EndNum = 4;
            if(AddAchievementData(15))
            {
                print("End4Add");
                AchieveCount++;
            }
        }
        else if (ManFlower1Count > 0 && ManFlower2Count > 0
           && CatchMansCount > 17 && ManBaldCount > 1)
        {
            EndNum = 3;
            if (AddAchievementData(14))
            {
                print("End3Add");
                AchieveCount++;
            }
        }
        else if (CatchMansCount > 5 && ManBaldCount > 1)
        {
            EndNum = 2;
            if (AddAchievementData(13))
            {
                print("End4Add");
                AchieveCount++;
            }
        }
        else if (CatchMansCount > 1)
        {
            EndNum = 1;
            if (AddAchievementData(12))
            {
                print("End1Add");
                AchieveCount++;
            }
        }
        else if(CatchMansCount == 0)
        {
            EndNum = 0;
            if (AddAchievementData(0))
            {
                print("DealwithitAdd");
                AchieveCount++;
            }
        }
    }

    /// <summary>
    /// Stops three sounds through SoundManager; it calls neither BGMOff nor SEOff, which Start
    /// uses.
    /// </summary>
    public void BGMOff()
    {
        Singleton<SoundManager>.GetInstance.FlameOff();
        Singleton<SoundManager>.GetInstance.LazerOff();
        Singleton<SoundManager>.GetInstance.BirdOff();
    }
}
