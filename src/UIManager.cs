/*
 * Shows bus-game progress. Start zeroes the delivered counter, fills the to-deliver counter from
 * BusGameManager, sets the happiness bar to 100 and makes the GPS button open the GPS panel on
 * click. Other code reports deliveries and happiness changes through the two public methods.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private GPSPanel gpsPanel;
    [SerializeField] private GameObject gpsButton;
    [SerializeField] private ScalingBar happinessBar;
    [SerializeField] private ObjectSequence faceSequence;
    [SerializeField] private ObjectSequenceNumberDisplay deliveredChildsNumber;
    [SerializeField] private ObjectSequenceNumberDisplay toDeliverChildsNumber;
    
    private void Start()
    {
        deliveredChildsNumber.setNumber(0);
        toDeliverChildsNumber.setNumber(BusGameManager.Instance.ChildsToDeliver);
        happinessBar.precentage = 100;
        gpsButton.AddComponent<MouseEventSystem>().MouseEvent += OpenGPSPanel;


    }

    private void OpenGPSPanel(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            gpsPanel.Show();
        }
    }

    public void OnChildsDeliver(int deliveredChilds)
    {
        deliveredChildsNumber.setNumber(deliveredChilds);
    }

    public void OnHappinessChange()
    {

        happinessBar.precentage = BusGameManager.Instance.Happiness;

        // Face index 1 below 50 happiness, so 49 gives 1, and 0 from 50 up.
        faceSequence.setCurrentChildIndex(happinessBar.precentage < 50 ? 1 : 0);
    }
}
