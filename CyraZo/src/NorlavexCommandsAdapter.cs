/*
 * Declares a callback delegate that takes a raw pointer, plus enumerations for materials, request
 * methods, error categories, device type ids, printer states and response codes. Most enums here
 * number their members in blocks, restarting the count at chosen values so that related members
 * share a range, for example build responses from 2500 and file transfer responses from 3000.
 */
namespace CyraZo
{
	/// <summary>
	/// The parameter is an untyped pointer, so the delegate can only be declared, created and
	/// invoked in code compiled with unsafe enabled.
	/// </summary>
	public unsafe
	delegate void DelegateEventOccurence_cs (void* A_0); // void* cannot be used as a type argument

	/// <summary>
	/// Values come from declaration order (0 to 4), so inserting a member shifts every later value.
	/// </summary>
	public enum NORLAVEXMgdMaterialType
	{
		MC_ABS,		//	0
		MC_PLA,		//	1
		MC_NYLON,		//	2
		MC_EKO,		//	3
		MC_WSS		//	4
	}
	
	public enum NORLAVEXMsgMethod
	{	
		/* Invalid value */
		UNKNOWN_METHOD 		= 0,
/* Command only methods (starts at 1): */
		DISCOVER_DEVICE		= 1,
		/// <summary>
		/// Members after this one count up implicitly, so BUILD_START is 11 and
		/// FILE_TRANSFER_STATUS is 24.
		/// </summary>
		CTRL_CMD_START		= 10,//	Used as switch statement's level indicator.
		BUILD_START,			//	11
		BUILD_PAUSE,			//	12
		BUILD_RESUME,			//	13
		BUILD_ABORT,			//	14
		GET_DEVICE_INFO,		//	15
		GET_CARTRIDGE_INFO,		//	16
		BUILD_STATUS,			//	17
		GET_DEVICE_STATE,		//	18
		GET_ALL_PROPERTIES,		//	19
		/// <summary>
		/// The explicit 21 skips 20; nothing in this enum has that value.
		/// </summary>
		TOGGLE_LIGHT		= 21,	//	21
		GET_ALL_EXTRUDER_TEMP,	//	22
		DEVICE_RENAME,			//	23
		FILE_TRANSFER_STATUS,	//	24
		/// <summary>
		/// Restarting at 100 gives GET_FILE, PUT_FILE and FILE_TRANSFER_END the values 101, 102 and
		/// 103.
		/// </summary>
		FILE_TRANSFER_START	= 100,//	Used as switch statement's level indicator.
		GET_FILE,				//	101
		PUT_FILE,				//	102
		FILE_TRANSFER_END,		//	103
		BUILD_TRANSFER_INIT = 2001,//Used as switch statement's level indicator.
		CTRL_CMD_END = 2002//		Used as switch statement's level indicator.
	}

	public enum NORLAVEXMsgErrorCategory
	{
		SUCCESS,		//	0
		INFO,			//	1
		WARNING,		//	2
		CRITICAL		//	3
	}

	public enum NORLAVEXWinDeviceTypeId
	{
		Unknown			= 0,			//	0

		LANDER 			= 20,			//	20
		CUBE 			= 10000,		//	10000
		CUBE2 			= 10001,		//	10001
		CUBE3 			= 10002,		//	10002
		CUBEX 			= 10003,		//	10003
		CUBEPRO 		= 10004,		//	10004
		EKOCYCLE	 	= 10005,		//	10005
	
		PROJET160		= 11000,		//	11000
		PROJET260C		= 11001,		//	11001
		PROJET1000		= 11002,		//	11002
		/// <summary>
		/// Set explicitly to 11004, so 11003 is unused.
		/// </summary>
		PROJET1500		= 11004,		//	11004
	
		TITAN			= 30000,		//	30000
		MUFASA			= 30001,		//	30001
	
		PROJET6000		= 30002,		//	30002
	
		GRYPHON			= 31000,		//	31000
		/// <summary>
		/// With no explicit value this member takes GRYPHON plus one, 31001.
		/// </summary>
		eZ
	}

	/// <summary>
	/// The two printer state enums order their states differently, so one number means different
	/// states: PRINTING is 2 here but 7 in the next enum.
	/// </summary>
	public enum NORLAVEXWinLanderPrinterState
	{
		DEVICE_STATE_IDLE = 0,
		DEVICE_STATE_PROCESSING_FILE,
		DEVICE_STATE_PRINTING,
		DEVICE_STATE_PAUSED,
		DEVICE_STATE_RESUMING,
		DEVICE_STATE_FINISHED
	}

	public enum NORLAVEXWinFDMPrinterState
	{
		DEVICE_STATE_IDLE = 0,
		DEVICE_STATE_BROWSING_FILE,
		DEVICE_STATE_APPLY_GLUE_BEFORE_PRINT,
		DEVICE_STATE_PROCESSING_FILE,
		DEVICE_STATE_HOMING,
		DEVICE_STATE_EXTRUDER_HEATING,
		DEVICE_STATE_AUX_HEATING,
		DEVICE_STATE_PRINTING,
		DEVICE_STATE_PAUSED,
		DEVICE_STATE_RESUMING,
		DEVICE_STATE_PARKING,
		DEVICE_STATE_FINISHED,
		DEVICE_STATE_FILE_TRANSFER,
		DEVICE_UPGRADE_IN_PROGRESS,
		DEVICE_STATE_COLOR_ASSIGNMENT,
		DEVICE_STATE_AUTO_LEVEL_GAP
	}

	public enum NORLAVEXWinCmdRespType
	{
		/// <summary>
		/// Starting at -1 makes UNKNOWN_RESP 0, matching the default value of the enum.
		/// </summary>
		ERROR_RESP = - 1,
		UNKNOWN_RESP,	//	0
		
		/* device response.*/
		DEVICE_CONNECTED_RESP			= 10,			//	10
		DEVICE_CONNECT_FAILED_RESP,						//	11
		DEVICE_DISCONNECT_RESP,							//	12

		DEVICE_NOT_FOUND_RESP			= 1000,			//	1000

		GET_DEVICE_STATE_RESP			= 2000,			//	2000
		GET_CARTRIDGE_INFO_RESP,						//	2001
		GET_ALL_DEVICE_RESP,							//	2002
		GET_DEVICE_INFO_RESP,							//	2003
		GET_ALL_EXTRUDER_TEMP_RESP,						//	2004
		GET_DEVICE_RENAME_RESP,							//	2005
		GET_TOGGLE_LIGHT_RESP,							//	2006
		CARTRIDGE_ALERT_RESP,							//	2007
 
		BUILD_START_RESP				= 2500,			//	2500
		BUILD_PAUSE_RESP,								//	2501
		BUILD_RESUME_RESP,								//	2502
		BUILD_ABORT_RESP,								//	2503
		BUILD_STATUS_RESP,								//	2504

		/* FILE_TRANSFER TYPE RESPONSE START millis 3000 */
		PUT_FILE_SETUP_INPROGRESS_RESP 	= 3000,			//	3000
		PUT_FILE_SETUP_SUCCESS_RESP,					//	3001
		PUT_FILE_SETUP_FAILED_RESP,						//	3002
		PUT_FILE_INPROGRESS_RESP,						//	3003
		PUT_FILE_SUCCESS_RESP,							//	3004
		PUT_FILE_FAILED_RESP,							//	3005
		PUT_FILE_ABORTED_RESP,							//	3006

		/* SENSOR_LOGS TYPE RESPONSE START millis 4000*/
		GET_SENSOR_LOG_COUNT_RESP		= 4000,			//	4000
		GET_SENSOR_LOGS_RESP,							//	4001
		GET_SENSOR_LOG_NOTIFICATION_RESP				//	4002
	}

}
