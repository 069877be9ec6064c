/*
 * Handles the player's account on the Kii cloud backend: login, quick login tied to the device,
 * registration through server code, email binding and display-name changes. Each public flow shows
 * the ServerManager waiting state first and clears it in every callback branch that ends the flow.
 * After a successful login it sets hasLogin and the last-used credentials, saves the credentials
 * to PlayerPrefsX and asks ServerDataManager to load game data. Results come back through the
 * events, through callbacks passed in by the caller, or through MessageBox text.
 */
using System;
using UnityEngine;
using KiiCorp.Cloud.Storage;
using JsonOrg;

public class UserManager {
	/// <summary>
	/// Created lazily on the first read of SharedInstance. The private constructor means no other
	/// instance can be made.
	/// </summary>
	private static UserManager instance;
	private UserManager(){}
	/// <summary>
	/// These events take no arguments. They are raised from inside the Kii callbacks, and only when
	/// at least one handler is subscribed.
	/// </summary>
	public event LoginFailEventHandler LoginFailEvent;
	public event LoginSuccessEventHandler LoginSuccessEvent;
	public event RegisterEventHandler RegisterEvent;
	public event AddFriendEventHandler AddFriendEvent; 

	public delegate void LoginFailEventHandler();
	public delegate void LoginSuccessEventHandler();
	public delegate void RegisterEventHandler();
	public delegate void AddFriendEventHandler();
	/// <summary>
	/// Gets the shared instance.
	/// </summary>
	/// <value>The shared instance.</value>
	public static UserManager SharedInstance {
		get {
			if (instance == null){
				// The first access creates the instance, and every later access returns that same
				// object.
				instance = new UserManager ();
			}
			return instance;
		}
	}

	/// <summary>
	/// In the shown code this is set only to true, after TryLogIn or CustomRegisterLogin succeeds.
	/// </summary>
	public bool hasLogin{
		get;
		private set;
	}
	public string LastLoginUserName{
		get;
		private set;
	}
	public string LastLoginPassword{
		get;
		private set;
	}
	private static KiiUserCallback userCallback;
    /// <summary>
    /// 登录。
    /// </summary>
    /// <param name="username">用户名。</param>
    /// <param name="password">密码。</param>
	public void TryLogIn(string username, string password) {
		// The matching CancelWaitingForResponce runs on both the failure and success branches of
		// the callback.
		ServerManager.SharedInstance.WaitingForServerResponce ();
        KiiUser.LogIn(username, password, delegate(KiiUser user, Exception e) {
			if (e != null) {
				Debuger.Log ("LogIn Error : " + e.ToString());
				if (LoginFailEvent != null)
					LoginFailEvent ();
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				return;
			}
			
			// Handlers run before hasLogin, the last-login fields and the saved prefs are updated.
			// Code in a handler that reads those values still sees their earlier state.
			if (LoginSuccessEvent != null)
				LoginSuccessEvent ();
			
			hasLogin = true;
			LastLoginUserName = username;
			LastLoginPassword = password;
			// Game data loads only after the credentials are known. The login info is then saved,
			// so the next LoadLastLoginInfo returns this account.
			ServerDataManager.SharedInstance.LoadGameData();
			SaveLastLoginInfo ();
			ServerManager.SharedInstance.CancelWaitingForResponce ();
        });
    }

	/// <summary>
	/// Writes whatever the two properties hold at the time of the call, including null if no login
	/// has set them yet.
	/// </summary>
	public void SaveLastLoginInfo () {
		PlayerPrefsX.SetString ("LastLoginUserName", LastLoginUserName);
		PlayerPrefsX.SetString ("LastLoginPassword", LastLoginPassword);
	}
	public void LoadLastLoginInfo () {
		// If nothing was saved, both values come back as empty strings. hasLogin is not changed
		// here.
		LastLoginUserName = PlayerPrefsX.GetString ("LastLoginUserName", string.Empty);
		LastLoginPassword = PlayerPrefsX.GetString ("LastLoginPassword", string.Empty);
	}

	/// <summary>
	/// Custom the quick login.
	/// </summary>
	public void CustomQuickLogIn(){
		ServerManager.SharedInstance.WaitingForServerResponce ();
		// The username is the device's unique identifier and the password is fixed. The same
		// device therefore builds the same credentials each time and finds its earlier account.
		string quickLoginUserName = SystemInfo.deviceUniqueIdentifier; 
		string quickLoginPassword = "123456789";

		// The "tryFindUser" server code only checks whether the username exists. Its answer
		// decides between logging in and registering.
		KiiServerCodeEntry test = Kii.ServerCodeEntry("tryFindUser");	
		JsonObject data = new JsonObject();
		data.Put("username", quickLoginUserName);
		KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument (data);
		
		test.Execute (argument, delegate (KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args, KiiServerCodeExecResult result, Exception e) {
			if (e!=null) {
				Debuger.Log (e.ToString ());
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				MessageBox.SharedInstance.ShowNormalMessage ("服务器或网络错误");
				return;
			}
			// The server result holds a JSON string under "returnedValue", which has to be parsed
			// again to read the real fields.
			JsonObject resultValue = new JsonObject (result.ReturnedValue.GetString ("returnedValue"));
			bool isExisted = resultValue.GetBoolean ("isExisted");
			if (isExisted == true) {
				// Both branches call WaitingForServerResponce again while the first wait is still
				// active. The chain ends with the CancelWaitingForResponce in the callback of
				// TryLogIn or CustomRegisterLogin.
				TryLogIn (quickLoginUserName, quickLoginPassword);
			} else {
				CustomRegister (quickLoginUserName, quickLoginPassword);
			}
		});

	}

	/// <summary>
	/// Follows the same find-then-login-or-register flow as CustomQuickLogIn, but uses the
	/// credentials the caller passes in.
	/// </summary>
	public void CustomAndroidLogin (string username, string password) {
		ServerManager.SharedInstance.WaitingForServerResponce ();
		string quickLoginUserName = username; 
		string quickLoginPassword = password;
		
		KiiServerCodeEntry test = Kii.ServerCodeEntry("tryFindUser");	
		JsonObject data = new JsonObject();
		data.Put("username", quickLoginUserName);
		KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument (data);
		
		test.Execute (argument, delegate (KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args, KiiServerCodeExecResult result, Exception e) {
			if (e!=null) {
				Debuger.Log (e.ToString ());
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				MessageBox.SharedInstance.ShowNormalMessage ("服务器或网络错误");
				return;
			}
			JsonObject resultValue = new JsonObject (result.ReturnedValue.GetString ("returnedValue"));
			bool isExisted = resultValue.GetBoolean ("isExisted");
			if (isExisted == true) {
				TryLogIn (quickLoginUserName, quickLoginPassword);
			} else {
				CustomRegister (quickLoginUserName, quickLoginPassword);
			}
		});
		
	}

	/// <summary>
	/// Custom the register.
	/// </summary>
	/// <param name="username">Username.</param>
	/// <param name="password">Password.</param>
	public void CustomRegister(string username, string password){
		ServerManager.SharedInstance.WaitingForServerResponce ();
		// The "register" server code creates the account. It answers with isSuccess, plus either a
		// UserID or an error string.
		KiiServerCodeEntry entry = Kii.ServerCodeEntry("register");
		JsonObject data = new JsonObject();
		data.Put("username", username);
		data.Put("password", password);
		KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument (data);
		
		entry.Execute (argument, delegate (KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args, KiiServerCodeExecResult result, Exception e) {
			if (e!=null) {
				Debuger.Log (e.ToString ());
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				MessageBox.SharedInstance.ShowNormalMessage ("服务器或网络错误");
				return;
			}
			JsonObject resultValue = new JsonObject (result.ReturnedValue.GetString ("returnedValue"));
			bool isSuccess = resultValue.GetBoolean ("isSuccess");

			
			if (isSuccess == true) {
				
				// The UserID is stored before the follow-up login, so it is already set when
				// RegisterEvent fires.
				User.Me.UserID = resultValue.GetInt ("UserID");

				CustomRegisterLogin (username, password);
			} else {
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				// The message shown here is the error text sent back by the server code.
				string error = resultValue.GetString ("error");
				MessageBox.SharedInstance.ShowNormalMessage (error);
			}

		});
	}

	/// <summary>
	/// Logs in right after a successful registration. It does not start a new wait because
	/// CustomRegister already did, and it cancels that wait itself. Unlike TryLogIn, it raises
	/// RegisterEvent instead of LoginSuccessEvent and copies the Kii display name into User.Me.
	/// </summary>
	private void CustomRegisterLogin(string username, string password) {
		KiiUser.LogIn(username, password, delegate(KiiUser user, Exception e) {
			if (e != null) {
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				MessageBox.SharedInstance.ShowNormalMessage ("服务器或网络错误");
				return;
			}
			
			if (RegisterEvent != null)
				RegisterEvent ();
			ServerDataManager.SharedInstance.LoadGameData();
			hasLogin = true;
			LastLoginUserName = username;
			LastLoginPassword = password;
			User.Me.UserName = KiiUser.CurrentUser.Displayname;
			SaveLastLoginInfo ();
			ServerManager.SharedInstance.CancelWaitingForResponce ();
		});
	}
	/// <summary>
	/// Bindings the email.
	/// </summary>
	/// <param name="bindemail">Bindemail.</param>
	public void BindingEmail(string bindemail) {		
		// Starts no waiting indicator and gives the caller no feedback. A failure is only logged.
		IdentityData.Builder builder = IdentityData.Builder.CreateWithEmail(bindemail);
		IdentityData identityData = builder.Build();
		UserFields userFields = new UserFields();
		KiiUser.CurrentUser.Update(identityData, userFields, delegate(KiiUser user, Exception e) {
			if (e != null) {
				Debuger.Log("Bind Email error!" + e.ToString());    
			}
		});	
	}

	/// <summary>
	/// Changes the display name.
	/// </summary>
	/// <param name="newDisplayName">New display name.</param>
	public void ChangeDisplayName(string newDisplayName, Action callBack) {
		ServerManager.SharedInstance.WaitingForServerResponce ();
		// Looks in the "AllUserID" bucket for any object whose DisplayName equals the requested
		// name. A single match is enough to reject the name.
		KiiBucket bucket = Kii.Bucket("AllUserID");
		KiiQuery query = new KiiQuery(KiiClause.Equals ("DisplayName", newDisplayName));
		bucket.Query (query, delegate(KiiQueryResult<KiiObject> result, Exception e) {
			if (e!=null){
				Debuger.Log("error:" + e.ToString());
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				MessageBox.SharedInstance.ShowNormalMessage ("服务器或网络错误");
				return;
			}

			if (result.Count > 0){
				MessageBox.SharedInstance.ShowNormalMessage("该昵称已存在");
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				return;
			}

			// 该昵称没有重复，修改KII服务器昵称记录
			UserFields fileds = new UserFields();
			fileds.Displayname = newDisplayName;
			// Only the Kii user's Displayname field is updated here. User.Me is changed only after
			// the server confirms the update.
			KiiUser.CurrentUser.Update(fileds, delegate(KiiUser user, Exception e2) {
				if (e2 != null) {
					MessageBox.SharedInstance.ShowNormalMessage("取名失败，请重试");
					ServerManager.SharedInstance.CancelWaitingForResponce ();
					Debuger.Log("Change name error!" + e2.ToString());
					return;
				}
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				User.Me.UserName = newDisplayName;
				// The callback is optional and is invoked only on success.
				if (callBack != null)
					callBack ();

			});

		});
	}

	/// <summary>
	/// Changes the display name.
	/// </summary>
	/// <param name="newDisplayName">New display name.</param>
	public void CustomChangeDisplayName(string newDisplayName, Action successCallBack) {
		// The "updateDisplayName" server code is given both the new name and the current username,
		// and it decides whether the change is allowed.
		ServerManager.SharedInstance.WaitingForServerResponce ();
		
		KiiServerCodeEntry test = Kii.ServerCodeEntry("updateDisplayName");	
		JsonObject data = new JsonObject();
		data.Put("newDisplayName", newDisplayName);
		data.Put("username", KiiUser.CurrentUser.Username);
		KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument (data);

		test.Execute (argument, delegate (KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args, KiiServerCodeExecResult result, Exception e) {
			if (e!=null) {
				Debuger.Log (e.ToString ());
				ServerManager.SharedInstance.CancelWaitingForResponce ();
				MessageBox.SharedInstance.ShowNormalMessage ("服务器或网络错误");
				return;
			}

			JsonObject resultValue = new JsonObject (result.ReturnedValue.GetString ("returnedValue"));
			bool isSuccess = resultValue.GetBoolean ("isSuccess");
			if (isSuccess == true) {
				User.Me.UserName = newDisplayName;
				// Saves game data after User.Me.UserName changes so that the stored game data
				// carries the new name.
				ServerDataManager.SharedInstance.SaveGameData();
				successCallBack();
			} else {				
				string error = resultValue.GetString ("error");
				MessageBox.SharedInstance.ShowNormalMessage (error);
			}

			// Runs for both success and failure, so the waiting state is cleared once however the
			// server answers.
			ServerManager.SharedInstance.CancelWaitingForResponce ();
		});
	}


}
