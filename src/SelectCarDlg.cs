/*
 * Shows one bike at a time from Global.Instance.motos, picked by the index showCar, which starts
 * from the saved LocalDB.selectCar on each Show and wraps around with prev and next. Buy takes the
 * shown bike's price from LocalDB.gold, records the purchase and saves. Start keeps the choice in
 * LocalDB.selectCar, but only for a bought bike, and then asks for the race. BtnOnClick tells the
 * buttons apart by their GameObject name, so each button's name must match one of its cases. After
 * each change, the labels are refreshed from LocalDB.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// 选车界面: browse the bikes, buy one with gold, start the race on a bought one.
/// </summary>
public class SelectCarDlg : BaseUI
{
    private static SelectCarDlg _instance;

    public UILabel motoNameLabel;
    public UILabel priceLabel;
    public UILabel goldLabel;

    /// <summary>
    /// Index of the shown bike, kept in 0..count-1 by the wrapping in BtnOnClick; it can differ
    /// from LocalDB.selectCar until start is pressed.
    /// </summary>
    private int showCar;

    public static SelectCarDlg Instance
    {
        get
        {
            // Before Awake has run, the scene is searched instead, and that search can give null.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SelectCarDlg)) as SelectCarDlg;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public override void Show()
    {
        base.Show();
        showCar = LocalDB.selectCar;
        UpdateMoto();
        UpdateSelectCarDlgGold();
    }

    public void BtnOnClick(GameObject obj)
    {
        IFacade facadeInstance = Facade.Instance;
        int motoCount = Global.Instance.motos.Count;
        switch (obj.name)
        {
            case "prev":
                // Adding motoCount before subtracting keeps the result from going negative: with 4
                // bikes, from 0 it gives (0+4-1)%4 = 3.
                showCar = (showCar + motoCount - 1) % motoCount;
                UpdateMoto();
                break;
            case "next":
                // With 4 bikes, from 3 it gives (3+1)%4 = 0.
                showCar = (showCar + 1) % motoCount;
                UpdateMoto();
                break;
            case "buy":
                // A bike already bought is never charged again.
                if (LocalDB.isPurchased(showCar))
                {
                    break;
                }
                // Short of gold nothing is paid: the not-enough-gold dialog offers a reward ad.
                if (LocalDB.gold < Global.Instance.motos[showCar].price)
                {
                    facadeInstance.SendNotification(Notifications.SHOW_NOT_ENOUGH_GOLD, gameObject);
                    break;
                }
                LocalDB.gold -= Global.Instance.motos[showCar].price;
                LocalDB.purchase(showCar);
                LocalDB.save();
                UpdateMoto();
                UpdateSelectCarDlgGold();
                break;
            case "start":
                // No bike starts unbought.
                if (!LocalDB.isPurchased(showCar))
                {
                    facadeInstance.SendNotification(Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED, gameObject);
                    break;
                }
                // The choice reaches disk through the LOAD_GAME handler in UIMediator, which calls
                // LocalDB.save.
                LocalDB.selectCar = showCar;
                facadeInstance.SendNotification(Notifications.LOAD_GAME);
                break;
            case "back":
                // The main menu is shown only through SHOW_MAIN, after this dialog has hidden
                // itself.
                Hide();
                facadeInstance.SendNotification(Notifications.SHOW_MAIN);
                break;
        }
    }

    public void UpdateSelectCarDlgGold()
    {
        goldLabel.text = LocalDB.gold.ToString();
    }

    private void UpdateMoto()
    {
        Global.Moto moto = Global.Instance.motos[showCar];
        motoNameLabel.text = moto.name;
        // A bought bike shows "Bought" in place of its price.
        priceLabel.text = LocalDB.isPurchased(showCar) ? "Bought" : moto.price.ToString();
    }
}
