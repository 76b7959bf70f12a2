/*
 * Plays the one-off intro: fades the loading label, spins and recolors the logo, fades it out,
 * then hands off to the title screen and destroys itself. All work runs in one coroutine hosted on
 * ScreenManager, stepping once per fixed update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiSplashScreen : GuiScreen
{
    private UITexture splashScreenSquare;

    public GuiSplashScreen(GameObject go, Dictionary<string, UIButton> buttonsDict,
                               Dictionary<string, UISprite> spritesDict,
                               Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        splashScreenSquare = go.transform.FindChild("SplashScreenLogo").GetComponent<UITexture>();
    }

    /// <summary>
    /// Does not call base.Show, so the object's active state is left as it is.
    /// </summary>
    public override void Show()
    {
        FadeIn();
    }

    public void FadeIn()
    {
        ScreenManager.Instance.StartCoroutine(FadeInCo());
    }

    private IEnumerator FadeInCo()
    {
        float increment = 0.025f;
        yield return new WaitForFixedUpdate();

        splashScreenSquare.transform.localScale = new Vector3(1f, 1f, 1f);
        // 8 steps of 0.15 remove 1.2 alpha, more than a fully opaque 1.0.
        for (int i = 0; i < 8; i++)
        {
            Labels["SplashScreenLoadingLabel"].alpha -= 0.15f;        
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < 40; i++)
        {
            if(i == 5) {
                AudioManagerMono.Instance.PlayAudioFromPath("Sounds/ColorMaster");
            }

            // Steps 0-14 grow each side by 150 and turn -720 degrees, two full turns; steps 15-19
            // shrink by 175, ending 25 smaller than the start.
            if(i < 15){
                splashScreenSquare.width += 10;
                splashScreenSquare.height += 10;
                splashScreenSquare.transform.eulerAngles += new Vector3(0, 0, -48);
            } else if(i >= 15 && i < 20){
                splashScreenSquare.width -= 35;
                splashScreenSquare.height -= 35;
            }

            // Each 5-step block shifts one or two channels by 1.0 and the blocks sum to zero; from
            // white it runs red, yellow, green, cyan, blue, magenta, red and back to white.
            if( i < 5) {
                splashScreenSquare.color -= new Color(0, 0.2f, 0.2f, 0);
            } else if(i < 10){
                splashScreenSquare.color += new Color(0, 0.2f, 0, 0);
            } else if(i < 15){
                splashScreenSquare.color -= new Color(0.2f, 0, 0, 0);
            } else if(i < 20){
                splashScreenSquare.color += new Color(0, 0, 0.2f, 0);
            } else if(i < 25){
                splashScreenSquare.color -= new Color(0, 0.2f, 0, 0);
            } else if(i < 30){
                splashScreenSquare.color += new Color(0.2f, 0, 0, 0);
            } else if (i < 35){
                splashScreenSquare.color -= new Color(0, 0, 0.2f, 0);
            } else {
                splashScreenSquare.color += new Color(0, 0.2f, 0.2f, 0);
            }

            yield return new WaitForFixedUpdate();
        }

        ManagerMono.Instance.AssignGridObjects();
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 40; i++)
        {
            // 40 steps of 0.025 take alpha down by exactly 1.0.
            splashScreenSquare.color -= new Color(0, 0, 0, increment);
            yield return new WaitForFixedUpdate();
        }

		ScreenManager.Instance.TitleScreen.FadeIn();
        UnityEngine.Object.Destroy(GameObject, 0.25f);
    }
}
