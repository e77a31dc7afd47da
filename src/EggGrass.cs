/*
 * Controls one egg slot. A selection hover is toggled by clicks, and the egg sequence is either
 * reset to child 0 or set to a random entry from goodIndexes or badIndexes to show the round's
 * result.
 */
using EduUtils.Visual;
using UnityEngine;
using EduUtils.GameUtil;

public class EggGrass : MonoBehaviour
{
    public ObjectSequence egg;
    public GameObject eggHover;

    public bool isSelected;

    public int[] goodIndexes;
    public int[] badIndexes;

    public void SetEggActive(bool active)
    {
        this.egg.gameObject.SetActive(active);
    }

    public void SetEggHoverActive(bool active)
    {
        eggHover.SetActive(active);
    }

    public bool SetEggHoverOnClick()
    {
        // The toggle reads the hover's activeInHierarchy, so isSelected follows the hover. If a
        // parent is inactive, the click counts as a select.
        if (eggHover.activeInHierarchy)
        {
            eggHover.SetActive(false);
            isSelected = false;
        }
        else
        {
            eggHover.SetActive(true);
            isSelected = true;
        }
        return isSelected;
    }

    public void ResetEgg()
    {
        egg.setCurrentChildIndex(0);
        egg.gameObject.SetActive(false);
        eggHover.SetActive(false);
        isSelected = false;
    }

    public void SetEggSequence(bool good)
    {
        Randomizer random;
        if (good)
        {
            // The Randomizer's result indexes into goodIndexes, so the egg shows one of the child
            // indexes listed there; badIndexes works the same way.
            random = new Randomizer(goodIndexes);
            egg.setCurrentChildIndex(goodIndexes[random.getRandom()]);
        }
        else
        {
            random = new Randomizer(badIndexes);
            egg.setCurrentChildIndex(badIndexes[random.getRandom()]);
        }
    }
}
