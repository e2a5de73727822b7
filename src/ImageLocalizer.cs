/*
 * Swaps the attached Image's sprite for englishImage at start unless the system language is
 * Japanese, which keeps the scene's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLocalizer : MonoBehaviour
{
    public Sprite englishImage;

    void Start()
    {
        Image image = GetComponent<Image>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                break;

            default:
                image.sprite = englishImage;
                break;
        }
    }
}
