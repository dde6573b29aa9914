/*
 * Localizes a UI Text on start. It picks a language, swaps in a Chinese font for the Chinese
 * variants and fills the text from Translations by ID. It then sets the font size, and optionally
 * the position, for desktop or mobile using Overlord's platform flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslatedText : MonoBehaviour {

  public string ID;
  public int fontSizeDesktop;
  public int fontSizeMobile;
  public bool variablePosition;
  public Vector2 posDesktop;
  public Vector2 posMobile;

  public bool forceLanguage;
  public SystemLanguage languageToTest;

  private Font chineseFont;

  void Start () {
    SystemLanguage language = (forceLanguage ? languageToTest : Application.systemLanguage);
    // The global override in Overlord wins over this component's own forced language, which in
    // turn wins over the system language.
    language = (Overlord.Instance.forceLanguageGlobally ? Overlord.Instance.languageToTest : language);

    if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional){
      chineseFont = Resources.Load<Font>("Fonts/CalrodexBC");
      this.GetComponent<Text>().font = chineseFont;
    }
    // An empty ID leaves the text already set in the scene unchanged.
    if (ID != string.Empty) {
      this.GetComponent<Text>().text = Translations.GetTextByID(ID, language);
    }
    this.GetComponent<Text>().fontSize = (Overlord.Instance.isDesktop ? fontSizeDesktop : fontSizeMobile);
    if (variablePosition){
      if (Overlord.Instance.isDesktop)
				GetComponent<Text>().rectTransform.SetLocalPositionXY(posDesktop.x, posDesktop.y);
      else
				GetComponent<Text>().rectTransform.SetLocalPositionXY(posMobile.x, posMobile.y);
    }

  }

}
