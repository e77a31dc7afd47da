using UnityEngine;

public class EggRow : MonoBehaviour
{
    public EggGrass[] eggsGrass;

    /// <summary>
    /// Turns the first eggNumber grasses on or off. eggNumber must not exceed eggsGrass.Length.
    /// </summary>
    public void SetEggsActive(bool activ, int eggNumber)
    {
        for (int i = 0; i < eggNumber; i++)
        {
            eggsGrass[i].SetEggActive(activ);
        }
    }

    public void ResetEggs()
    {
        for (int i = 0; i < eggsGrass.Length; i++)
        {
            eggsGrass[i].ResetEgg();
        }
    }
}
