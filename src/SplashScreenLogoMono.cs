/*
 * Animates a splash logo by changing its sprite name every 20 physics steps, for as long as the
 * object lives.
 */
#region

using UnityEngine;
using System.Collections;

#endregion

public class SplashScreenLogoMono : MonoBehaviour
{
    private UISprite sprite;
    private int frameNumber = 1;


    private void Awake()
    {
        sprite = GetComponent<UISprite>();

        StartCoroutine(FlashCo());
    }

    private IEnumerator FlashCo()
    {
        while (true)
        {
            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForFixedUpdate();
            }

            Debug.Log("Flashing logo");

            // Replaces the last character of the sprite name with the frame digit. The digits run
            // 1, 2, 3, 0 and then repeat.
            sprite.spriteName = sprite.spriteName.Remove(sprite.spriteName.Length - 1) + frameNumber.ToString();
            frameNumber++;
            if (frameNumber > 3)
            {
                frameNumber = 0;
            }
        }
    }
}
