/// <summary>
/// The calls into the Android SDK bridge. SelteNorSdk passes each member's name as the Java method
/// name, so the names are spelled exactly as the Java side has them.
/// </summary>
public enum PluginMethod
{
	InitKLSDK,
	Login,
	LoginWithName,
	Register,
	GetServerList,
	InitServer,
	Purchase,
	SetUnityMsgHandler,
	GetOpenUDID,
	WriteGameMail,
	WriteEmail,
	SendSmsMessage,
	Ret_Bind_SNS,
	Ret_Send_SNS,
	GetNetworkInfo,
	SetScreenBrightness,
	ShowFloatButton,
	EnterCenter,
	ExitSDK,
	EnterUserCenter,
	SetRoleInfo,
	NotificationMessage,
	CleanNotification,
	Exit,
	restart,
	setInheritByPwd,
	getInheritPwd,
	ToastMsg,
	CloseSinaSSO,
	GetPackageName
}
