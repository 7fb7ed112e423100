using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

using System.Net;
using System.Net.Sockets;
using System.IO;

using STS;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.IO.Compression;

public class TestServer : SingletoneMonobehaviour<TestServer>
{
    public const int ByPassJsonLimitSize = 1048576;
    private const int BUFFER_SIZE = 1024;

    private const float KILL_CONNECTION_TIME_INTERVAL = 3600f;  //1시간 통신없으면 종료
    private const float REACHABLE_CHECK_SPAN = 10f;   //몇초마다 연결 체크할꺼냐

	private class ReservePacketElement
	{
		public QPacket			packet;
		public Action<object[]>	recivecallback;

		public ReservePacketElement(QPacket packet, Action<object[]> recivecallback)
		{
			this.packet 		= packet;
			this.recivecallback = recivecallback;
		}
	}

	private enum PACKET_STATE {
		READY,
		ING,
		ERROR,
	}

	private Queue<ReservePacketElement>		queuePacket	= new Queue<ReservePacketElement>();

	private Action _onFinishLogIn;

	private Action<int>  _onException;

    private int Open_Loading = 0;
	private int Loading_Popupid = 0;

    private PACKET_STATE packet_state = PACKET_STATE.READY;
    private packet_info req_packet = null;
    
    private int mKillConnectionPopupID = -1;    //킬 커넥션 팝업
    private float mLastConnectionTime = 0f;     //마지막 정보를 보낸 시간
    
    //암호화 키들
    public string packetSecrity_key = "12345678901234567890123456789012";
    public readonly string snedPublicSecrity_Key = "12345678901234567890123456789012";
    public string IV32key = "65432109876543216543210987654321";

    public AES SendPacketAES = null;
    public AES RecivePacketAES = null;

    private float mReachableCheckTime = 0f;

	/// <summary>
	/// 計算暗号化.
	/// </summary>
	static private bool sIsUseEncrypt = true;

	/// <summary>
	/// Sets the encrypt for use.
	/// </summary>
	/// <param name="iEncrypt">If set to <c>true</c> i encrypt.</param>
	public void SetUseEncrypt(bool iEncrypt)
	{
		TestServer.sIsUseEncrypt = iEncrypt;
	}



	public bool IsUseEncrypt()
	{
		return TestServer.sIsUseEncrypt;
	}

    private bool IsKillConnection()
    {
		
        if (this.mLastConnectionTime < 0.0f)
        {
            return true;
        }

        float lCurrent = Time.realtimeSinceStartup;
        if (KILL_CONNECTION_TIME_INTERVAL < (lCurrent - this.mLastConnectionTime))
        {
            this.mLastConnectionTime = -1.0f;
            return true;
        }

        this.mLastConnectionTime = lCurrent;
        return false;
    }

    private void KillConnection()
    {
        if(mKillConnectionPopupID != -1)
        {
            return;
        }

        string lTitle = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, 99);
        string lMessage = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, 281);
        this.mKillConnectionPopupID = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_confirm", lTitle, lMessage, this.KillConnectionCallBack);
        SingletoneMonobehaviour<UIManager>.Instance.SetIsEnable(false);
    }

    private void KillConnectionCallBack(int popupid, object obj)
	{	
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
        this.mKillConnectionPopupID = -1;

        Util.QuitGame();
	}

    #region 패킷 전송

	public override void Init()
	{
        this.SendPacketAES = new AES(this.packetSecrity_key, this.IV32key);
        this.RecivePacketAES = new AES(this.packetSecrity_key, this.IV32key);
	}

    public void InitReceivePacketAES()
    {
        if(this.RecivePacketAES == null)
        {
            this.RecivePacketAES = new AES(this.packetSecrity_key, this.IV32key);
        }
	}

	public void Set_Exception_CallBack(Action<int> callback)
	{
		this._onException = callback;
	}

	public void Call_Exception(int errorcode)
	{
		if(this._onException != null)
		{
			this._onException(errorcode);
			this._onException = null;
		}
	}

	public void Send(QPacket packet,Action<object[]> recivecallback = null, bool reserverPacket = false)
	{
		if(packet == null || this.req_packet != null)
		{
			if(reserverPacket == true)			// 패킷 큐잉
				this.queuePacket.Enqueue(new ReservePacketElement(packet, recivecallback));
            return;
        }
		req_packet = new packet_info {packetinfo = packet, recive = recivecallback, socketError = false };
	}
     
    private void LateUpdate()
	{
        if (this.packet_state == PACKET_STATE.ERROR)
        {
            return;
        }

        if (mReachableCheckTime <= 0)
        {
            mReachableCheckTime = REACHABLE_CHECK_SPAN;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (req_packet == null)
                {
                    return;
                }

                JJDebug.LogError("NetworkReachability.NotReachable");
                ExceptionProcess();
				return;
            }
        }
        else
        {
            mReachableCheckTime -= Time.deltaTime;
        }

        if(this.packet_state == PACKET_STATE.READY)
        {
            if(req_packet == null)
            {
                return;
            }

			if(req_packet.packetinfo.open_popup)
			{
				Open_Loading++;
			}
            
			if(Open_Loading > 0 && Loading_Popupid == 0)
			{
                Loading_Popupid = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_network_loading");
			}

            base.StartCoroutine("Send_Packet_WWW_Start",req_packet.packetinfo);

            this.packet_state = PACKET_STATE.ING;
        }
        else
        {
			if(req_packet == null || (string.IsNullOrEmpty(req_packet.recive_data) && req_packet.socketError == false))
            {
                return;
            }

			if(req_packet.socketError)
			{
				this.ExceptionProcess();
				return;
			}

            packet_info packet = req_packet;
            req_packet = null;

			this.packet_state = PACKET_STATE.READY;

            SingletoneMonobehaviour<RecivePacket>.Instance.Server_CallBack(packet);

			if(packet.packetinfo.open_popup)
			{
				Open_Loading--;
			}

			if(queuePacket.Count != 0)
			{
				ReservePacketElement 	item	= queuePacket.Dequeue();
				req_packet = new packet_info {packetinfo = item.packet, recive = item.recivecallback, socketError = false };
			}

			if(Loading_Popupid != 0 && Open_Loading <= 0)
			{
                SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(Loading_Popupid);
				Loading_Popupid = 0;
			}
        }
    }

    private static bool TrustCertificate(object sender, X509Certificate x509Certificate, X509Chain x509Chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    private IEnumerator Send_Packet_WWW_Start(QPacket sendpacket)
    {
		JJDebug.Log("[WEB] " + sendpacket.packet_name);
        if (this.IsKillConnection())
        {
            ST.DebugLog.Debug("Connection timeout. KillConnection");
            this.KillConnection();
            yield break;
        }
        STS.WWW www = null;
        switch (sendpacket.Type)
        {
            case PACKET_TYPE.GET:
                {
                    www = new STS.WWW(sendpacket.url);
                }
                break;

            case PACKET_TYPE.POST:
                {
                    WWWForm form = new WWWForm();

                    if (sendpacket.Params.Count == 0)
                    {
                        sendpacket.InsertParam("dummy", "dummy");
                    }

                    Dictionary<string, string> headers = form.headers;
                    foreach(KeyValuePair<string,string> item in sendpacket.Headers)
                    {
                        headers[item.Key] = item.Value;
                    }

                    foreach(KeyValuePair<string,string> item in sendpacket.Params)
                    {
                        form.AddField(item.Key, item.Value);
                    }

                    byte[] rawData = form.data;
					www = new STS.WWW(new UnityEngine.WWW(sendpacket.url, rawData, headers));
                }
                break;
			case PACKET_TYPE.BRIDGE:
                {
					string param = sendpacket.String_Params();
                    byte[] data = Encoding.UTF8.GetBytes(param);
                    Dictionary<string, string> headers = sendpacket.Headers;
                    headers["Content-Type"] = "application/json; charset=utf-8";
                    headers["Content-Length"] = data.Length.ToString();
                    www = new STS.WWW(new UnityEngine.WWW(sendpacket.url, data, headers));
                }
                break;
        }

		yield return www;
		if(www.isDone && www.error == null)
        {
            string findkey = "Content-Encoding".ToUpper();

            string recive_text = www.text;
            if (www.responseHeaders.ContainsKey(findkey) && www.responseHeaders[findkey] == "gzip")
            {
                recive_text = Encoding.Default.GetString(Decompress(www.bytes));
            }
			req_packet.recive_data = recive_text;
			JJDebug.Log("[Recv WEB] " + req_packet.packetinfo.packet_name+"/"+ req_packet.recive_data);
		}
		else if(www.error != null)
		{
			JJDebug.LogError("[WWW Error] " + www.error.ToString());
			ExceptionProcess();
        }
	}

	private void Send_Packet_Start(QPacket sendpacket)
	{
		if(Open_Loading > 0 && Loading_Popupid == 0)
		{
            Loading_Popupid = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_network_loading");
		}

        JJDebug.Log("[WEB] " + sendpacket.packet_name);

        HttpWebRequest http = (HttpWebRequest)HttpWebRequest.Create(sendpacket.url);
        http.KeepAlive = true;
        http.Timeout = 10000;   //10초로 연장

		switch(sendpacket.Type)
		{
			case PACKET_TYPE.GET:
                foreach(KeyValuePair<string,string> item in sendpacket.Headers)
					http.Headers.Add(item.Key, item.Value);
				http.Method = "GET";
				break;
            
			case PACKET_TYPE.POST:
                {
                    http.Method = "POST";

                    foreach(KeyValuePair<string,string> item in sendpacket.Headers)
                    {
                        http.Headers.Add(item.Key, item.Value);
                    }

                    StringBuilder builder = new StringBuilder();
                    if (sendpacket.Params.Count == 0)
                    {
                        sendpacket.InsertParam("dummy", "dummy");
                    }
                    foreach (KeyValuePair<string, string> item in sendpacket.Params)
                    {
                        builder.Append(string.Format("&{0}={1}", item.Key, item.Value));
                    }

                    byte[] raw_data = Encoding.UTF8.GetBytes(builder.ToString().Substring(1));
                    http.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                    Stream stream = http.GetRequestStream();
                    stream.Write(raw_data, 0, raw_data.Length);
                    stream.Close();
                }
				break;

			case PACKET_TYPE.BRIDGE:
                {
                    http.Method = "POST";

					string param = sendpacket.String_Params();

                    byte[] raw_data = Encoding.UTF8.GetBytes(param);
                    http.ContentType = "application/json; charset=utf-8";
                    Stream stream = http.GetRequestStream();
                    stream.Write(raw_data, 0, raw_data.Length);
                    stream.Close();
                }
				break;
		}

		http.BeginGetResponse(new AsyncCallback(AsyncRepCallback), http);
	}

	private void AsyncRepCallback(IAsyncResult asynchronousResult)
	{
		try
        {
            HttpWebRequest http = (HttpWebRequest)asynchronousResult.AsyncState;
            HttpWebResponse resp = (HttpWebResponse)http.EndGetResponse(asynchronousResult);
            if(resp.StatusCode == HttpStatusCode.OK)
            {
                Stream rep_stream = resp.GetResponseStream();
                StreamReader reader = new StreamReader(rep_stream, Encoding.Default);

                string packet_string = string.Empty;

                if (resp.ContentEncoding == "gzip")
                {
                    byte[] buffer = new byte[BUFFER_SIZE];
                    using (MemoryStream gzip_data = new MemoryStream())
                    {
                        int count;
                        while ((count = rep_stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            gzip_data.Write(buffer, 0, count);
                        }
                        packet_string = Encoding.Default.GetString(Decompress(gzip_data.ToArray()));
                    }
                }
                else
                {
                    packet_string = reader.ReadToEnd();
                }

				req_packet.recive_data = packet_string;
			}
		}
		catch(WebException we)
		{
            JJDebug.LogError(string.Format("Exception : {0}", we.Message));
            this.ExceptionProcess();
		}
		catch(Exception ex)
		{
			JJDebug.LogError(string.Format("Exception : {0}", ex.Message));
			this.ExceptionProcess();
		}
	}

    private void ExceptionProcess()
    {
        this.packet_state = PACKET_STATE.ERROR;
        Scene lScene = SceneManager.GetActiveScene();
        if (string.Compare(lScene.name, "AwakeScene", StringComparison.OrdinalIgnoreCase) == 0)
        {
            if(this._onException != null)
            {
                this._onException(0);
                this._onException = null;
            }
            else
            {
                Util.QuitGame();
            }
        }
        else
        {
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Util.Dial_Locale(LOCALE_INDEX.error_network_2), Util.Dial_Locale(LOCALE_INDEX.retry), OnConfirmNetworkError);
        }
    }

    private void OnConfirmNetworkError(int popupid, object obj)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);

        this.Open_Loading = 0;
        this.packet_state = PACKET_STATE.READY;
        this.Send(req_packet.packetinfo, req_packet.recive, false);
    }

    private void OnYesNoNetworkError(int popupid, object obj)
	{
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
		if((bool)obj)
		{
            this.Open_Loading = 0;
            this.packet_state = PACKET_STATE.READY;
            Scene lScene = SceneManager.GetActiveScene();
            if (string.Compare(lScene.name, "AwakeScene", StringComparison.OrdinalIgnoreCase) == 0)
            {
                req_packet = null;
                if(this._onException != null)
                {
                    this._onException(0);
                    this._onException = null;
                }
                else
                {
                    Util.QuitGame();
                }
            }
            else if (string.Compare(lScene.name, "InGameScene", StringComparison.OrdinalIgnoreCase) == 0)
            {
                //インゲームは、災害復旧
                req_packet = null;
				IndicatorManager.Instance.OpenLoadingPopUp(()=>{SingletoneMonobehaviour<SceneControl>.Instance.SceneState(SceneControl.eSCENE.LOBBY);});
            }
            else if (string.Compare(lScene.name, "GameScene", StringComparison.OrdinalIgnoreCase) == 0)
			{
                if(GameSceneController.Instance.CurrentState != GAME_UI_STATE.prefab_ui_lobby_middle)
                {
                    req_packet = null;
                    GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_middle);
                }
                else
                {
                    this.Send(req_packet.packetinfo, req_packet.recive, false);
                }
			}
            else
            {
                req_packet = null;
                if (this._onException != null)
                {
                    this._onException(0);
                    this._onException = null;
                }
                else
                {
                    Util.QuitGame();
                }
            }
        }
		else
		{
            this.Open_Loading = 0;
            this.packet_state = PACKET_STATE.READY;
            this.Send(req_packet.packetinfo, req_packet.recive, false);
		}
	}
    #endregion


    // Gzipデータ復元処理
    private static byte[] Decompress(byte[] gzip)
    {
        using (Unity.IO.Compression.GZipStream stream = new GZipStream(new MemoryStream(gzip), CompressionMode.Decompress))
        {
            const int size = BUFFER_SIZE;
            byte[] buffer = new byte[size];

            using (MemoryStream memory = new MemoryStream())
            {
                int count = 0;
                do
                {
                    count = stream.Read(buffer, 0, size);
                    if (count > 0)
                    {
                        memory.Write(buffer, 0, count);
                    }
                }
                while (count > 0);
                return memory.ToArray();
            }
        }
    }

    #region Original Account System
    public void Account(Action onFinishLogin)
    {
        _onFinishLogIn = onFinishLogin;
        
        UserDataManager.UUID = Util.Get_UUID();
        if (UserDataManager.UUID == string.Empty)
        {
            UserDataManager.UUID = System.Guid.NewGuid().ToString();
            SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_popup_accountchoice", Account_CallBack);
        }
        else
        {
            Login();
        }
    }
    
    public void Account_CallBack(int popupid, object obj)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
        
        if ((bool)obj)
        {
            Login();
        }
        else
        {
            string lUrl = string.Format(SingletoneMonobehaviour<AppInitialize>.Instance.continue_url, GameDefaultProperty.GAME_ID, UserDataManager.UUID, (int)AccountType.EmailPass);

            //インフォメーション画面クローズ時にログインを継続
            Util.Open_WebView(lUrl, null, LOCALE_INDEX.login_continue, Account_Web_CallBack);
        }
    }

    private void Account_Web_CallBack(int popupid, object obj)
	{
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);

        //モデル チェンジログインでメニュー表示
        IsModelChangeLogin = true;
        Login();
    }

    // ログイン処理インスタンス
    private void Login()
    {
		//native request
		QPacket packet = new QPacket("createNativeToken",PACKET_TYPE.POST);
		packet.InsertParam("country_code", BumperSettings.GetInstance().CountryCode);
		this.Send(packet, TokenCallBack);
   
    }

	private void TokenCallBack(object[] obj)
	{
        //複数回通信で帰ってくるので、request毎にQPacketを用意する
		QBridge_Native packet = new QBridge_Native();
		packet.Type = PACKET_TYPE.BRIDGE;

		packet.InsertParam("UUID",string.Format("\"{0}\"",UserDataManager.UUID));
        packet.InsertParam("nativeToken",string.Format("\"{0}\"",((createNativeToken)obj[0]).nativeToken));
        packet.InsertParam("deviceType","2");
        
        this.Send(packet, BridgePacketCallBack);
   
    }

	private void BridgePacketCallBack(object[] obj)
	{
		//nativeSessionId を取得する
		Bridge_Native bridge = (Bridge_Native)obj[0];
		//OK Response 記録
		UserDataManager.nativeSessionId = bridge.nativeSessionId;
		UserDataManager.sharedSecurityKey = bridge.sharedSecurityKey;

        QPacket packet = new QPacket("getLoginPage",PACKET_TYPE.POST);
        packet.Headers.Add("nativesessionid",bridge.nativeSessionId);
        packet.InsertParam("appVersion", BumperSettings.GetInstance().Version);
        packet.InsertParam("pushID", NotificationManager.RegistrationId);
        packet.InsertParam("country_code", BumperSettings.GetInstance().CountryCode);
		packet.InsertParam("platform", "2");
        
        this.Send(packet,getLoginPageCallBack);
	}

    private void getLoginPageCallBack(object[] obj)
    {
        getLoginPage loginPage = obj[0] as getLoginPage;
            
        //유저베이스 정보
        Singletone<UserDataManager>.Instance.Set_User_Data(loginPage.userbase);
        
        //ここから下を全て設定しないといけないので、get_peoplePageを取得する
        QPacket packet = new QPacket("getPeoplePage",PACKET_TYPE.POST);

        TestServer.Instance.Send(packet,getPeoplePageCallBack);
    }
    
    private void getPeoplePageCallBack(object[] obj)
    {
        getPeoplePage peoplePage = obj[0] as getPeoplePage;
        
        //타그네임 정보
        Singletone<UserDataManager>.Instance.Set_NativeTagName(peoplePage.nativeTagName);
        
        //인생 첫 로그인시에는 UUID를 로컬에서 생성하여 사용을 하지만, 최초 로그인 후에는 서버의 UUID를 사용한다.
        //결제 정보, 로컬 푸시에 UUID가 사용되기 때문에, UUID 정보를 최신화 할 필요가 있다.
        Util.Set_UUID();
        
        // 課金拾得待ち
        base.StartCoroutine("CheckPayment");
    }

    private System.Collections.IEnumerator CheckPayment()
    {
#if UNITY_EDITOR
		SingletoneMonobehaviour<Payment_Module>.Instance.ExecuteCheckPayments();
        while (!SingletoneMonobehaviour<Payment_Module>.Instance.IsCheckPayments())
        {
            yield return null;
        }
		Util.Invoke(_onFinishLogIn);
#else

        SingletoneMonobehaviour<Payment_Module>.Instance.ExecuteCheckPayments();
        while (!SingletoneMonobehaviour<Payment_Module>.Instance.IsCheckPayments())
        {
            yield return null;
        }

        // 拾う物がない場合は、以下の処理に流れない
        if (SingletoneMonobehaviour<Payment_Module>.Instance.GetPurchaseCount() == 0)
        {
            Util.Invoke(_onFinishLogIn);
            yield break;
        }

        SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = Consume_CallBack;

        while (SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback != null)
        {
            if (SingletoneMonobehaviour<Payment_Module>.Instance.IsWaiting())
            {
                SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = null;
                Util.Invoke(_onFinishLogIn);
                yield break;
            }

            yield return null;
        }
#endif
    }
    
    private void Consume_CallBack(int goldenball_count)
    {
        if (goldenball_count != 0)
        { 
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty,
                                                    string.Format(Util.Dial_Locale(LOCALE_INDEX.get_golden_ball_msg), goldenball_count),
                                                    Consume_PopupCallBack);
        }
        else
        {
#if UNITY_IOS
			// GoldenBall is null, do not get CommerceTransactionID
			SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = null;
			Util.SendCommerceTransactionIdRequest(null);
#else
            SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = null;
            Util.Invoke(_onFinishLogIn);
#endif
        }
    }

    private void Consume_PopupCallBack(int popupid, object value)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
#if UNITY_IOS
		SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = null;
		Util.SendCommerceTransactionIdRequest( value as string);
#else
        SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = null;
        Util.Invoke(_onFinishLogIn);
#endif
    }

    #endregion


	public bool IsModelChangeLogin = false;
}
