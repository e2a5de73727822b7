/*
 * Replaces the attached Text's content and font size in Awake according to the device's system
 * language. Each supported language has a text field and a font-size field. An empty text falls
 * back to the English pair, and a font size of 0 keeps the size already set on the Text. Japanese
 * leaves the Text untouched, and any language without a case of its own gets English.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
    /// <summary>
    /// The English pair is used for listed languages whose text is empty and for all unlisted
    /// languages.
    /// </summary>
    [Multiline] public string EnglishText;

    /// <summary>
    /// A value of 0 keeps the Text's current font size; the same holds for every font-size field
    /// below.
    /// </summary>
    public int EnglishFontSize;

    [Multiline] public string ChineseSimplifiedText;

    public int ChineseSimplifiedFontSize;

    [Multiline] public string ChineseTraditionalText;

    public int ChineseTraditionalFontSize;

    [Multiline] public string RussianText;

    public int RussianFontSize;

    [Multiline] public string GermanText;

    public int GermanFontSize;

    [Multiline] public string FrenchText;

    public int FrenchFontSize;

    [Multiline] public string SpanishText;

    public int SpanishFontSize;

    [Multiline] public string PortugueseText;

    public int PortugueseFontSize;

    [Multiline] public string ItalianText;

    public int ItalianFontSize;

    /// <summary>
    /// Awake runs before Start, so components that read this Text in their Start see the localized
    /// content.
    /// </summary>
    void Awake()
    {
        Text text = GetComponent<Text>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                // When the localized text is empty, the English text and font size are used
                // instead.
                if (ChineseSimplifiedText != string.Empty)
                {
                    text.text = ChineseSimplifiedText;
                }
                else
                {
                    SetEnglish(text);
                    // This break leaves the switch at once. For example, with
                    // ChineseSimplifiedText empty and ChineseSimplifiedFontSize 40, the Text gets
                    // EnglishText and EnglishFontSize, not size 40.
                    break;
                }
                
                // Reached only after the localized text was set; 0 keeps the current size.
                if (ChineseSimplifiedFontSize != 0) 
                {
                    text.fontSize = ChineseSimplifiedFontSize;
                }

                break;

            // This case and those below follow the same pattern as Chinese Simplified.
            case SystemLanguage.ChineseTraditional:

                if (ChineseTraditionalText != string.Empty)
                {
                    text.text = ChineseTraditionalText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (ChineseTraditionalFontSize != 0) 
                {
                    text.fontSize = ChineseTraditionalFontSize;
                }

                break;

            case SystemLanguage.French:
                if (FrenchText != string.Empty)
                {
                    text.text = FrenchText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (FrenchFontSize != 0) 
                {
                    text.fontSize = FrenchFontSize;
                }

                break;

            case SystemLanguage.German:
                if (GermanText != string.Empty)
                {
                    text.text = GermanText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (GermanFontSize != 0) 
                {
                    text.fontSize = GermanFontSize;
                }

                break;

            case SystemLanguage.Italian:
                if (ItalianText != string.Empty)
                {
                    text.text = ItalianText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (ItalianFontSize != 0) 
                {
                    text.fontSize = ItalianFontSize;
                }

                break;

            case SystemLanguage.Portuguese:
                if (PortugueseText != string.Empty)
                {
                    text.text = PortugueseText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (PortugueseFontSize != 0) 
                {
                    text.fontSize = PortugueseFontSize;
                }

                break;

            case SystemLanguage.Russian:
                if (RussianText != string.Empty)
                {
                    text.text = RussianText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (RussianFontSize != 0) 
                {
                    text.fontSize = RussianFontSize;
                }

                break;

            case SystemLanguage.Spanish:
                if (SpanishText != string.Empty)
                {
                    text.text = SpanishText;
                }
                else
                {
                    SetEnglish(text);
                    break;
                }

                if (SpanishFontSize != 0) 
                {
                    text.fontSize = SpanishFontSize;
                }

                break;

            // Japanese keeps the text and size set on the component, with no English fallback.
            case SystemLanguage.Japanese:
                break;

            // Any other language, English included, takes the English pair.
            default:
                SetEnglish(text);
                break;
        }
    }

    /// <summary>
    /// Unlike the other languages, EnglishText is assigned with no emptiness check; only a font
    /// size of 0 is skipped.
    /// </summary>
    void SetEnglish(Text text)
    {
        text.text = EnglishText;

        if (EnglishFontSize != 0) 
        {
            text.fontSize = EnglishFontSize;
        }
    }
}
