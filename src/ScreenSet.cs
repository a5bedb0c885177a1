/*
 * Sets up the main camera and the screen resolution, and can show a banner ad. It stores the
 * design height, moves the camera up by half the banner height and sizes the orthographic view so
 * the game and the banner both fit. With IsAuto on, it picks the largest whole multiple of the
 * design size that fits the screen, using the smaller of the width and height multiples so the
 * aspect ratio stays the same. Otherwise it sets the design size directly.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class ScreenSet : MonoBehaviour
{
    public bool ADOn;

    public int heightt;
    public int widthh;
    public int hzz;
    public bool isfull;
    public bool IsAuto = true;

    public Text text1;
    public Text text2;

    // Start is called before the first frame update
    void Start()
    {
        DataManager.GetInstance.Gheight = heightt;

        transform.position += new Vector3(0,DataManager.GetInstance.admobHeight / 2,0);
        // The orthographic size is half the visible height, so the view covers the game height
        // plus the banner height.
        GetComponent<Camera>().orthographicSize = (heightt + DataManager.GetInstance.admobHeight)/2;

        if(IsAuto)
        {

            int width = widthh;
            int height = heightt + DataManager.GetInstance.admobHeight;

            int fitWidth = widthh;
            int fitHeight = heightt + DataManager.GetInstance.admobHeight;

            

            int widthCount = 1;
            int heightCount = 1;
            
            // Counting starts at one unit, so a screen smaller than one unit still gets one. With
            // widthh 720, heightt 1280 and admobHeight 100, a 1500x2800 screen gives a width count
            // of 2 with a fit width of 1440, and a height count of 2 with a fit height of 2760.
            while (true)
            {
                if(fitWidth + width > Screen.width)
                {

                    break;
                }
                else
                {

                    fitWidth += width;


                    widthCount++;
                }
            }
            while (true)
            {
                if (fitHeight + height > Screen.height)
                {
                    break;
                  }
                else
                {
                    fitHeight += height;

      
                    heightCount++;
                }
            }

            // With equal counts the fit size is used as it is, for example 1440x2760.
            if(widthCount == heightCount)
            {

                Screen.SetResolution(fitWidth, fitHeight, isfull, hzz);
            }
            else if(widthCount > heightCount)
            {
            
                // The width multiple is larger, so the width is cut down to heightCount units. A
                // 1500x2000 screen gives counts of 2 and 1, and a resolution of 720x1380.
                Screen.SetResolution(width * heightCount, fitHeight, isfull, hzz);
            }
            else
            {
        
                Screen.SetResolution(fitWidth, height * widthCount, isfull, hzz);
            }

        }
        else
        {

            // This path leaves out the banner height, unlike the camera size set above.
            Screen.SetResolution(widthh, heightt, isfull, hzz);
        }

        if (ADOn)
        {
            RequestBanner();
        }

    }

    void RequestBanner()
    {
        //광고ID
        string adUnitId = "YOUR_AD_UNIT_ID";

        //배너객체 생성
        BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        //광고요청 생성
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();

        //광고 로드
        bannerView.LoadAd(request);
        // Shows a standard banner at the top of the screen, loaded with a request that lists the
        // test devices.
        bannerView.Show();
    }





}
