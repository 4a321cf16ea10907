/*
 * Loads interface strings for several languages from one XML text asset and fills the scene's Text
 * labels in the chosen language. Awake first settles the saved language index, then Reader parses
 * every <language> element into a name-to-text dictionary stored in the languages list.
 * AssignmentToValues copies the entries for the chosen index into the public string fields, and
 * AssignmentToTextObj pushes those fields into the labels. The whole chain runs once, from Awake,
 * in that fixed order, and each step depends on the one before it.
 */
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



public class xmlReader : MonoBehaviour {

    /// <summary>
    /// Turns true once the current language's strings are copied, just before the labels are
    /// filled; nothing here resets it.
    /// </summary>
    public bool valuesReady = false;

    [Header("Settings")]
	public TextAsset dictionary;
	/// <summary>
	/// Overwritten from the language's Name element when the file is read, and left null if that
	/// element is absent.
	/// </summary>
	public string languageName;
    /// <summary>
    /// Index into languages, in the order the &lt;language&gt; elements appear in the file. Awake
    /// treats 0 as English and 1 as Russian.
    /// </summary>
    public int currentLanguage;

    /// <summary>
    /// Each field read in AssignmentToValues becomes null when its element is missing from the
    /// chosen language, replacing whatever the Inspector held.
    /// </summary>
    [Header("Values")]
    public string Top;
    public string Grab;
    public string Place;
    public string TapTip;
    public string Settings;
    public string Shop;

    public string Gift;
    public string NextGift;
    public string Earn;
    public string GetLook;
	public string BoxName;
	public string BoxDescription;
	public string AddBonusTip;
	public string TimeShiftDescription;
	public string BombDescription;
    public string GhostDescription;
    public string LifeDescription;
	public string AddBonusButton;
    public string PressQuickly;
    public string lang;
    public string ExtraBonusesTitle;
    public string MainBonusesTitle;
    public string Sound;
    public string AlertMsg;




    /// <summary>
    /// AssignmentToTextObj writes to every one of these labels, so each needs an assigned Text.
    /// </summary>
    [Header("Static text Objects")]
	public Text grabText;
	public Text placeText;
	public Text tapTipText;
	public Text settingsText;
    public Text shopText;

    public Text boxNameText;
    public Text boxDescriptionText;
    public Text addBonusTipText;
    public Text timeShiftDescriptionText;
    public Text bombDescriptionText;
    public Text ghostDescriptionText;
    public Text lifeDescriptionText;
    public Text addBonusButtonText;
    public Text getLookText;
    public Text pressQuicklyText;
    public Text langText;
    public Text earnText;
    public Text extraBonusesTitleText;
    public Text mainBonusesTitleText;
    public Text soundText;

    /// <summary>
    /// Working dictionary for the language being parsed; Reader creates a new instance for each
    /// &lt;language&gt;, so list entries never share one.
    /// </summary>
    Dictionary<string, string> obj;
    /// <summary>
    /// One dictionary per &lt;language&gt; element in document order, so currentLanguage indexes it
    /// directly.
    /// </summary>
    List<Dictionary<string , string >> languages  = new List<Dictionary<string , string >>();
   



    void Awake () {
	


        //Проверяем первый ли запуск игры на текущем девайсе, если да, присваиваем язык девайса и говорим что это выполнено.
        if (!PlayerPrefs.HasKey("CurrentLanguage"))
        {
            // First launch only: an English device gives 0, a Russian one 1, and any other
            // language falls back to 0, so a German device starts in English. The saved key makes
            // later launches skip this choice.
            if (Application.systemLanguage == SystemLanguage.English)
            {
                PlayerPrefs.SetInt("CurrentLanguage", 0);
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                PlayerPrefs.SetInt("CurrentLanguage", 1);
            }
            else { PlayerPrefs.SetInt("CurrentLanguage", 0); }
        }
        // A stored index at or above the number of <language> elements makes
        // languages[currentLanguage] throw.
        currentLanguage = PlayerPrefs.GetInt("CurrentLanguage");


        // Parsing must come after the index is read, because Reader ends by copying that
        // language's strings into the fields.
        Reader();
        
    }
    /// <summary>
    /// Reached only through AssignmentToValues, after the fields hold the chosen language's text.
    /// </summary>
    void AssignmentToTextObj()
    {
        // Назначаем тексты на надписи
        grabText.text = Grab;
        placeText.text = Place;
        tapTipText.text = TapTip;
        settingsText.text = Settings;
        addBonusButtonText.text = AddBonusButton;
        shopText.text = Shop;
        boxNameText.text = BoxName;
        boxDescriptionText.text = BoxDescription;
        addBonusTipText.text = AddBonusTip;
        timeShiftDescriptionText.text = TimeShiftDescription;
        bombDescriptionText.text = BombDescription;
        ghostDescriptionText.text = GhostDescription;
        lifeDescriptionText.text = LifeDescription;
        getLookText.text = GetLook;
        pressQuicklyText.text = PressQuickly;
        earnText.text = Earn;
        extraBonusesTitleText.text = ExtraBonusesTitle;
        mainBonusesTitleText.text = MainBonusesTitle;
        langText.text = lang;
        soundText.text = Sound;
    }

    void FixedUpdate()
    {
        
    }

    void AssignmentToValues() // Назначаем тексты на значения
    {
        // TryGetValue sets its out field to null when the key is missing, so an absent element
        // clears the field rather than keeping an older value.
        languages[currentLanguage].TryGetValue("Name", out languageName);
        languages[currentLanguage].TryGetValue("Grab", out Grab);
        languages[currentLanguage].TryGetValue("Top", out Top);
        languages[currentLanguage].TryGetValue("Place", out Place);
        languages[currentLanguage].TryGetValue("TapTip", out TapTip);
        languages[currentLanguage].TryGetValue("Settings", out Settings);
        languages[currentLanguage].TryGetValue("Shop", out Shop);
        languages[currentLanguage].TryGetValue("Gift", out Gift);
        languages[currentLanguage].TryGetValue("NextGift", out NextGift);
        languages[currentLanguage].TryGetValue("Earn", out Earn);
        languages[currentLanguage].TryGetValue("GetLook", out GetLook);
        languages[currentLanguage].TryGetValue("BoxName", out BoxName);
        languages[currentLanguage].TryGetValue("BoxDescription", out BoxDescription);
        languages[currentLanguage].TryGetValue("AddBonusTip", out AddBonusTip);
        languages[currentLanguage].TryGetValue("TimeShiftDescription", out TimeShiftDescription);
        languages[currentLanguage].TryGetValue("BombDescription", out BombDescription);
        languages[currentLanguage].TryGetValue("GhostDescription", out GhostDescription);
        languages[currentLanguage].TryGetValue("LifeDescription", out LifeDescription);
        languages[currentLanguage].TryGetValue("AddBonusButton", out AddBonusButton);
        languages[currentLanguage].TryGetValue("PressQuickly", out PressQuickly);
        languages[currentLanguage].TryGetValue("ExtraBonusesTitle", out ExtraBonusesTitle);
        languages[currentLanguage].TryGetValue("MainBonusesTitle", out MainBonusesTitle);
        languages[currentLanguage].TryGetValue("Lang", out lang);
        languages[currentLanguage].TryGetValue("Sound", out Sound);
        valuesReady = true;
        AssignmentToTextObj();

    }
    void Reader()
    {
        XmlDocument xmldoc = new XmlDocument();
        // With no resolver, DTDs and external entities referenced by the file are not fetched
        // while loading.
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(dictionary.text);
        // GetElementsByTagName matches <language> elements at any depth and returns them in
        // document order, which decides the index each language gets.
        XmlNodeList document = xmldoc.GetElementsByTagName("language");
        foreach (XmlNode child in document)
        {
           // Non-element children such as comments carry names like #comment, match none of the
           // tests below and are skipped.
           XmlNodeList langs = child.ChildNodes;
            obj = new Dictionary<string, string>();
            foreach (XmlNode lang in langs)
            {
                
                // Only these 24 element names are kept and any other element is ignored; Add
                // throws if one name appears twice in the same <language>. InnerText joins the
                // text of any nested elements.
                if (lang.Name == "Name") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Top") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Grab") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Place") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "TapTip") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Settings") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Shop") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Gift") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "NextGift") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Earn") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "GetLook") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "BoxName") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "BoxDescription") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "AddBonusTip") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "TimeShiftDescription") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "BombDescription") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "GhostDescription") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "LifeDescription") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "AddBonusButton") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "PressQuickly") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Lang") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "ExtraBonusesTitle") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "MainBonusesTitle") { obj.Add(lang.Name, lang.InnerText); }
                if (lang.Name == "Sound") { obj.Add(lang.Name, lang.InnerText); }
            }
            // Added even when no known element was found, so such a language still takes an index
            // slot.
            languages.Add(obj);
        }

        // Runs only after every language is parsed, so any index within the list can be used.
        AssignmentToValues();
    }
}
