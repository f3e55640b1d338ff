/*
 * Moves one letter key between the keypad and the answer slots, with GameController.characters as
 * the shared board where '$' marks an empty slot. A tap sends the key to the lowest empty slot,
 * writes the first character of its label there and asks GameController to check the solution. A
 * second tap sends it back and writes '$' again. moveObjectToSlot places the key in a given slot
 * and disables its button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class KeyPadButton : MonoBehaviour
{
    Vector2 originalPosition;
    public bool isMoved;
    /// <summary>
    /// -1 means the key is not in any slot.
    /// </summary>
    public int slotID = -1;

    void Start()
    {
        GameController.onclear += onLevelClear;
    }
    void OnDestroy()
    {
        GameController.onclear -= onLevelClear;
    }
    void onLevelClear()
    {
    }

    public void buttonPressed()
    {
        int freeSlot = getFreeSlot();
        AudioManager.instance.playTap();
        if (isMoved)
        {
            if (slotID >= 0)
            {
                isMoved = false;
                transform.DOScale(new Vector3(1, 1, 1), 1f);
                transform.DOMove(originalPosition, 0.25f, false);
                // Restoring '$' lets getFreeSlot hand this slot to the next key. The solution is
                // not rechecked on removal.
                GameController.instance.characters[slotID] = '$';
                slotID = -1;
            }
        }
        else
        {
            if (freeSlot >= 0)
            {
                isMoved = true;
                // Saved so a later tap can animate the key back to the keypad.
                originalPosition = transform.position;
                transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f);
                transform.DOMove(GameController.instance.wordsObjects[freeSlot].transform.position, 0.25f, false);
                GameController.instance.characters[freeSlot] = GetComponentInChildren<Text>().text[0];
                slotID = freeSlot;
                GameController.instance.checkSolution();
            }
        }
    }

    /// <summary>
    /// Returns the first index still holding '$', or -1 when every slot is filled. For example,
    /// ['A','$','$'] gives 1.
    /// </summary>
    int getFreeSlot()
    {
        for (int i = 0; i < GameController.instance.characters.Count; i++)
        {
            if (GameController.instance.characters[i] == '$')
            {
                return i;
            }
        }
        return -1;
    }


    /// <summary>
    /// Unlike buttonPressed, this does not check that the slot is empty. It also disables the
    /// button, so the player cannot tap the key back.
    /// </summary>
    public void moveObjectToSlot(int slot)
    {
        originalPosition = transform.position;
        transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f);
        transform.DOMove(GameController.instance.wordsObjects[slot].transform.position, 0.25f, false);
        GameController.instance.characters[slot] = GetComponentInChildren<Text>().text[0];
        slotID = slot;
        GameController.instance.checkSolution();
        gameObject.GetComponent<Button>().interactable = false;
        isMoved = true;
    }
}
