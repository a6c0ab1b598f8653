/*
 * Runs an Android in-app store screen that sells in-game currency. Start hooks five billing
 * events, and Init asks the billing plugin to start, shows a waiting message and moves the list
 * out of view. The billing-supported event then either reveals the list or shows an error. Each
 * Buy method starts a purchase and opens a progress dialog, which the success, cancel or failure
 * event closes. On success, a fixed currency amount chosen by product id is added to the player's
 * total.
 */
using UnityEngine;
using System.Collections.Generic;


public class HatListItemManager : MonoBehaviour
{
    public UIScrollList lootList;
    public SpriteText storeText;
    public SpriteText[] prices;

    private static Dictionary<string, int> js;

    /// <summary>
    /// Local position that parks the list out of view, 20 units below onPos on y; the two positions
    /// differ only in y.
    /// </summary>
    Vector3 disabledPos = new Vector3( -4f, -20f, 2f );
    Vector3 onPos = new Vector3( -4f, 0f, 2f );

    #region MonoBehaviour

    /// <summary>
    /// Handlers are attached here and detached in OnDisable, so the static events stop calling this
    /// object once it is disabled.
    /// </summary>
    private void Start()
    {
        HatManager.Init();
        IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
        IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
        IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;

    }

    /// <summary>
    /// Leaves the list hidden and the waiting text shown until billingSupportedEvent decides which
    /// of the two to display.
    /// </summary>
    public void Init()
    {
        Debug.Log( "Store Init" );
        IABAndroid.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
        storeText.Text = "Contacting Store...";
        HideLoot();
    }


    void OnDisable()
    {
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
        IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
        IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;

    }

    #endregion
    public void HideLoot()
    {
        lootList.transform.localPosition = disabledPos;
    }
    public void ShowLoot()
    {
        storeText.Text = string.Empty;
        // Resets the scroll so the list opens at its start each time it is shown.
        lootList.ScrollPosition = 0f;
        lootList.transform.localPosition = onPos;
    }

    public void ShowLootAfterDelay()
    {
        ShowLoot();
    }

    public void Buy1()
    {
        IABAndroid.purchaseProduct( "ssbj01iap1" );
        EtceteraAndroid.showProgressDialog( "Purchasing.", "This may take a minute or two..." );
    }

    public void Buy2()
    {
        IABAndroid.purchaseProduct( "ssbj01iap21" );
        EtceteraAndroid.showProgressDialog( "Purchasing.", "This may take a minute or two..." );
    }
    public void Buy3()
    {
        IABAndroid.purchaseProduct( "ssbj01iap31" );
        EtceteraAndroid.showProgressDialog( "Purchasing.", "This may take a minute or two..." );
    }
    public void Buy4()
    {
        IABAndroid.purchaseProduct( "ssbj01iap4" );
        EtceteraAndroid.showProgressDialog( "Purchasing.", "This may take a minute or two..." );
    }


    public void Buy5()
    {
        IABAndroid.purchaseProduct( "ssbj01iap5" );
        EtceteraAndroid.showProgressDialog( "Purchasing.", "This may take a minute or two..." );
    }

    /// <summary>
    /// Reads the stored total and writes it back with the amount added, so a credit of 50000 on a
    /// balance of 1000 stores 51000.
    /// </summary>
    private void AddLoot( int amount )
    {
        GameStats.SetCurrency( GameStats.GetCurrency() + amount );
    }




    #region Store Events


    /// <summary>
    /// Closes any open progress dialog, then shows either the list or the unavailable message in
    /// storeText.
    /// </summary>
    private void billingSupportedEvent( bool isSupported )
    {
        Debug.Log( "billingSupportedEvent: " + isSupported );
        EtceteraAndroid.hideProgressDialog();

        if ( isSupported )
        {
            ShowLoot();
        }
        else
        {
            storeText.Text = "Store unavailable...\nCheck internet connection and\nApp Store credentials.";
        }
    }


    /// <summary>
    /// Only logs the data; it changes no currency or UI.
    /// </summary>
    private void purchaseSignatureVerifiedEvent( string signedData, string signature )
    {
        Debug.Log( "purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature );
    }


    private void purchaseSucceededEvent( string productId )
    {
        Debug.Log( "purchaseSucceededEvent: " + productId );
        EtceteraAndroid.hideProgressDialog();
        EtceteraAndroid.showAlert( "Complete", "Your purchase is complete, thank you.", "Thanks" );
        // An id that matches no case still gets the completion alert above but adds no currency.
        switch ( productId )
        {
            case "ssbj01iap1":
                AddLoot( 50000 );
                break;
            case "ssbj01iap21":
                AddLoot( 150000 );
                break;
            case "ssbj01iap31":
                AddLoot( 650000 );
                break;
            case "ssbj01iap4":
                AddLoot( 1500000 );
                break;
            case "ssbj01iap5":
                AddLoot( 999999999 );
                break;
        }



    }

    /// <summary>
    /// Closes the dialog opened by a Buy method and adds no currency.
    /// </summary>
    private void purchaseCancelledEvent( string productId )
    {
        Debug.Log( "purchaseCancelledEvent: " + productId );
        EtceteraAndroid.hideProgressDialog();
        EtceteraAndroid.showAlert( "Cancelled", "Your purchase has been cancelled.", "Thanks" );
    }


    /// <summary>
    /// Behaves like cancellation apart from the alert text.
    /// </summary>
    private void purchaseFailedEvent( string productId )
    {
        Debug.Log( "purchaseFailedEvent: " + productId );
        EtceteraAndroid.hideProgressDialog();
        EtceteraAndroid.showAlert( "Incomplete", "Your purchase could not be completed at this time, sorry.", "Thanks" );
    }


    #endregion
}
