/*
 * Shop panel where three priced upgrades are bought from a currency display. Start wires the four
 * buttons, each buy goes through Upgrade, and closing hides the panel and raises
 * OnUpgradeCompllete. Prices are redrawn whenever the panel is enabled.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class SantaShop : MonoBehaviour
{
    public Transform boostBtn;
    public Transform fuelBtn;
    public Transform cannonBtn;
    public Transform CloseButton;
    public ObjectSequenceNumberDisplay Currency;
    public ObjectSequenceNumberDisplay BoostNumber;
    public ObjectSequenceNumberDisplay FuelNumber;
    public ObjectSequenceNumberDisplay CannonNumber;
    public ScalingBar boostBar;
    public ScalingBar fuelBar;
    public ScalingBar cannonBar;
    public int boostPrice;
    public int fuelPrice;
    public int cannonPrice;

    public event UnityAction OnUpgradeCompllete;
    public event UnityAction ButtonClickEvent;

    void Start()
    {
        boostBtn.gameObject.AddComponent<MouseEventSystem>().MouseEvent += onBoostButtonClick;
        fuelBtn.gameObject.AddComponent<MouseEventSystem>().MouseEvent += onFuelButtonClick;
        cannonBtn.gameObject.AddComponent<MouseEventSystem>().MouseEvent += onCannonButtonClick;
        CloseButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnCloseButtonClick;
    }

    /// <summary>
    /// Each button handler acts only on MOUSE_UP.
    /// </summary>
    private void OnCloseButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP)
        {
            gameObject.SetActive(false);
            OnUpgradeCompllete?.Invoke();
        }
    }

    private void onCannonButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP)
        {
            Upgrade(cannonBar, cannonPrice);
        }
    }

    private void onFuelButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP)
        {
            Upgrade(fuelBar, fuelPrice);
        }
    }

    private void onBoostButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP)
        {
            Upgrade(boostBar, boostPrice);
        }
    }

    private void Upgrade(ScalingBar bar, int price)
    {
        // Fires on every buy press, even when nothing ends up bought.
        ButtonClickEvent?.Invoke();
        // A bar at 100 or more accepts no further buys.
        if (bar.precentage >= 100)
        {
            return;
        }

        if (Currency.currentNumber >= price)
        {
            // The price is also the percentage gained: price 25 with currency 60 adds 25 to the
            // bar and leaves 35. A bar at 90 reaches 115 and then stops accepting buys.
            bar.precentage +=price;
            if (Currency.currentNumber - price < 0)
            {
                Currency.setNumber(0);
            }
            else
            {
                Currency.currentNumber -= price;
            }
        }
    }
    private void OnEnable()
    {
       
        // Init runs on every enable, so the price labels are set each time the shop is shown.
        Init();
    }

    public void  Init()
    {
        BoostNumber.setNumber(boostPrice);
        FuelNumber.setNumber(fuelPrice);
        CannonNumber.setNumber(cannonPrice);
    }
}
