using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TQLib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one level of the letter-guessing puzzle in the game scene: builds the answer slots and
/// keypad from the selected level's data, tracks what the player has placed, checks the answer and
/// handles the paid hints. Other scripts reach it through the static instance.
/// </summary>
public class GameController : MonoBehaviour {
    /// <summary>
    /// Signature of the onclear event, which only previousLevel raises.
    /// </summary>
    public delegate void levelClearAction();

    private List<string> currentLevelPack;

    /// <summary>
    /// Hint flags stop a hint from being bought twice in one level. They start false again whenever
    /// the "game" scene is reloaded for another level.
    /// </summary>
    private bool helpReveled;
    private bool magicWandUsed;
    private bool wordbombused;

    /// <summary>
    /// One object per character of the correct word, in the same order as characters.
    /// </summary>
    public List<GameObject> wordsObjects;
    /// <summary>
    /// Start does not allocate this list, so it must already exist before loadNewLevel adds the
    /// keypad buttons to it.
    /// </summary>
    public List<GameObject> keypadObjects;
    /// <summary>
    /// One entry per position of the correct word. '$' marks an empty letter slot, and space,
    /// apostrophe and hyphen positions hold that character itself. For "AB-C" it starts as
    /// ['$','$','-','$'].
    /// </summary>
    public List<char> characters;

    private int level = 1;
    public static event levelClearAction onclear;

    /// <summary>
    /// Set in Awake, so other scripts can use it from their own Start.
    /// </summary>
    public static GameController instance { get; private set; }

    #region initialisation

    // Use this for initialization
    private void Start() {
        // Both lists are replaced before loadNewLevel fills them, so slot indices begin at 0.
        wordsObjects = new List<GameObject>();
        characters = new List<char>();

        loadNewLevel();
    }

    private void Awake() {
        instance = this;
    }

    #endregion initialisation

    #region game mechanics

    private void loadNewLevel() {
        // The logo is loaded through Resources from a path made of the pack number and the level's
        // file name. If no sprite is found, the method returns before creating any slots or keypad
        // buttons, and characters stays empty.
        string path = "Levels/" + saveManager.currentSelectedPack + "/" + dataManager.levelData[saveManager.selectedLevel].fileName;
        Sprite sp = Resources.Load<Sprite>(path);

        if (sp == null) {
            Debug.LogError("File not found");
            return;
        }

        GameSceneUiController.instance.logoImage.sprite = sp;
        GameObject tempObj;

        //instantiating in word the buttons
        string correctWord = dataManager.levelData[saveManager.selectedLevel].correctString;

        for (int i = 0; i < correctWord.Length; i++) {
            // Separator characters get a fixed slot that shows the character and counts as already
            // filled. Every other position gets an empty button slot.
            if (correctWord[i] == ' ' || correctWord[i] == '\'' || correctWord[i] == '-') {
                tempObj = Instantiate(GameSceneUiController.instance.spaceCharacter);
                tempObj.GetComponentInChildren<Text>().text = correctWord[i].ToString();
                characters.Add(correctWord[i]);
            }
            else {
                tempObj = Instantiate(GameSceneUiController.instance.wordButtonPrefab);
                characters.Add('$');
            }

            tempObj.transform.SetParent(GameSceneUiController.instance.wordsHolder.transform, false);
            wordsObjects.Add(tempObj);
        }

        //instantiate the keypad bottons

        for (int i = 0; i < dataManager.levelData[saveManager.selectedLevel].letters.Count; i++) {
            tempObj = Instantiate(GameSceneUiController.instance.jumbleLetterBtn);
            tempObj.transform.SetParent(GameSceneUiController.instance.keypadHolder.transform, false);

            // Keypad labels are upper-cased. Later lookups (revealLetter, removeExtraLetter)
            // compare these labels with upper-cased letters of the answer.
            tempObj.GetComponentInChildren<Text>().text = dataManager.levelData[saveManager.selectedLevel].letters[i].ToString().ToUpper();
            keypadObjects.Add(tempObj);
        }

        GameSceneUiController.instance.wordsHolder.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);

        // Every branch here sets 40x40, so the letter count does not change the cell size.
        if (dataManager.levelData[saveManager.selectedLevel].letters.Count > 14) {
            GameSceneUiController.instance.keypadHolder.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
            GameSceneUiController.instance.wordsHolder.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
        }
        else if (dataManager.levelData[saveManager.selectedLevel].letters.Count < 8) {
            GameSceneUiController.instance.keypadHolder.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
            GameSceneUiController.instance.wordsHolder.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
        }

        GameSceneUiController.instance.helpText.text = dataManager.levelData[saveManager.selectedLevel].helpString;
        GameSceneUiController.instance.category.text = dataManager.levelData[saveManager.selectedLevel].category;

        // The keypad grid is switched off half a second after setup. By then the layout has placed
        // the buttons, and turning it off leaves them at those positions.
        Invoke("removeGridLayout", 0.5f);
    }

    private void removeGridLayout() {
        GameSceneUiController.instance.keypadHolder.GetComponent<GridLayoutGroup>().enabled = false;
    }

    /// <summary>
    /// Does nothing until no '$' remains. The comparison ignores case.
    /// </summary>
    public void checkSolution() {
        string enteredString = string.Empty;
        bool completedSolution = false;

        if (!characters.Contains('$')) {
            completedSolution = true;
        }

        for (int i = 0; i < characters.Count; i++) {
            enteredString += characters[i].ToString();
        }

        if (completedSolution) {
            if (enteredString.ToLower() == dataManager.levelData[saveManager.selectedLevel].correctString.ToLower()) {
                // The pack number is 1-based, hence the -1. The word is stored upper-case and only
                // once, so replaying a cleared level adds nothing.
                if (!dataManager.levelPack[saveManager.currentSelectedPack - 1].cleared.Contains(enteredString.ToUpper())) {
                    dataManager.levelPack[saveManager.currentSelectedPack - 1].cleared.Add(enteredString.ToUpper());
                }

                Invoke("showGameOverPanel", 0.7f);
            }
            else {
                // On a wrong answer the indicator turns red at zero alpha. It flashes at 0.4 s,
                // and at 0.8 s, when the flashing ends, the last letter is taken back.
                GameSceneUiController.instance.indicator.DOFade(0, 0);
                GameSceneUiController.instance.indicator.color = Color.red;
                Invoke("delayBleeps", 0.4f);
                Invoke("removeLastLetter", 0.8f);
            }
        }
    }

    private void removeLastLetter() {
        for (int i = 0; i < keypadObjects.Count; i++) {
            // The last slot index is the answer length minus one. For a 5-letter word, the button
            // with slotID 4 is pressed, and only if it is still interactable.
            if (keypadObjects[i].GetComponent<KeyPadButton>().slotID == dataManager.levelData[saveManager.selectedLevel].correctString.Length - 1) {
                if (keypadObjects[i].GetComponent<Button>().interactable) {
                    keypadObjects[i].GetComponent<KeyPadButton>().buttonPressed();
                }
            }
        }
    }

    public void showHint() {
        // The tap sound plays even when the hint was already bought.
        AudioManager.instance.playTap();

        if (helpReveled) {
            return;
        }

        // If the coins can't be debited, the store opens and the hint stays locked.
        if (!nonDestruct.instance.DebitCoins(dataManager.RevelHelpCost)) {
            Debug.Log("Not enough coins");

            nonDestruct.instance.showStorePage();

            return;
        }

        GameSceneUiController.instance.helpPanel.SetActive(true);

        helpReveled = true;
    }

    private void delayBleeps() {
        AudioManager.instance.playBuzz();

        // Each loop fades to 0.5 and back to 0 at 0.1 s per step. Four loops give 0.8 s of
        // flashing, matching the removeLastLetter delay.
        var flashSeq = DOTween.Sequence();
        flashSeq.Append(GameSceneUiController.instance.indicator.DOFade(0.5f, 0.1f));
        flashSeq.Append(GameSceneUiController.instance.indicator.DOFade(0.0f, 0.1f));
        flashSeq.SetLoops(4);
    }

    public void showGameOverPanel() {
        AudioManager.instance.playWin();

        // Saves before the panel opens, so the cleared entry added in checkSolution is stored.
        dataManager.Save();

        levelClearedManager.instance.showGameOverPanel(dataManager.levelData[saveManager.selectedLevel].correctString.ToUpper());
    }

    public void goBack() {
        AudioManager.instance.playTap();

        nonDestruct.instance.ShowTransition();

        // The 0.4 s delay lets the transition start before the "levels" scene loads.
        Invoke("loadLevelDelay", 0.4f);
    }

    private void loadLevelDelay() {
        Application.LoadLevelAsync("levels");
    }

    public void loadNext() {
        AudioManager.instance.playTap();

        if (saveManager.currentSelectedPack >= 2) {
            nonDestruct.instance.showRateUsPanel();
        }
        // The index is incremented before the bounds check. With 10 levels, moving on from index 9
        // gives 10, which fails the check, so the player goes back to the level list.
        saveManager.selectedLevel++;

        if (saveManager.selectedLevel < dataManager.levelData.Count) {
            Application.LoadLevel("game");
        }
        else {
            goBack();
        }
    }

    public void previousLevel() {
        AudioManager.instance.playTap();

        saveManager.selectedLevel--;

        // Raised before the scene change, and whether or not a previous level exists.
        if (onclear != null) {
            onclear();
        }

        // Stepping back from level 0 gives -1, which returns to the level list.
        if (saveManager.selectedLevel >= 0) {
            Application.LoadLevel("game");
        }
        else {
            goBack();
        }
    }

    /// <summary>
    /// Separator slots always match, because characters holds the same character the answer does.
    /// For each wrong filled slot, every keypad button whose slotID equals that index is pressed.
    /// </summary>
    private void removeIncorrectLetter() {
        AudioManager.instance.playTap();

        for (int i = 0; i < characters.Count; i++) {
            if (characters[i] != '$') {
                if (characters[i].ToString().ToUpper() != dataManager.levelData[saveManager.selectedLevel].correctString[i].ToString().ToUpper()) {
                    for (int j = 0; j < keypadObjects.Count; j++) {
                        if (keypadObjects[j].GetComponent<KeyPadButton>().slotID == i) {
                            keypadObjects[j].GetComponent<KeyPadButton>().buttonPressed();
                        }
                    }
                }
            }
        }
    }

    public void showALetter() {
        AudioManager.instance.playTap();


        if (!nonDestruct.instance.DebitCoins(dataManager.RevealLetterCost)) {
            Debug.Log("Not enough coins");

            nonDestruct.instance.showStorePage();

            return;
        }

        revealLetter();
    }

    public void revealLetter() {
        // Wrong letters are cleared first, so freed slots can be picked as targets.
        removeIncorrectLetter();

        List<int> availableSlotData = new List<int>();

        string str = string.Empty;
        for (int i = 0; i < characters.Count; i++) {
            if (characters[i] == '$') {
                // str only feeds the debug log.
                str += i;
                availableSlotData.Add(i);
            }   
        }
        if (availableSlotData.Count == 0) {
            return;
        }

        int slotID = availableSlotData[UnityEngine.Random.Range(0, availableSlotData.Count)];
        Debug.Log("selected slot" + slotID + " from slots " + str);

        char letter = dataManager.levelData[saveManager.selectedLevel].correctString[slotID];//corrent word

        for (int i = 0; i < keypadObjects.Count; i++) {
            // The first matching unmoved keypad button goes to the slot. If none matches, the slot
            // stays empty and the coins are not returned.
            if (keypadObjects[i].GetComponentInChildren<Text>().text == letter.ToString().ToUpper()) {
                if (!keypadObjects[i].GetComponent<KeyPadButton>().isMoved) {
                    keypadObjects[i].GetComponent<KeyPadButton>().moveObjectToSlot(slotID);
                    return;
                }
            }
        }
    }

    public void removeExtraLetter() {
        AudioManager.instance.playTap();

        // The check comes before the debit, so a second use costs nothing.
        if (wordbombused) {
            return;
        }

        if (!nonDestruct.instance.DebitCoins(dataManager.RemoveUnwantendLettersCost)) {
            Debug.Log("Not enough coins");

            nonDestruct.instance.showStorePage();

            return;
        }

        List<int> ids = new List<int>();
        List<GameObject> tempKeyButtons = new List<GameObject>();
        string str = string.Empty;

        string correctWord = dataManager.levelData[saveManager.selectedLevel].correctString;

        // Greedy matching: each letter of the answer claims the first unclaimed button with the
        // same label. For answer "TOT" and keypad T,A,O,T,X, ids becomes 0,2,3, and A and X are
        // removed.
        for (int i = 0; i < correctWord.Length; i++) {
            for (int j = 0; j < keypadObjects.Count; j++) {
                if (ids.Contains(j)) {
                    continue;
                }

                if (keypadObjects[j].GetComponentInChildren<Text>().text == correctWord[i].ToString().ToUpper()) {
                    ids.Add(j);
                    str += " " + j;
                    break;
                }
            }
        }

        for (int i = 0; i < keypadObjects.Count; i++) {
            if (!ids.Contains(i)) {
                // A removed button sitting in a slot frees that slot by resetting it to '$'.
                if (keypadObjects[i].GetComponent<KeyPadButton>().slotID >= 0) {
                    characters[keypadObjects[i].GetComponent<KeyPadButton>().slotID] = '$';
                }

                keypadObjects[i].SetActive(false);
            }
            else {
                tempKeyButtons.Add(keypadObjects[i]);
            }
        }

        keypadObjects.Clear();
        // Only the kept buttons stay in the list, so later hint loops never touch the hidden ones.
        keypadObjects = tempKeyButtons;

        wordbombused = true;
    }

    public void fullReveal() {
        // Unlike showHint, a second use plays no tap sound.
        if (magicWandUsed) {
            return;
        }

        AudioManager.instance.playTap();

        if (nonDestruct.instance.DebitCoins(dataManager.RevelWordCost)) {
            StartCoroutine(showLetter());
            // The flag is set only after a successful debit, so a failed purchase can be retried.
            magicWandUsed = true;
        }
        else {
            Debug.Log("Not enough coins");

            nonDestruct.instance.showStorePage();
        }
    }

    private IEnumerator showLetter() {
        yield return new WaitForSeconds(0.3f);
        // Runs once per position, separator slots included. revealLetter returns early once no '$'
        // is left, so the extra passes do nothing. The 0.1 s gap spaces out each letter's move.
        for (int i = 0; i < characters.Count; i++) {
            Debug.Log("reveling letter" + i);
            revealLetter();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void freeGame() {
        // Opens the store link through the cross-promotion manager.
        TQ_CrossAdManager.instance.openStoreLink();
    }

    public void askFriend() {
        // Hands sharing off to the persistent nonDestruct object.
        nonDestruct.instance.share();
    }

    #endregion game mechanics
}
