/*
 * Runs in-app purchases through the Google Play billing plugin and confirms each one with the game
 * server before it is consumed. Initialize hooks the plugin events and starts the plugin, and only
 * a billing-supported event enables the module. ExecuteCheckPayments queries the store for the
 * cash-table products: owned purchases go into a queue, and prices go to CheckPaymentsCallback.
 * RequestBilling asks the server for a billing page and then starts the store purchase, and a
 * successful purchase is added to the queue. Update sends the head of the queue to the server one
 * purchase at a time. Once the queue is empty, it reports the total change in balls through
 * PaymentCallback.
 */
using System;
using System.Collections.Generic;

using Prime31;
using ST;

public class Payment_Module: SingletoneMonobehaviour<Payment_Module>
{
	const float RETRY_SECONDS_MIN = 1f;
	const float RETRY_SECONDS_MAX = 10f;
	/// <summary>
	/// Gets the net change in golden balls once every queued purchase has been checked, and Update
	/// does nothing while this is null.
	/// </summary>
	private Action<int>		mPaymentCallback;

	public Action<int> PaymentCallback
	{
		get { return mPaymentCallback; }
		set
		{
			ST.DebugLog.Debug( "PaymentModule::PaymentCallback called." );
			ST.DebugLog.Debug( "value = {0}",              value );
			mPaymentCallback = value;
		}
	}

	public Action<List<payment>>		CheckPaymentsCallback;

	/// <summary>
	/// Holds the store prices from the last inventory query, keyed by product id; SendPartytrack
	/// reads it.
	/// </summary>
	Dictionary<string, payment>		mPayments			= new Dictionary<string, payment>();
	/// <summary>
	/// Holds store purchases that still await a server check. The head is the only one in flight,
	/// and it leaves the queue only when Consume matches its product id.
	/// </summary>
	Queue<GooglePurchase>			mPurchases			= new Queue<GooglePurchase>();
	/// <summary>
	/// Set by the billing-supported and billing-not-supported events; while false, no purchase or
	/// check goes out.
	/// </summary>
	bool							mIs					= false;
	bool							mIsCheckPayments	= false;
	/// <summary>
	/// True while a checkBillingPage request or its error popup is pending, which stops Update from
	/// sending the next check.
	/// </summary>
	bool							mIsCheckBilling		= false;
	/// <summary>
	/// Set after any server check reply so that Update fires PaymentCallback once the queue drains,
	/// even if the total is zero.
	/// </summary>
	bool							mIsCheckBillinged	= false;
	/// <summary>
	/// Sums the ball changes over one drain of the queue and is reset after PaymentCallback is
	/// invoked.
	/// </summary>
	int								mConsumeCount		= 0;

	/// <summary>
	/// Together these hold a random back-off; Update compares realtimeSinceStartup against the
	/// start time.
	/// </summary>
	float							mWaitStartTime		= 0;
	float							mWaitSeconds		= 0;

	public bool Is()
	{
		return mIs;
	}

	public bool IsCheckPayments()
	{
		return mIsCheckPayments;
	}

	public int GetPurchaseCount()
	{
		return mPurchases.Count;
	}

	public bool IsWaiting()
	{
		return mWaitSeconds > 0f;
	}

	/// <summary>
	/// Clears the ready flag, then asks the store about every pid_aos in the cash table. Either
	/// inventory handler sets the flag again, and if billing is unavailable the failure handler
	/// runs at once with an empty price list.
	/// </summary>
	public void ExecuteCheckPayments()
	{
		ST.DebugLog.Debug( "Payment_Module::ExecuteCheckPayments() called." );
		mIsCheckPayments = false;

		List<string>	aIDs = new List<string>();

		foreach( static_cash_item aCash in Singletone<DataTableManager>.Instance.cash_table_DataTable.List )
		{
			ST.DebugLog.Debug( "aCash.pid_aos = {0}", aCash.pid_aos );
			aIDs.Add( aCash.pid_aos );
		}

		if( mIs == true )
			GoogleIAB.queryInventory( aIDs.ToArray() );
		else
			OnQueryInventoryFailed( "payments is unavalable." );
	}

	/// <summary>
	/// Sends the cash id with the price and currency shown in the store. The server reply reaches
	/// OnRequestBilling, which starts the actual store purchase.
	/// </summary>
	public void RequestBilling( int iCashID, payment iPayment )
	{
		ST.DebugLog.Debug( "Payment_Module::RequestBilling() called." );

		if( mIs == false ) return;

		QPacket	aPacket = new QPacket( "requestBillingPage", PACKET_TYPE.POST );
		aPacket.Params.Add( "cash_id", iCashID.ToString() );
		aPacket.Params.Add( "price_locale", iPayment.currencyCode );
		aPacket.Params.Add( "price_value", iPayment.priceValue.ToString( "R" ) );

		SingletoneMonobehaviour<TestServer>.Instance.Send( aPacket, OnRequestBilling, false );
	}

	void OnRequestBilling( object[] iObjects )
	{
		ST.DebugLog.Debug( "Payment_Module::OnRequestBilling() called." );
		if( mIs == false ) return;

		requestBillingPage	aReceiveData = iObjects[0] as requestBillingPage;
		ST.DebugLog.Debug( "aReceiveData.pid = {0}", aReceiveData.pid );
		ST.DebugLog.Debug( "aReceiveData.bridgeTransId = {0}", aReceiveData.bridgeTransId );

		// Passes the server's bridgeTransId as the second argument of the store purchase,
		// alongside the server-chosen pid.
		GoogleIAB.purchaseProduct( aReceiveData.pid, (aReceiveData.bridgeTransId).ToString() );
	}

	void OnCheckBilling( object[] iObjects )
	{
		ST.DebugLog.Debug( "Payment_Module::OnCheckBilling() called." );
		if( mIs == false ) return;

		checkBillingPage	aReceiveData = iObjects[0] as checkBillingPage;
		ST.DebugLog.Debug( "aReceiveData.retcode = {0}", aReceiveData.retcode );
		ST.DebugLog.Debug( "aReceiveData.error_code = {0}", aReceiveData.error_code );
		ST.DebugLog.Debug( "aReceiveData.pid = {0}", aReceiveData.pid );
		ST.DebugLog.Debug( "aReceiveData.golden_ball = {0}", aReceiveData.golden_ball );
		ST.DebugLog.Debug( "aReceiveData.bonus_golden_ball = {0}", aReceiveData.bonus_golden_ball );

		// Return codes 1 and -1000 replace both ball balances with the server's values. For
		// example, with 100 paid and 20 bonus balls before, a reply of 150 and 20 adds 50 to
		// mConsumeCount. The purchase is then consumed.
		if( aReceiveData.retcode == 1 || aReceiveData.retcode == -1000 )
		{
			int		aPreviousCount = UserDataManager.GoldenBall.Value + UserDataManager.GiftGoldenBall.Value;

			UserDataManager.GoldenBall.Value = aReceiveData.golden_ball;
			UserDataManager.GiftGoldenBall.Value = aReceiveData.bonus_golden_ball;

			int		aCurrentCount = UserDataManager.GoldenBall.Value + UserDataManager.GiftGoldenBall.Value;

			ST.DebugLog.Debug( "aCurrentCount - aPreviousCount = {0}", aCurrentCount - aPreviousCount );

			mConsumeCount += ( aCurrentCount - aPreviousCount );
			Consume( aReceiveData.pid );
			mIsCheckBilling = false;
		}
		else if( aReceiveData.retcode == -1001 )
		{
			mWaitStartTime = UnityEngine.Time.realtimeSinceStartup;
			mWaitSeconds = UnityEngine.Random.Range( RETRY_SECONDS_MIN, RETRY_SECONDS_MAX );
			mIsCheckBilling = false;
		}
		else
		{
			// Any other code shows an error popup, and only -1003 also consumes the purchase. The
			// check stays blocked until the popup is confirmed, unless the popup could not open,
			// in which case the returned id is -1.
			if( aReceiveData.retcode == -1003 )
				Consume( aReceiveData.pid );

			string		aTitleErrorText = Util.Dial_Locale( LOCALE_INDEX.notice );
			string		aBodyErrorText = string.Format( "{0}({1})", LocaleDataManager.Instance.GetFirstString( LOCALE_DATA.error_locale, aReceiveData.retcode ), aReceiveData.error_code );
			int			aErrorPopupID = UIManager.Instance.OpenConfirmPopUp( aTitleErrorText, aBodyErrorText, OnDialogConfirm );
			if( aErrorPopupID == -1 )
				mIsCheckBilling = false;
		}

		mIsCheckBillinged = true;
	}

	/// <summary>
	/// Dequeues the head right after asking the store to consume it, without waiting for the
	/// consume-succeeded event. On an id mismatch the queue is left unchanged.
	/// </summary>
	private bool Consume( string iProductID )
	{
		if( ConsumeProduct( iProductID ) == false )
			return false;

		mPurchases.Dequeue();
		return true;
	}

	void OnDialogConfirm( int iPopupID, object iParameter )
	{
		UIManager.Instance.ClosePopUp( iPopupID );
		mIsCheckBilling = false;
	}

	/// <summary>
	/// Reports the sale to tracking only when the product's price is known from a prior inventory
	/// query.
	/// </summary>
	void SendPartytrack( string iProductID )
	{
		ST.DebugLog.Debug( "Payment_Module::SendPartytrack() called." );

		if( mPayments.ContainsKey( iProductID ) )
		{
			payment		aPayment = mPayments[iProductID];

			ST.DebugLog.Debug( "aPayment.productid = {0}", aPayment.productid );
			ST.DebugLog.Debug( "aPayment.currencyCode = {0}", aPayment.currencyCode );
			ST.DebugLog.Debug( "aPayment.price_value = {0}", aPayment.priceValue );

			TrackingBehaviour.Instance.SendPayment( aPayment.productid, 1, aPayment.currencyCode, aPayment.priceValue );
		}
	}


	public void Update()
	{
		if( mIs == false ) return;
		if( PaymentCallback == null ) return;
		if( mIsCheckBilling == true ) return;

		// A pending back-off returns early on each frame until it has elapsed, and is then
		// cleared.
		if( mWaitSeconds > 0 )
		{
			if( UnityEngine.Time.realtimeSinceStartup - mWaitStartTime < mWaitSeconds )
				return;

			mWaitSeconds = 0;
		}

		if( mPurchases.Count == 0 )
		{
			if( mIsCheckBillinged )
			{
				PaymentCallback.Invoke( mConsumeCount );
				mIsCheckBillinged = false;
				mConsumeCount = 0;
			}
		}
		else
		{
			// Only the head is sent; it stays queued until a reply consumes it, so purchases are
			// checked strictly in order.
			mIsCheckBilling = CheckBilling( mPurchases.Peek() );
		}
	}

	public void Initialize()
	{
		ST.DebugLog.Debug( "Payment_Module::Initialize() called." );

		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += OnPurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;

		string aAPIKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		ST.DebugLog.Debug( "aAPIKey = {0}", aAPIKey );
		
		GoogleIAB.init( aAPIKey );
	}

	private void OnBillingSupported()
	{
		ST.DebugLog.Debug( "Payment_Module::OnBillingSupported() called." );
		mIs = true;
	}

	private void OnBillingNotSupported( string error )
	{
		ST.DebugLog.Debug( "Payment_Module::OnBillingNotSupported() called." );
		ST.DebugLog.Debug( "error = {0}", error );
		mIs = false;
	}

	/// <summary>
	/// Owned purchases from the store are added to the queue. A non-null sku list replaces the
	/// price map, and the callback always gets a list, which may be empty.
	/// </summary>
	private void OnQueryInventorySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		ST.DebugLog.Debug( "Payment_Module::OnQueryInventorySucceeded() called." );

		if( purchases != null )
		{
			ST.DebugLog.Debug( "purchases.Count = {0}", purchases.Count );

			foreach( GooglePurchase aPurchase in purchases )
			{
                mPurchases.Enqueue( aPurchase );
			}
		}

		List<payment>	aPayments = new List<payment>();

		if( skus != null )
		{
			ST.DebugLog.Debug( "skus.Count = {0}", skus.Count );

			mPayments.Clear();

			foreach( GoogleSkuInfo aSku in skus )
			{
				// A second sku with the same productid would make Dictionary.Add throw.
				payment		aPayment = new payment( aSku );
				mPayments.Add( aPayment.productid, aPayment );
				aPayments.Add( aPayment );
			}
		}

		if( CheckPaymentsCallback != null )
			CheckPaymentsCallback( aPayments );

		mIsCheckPayments = true;
	}

	private void OnQueryInventoryFailed( string error )
	{
		ST.DebugLog.Debug( "Payment_Module::OnQueryInventoryFailed() called." );
		ST.DebugLog.Debug( "error = {0}", error );
		if( CheckPaymentsCallback != null )
			CheckPaymentsCallback( new List<payment>() );
		mIsCheckPayments = true;
	}

	private void OnPurchaseCompleteAwaitingVerification( string purchaseData, string signature )
	{
		ST.DebugLog.Debug( "Payment_Module::OnPurchaseCompleteAwaitingVerification() called." );
		ST.DebugLog.Debug( "purchaseData = {0}", purchaseData );
		ST.DebugLog.Debug( "signature = {0}", signature );
	}

	private void OnPurchaseSucceeded( GooglePurchase purchase )
	{
		ST.DebugLog.Debug( "Payment_Module::OnPurchaseSucceeded() called." );
		ST.DebugLog.Debug( "purchase = {0}",  purchase );

		// Queues the new purchase for the server check in Update before reporting it to tracking.
		mPurchases.Enqueue( purchase );
		SendPartytrack( purchase.productId );
	}

	private void OnPurchaseFailed( string error, int response )
	{
		ST.DebugLog.Debug( "Payment_Module::OnQueryInventoryFailed() called." );
		ST.DebugLog.Debug( "error = {0}", error );
		ST.DebugLog.Debug( "error = {0}", response );
	}

	/// <summary>
	/// Always returns true, so Update marks a check as in flight as soon as the request is sent.
	/// </summary>
	private bool CheckBilling( GooglePurchase aPurchase )
	{
		ST.DebugLog.Debug( "Payment_Module::CheckBilling() called." );

		QPacket	aPacket = new QPacket( "checkBillingPage", PACKET_TYPE.POST );
		aPacket.InsertParam( "purchaseData", aPurchase.originalJson );
		aPacket.InsertParam( "dataSignature", aPurchase.signature );

		SingletoneMonobehaviour<TestServer>.Instance.Send( aPacket, OnCheckBilling, false );
		return true;
	}

	private bool ConsumeProduct( string iProductID )
	{
		ST.DebugLog.Debug( "Payment_Module::ConsumeProduct() called." );
		ST.DebugLog.Debug( "iProductID = {0}", iProductID );

		GooglePurchase		aQueueProduct = mPurchases.Peek();
		ST.DebugLog.Debug( "aQueueProduct.productId = {0}", aQueueProduct.productId );

		if( iProductID != aQueueProduct.productId )
		{
			DebugLog.Error( "Product ID mismatched." );
			return false;
		}

		GoogleIAB.consumeProduct( iProductID );
		return true;
	}

	private void OnConsumePurchaseSucceeded( GooglePurchase purchase )
	{
		ST.DebugLog.Debug( "Payment_Module::OnConsumePurchaseSucceeded() called." );
		ST.DebugLog.Debug( "purchase.productId = {0}", purchase.productId );
	}

	private void OnConsumePurchaseFailed( string error )
	{
		ST.DebugLog.Debug( "Payment_Module::OnConsumePurchaseFailed() called." );
		ST.DebugLog.Debug( "error = {0}", error );
	}
}
