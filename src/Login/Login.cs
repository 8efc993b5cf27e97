/*
 * Runs the login screen from start-up to scene loading. Awake sets up log hooks and starts the
 * config download, which then triggers the maintenance check. Start restores remembered
 * credentials and picks between the username panel and the platform login panel. A successful
 * username or platform login goes through HandleOnLoginSuccess, which stores the session and
 * starts a chain of service requests: version, maintenance, quality data with user validation,
 * player metadata, email capture and player level, ending in scene loading. Failing callbacks only
 * write _errorMessage, and Update polls that field each frame to log the error and show a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Fabric;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using Utility;
using Console = Utility.Console;

namespace Login
{
	partial class Login : MonoBehaviour
	{
		public UIInput username;
		public UIInput password;
		public UIToggle rememberMe;
		public GenericErrorDialogue errorDialog;
		public GenericLoadingScreen loadingScreen;
		public UIPanel Panel;
		public GameObject steamLogo;
		public SteamLogin SteamLogin;
		public UIButton LoginWithSteam;
		public EmailCapture EmailCapture;
		public TutorialStartController startTutorialController;
		public UISprite PanelDark;
		public AccountUnverifiedDialog accountUnverifiedDialog;
		public EasyAntiCheatClient antiCheat;
		public UILabel version;
		/// <summary>
		/// Mirrors the toggle and decides in HandleOnLoginSuccess whether credentials are written
		/// to PlayerPrefs.
		/// </summary>
		public bool RememberMe;
		public UITable collapsibleUITable;
		/// <summary>
		/// Assigned only once player level validation succeeds, so LogLoginError can stop scene
		/// loading if an error arrives afterwards.
		/// </summary>
		private ITaskRoutine _loadingRoutine;
		private LoginWebservicesRequestFactory _loginWebservicesRequestFactory;
		private SetupSplashScreenPauseMenu _pauseMenu;
		/// <summary>
		/// A non-empty _errorMessage is the only signal Update acts on; any callback may set it and
		/// the next enabled frame presents it, then resets it to empty.
		/// </summary>
		private string _errorMessage = string.Empty, _stackTrace = string.Empty;
		/// <summary>
		/// Stays false until the config download callback fires; until then LogLoginError skips
		/// Logger.LogError.
		/// </summary>
		private bool _errorLogReady;
		/// <summary>
		/// When true, Update shows a quit button whatever the message text is.
		/// </summary>
		private bool _errorMustQuit;
		/// <summary>
		/// Starts true so the dark panel is shrunk by 36 at most once, on the first Show call
		/// without a ready platform client.
		/// </summary>
		private bool _steamLoginShowing = true;
		private AnalyticsLaunchMode _analyticsLaunchMode = AnalyticsLaunchMode.Launcher;
		private bool _steamLogin;
		/// <summary>
		/// _username and _password hold the credentials sent by LoginWithUsername; they are filled
		/// by Start and the submit methods, and HandleOnLoginSuccess replaces _username with the
		/// server's value.
		/// </summary>
		private string _password;
		private string _username;
		private AnalyticsLoginType _analyticsLoginType;

		//Event Functions
		#region Event Functions
		public void OnSubmitPassword()
		{
			// Takes the text from whichever input raised the submit event.
			SubmitPassword(UIInput.current.value);
		}

		public void OnSubmitUsername()
		{
			SubmitUsername(UIInput.current.value);
		}

		public void OnValueChangeRememberMe()
		{
			RememberMe = rememberMe.value;
		}

		public void OnClickRegisterButton()
		{
			// Opens the registration page in the external browser, passing the string table's
			// IRLGOOGLELANGCODE value as the lang query parameter.
			Application.OpenURL(
				string.Format("http://" + HostnameDatabase.REGISTRATION_HOSTNAME + "?lang={0}", StringTableBase<StringTable>.Instance.GetString("IRLGOOGLELANGCODE")));
		}

		public void OnClickLoginButton()
		{
			Console.Log("USER HAS CLICKED ON THE LOGIN BUTTON.");

			// Runs before the guards below, so even an ignored click clears the authentication
			// status.
			Authentication.User.ClearAuthenticationStatus();

			// An active loading screen means a config load or login is under way, so repeated
			// clicks are dropped.
			if (loadingScreen.gameObject.activeInHierarchy)
			{
				return;
			}

			if (errorDialog.isOpen)
			{
				return;
			}

			// On an empty field UsernamePreAuthentication sets _errorMessage and returns false,
			// and Update shows the dialog next frame.
			if (UsernamePreAuthentication())
			{
				PreAuthentication(LoginWithUsername);
			}
		}

		public void PreAuthentication(System.Action a)
		{
			ShowLoadingScreen(true);

			Console.Log("Starting Login...");

			a.Invoke();
		}

		public void ShowLoadingScreen(bool a)
		{
			loadingScreen.gameObject.SetActive(a);
		}

		public void Show(bool a)
		{
			if (Panel != null)
			{
				Panel.enabled = a;
				Panel.gameObject.SetActive(a);

				// Without a ready platform client, the first call hides the platform button and
				// shortens the dark panel by 36 to close the gap it leaves.
				if (!SteamInitializer.GetInstance().IsSteamReady() && _steamLoginShowing)
				{
					PanelDark.GetComponent<UISprite>().height -= 36;
					LoginWithSteam.enabled    = false;
					LoginWithSteam.gameObject.SetActive(false);
					_steamLoginShowing = false;
				}
				else
				{
					LoginWithSteam.gameObject.SetActive(true);
				}
			}
		}

		public void OnSwapToSteamLoginClicked()
		{
			Show(false);
			SteamLogin.Show(true);
		}

		public void OnClickRecoverPassword()
		{
			Application.OpenURL(
				string.Format("http://" + HostnameDatabase.RECOVERY_HOSTNAME + "?lang={0}", StringTableBase<StringTable>.Instance.GetString("IRLGOOGLELANGCODE")));
		}
		#endregion

		public void OnLoginSuccess(Dictionary<string, object> value)
		{
			// The login type set here and in OnSteamLoginSuccess is later reported by
			// AnalyticsEvents.SendGameStarted.
			_analyticsLoginType = AnalyticsLoginType.Username;
			HandleOnLoginSuccess(value);
		}

		public void OnSteamLoginSuccess(Dictionary<string, object> value)
		{
			_analyticsLoginType = AnalyticsLoginType.Steam;
			HandleOnLoginSuccess(value, true);
		}

		public void OnLoginError(Exception ex)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));

			// Storing the message instead of opening a dialog leaves presentation to Update.
			_errorMessage = ex.Message;
			_stackTrace = ex.StackTrace;
		}

		private void Awake()
		{
			// Both helpers are initialized before AddLogger registers OnGenericError.
			InitializeStaticClasses();

			UnityLoggerCallback.AddLogger(OnGenericError);

			// Keeps the player running and network callbacks progressing while the window is
			// unfocused.
			Application.runInBackground = true;
			Application.targetFrameRate = 60;

			Console.Log("Windows Time: " + DateTime.Now);
			Console.Log("UTC TIME: " + DateTime.UtcNow);

			Console.Log("System Memory: " + SystemInfo.systemMemorySize);
			Console.Log("Processor Type: " + SystemInfo.processorType);
			Console.Log("OS: " + SystemInfo.operatingSystem);
			Console.Log("Unity Version: " + Application.unityVersion);
			Console.Log("Platform: " + Application.platform);
			Console.Log("Shader Level: " + SystemInfo.graphicsShaderLevel);
			Console.Log("Graphics Device Name: " + SystemInfo.graphicsDeviceName);
			Console.Log("Graphics Device Type: " + SystemInfo.graphicsDeviceType);
			Console.Log("Graphics Device Id: " + SystemInfo.graphicsDeviceID);

			// Update calls Enable on this object when Escape is held.
			_pauseMenu =
				FindObjectOfType(typeof(SetupSplashScreenPauseMenu)) as SetupSplashScreenPauseMenu;

			// Config download starts immediately; the maintenance check runs only after it
			// finishes.
			LoadConfigData();

			var versionTextAsset = Resources.Load("Version.txt") as TextAsset;

			if (versionTextAsset != null)
			{
				// Replaces the {0} placeholder in VERSIONFORMAT with the asset text; when the
				// asset is missing, UNKNOWNVERSION is shown instead.
				version.text = StringTableBase<StringTable>.Instance.GetReplaceString("VERSIONFORMAT", "{0}", versionTextAsset.text);
			}
			else
			{
				version.text = StringTableBase<StringTable>.Instance.GetString("UNKNOWNVERSION");
			}

			ErrorReporter.RegisterDialog(errorDialog.gameObject);

			antiCheat.Init();
		}

		private void LoadConfigData()
		{
			ShowLoadingScreen(true);

			ChangeLoginState(ConstStr.WAIT_CONFIG_UPDATE);
			// The coroutine runs on TaskRunner and calls CheckMaintenanceMode after the download
			// completes.
			TaskRunner.Instance.Run(LoadConfigDataAndContinueExecution(CheckMaintenanceMode));
		}

		private void CheckMaintenanceMode()
		{
			TryRequestMaintenance(this);
		}

		private void InitializeStaticClasses()
		{
			UnityLoggerCallback.Init();
			MainThreadCaller.Init();
		}

		private void OnDestroy()
		{
			// The logger is removed first so errors during the service resets below no longer
			// write into this component's fields.
			UnityLoggerCallback.RemoveLogger(OnGenericError);
			ClearUpServiceLayer();
			LogBridge.InstallLogHandlers();
		}

		private void ClearUpServiceLayer()
		{
			SharedServices.ResetInstance();
			SharedState.ResetAll();
			GlobalEventBus.Shutdown();
			ServiceSingleton.ReleaseInstance();
			ChatSingleton.ResetAll();
		}

		private void OnGenericError(string message, string stackTrace, LogType type, System.Threading.Thread thread)
		{
			// Only exceptions and asserts trigger the dialog; ordinary error logs are ignored, and
			// the stack trace is kept for LogLoginError.
			if (type == LogType.Exception || type == LogType.Assert)
			{
				_errorMessage = message;
				_stackTrace = stackTrace;
			}
		}

		private void Start()
		{
			// The panel choice is made before the inputs are filled from PlayerPrefs.
			SteamAvailable(SteamInitializer.GetInstance().IsSteamReady());

			// Asks the table to lay itself out again after the panels were toggled.
			collapsibleUITable.repositionNow = true;

			username.value = string.Empty;
			password.value = string.Empty;

			_username = StringUtil.Decrypt(PlayerPrefs.GetString("Username"));
			_password = StringUtil.Decrypt(PlayerPrefs.GetString("Password"));

			// GetInt returns 0 for a missing key, so remember-me defaults to off.
			RememberMe = PlayerPrefs.GetInt("RememberMe") == 1;

			// Focuses the username field so typing goes there first.
			username.isSelected = true;
			username.value = _username;
			password.value = _password;
			rememberMe.value = RememberMe;

			// Every service request in the login chain is created from this factory.
			_loginWebservicesRequestFactory = new LoginWebservicesRequestFactory();
		}

		private void SteamAvailable(bool steamAvailable)
		{
			if (steamAvailable)
			{
				_analyticsLaunchMode = AnalyticsLaunchMode.Steam;
			}
			// The logo follows the raw availability, while the panel choice below also checks
			// PlayerPrefs: with a ready client and a stored Username key, the logo shows but the
			// username panel is chosen.
			steamLogo.SetActive(steamAvailable);
			steamAvailable &= !PlayerPrefs.HasKey("Username");
			steamAvailable &= PlayerPrefs.GetInt("RememberMe", 0) == 0;

			Show(!steamAvailable);
			SteamLogin.Show(steamAvailable);
		}

		private void SubmitPassword(string password)
		{
			_password = password;
		}

		private void SubmitUsername(string username)
		{
			// Ignored while loading so a submit cannot change the username used by a login already
			// in flight.
			if (loadingScreen.gameObject.activeInHierarchy)
			{
				return;
			}

			_username = username;
		}

		private void HandleOnLoginSuccess(Dictionary<string, object> value, bool steamLogin = false)
		{
			_steamLogin = steamLogin;
			// Each key must be present, or the indexer throws KeyNotFoundException, and
			// chatAuthenticated must hold a bool for the cast.
			_username = value["username"] as string;
			var sessionId = value["sessionId"] as string;
			var chatAuthenticated = (bool) value["chatAuthenticated"];
			var botIds = value["botIds"] as List<object>;
			var betaUser = value["betaUser"] as string;

			Authentication.User.Initialize(_username, betaUser, sessionId, chatAuthenticated, botIds);

			ChangeLoginState(ConstStr.LOGGED_IN);
			ShowLoadingScreen(true);

			// With remember-me on, the username is stored and the password only for username
			// logins. With it off, only the password key is deleted, so a stored Username still
			// steers SteamAvailable at the next start.
			if (RememberMe)
			{
				PlayerPrefs.SetInt("RememberMe", 1);
				PlayerPrefs.SetString("Username", StringUtil.Encrypt(_username));
				if (_steamLogin)
				{
					PlayerPrefs.DeleteKey("Password");
				}
				else
				{
					PlayerPrefs.SetString("Password", StringUtil.Encrypt(_password));
				}
			}
			else
			{
				PlayerPrefs.SetInt("RememberMe", 0);
				PlayerPrefs.DeleteKey("Password");
			}

			Console.Log("LOGIN COMPLETE... valid credentials detected. USER: " + _username);

			// The DATA_QUALITY text is at once replaced by CHECK_GAME_VERSION inside
			// CheckClientGameVersion.
			ChangeLoginState(ConstStr.DATA_QUALITY);
			CheckClientGameVersion();
		}

		private IEnumerator LoadConfigDataAndContinueExecution(System.Action a)
		{
			// Waits for ValueRegistry's download; its callback enables remote error logging.
			yield return ValueRegistry.DownloadRoutine(() => _errorLogReady = true);

			CheckGameVersion.instance.CheckLatestBuild();

			a();
		}

		private void ChangeLoginState(string state)
		{
			loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(state);
		}

		private bool UsernamePreAuthentication()
		{
			// Reads the input widgets, not the cached fields. The username is checked first, so
			// with both empty only the username error is reported.
			if (username.value == string.Empty)
			{
				_errorMessage = StringTableBase<StringTable>.Instance.GetString("SIDEKICKEMPTYUSERNAMEERRORMSG");
				return false;
			}

			if (password.value == string.Empty)
			{
				_errorMessage = StringTableBase<StringTable>.Instance.GetString("SIDEKICKEMPTYPASSWORDERRORMSG");
				return false;
			}

			SubmitUsername(username.value);
			SubmitPassword(password.value);

			return true;
		}

		private void LoginWithUsername()
		{
			ChangeLoginState(ConstStr.LOGGING_IN);
			ShowLoadingScreen(true);

			RoboAuthService.Authenticate(_username, _password, value =>
			{
				if (SteamInitializer.GetInstance().IsSteamReady())
				{
					// With a ready platform client, the accounts are linked before success is
					// reported; a link failure goes to OnLoginError, so the whole login counts as
					// failed.
					SteamLogin.LinkWithSteam(_username, _password, () => OnLoginSuccess(value), OnLoginError);
				}
				else
				{
					OnLoginSuccess(value);
				}
			}, OnLoginError);
		}

		private void CheckClientGameVersion()
		{
			ChangeLoginState(ConstStr.CHECK_GAME_VERSION);

			// OnClientVersionVerified is reached only through this latest-version callback.
			CheckGameVersion.instance.CheckLatestBuild(_loginWebservicesRequestFactory,
				version =>
				{
					Console.Log("Latest game version");
					OnClientVersionVerified();
				});
		}

		private void OnClientVersionVerified()
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen));

			ChangeLoginState(ConstStr.CHECK_MAINTENANCE);

			VersionCheckRequest req = _loginWebservicesRequestFactory.Create<VersionCheckRequest>();

			// The answer decides between stopping for maintenance and continuing the login chain.
			req.SetAnswer(
				new ServiceAnswer<FlaggedMessage>(HandleMaintenanceModeRequestComplete, OnServiceError));

			req.Execute();
		}

		private void HandleMaintenanceModeRequestComplete(FlaggedMessage response)
		{
			if (response.GetEnabled())
			{
				// Maintenance enabled: the label becomes the error message and the chain stops
				// here.
				_errorMessage = response.GetLabel();
			}
			else
			{
				BalanceRequest req = _loginWebservicesRequestFactory.Create<BalanceRequest>();

				req.SetAnswer(
				new ServiceAnswer<TimingData>(
					value =>
					{
					}, OnServiceError));

				LoadQualityDataAndRequestUserValidation();
				ShowLoadingScreen(true);
			}
		}

		private void LoadQualityDataAndRequestUserValidation()
		{
			ShowLoadingScreen(true);

			ChangeLoginState(ConstStr.DATA_QUALITY);

			QualityLevelRequest req = _loginWebservicesRequestFactory.Create<QualityLevelRequest>();

			req.SetAnswer(
				new ServiceAnswer<QualityLevelSplitter>(OnLoadQualityLevelDataComplete));

			// ValidateUser is called straight after Execute, not from the quality answer, so user
			// validation does not wait for the quality result.
			req.Execute();

			ValidateUser();
		}

		private void LogLoginError(string errorTitle, string errorMessage, string stacktrace = null)
		{
			if (_errorLogReady)
			{
				Logger.LogError(errorTitle, errorMessage, stacktrace, null);
			}

			// Stops scene loading if it has already started.
			if (_loadingRoutine != null)
			{
				_loadingRoutine.Stop();
			}
		}

		private void OnServiceError(ServiceBehaviour behaviour)
		{
			// The exception message takes precedence over the response body.
			_errorMessage = behaviour.exceptionThrown == null ? behaviour.errorBody : behaviour.exceptionThrown.Message;
		}

		private void OnLoadQualityLevelDataComplete(QualityLevelSplitter value)
		{
			var obj = new AutoQualityChooser();
			// The chooser computes quality levels from the server's lists and is not kept.
			obj.CalculateQualityLevels(value.positiveLevels, value.negativeLevels);
		}

		private void OnValidateUserSuccessful(ProfileSettings value)
		{
			Console.Log("User Validation has Succeeded!");
			Console.Log("Starting PlayerMetadata Request...");

			loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(ConstStr.LOGGING_SET_PLAYER_META_DATA);

			var _playerMetadataRequest = _loginWebservicesRequestFactory.Create<EmailCheckRequest>();

			// Success continues the chain through CheckEmailCapture; failure sets an error
			// prefixed with the request name.
			_playerMetadataRequest.SetAnswer(
				new ServiceAnswer(() =>
				{
					Console.Log("PlayerMetadata request COMPLETE!");

					CheckEmailCapture();
				}, value1 => { _errorMessage = "PlayerMetadataRequest: " + value1.errorBody; }));

			_playerMetadataRequest.Execute();

			// These popup flags are set from the profile while the metadata request is still
			// outstanding, independently of its result.
			PopupPresenter.SetDisconnectedPending(value.hasHeader);
			PopupPresenter.SetErrorPending(value.isVisible);
			PopupPresenter.SetPendingTitle(value.title);
			PopupPresenter.SetPendingMessage(value.subtitle);
			PopupPresenter.SetReconnectPending(value.hasFooter);
			PopupPresenter.SetNoticePending(value.isLocked);

			int versionNumber = CheckGameVersion.EmbeddedVersion();
			// EmbeddedVersion returns -1 in the editor, giving "UnityEditorBuild"; an embedded
			// 1234 gives "1234".
			string userBuildNo = (versionNumber == -1) ? "UnityEditorBuild" : Convert.ToString(versionNumber);
			Authentication.User.SetUserBuildNo(userBuildNo);
			// The same isSelected value is passed to ABTest.SetIsNewUser below.
			AnalyticsEvents.InitialiseAnalytics(userBuildNo, _username, value.isSelected);

			if (ABTesting.ABTest.isDefined)
			{
				ABTesting.ABTest.SetIsNewUser(value.isSelected, _username);
			}

			AnalyticsEvents.SendGameStarted(
				_analyticsLaunchMode, 
				_analyticsLoginType,
				Authentication.User.Instance().EmailValidated,
				ABTesting.ABTest.GetAbTestAnalyticsParamName(),
				ABTesting.ABTest.GetAbTestAnalyticsGroupName());
		}

		private void CheckEmailCapture()
		{
			// Hides the loading screen so the prompt is visible; ValidateEmailCapture shows it
			// again when called back.
			ShowLoadingScreen(false);
			EmailCapture.PromptForEmailCaptureIfRequired(Authentication.User.Instance(), ValidateEmailCapture);
		}

		private void ValidateEmailCapture()
		{
			ShowLoadingScreen(true);

			Console.Log("Validating Email Capture...");

			EmailCaptureRequest req = _loginWebservicesRequestFactory.Create<EmailCaptureRequest>();

			req.SetAnswer(new ServiceAnswer(() =>
			{
				Console.Log("Email Capture Validation Complete");

				ValidatePlayerLevel();
			}, OnServiceError));

			req.Execute();
		}

		private void ValidatePlayerLevel()
		{
			Console.Log("Validating player level...");

			PlayerLevelRequest req = _loginWebservicesRequestFactory.Create<PlayerLevelRequest>();

			req.SetAnswer(new ServiceAnswer(() =>
			{
				Console.Log("Player Validation Complete");

				// Kept in _loadingRoutine so LogLoginError can stop it.
				_loadingRoutine = SceneLoader.StartLoading(false, loadingScreen);
			}, OnServiceError));

			req.Execute();
		}

		private void ValidateUser()
		{
			Console.Log("Validating user's validity...");

			IOperationRequest5 req = _loginWebservicesRequestFactory.Create<IOperationRequest5>();

			req.SetAnswer(new ServiceAnswer<ProfileSettings>(OnValidateUserSuccessful, OnServiceError));

			req.Execute();
		}

		private void Update()
		{
			// GetKey is true on every frame the key is held; the menu is offered only while no
			// loading screen is up.
			if (Input.GetKey(KeyCode.Escape) && loadingScreen.gameObject.activeInHierarchy == false)
			{
				_pauseMenu.Enable();
			}

			if (_errorMessage != string.Empty)
			{
				try
				{
					Console.LogError("Presenting Error: " + _errorMessage);
					LogLoginError("LOGIN_ERROR_INTERCEPT", _errorMessage, _stackTrace);
					// Stops scheduled tasks so no further step of the login chain runs after the
					// error.
					TaskRunner.StopDefaultSchedulerTasks();

					// Quitting is forced by the flag or by any listed error code found in the
					// message; it turns the OK button into Quit, and pressing it closes the
					// application.
					var mustQuit = _errorMustQuit || _errorMessage.Contains(EACException.CODE_ERROR) ||
								   _errorMessage.Contains(UnmanagedPhotonErrorException.CODE_ERROR) ||
								   _errorMessage.Contains(CheckGameVersionException.CODE_ERROR) ||
								   _errorMessage.Contains(WebServices.QuitDueToMaintenanceException.CODE_ERROR) ||
								   _errorMessage.Contains(PhotonConnectionException.CODE_ERROR);

					ShowLoadingScreen(false);

					//Special case to detect if account login failed due to not having their email verified
					if (_errorMessage.Contains("EMAIL_NOT_VERIFIED"))
					{
						accountUnverifiedDialog.Show(_username,
							() =>
							{
								enabled = true;
							});
					}
					else
					{
						//Display the error dialog to the user
						var data = new DialogOptions(
							StringTableBase<StringTable>.Instance.GetString("SIDEKICKGENERICERRORTITLE"),
							_errorMessage == string.Empty
								? StringTableBase<StringTable>.Instance.GetString("SIDEKICKUNKNOWNERRORMSG")
								: _errorMessage,
							!mustQuit
								? StringTableBase<StringTable>.Instance.GetString("SIDEKICKOKBUTTONTEXT")
								: StringTableBase<StringTable>.Instance.GetString("SIDEKICKQUITBUTTONTEXT"),
							() =>
							{
								// Re-enabling resumes Update, so later errors are presented again.
								enabled = true;

								if (mustQuit)
								{
									Application.Quit();
									return;
								}

								errorDialog.Close();
							});

						errorDialog.Open(data);
					}

					// Disabling the component stops Update, so errors set while the dialog is open
					// wait until its callback re-enables it.
					_errorMessage = string.Empty;
					enabled = false;
				}
				catch (Exception ex)
				{
					// A throw before the reset above leaves _errorMessage set and the component
					// enabled, so presentation is retried on the next frame.
					Console.LogError("WE TRIED TO PRESENT AN ERROR DIALOGUE AS WE CAUGHT AN EXCEPTION BUT THE EXCEPTION LOOPED BACK IN: " + ex.Message);
					LogLoginError("ERRORINTERCEPTERROR", ex.Message, ex.StackTrace);
				}
			}
		}
	}
}
