/*
 * Keeps the game scene's UI in step with shared state. The static instance is set in Awake. Start
 * shows the cross-promotion button if an ad already exists or when one arrives later, hides the
 * help panel, ends the scene transition and keeps the gold coin label updated through the
 * coin-change event. OnDestroy removes both event handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TQLib;

public class GameSceneUiController : MonoBehaviour
{
    public Image logoImage;
    public GameObject helpPanel;
    public GameObject praiseUser;
    public RectTransform keypadHolder;
    public GameObject jumbleLetterBtn;
    public GameObject wordsHolder;
    public GameObject spaceCharacter;
    public GameObject escapeCharacters;
    public GameObject punctuations;
    public GameObject wordButtonPrefab;
    public GameObject freeGame;
    public GameObject LevelClearedBottomPanel;
    public Text goldCoinsCount;
    public Text helpText;
    public Text category;
    public Image indicator;

    public static GameSceneUiController instance { get; private set; }

    void Awake()
    {
        // Each Awake overwrites this, so the most recently awakened controller is the one other
        // code reaches.
        instance = this;
    }

    public void onAdReceived()
    {
        freeGame.SetActive(true);
        // Reads Ads[0] directly, so this must only run once at least one ad is in the list.
        freeGame.GetComponentInChildren<Text>().text = TQLib.TQ_CrossAdManager.instance.Ads[0].ButtonTitle;
    }

    void Start()
    {
        TQLib.TQ_CrossAdManager.OnAdReceived += onAdReceived;
        // The handler is subscribed first and this check covers ads that arrived before Start,
        // which would otherwise never show the button.
        if (TQLib.TQ_CrossAdManager.instance.Ads.Count > 0)
        {
            onAdReceived();
        }

        helpPanel.SetActive(false);
        nonDestruct.instance.HideTransition();
        goldCoinsCount.text = dataManager.CoinsCount.ToString();
        nonDestruct.OnChangeCoins += HandleOnChangeCoins;
    }

    void HandleOnChangeCoins()
    {
        goldCoinsCount.text = dataManager.CoinsCount.ToString();
    }

    /// <summary>
    /// Unsubscribes so the static events stop calling into a destroyed controller.
    /// </summary>
    void OnDestroy()
    {
        nonDestruct.OnChangeCoins -= HandleOnChangeCoins;
        TQLib.TQ_CrossAdManager.OnAdReceived -= onAdReceived;
    }

    public void openStore()
    {
        nonDestruct.instance.showStorePage();
    }

}
