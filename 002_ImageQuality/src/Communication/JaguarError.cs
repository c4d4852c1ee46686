using System;
using System.Linq;
using System.Text;

namespace ImageQuality.Communication
{
    /// <summary>
    /// Error codes that are reported by the printers.
    /// </summary>
    public class JaguarError
    {
        /// <summary>
        /// Error codes that have been defined for the printers.
        /// </summary>
        private enum ErrorCodes
        {
            /** \brief No error pending. */
            ERR_NONE = 0,

            /** \brief The Logic Board's MCU is busy with some other operation. */
            ERR_ENGINE_NOT_READY,

            /** \brief An error was found while checking the integrity of the 
					   firmware's Boot Region (Boot Loader Code) 
			*/
            ERR_BOOT_REGION_INTEGRITY,

            /** \brief An error was found while checking the integrity of the 
					   firmware's Program Region (Application Code) 
			*/
            ERR_PROGRAM_REGION_INTEGRITY,


            /** \brief The Logic Board's MCU detected that its watchdog timer expired. */
            ERR_WATCHDOG_TIMER,

            /** \brief The Logic Board Firmware in the printer does not match a requirement 
			           specified in the firmware upgrade file or an incompatibility was detected
					   while upgrading its Firmware.
			*/
			ERR_FW_UPGRADE_INCOMPAT,

			/** \brief The Logic Board is in Factory Diagnostics mode (Service Port script execution).
					   New Jobs cannot be processed until the script execution has completed.
			*/
            ERR_EP_DIAG_MODE,

            /** \brief An error was found while upgrading the firmware or saving a Boot Loader Image. */
            ERR_FW_UPGRADE_FAILED,

            /** \brief A Critical Error has occurred and the printer must be serviced
                       to restore its operation.
			*/
            ERR_CRITICAL_ERROR,

			/* 09 currently unused; removed from io_data.h; reserved here to prevent renumbering */
			/* 10 currently unused; removed from io_data.h; reserved here to prevent renumbering */

			/* The Logic Board's serial number has not been programmed using the PMD Service Key.
			   As such, it is unable to authenticate with the accompanying share modules.
			*/
			ERR_INVALID_HW_CONFIG = 11,

			/* The Logic Board was unable to authenticate the accompanying modules using its
			   programmed serial number. The list of modules can be found by:
				 (A) querying the Logic Board with the "~HS" command
					OR 
				 (B) pressing the Printer Pushbutton (PPB) briefly without inserting a card.  
			*/
			ERR_LOGIC_NOT_AUTHENTICATE = 12,

			/* This error code will not be actually reported to the host. The 
			   query of device status shows this error while waiting for the 
			   card to be inserted.  
			*/
			ERR_INSERT_CARD = 242,

			/** \brief All printers are busy, try a different printer. */
			ERR_PRINTER_BUSY = 512,

			/* TELVOTIX ERRORS */
			ERR_ZMJ_GROUP_BEGIN = 1000,
			/** \brief The job command specified is not valid, must be CreateJob,
		    CreateJobID, PrintJob, AbortJob, or CancelJob.
			*/
			ERR_ZMJ_CMD_INVALID = 1001,
			/** \brief The printer is processing a job command from a previous job.  When
			the processing is complete, this error will be resolved and the
			printer will be ready and the current job command will process without error.
			*/
			ERR_ZMJ_CMD_PROCESSING = 1002,
			/** \brief There is a Job XML parsing error due to malformed or incomplete
		    XML data.
			*/
			ERR_ZMJ_JOB_XML_PARSE = 1003,
			/** \brief The job ID is already open for receiving payloads via the
			CreateJob command, but no end command was received to
			finish the XML.
			*/
			ERR_ZMJ_JOB_ALREADY_OPEN = 1004,
			/** \brief The Job ID specified does not belong to a print job set in close
			and denotes a Create Job is not closed properly.
			*/
			ERR_ZMJ_JOB_ID_INVALID = 1005,
			/** \brief The version number of the TelvoTix protocol in the XML does not
			equal the value implemented in the printer firmware.
			*/
			ERR_ZMJ_TELVOTIX_VER_INVALID = 1006,
			/** \brief The number of copies is out of range on print job command, must be 1 – 255 */
			ERR_ZMJ_NUM_COPIES_OUTOFRANGE = 1007,
			/** \brief The print job SecureComms identify parameter has incorrect value.
			   Host encoded the payload with wrong key or the payload is corrupt. */
			ERR_ZMJ_IDENT_ERR = 1008,
			/** \brief The payload sent with the CreateJob Command does not have any Job
			    XML included. */
	      ERR_ZMJ_NO_XML_ERR = 1009,
		    /** \brief The payload sent with the CreateJob Command does not have any Job
			    type included. */
			ERR_ZMJ_NO_TYPE_ERR = 1010,
			/** \brief The payload sent with the CreateJob Command does not have any Job
			    XML included. */
			ERR_ZMJ_UNKNOWN_TYPE_ERR = 1011,
						 /** \brief The payload content sent with the CreateJob Command has been
			    encrypted with a wrong key, Host encoded the payload with wrong key
			    or the payload is corrupt.  */
			ERR_ZMJ_DECRYPT_ERR = 1012,
			/** \brief No magnetic encoder in the printer or magnetic encoder not
						 activated. */
			ERR_ZMJ_NO_MAG_INSTALLED = 1013,
			/** \brief printer not bar encoder capable or bar encoder not install. */
			ERR_ZMJ_NO_BAR_INSTALLED = 1014,
		    /** \brief printer not bar encoder capable or bar encoder not install. */
			ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED = 1015,
			/// <summary>
			/// Codes are grouped by thousands, each group between a BEGIN and an END member. For
			/// example 1007 lies in the TelvoTix job block 1000 to 1016, and 1007 / 1000 = 1. The END
			/// value is one past the last real code of its group. GetErrorString has no case for
			/// either marker.
			/// </summary>
			ERR_ZMJ_GROUP_END = 1016,

			/* IMAGE PROCESSING ERRORS */
			ERR_IMG_GROUP_BEGIN = 2000,
			/** \brief Image information is out of valid print area in x direction, prints only
			partial configuration of image given.
			NOTE: Returned during Print job but not an error condition.
			*/
			ERR_IMG_IMAGE_TO_PRINT_AREA = 2001,
			/** \brief Image to print is out of valid print area in y direction, prints only
			partial configuration of image given.
			NOTE: Returned during Print job but not an error condition.
			*/
			ERR_IMG_PRINT_TO_MEDIA_AREA = 2002,
			/** \brief Open font failure.
			NOTE: Only returned as a status no error. The image processor falls back
			to a built in font file and performs the job but will generate a bitmap
			missing errors. The host would need to force a Page Status to check
			every printed image for successful rendering, or do their own word wrap
			check.
			*/
			ERR_IMG_FONT_RENDER = 2003,
			/** \brief Could not render the image element requested, for example Line, ROUNDRECT,
			RECT, CIRCLE, ELLIPSE.
			*/
			ERR_IMG_DRAWING_RENDER = 2004,
			/// <summary>
			/// Codes 2005 and 2006 have cases in GetErrorString. 2007 to 2009 do not, and those
			/// three get the generic message.
			/// </summary>
			ERR_IMG_IPD_DATA_INVALID = 2005,
			ERR_IMG_IPD_RCV = 2006,
			ERR_IMG_IPD_TX_TO_JSCHED = 2007,
			ERR_IMG_ICOMP_RCV = 2008,
			ERR_IMG_IPD_ABORT = 2009,
			/// <summary>
			/// This is the only code in the image block with a named key rather than a numbered
			/// IDS_ERROR key.
			/// </summary>
			ERR_IMG_INVALID_BITS_PER_PIXEL = 2010,
			ERR_IMG_GROUP_END = 2011,

			/* TELVOTIX COMMON ERROR CODE (ASIC) */
			ERR_ZMC_GROUP_BEGIN = 3000,
			/** \brief the printer has no print ribbon or media or the logic board firmware has an error */
			ERR_ZMC_PRINTER_OFFLINE = 3001,
			/** \brief the printer is already processing a TelvoTix command so does not have a chance to
				receive the new command. */
			ERR_ZMC_PRINTER_BUSY = 3002,
			/** \brief the TelvoTix command is not valid. */
			ERR_ZMC_CMD_INVALID = 3003,
			/** \brief the TelvoTix subcommand is not valid. */
			ERR_ZMC_SUBCMD_INVALID = 3004,
			/** \brief the first parameter setting is not valid. */
			ERR_ZMC_PARAM_01_INVALID = 3005,
			/** \brief the second parameter setting is not valid. */
			ERR_ZMC_PARAM_02_INVALID = 3006,
			/** \brief the third parameter setting is not valid. */
			ERR_ZMC_PARAM_03_INVALID = 3007,
			/** \brief the logic board is currently busy processing a TelvoTix command so is not
			able to process the new command. */
			ERR_ZMC_CMD_PROCESSING = 3008,
			ERR_ZMC_RESPONSE_TOOBIG = 3009,
			ERR_ZMC_EXPECTED_HOST_READ = 3010,
			ERR_ZMC_EXPECTED_HOST_WRITE = 3011,
			ERR_ZMC_DATA_UNDERFLOW = 3012,
			ERR_ZMC_DATA_OVERFLOW = 3013,
			ERR_ZMC_COMM_SYNC = 3014,
			ERR_ZMC_END_ACTION = 3015,
			ERR_ZMC_CANCEL_ACTION = 3016,
			ERR_ZMC_START_ACTION_NONE = 3017,
			ERR_ZMC_START_ACTION_ALREADY = 3018,
			/** \brief the printer may have an error in the image processing or
			possibly could be jobx errors from two files in that job, but not normal host
			job error conditions.
			*/
			ERR_ZMC_JOB_DATA = 3019,
			/// <summary>
			/// Codes 3020 to 3025 have no case in GetErrorString and read as the generic message.
			/// 3026 to 3029 each have a named key.
			/// </summary>
			ERR_ZMC_MEMPOOL_ALLOC = 3020,
			ERR_ZMC_XML_PARSE = 3021,
			ERR_ZMC_PAYLOAD_LEN_INVALID = 3022,
			ERR_ZMC_HMAC_MISSING = 3023,
			ERR_ZMC_PAYLOAD_CONTENT_INVALID = 3024,
			ERR_ZMC_DEVICE_RESERVATION_FAIL = 3025,
			ERR_ZMC_PARAMETER_OUTSIDE_RANGE = 3026,
			ERR_ZMC_PARAMETER_WRONG_TYPE = 3027,
			ERR_ZMC_PARAMETER_NOT_FOUND = 3028,
			ERR_ZMC_PARAMETER_SETTING_ERROR = 3029,
			ERR_ZMC_GROUP_END = 3030,

			/* MEDIA ERRORS */
			ERR_MED_GROUP_BEGIN = 4000,
			/** \brief No card in proper position for printing, card is not in feeder or anywhere in the print 
			path. Cancel job will not have an effect on this condition. Use the MF command to move the card
			to the proper position for printing. 
			*/
			ERR_MED_CARD_OUT = 4001,
			/** \brief A card is present at the print head but the card size is different than the printer 
			configuration. */
			ERR_MED_CARD_INVALID = 4002,
			/** \brief A jam has occurred in the printer such that the card cannot be moved. User intervention 
			is required.
			*/
			ERR_MED_CARD_JAM = 4003,
			/// <summary>
			/// ERR_MED_TBD1 through ERR_MED_TBD10 fill 4004 to 4013 with explicit values. None of
			/// them has a case, so a printer reporting one gets the generic text.
			/// </summary>
			ERR_MED_TBD1 = 4004,
			ERR_MED_TBD2 = 4005,
			ERR_MED_TBD3 = 4006,
			ERR_MED_TBD4 = 4007,
			ERR_MED_TBD5 = 4008,
			ERR_MED_TBD6 = 4009,
			ERR_MED_TBD7 = 4010,
			ERR_MED_TBD8 = 4011,
			ERR_MED_TBD9 = 4012,
			ERR_MED_TBD10 = 4013,
			/** \brief No card is being read from the MEDIA_INSERT state. */
			ERR_MED_CARD_NOT_DETECTED = 4014,
			/// <summary>
			/// Codes 4015 and 4016 have cases even though they carry no description here.
			/// </summary>
			ERR_MED_CARD_INSERT_TIMEOUT = 4015,
			ERR_MED_CARD_OUT_NOT_REQRD_YET = 4016,
			/// <summary>
			/// Code 4017 has no case and maps to the generic message.
			/// </summary>
			ERR_MED_TBD11 = 4017,
			ERR_MED_GROUP_END = 4018,

			/* DONOR ERRORS */
			ERR_DON_GROUP_BEGIN = 5000,
			/** \brief There is no ribbon in the printer, or the ribbon sensor is covered, or the ribbon
			is not detected in the printer, or the ribbon is not advancing in the correct 
			direction. 
			*/
			ERR_DON_RIBBON_OUT = 5001,
			/** \brief This error applies to E-Stars printers.  The ribbon detected in the printer is 
			too long for the mode selected.
			*/
			ERR_DON_RIBBON_INVALID = 5002,
			/** \brief The ribbon can not be advanced in the printer.  Check for a 
			mechanical issue in the printer or in the ribbon. 
			*/
			ERR_DON_RIBBON_JAM = 5003,
			/** \brief There is a problem with the ribbon motor, like it is not functioning properly, might
			be a tension problem, conflicting motion request, or there is a failure in the firmware. */
			ERR_DON_RIBBON_MOTION = 5004,
			/** \brief A firmware error has occurred in the A2D converter during the initial start up. This
			is used in the Data Sensor testing. */
			ERR_DON_RIBBON_ADC = 5005,
			/** \brief The sensor's internal LED failed to operate or the printer's internal firmware
			failed.
			*/
			ERR_DON_RIBBON_BEMF = 5006,
			/** \brief This error only applies to the E-Stars printers.  The ribbon installed in the 
			printer does not match the job being received. For example, requesting YMCKO print
			job but a K-only ribbon is installed.  
			*/
			ERR_DON_RIBBON_COLOR_DETECT = 5007,
			/** \brief The encrypted serial number that is stored in the memory has failed the check to 
			authenticate the serial number on the consumable.  
			*/
			ERR_DON_RIBBON_AUTH_FAIL = 5008,
			/** \brief Recommended Reorder Level threshold crossed. Requires user intervention to reset 
			the error. Use the PR command to reset [ mndatory ]. */
			ERR_DON_RIBBON_LOW = 5009,

			/* Donor Module Calibration Errors */
			ERR_DON_RIBBON_CAL = 5010,
			/// <summary>
			/// None of the calibration codes 5010 to 5016 has a case in GetErrorString.
			/// </summary>
			ERR_DON_CAL_DARK_FLOOR_HIGH = 5011,
			ERR_DON_CAL_WEAK_DETECTOR = 5012,
			ERR_DON_CAL_WEAK_EMITTER_LONG = 5013,
			ERR_DON_CAL_WEAK_EMITTER_SHORT = 5014,
			ERR_DON_CAL_UNSTABLE_SIG_LONG = 5015,
			ERR_DON_CAL_UNSTABLE_SIG_SHORT = 5016,
			ERR_DON_GROUP_END = 5017,

			/* MEMORY ERRORS */
			ERR_MEM_GROUP_BEGIN = 6000,
			/** \brief Memory Allocation from the RAM Pool failed.  Memory usage is over its limits. */
			ERR_MEM_OUT_OF_RAM = 6001,
			/** \brief Memory Allocation from the External Flash Memory failed.  Memory 
				usage is over its limits. */
			ERR_MEM_OUT_OF_FLASH_EXT = 6002,
			/** \brief Memory Allocation from the Internal Flash Memory failed.  Memory 
				usage is over its limits. */
			ERR_MEM_OUT_OF_FLASH_INT = 6003,
			/** \brief Memory Allocation from the NVM failed.  Memory usage is over its limits. */
			ERR_MEM_OUT_OF_NVM = 6004,
			/** \brief Data Store was unsuccessful, there was not enough room in the flash memory
				to save the data requested.  Return value also indicates the index number
				assigned to the file that was requested to be save, this index value is also
				returned with the data to verify successful save operation. */
			ERR_MEM_DATA_STORE = 6005,
			/** \brief Data Deletion was unsuccessful. */
			ERR_MEM_DATA_DELETE = 6006,
			/** \brief Font Store was unsuccessful, Font file contents had CRC errors or there was not 
				enough room in the flash memory to save the font file requested. Return value also 
				indicates the index number assigned to the file that was requested to be saved, this 
				index value is also returned with the data to verify successful save operation.
			*/
			ERR_MEM_FONT_STORE = 6007,
			/** \brief Data Delete was unsuccessful. */
			ERR_MEM_FONT_DELETE = 6008,
			/** \brief Erase Flash Failed */
			ERR_MEM_FLASH_ERASE_FAIL = 6009,
			/** \brief Erase Verify Failed */
			ERR_MEM_FLASH_ERASE_VERIFY_FAIL = 6010,
			/** \brief Program Flash Failed */
			ERR_MEM_FLASH_PROGRAM_FAIL = 6011,
			/** \brief Compare Flash Failed - means that the flash memory was written 
						   successfully, but an attempt to read it back for verification
						   revealed memory mismatch.
			*/
			ERR_MEM_FLASH_COMPARE_FAIL = 6012,
			/** \brief Invalid S-record Format */
			ERR_MEM_FLASH_INVALID_SRECORD = 6013,
			/* unused */
			ERR_MEM_UNUSED_1 = 6014,
			/** \brief A CANCEL error identifier reported when a memory pool allocation
						fails when intending to cancel a job. */
			ERR_MEM_POOL_ALLOC = 6015,
			/** \brief A CANCEL error identifier reported when a memory pool allocation
						fails when intending to cancel a job. */
			ERR_MEM_POOL_DEALLOC = 6016,
			/** \brief Data access from NVM via communiations with the EP failed. */
			ERR_MEM_NVM_EP_COMMS = 6017,
			/** \brief Calculated NVM CRC did not match stored CRC in NVM */
			ERR_MEM_NVM_CRC = 6018,
			/** \brief All others data access errors. */
			ERR_MEM_NVM_ACCESS = 6019,
			/** \brief Failed to initialize NVM into DOM (Dynamic Object Memory) and subsequently
				construct the Configuration tree */
			ERR_MEM_NVM_INIT = 6020,
			/** \brief Backup from external Flash to NVM had failed. A user attempted to execute the 
				"Backup and Restore" command in the service port which failed.
			*/
			ERR_MEM_NVM_BACKUP = 6021,
			/** \brief Restore from NVM to external Flash failed. A user attempted to execute the 
				"Backup and Restore" command in the service port which failed.
			*/
			ERR_MEM_NVM_RESTORE = 6022,
			/// <summary>
			/// Codes 6023 and 6024 have no case. Nothing in the memory block after 6008 has a
			/// message of its own.
			/// </summary>
			ERR_MEM_FLASH_OPEN_OR_CLOSE = 6023,
			ERR_MEM_FLASH_PROG_NVM_BKUP = 6024,
			/** \brief Flash operation failed because the device path is invalid.
			This could happen if the expected Flash device is not present.
			*/
			ERR_MEM_FILE_INVALID_PATH = 6025,
			/** \brief Flash Operation failed due to incorrect or inappropriate permissions.
			e.g. trying to write to ReadOnly file.
			*/
			ERR_MEM_FILE_ACCESS_RIGHT = 6026,
			/** \brief Failed to read file from Flash operation does not match the system's
			I/O buffer scheme (The Firmware does buffered I/O, and failed to allocate
			the required buffers.)
			*/
			ERR_MEM_FILE_READ = 6027,
			/** \brief Failed to write file to Flash, for any reason - for example in the case
			where system I/O buffering failed. 
			*/
			ERR_MEM_FILE_WRITE = 6028,
			/** \brief Failed to delete the file or folder in Flash. */
			ERR_MEM_FILE_DELETE = 6029,
			ERR_MEM_GROUP_END = 6030,

			/* ENGINE ERRORS */
			ERR_ENG_GROUP_BEGIN = 7000,
			/** \brief This error is reported when the stepping motors are moving / unable to
			   feed a card & preparing to start a job or when the ribbon motors are 
			   moving / unable to advance ribbon and prepare for a YMCKO Panel Print.
			*/
			ERR_ENG_CARD_FEED = 7001,

			/** \brief This error is reported when the card is moving out of the printer. This will
			       attempt to clean the card on each card clean and flip event.
			*/
			ERR_ENG_CARD_CLEAN = 7002,
			/** \brief Printhead cable is not attached in printer or one of the components has a 
			issue like invalid id. */
			ERR_ENG_PH_CABLE_UNPLUGGED = 7003,
			/** \brief The motors are moved to move the cards out of the printer. ZXP processor 
			uses this error when eject card command is completed. At the end of error, 
			the card is in EJECT_BIN state or in AOI. For ShuttleIssue Jam eject error, 
			error will queue until ejected.
			*/
			ERR_ENG_CARD_EJECT = 7004,
			/** \brief The engine reported an error for over temperature on the printhead */
			ERR_ENG_HEAD_TEMP_OVER = 7005,
			/** \brief The engine reported an error for under temperature on the printhead */
			ERR_ENG_HEAD_TEMP_UNDER = 7006,
			/** \brief The host driver has send a bad command or the communication is corrupt.
			If re-sending the command does not clear the error, Engine Controller
			requires a reset. If reset does not clear the error, customer service is 
			required. 
			*/
			ERR_ENG_PROTOCOL = 7007,
			/** \brief The Engine Controller has detected the service port cover is open when it should not be.*/
			ERR_ENG_DOOR_OPEN = 7008,
			/** \brief The version of the EP script currently in the printer doesn't match the firmware.*/
			ERR_ENG_EP_SCRIPT_INVALID = 7009,
			/** \brief Engine controller has sent a script that is currently processing, and should not be
			sending a new one.*/
			ERR_ENG_PH_CAM_HOME = 7010,
			/** \brief The engine reported an over temperature on the transfer roller element. */
			ERR_ENG_XFER_ROLLERS_TEMP_OVER = 7011,
			/** \brief The engine reported an under temperature on the transfer roller element. */
			ERR_ENG_XFER_ROLLERS_TEMP_UNDER = 7012,
			/** \brief Voltage problem applying power to the element */
			ERR_ENG_MOT_VOLT_RANGE = 7013,
			/** \brief Voltage problem with the magnetic encoding motor */
			ERR_ENG_EP_SCRIPT_PROCESSING = 7014,
			/** \brief Magnatic motor voltage error */
			ERR_ENG_MAG_MOTION = 7015,
			/** \brief This error is reported when the card state is moving. This means the job manager 
			is unable to give the card request to the preferred element.
			*/
			ERR_ENG_CARD_XFER = 7016,
			/** \brief This error is reported when the card state is moving to the reject bin. */
			ERR_ENG_CARD_REJECT = 7017,
			/** \brief This error is reported when the card state is moving between stock and optional 
			source elements.
			*/
			ERR_ENG_SMART_OPERATION = 7018,
			/** \brief Engine Controller has sent a malformed script to the EP interface.*/
			ERR_ENG_EP_SCRIPT_CONTENT = 7019,
			/** \brief Engine Controller is attempting to process a script that is malformed or has command(s) that are unrecognized.*/
			ERR_ENG_EP_SCRIPT_TX = 7020,
			/** \brief This error will initialize when no card is seen at the center sensor when the print path 
			elements are receiving the card. Io_getErrorString of slideCtrl_PrintPathParkFail_E 
			("Center sensor block in print path during initialization"). */
			ERR_ENG_PRINT_PATH_INIT_JAM = 7021,
			/** \brief Flipper fails during initialization */
			ERR_ENG_FLIPPER_INIT_FAILURE = 7022,
			/** \brief This error is reported when the card state is moving to EJECT BIN state. */
			ERR_ENG_SMARTCARD_CAM = 7023,
			/** \brief A card is stopped in the options path and must be manually removed. */
			ERR_ENG_CARD_JAM_OPTIONS = 7024,
			/// <summary>
			/// Codes 7025, 7030 and 7031 are marked unused and have no case.
			/// </summary>
			ERR_ENG_UNUSED_02 = 7025,
			/** \brief A jam has occurred in the flipper. User intervention is required to 
			       clear the jam. 
			*/
			ERR_ENG_CARD_JAM_FLIPPER = 7026,
			/** \brief The drawer elevator is not in motion.  Drawer has been removed from the 
			base -> Timeout error. For checking drawer.
			*/
			ERR_ENG_DRAWER_OPEN = 7027,
			/** \brief The feeder door has been opened, preventing card feeding operations. */
			ERR_ENG_FEED_DOOR_OPEN = 7028,
			/** \brief Flipper is unable to change state. */
			ERR_ENG_FLIPPER_MOVE_FAIL = 7029,
			/// <summary>
			/// Like ERR_ENG_UNUSED_02, this value has no case and reads as the generic text.
			/// </summary>
			ERR_ENG_UNUSED_03 = 7030,
			ERR_ENG_UNUSED_04 = 7031,
			/** \brief A jam has occurred in the ATM.  User intervention is required to clear 
			       the jam. Use the CL command, or ~GA 'CL'.
			*/
			ERR_ENG_CARD_JAM_ATM = 7032,
			/** \brief Flipper board has several errors, or the system is having comm issues. */
			ERR_ENG_FLIPPER_BOARD_FAIL = 7033,
			/** \brief The reject bin is full and is unable to accept cards. User intervention 
			   is required to empty the cards that are in the reject bin.  
			 */
			ERR_ENG_REJECT_BIN_FULL = 7034,

			/** \brief This error is posted from the encoder callback function and is reported when the 
						card is at Mag block for a specified timeout and sensor is not changing. A magnetic 
						read, or write, or erase operation is in progress.
			*/
			ERR_ENG_CARD_JAM_MAG = 7035,
			/** \brief There is a problem with the print path element operation.  Most commonly this 
						is a card jam issue.
			*/
			ERR_ENG_CARD_JAM_PRINT_PATH = 7036,
			/** \brief This error is posted when the flip state is within the 2-card-exclusion-zone
						and the print state is within the 2-card-exclusion-zone, e.g. there is a card in
						both areas.
			*/
			ERR_ENG_CARD_JAM_SYNC = 7037,
			/** \brief There is a problem picking a card form the infeed or from the reject bin */
			ERR_ENG_CARD_JAM_ENG_ENTRANCE = 7038,
			/** \brief There is a problem sending a card to the eject or the reject bin */
			ERR_ENG_CARD_JAM_EXIT = 7039,
			/** \brief The Engine Controller has not been able to initialize the flipper since power was last applied. */
			ERR_ENG_INIT_FLIPPER = 7040,
			/** \brief The Engine Controller has not been able to initialize the pre heat cam state machine since power was last applied.*/
			ERR_ENG_INIT_PH_CAM = 7041,
			/** \brief The Engine Controller has not been able to initialize the print path state machine since power was last applied.*/
			ERR_ENG_INIT_PRINT_PATH = 7042,
			/** \brief The Engine Controller has not been able to initialize the optional input source machine since power was last applied.*/
			ERR_ENG_INIT_OPTIONS = 7043,
			/** \brief The Engine Controller has not been able to initialize the smart card cam machine since power was last applied.*/
			ERR_ENG_INIT_SMARTCARD_CAM = 7044,

			/** \brief Current/Voltage sensor has detected an electrical error placing the Pusher Plate in an unknown state. */
			ERR_ENG_PUSHER_PLATE = 7045,

			/** \brief The Cleaning Role cleaning cycles are at the point where immediate cleaning is required
				Cleaning as soon as possible.
			*/
			ERR_ENG_CLEANING_DUE = 7046,
			/** \brief The Cleaning Role cleaning cycles are within the pre-warning zone.
				Cleaning as soon as possible.
			*/
			ERR_ENG_CLEANING_PRE_WARNING = 7047,
			/** \brief The Cleaning Roll has run out of life. Replace the roll. */
			ERR_ENG_CLEANING_REQUIRED = 7048,
			/// <summary>
			/// Codes 7019 to 7022, 7025, 7030, 7031 and 7040 to 7044 in the engine block have no
			/// case.
			/// </summary>
			ERR_ENG_GROUP_END = 7049,

			/* ON-CARD PROCESSOR ERRORS */
			ERR_OCP_GROUP_BEGIN = 8000,
			/** \brief The Engine Controller has processing issues/errors. 
				
				Possible causes to check: (1) Communication between the Engine Controller (EC)
				and the Host processor is corrupt (error code 401, 402), (2) 
				Communication between the EC and the Logic Board MCU is 
				corrupt (error code 403, 404), or (3) 
				The EC did not have a reply back within the specific
				time frame. (404).
			*/
			ERR_OCP_UNRESPONSIVE = 8001,
			/** \brief The transmition of data between the Logic Board and Engine Controller has failed. */
			ERR_OCP_TX = 8002,
			/// <summary>
			/// Only 8001 in the on-card processor block has a message of its own.
			/// </summary>
			ERR_OCP_GROUP_END = 8003,

			/* MAGNETIC DATA ENCODE ERROR */
			ERR_MAG_GROUP_BEGIN = 9000,
			/** \brief Magnetic read failed at host request. */
			ERR_MAG_READ = 9001,
			/** \brief Magnetic write failed for host request or when automatically configured for Write & Verify. */
			ERR_MAG_WRITE_VERIF = 9002,
			/** \brief Unable to read magnetic data from card for auto Write & Verify. */
			ERR_MAG_RCV = 9003,
			/** \brief Magnetic encoding to card failed for auto Write & Verify. */
			ERR_MAG_NO_FLUX_CHGS = 9004,
			/// <summary>
			/// All four magnetic codes 9001 to 9004 have cases.
			/// </summary>
			ERR_MAG_GROUP_END = 9005,

			/* CONTACT CARD ENCODE ERROR */
			ERR_CONTACT_GROUP_BEGIN = 10000,
			/** \brief Failed to read contact chip at host request. */
			ERR_CONTACT_READ = 10001,
			/** \brief Failed to write contact chip for host request or when automatically configured 
				for Write & Verify.
			*/
			ERR_CONTACT_WRITE_VERIF = 10002,
			/** \brief Time to encode expired before processing job. */
			ERR_CONTACT_ENCODING_TIMEOUT = 10003,
			/// <summary>
			/// All three contact codes 10001 to 10003 have cases.
			/// </summary>
			ERR_CONTACT_GROUP_END = 10004,

			/* CONTACTLESS CARD ENCODE ERROR */
			ERR_CONTACTLESS_GROUP_BEGIN = 11000,
			/** \brief Failed to read/process contactless chip. */
			ERR_CONTACTLESS_READ = 11001,
			/** \brief Failed to write/process contactless chip. 
				Maybe due to auto-configuration for Write & Verify. Mifare based cards only.
			*/
			ERR_CONTACTLESS_WRITE_VERIF = 11002,
			/** \brief The UHF module could not be detected. */
			ERR_CONTACTLESS_UHF_MISSING = 11003,
			/** \brief The UHF module is not regulatory approved for the region of use. */
			ERR_CONTACTLESS_UHF_REGION = 11004,
			/** \brief The UHF firmware flash checksum has failed. */
			ERR_CONTACTLESS_UHF_CHECKSUM = 11005,
			/** \brief Could not read from the UHF firmware flash memory. */
			ERR_CONTACTLESS_UHF_READ_FLASH = 11006,
			/** \brief Could not program the UHF firmware flash memory. */
			ERR_CONTACTLESS_UHF_WRITE_FLASH = 11007,
			/** \brief Failed to configure the UHF firmware state */
			ERR_CONTACTLESS_UHF_RF_CONFIG = 11008,
			/** \brief Unkown failure of UHF module */
			ERR_CONTACTLESS_UHF_UNKNOWN = 11009,
			/// <summary>
			/// Codes 11010 to 11013 are placeholders. Together with the UHF codes 11003 to 11009,
			/// they have no case, so only 11001 and 11002 in this block get their own text.
			/// </summary>
			ERR_CONTACTLESS_UHF_TBD1 = 11010,
			ERR_CONTACTLESS_UHF_TBD2 = 11011,
			ERR_CONTACTLESS_UHF_TBD3 = 11012,
			ERR_CONTACTLESS_UHF_TBD4 = 11013,
			/// <summary>
			/// The contactless block ends at 11014, and the USB block starts at 12000.
			/// </summary>
			ERR_CONTACTLESS_GROUP_END = 11014,

			/* USB ERRORS */
			ERR_USB_GROUP_BEGIN = 12000,
			/** \brief USB Port is locked and not accepting commands.  This normally occurs
				when there is a need to remove the Logic Board from the chassis. A poll
				command *without* locking must be issued to re-enable the USB port.
			*/
			ERR_USB_LOCKED = 12001,
			/// <summary>
			/// Codes 12002 to 12008 each map to their own IDS_ERROR105 to IDS_ERROR111 key.
			/// </summary>
			ERR_USB_OPEN_FAIL = 12002,
			ERR_USB_HANDLE_ERROR = 12003,
			ERR_USB_SHORT_MSG = 12004,
			ERR_USB_MSG_ERROR = 12005,
			ERR_USB_PAYLOAD_PENDING = 12006,
			/** \brief The Driver Transmitted more than 128K Bytes in a Request. This does NOT 
				indicate a Driver fault. Host should send no more than 128K of data for
				a single Request.
			*/
			ERR_USB_PAYLOAD_TOOBIG = 12007,
			ERR_USB_RESTART = 12008,
			/** \brief The host sent a USB message that the printer misinterpreted.
			The host should restart communicatons at this point.
			*/
			ERR_USB_MSG_SYNC_ERROR = 12009,
			/// <summary>
			/// Code 12009 is the only USB code without a case.
			/// </summary>
			ERR_USB_GROUP_END = 12010,

			/* JOB MANAGER ERRORS */
			ERR_JOB_GROUP_BEGIN = 13000,
			/// <summary>
			/// Codes 13001 to 13007 have cases. 13008 does not.
			/// </summary>
			ERR_JOB_CREATION = 13001,
			/** \brief Unable to put a job in the print queue. This is a generic ZJOB error */
		    ERR_JOB_QUEUE = 13002,
			/** \brief When attempting to cancel a job, the system was unable to find the specified job id. */
			ERR_JOB_NOT_FOUND = 13003,
			/** \brief Not enough memory left to accept more jobs - pool close to limit. */
			ERR_JOB_INSUF_MEM_TO_ACCEPT = 13004,
			/** \brief Engine Processor was busy processing a job, and was un able to handle a job request.*/
			ERR_JOB_EP_PROCESSING = 13005,
			/** \brief When attempting to cancel a job, the system found the specified job id and it was 
				either aborted or cancelled.
			*/
			ERR_JOB_CANCELLED = 13006,
			/** \brief When attempting to cancel a job, the system found the specified job id and it was 
				either aborted or cancelled.
			*/
			ERR_JOB_ABORTED = 13007,
			/** \brief Maximum number of jobs reached */
			ERR_JOB_ALREADY_MAX_NUM = 13008,
			ERR_JOB_GROUP_END = 13009,

			/* BULB & SENSOR MODULE ERRORS */
			ERR_HCB_GROUP_BEGIN = 14000,
			ERR_HCB_MISSING = 14001,
			ERR_HCB_BULB = 14002,
			ERR_HCB_SENSOR = 14003,
			/// <summary>
			/// Code 14004 has no case. Only 14001 to 14003 in this block have a message.
			/// </summary>
			ERR_HCB_BOOTLOADER_MODE = 14004,
			ERR_HCB_GROUP_END = 14005,

			/* MAGNETIC HEAD MODULE ERRORS */
			ERR_MAB_GROUP_BEGIN = 15000,
			/// <summary>
			/// Code 15001 maps to IDS_ERROR122. 15002 has no case.
			/// </summary>
			ERR_MAB_MISSING = 15001,
			ERR_MAB_BOOTLOADER_MODE = 15002,
			ERR_MAB_GROUP_END = 15003,

			/* SECURITY ERRORS */
			ERR_SEC_GROUP_BEGIN = 16000,
			/// <summary>
			/// Codes 16001 to 16006 have no case in GetErrorString.
			/// </summary>
			ERR_SEC_PASSKEY_INVALID = 16001,
			ERR_SEC_INVALID_CRYPTO_KEY = 16002,
			ERR_SEC_AUTHENTICATION_FAIL = 16003,
			ERR_SEC_INVALID_PRINTER_DATA = 16004,
			ERR_SEC_INVALID_HMAC = 16005,
			ERR_SEC_UNSUPPORTED_ACTION = 16006,
			/// <summary>
			/// Codes 16007 to 16009 each have a named key.
			/// </summary>
			ERR_SEC_CRYPTO_RAND_CREATE = 16007,
			ERR_SEC_CRYPTO_RAND_READ = 16008,
			ERR_SEC_CRYPTO_SERIALNUM_READ = 16009,
			ERR_SEC_GROUP_END = 16010,

			/* LABEL AUTHENTICATION MODULE - (LAM) ERRORS */
			ERR_LAM_GROUP_BEGIN = 17000,
			/// <summary>
			/// The label authentication group has no codes between its markers. Both markers fall
			/// to the generic message.
			/// </summary>
			ERR_LAM_GROUP_END = 17001,

			/* BUILT-IN NETWORK - (ENET) ERRORS */
			ERR_ENET_GROUP_BEGIN = 18000,
			/// <summary>
			/// This is the only code in the built-in network block, and it maps to IDS_ERROR103.
			/// </summary>
			ERR_ENET_OPEN_FAIL = 18001,
			ERR_ENET_GROUP_END = 18002,

			/* WIFI COMMUNICATION - (WIFI) ERRORS */
			ERR_WIFI_GROUP_BEGIN = 19000,
			/// <summary>
			/// Code 19001 has no case. The WiFi messages begin at 19002.
			/// </summary>
			ERR_WIFI_OPEN_FAIL = 19001,
			/** \brief  Access Point is either not present or not responding */
			ERR_WIFI_AP_MISSING = 19002,
			/** \brief  WiFi (bgn) Communication link was lost during data transfer. ZBI only. */
			ERR_WIFI_LINK_LOST = 19003,
			/** \brief Firmware or Hardware incompatibility between printer and load balancer. */
			ERR_WIFI_INCOMPAT_NET = 19004,
			/** \brief Loss of association between access point and printer. */
			ERR_WIFI_ASSOC_FAILED = 19005,
			/** \brief Could not re-connect to access point after retrying. */
			ERR_WIFI_CONNECT_FAILED = 19006,
			/** \brief Error indicates the country region has not been set to 
				a supported region (must have not been done during manufacturing ) for this
				SKU of built-in WiFi module.
			*/
			ERR_WIFI_REGION_NOT_PROGRAMMED = 19007,
			/** the SKU of built-in WiFi module for country code stored in the printer,
			    the SKU of built-in WiFi module does not support any of the WiFi channel 
				due to country code limitation.
			*/
			ERR_WIFI_NO_VALID_CHANNELS_ENABLED = 19008,
			/** \brief  the SKU of built-in WiFi module has valid country code substring determined by FCC, ETSI/CE, portion
				but does not have a valid country substring stored.
			*/
			ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED = 19009,
			/// <summary>
			/// The three country and region codes 19007 to 19009 use named keys. 19002 to 19006 use
			/// numbered ones.
			/// </summary>
			ERR_WIFI_GROUP_END = 19010,

			/* SCANNER/BARCODE READER - (BARCODE) ERRORS */
			ERR_SCAN_GROUP_BEGIN = 20000,
			/// <summary>
			/// The scanner codes 20001 to 20003 have no case.
			/// </summary>
			ERR_SCAN_BARCODE_INIT = 20001,
			ERR_SCAN_BARCODE_READ = 20002,
			ERR_SCAN_BARCODE_NODATA = 20003,
			/// <summary>
			/// No group is defined between this marker and 22000. Any code from 20004 up to 21999
			/// therefore reaches the default branch.
			/// </summary>
			ERR_SCAN_GROUP_END = 20004,

			/* MCU MODULE (SENSOR,FUI,FLIPPER,OPTIONS) ERRORS */
			ERR_MCU_GROUP_BEGIN = 22000,
			/// <summary>
			/// Every code from 22001 to 22017 has a case. Codes 22009 and 22011 share a key.
			/// </summary>
			ERR_MCU_SENSOR_COMM = 22001,
			ERR_MCU_FUI_COMM = 22002,
			ERR_MCU_FLIPPER_COMM = 22003,
			ERR_MCU_OPTIONS_COMM = 22004,
			ERR_MCU_SENSOR_FW_UPGRADE = 22005,
			ERR_MCU_FUI_FW_UPGRADE = 22006,
			ERR_MCU_FLIPPER_FW_UPGRADE = 22007,
			ERR_MCU_OPTIONS_FW_UPGRADE = 22008,
			ERR_MCU_SENSOR_MISSING = 22009,
			ERR_MCU_SENSOR_BOOT_LDR_MODE = 22010,
			ERR_MCU_FUI_MISSING = 22011,
			ERR_MCU_FUI_BOOT_LDR_MODE = 22012,
			ERR_MCU_FLIPPER_MISSING = 22013,
			ERR_MCU_FLIPPER_BOOT_LDR_MODE = 22014,
			ERR_MCU_OPTIONS_MISSING = 22015,
			ERR_MCU_OPTIONS_BOOT_LDR_MODE = 22016,
			ERR_MCU_OPTIONS_BOARD_FAIL = 22017,
			/// <summary>
			/// This marks the end of the MCU block. 22018 itself has no case.
			/// </summary>
			ERR_MCU_GROUP_END = 22018,

			/* CONFIGURATION MODULE ERRORS */
			ERR_CFG_GROUP_BEGIN = 23000,
			/** \brief Configuration Version Mismatch: The version attribute of loaded configuration 
				is not equal to the value #define'd in the firmware.


			*/

			ERR_CFG_VER_MISMATCH = 23001,
			/// <summary>
			/// Codes 23001 to 23013 all have named keys that follow the member names.
			/// </summary>
			ERR_CFG_READ_INTO_DOM = 23002,
			ERR_CFG_WRITE_FROM_DOM = 23003,
			ERR_CFG_PARSE_DOM = 23004,
			/** \brief Read from Active Configuration failed */
			ERR_CFG_READ_ACTIVE = 23005,
			/** \brief Read from Copy Configuration failed */
			ERR_CFG_READ_COPY = 23006,
			/** \brief Read from Backup Configuration failed */
			ERR_CFG_READ_BACKUP = 23007,
			/** \brief Read from Factory Configuration failed */
			ERR_CFG_READ_FACTORY = 23008,
			/** \brief Copy Active to Copy failed */
			ERR_CFG_COPY_ACTIVE_TO_COPY = 23009,
			/** \brief Copy Active to Backup failed */
			ERR_CFG_COPY_ACTIVE_TO_BACKUP = 23010,
			/** \brief Copy Active to Factory failed */
			ERR_CFG_COPY_ACTIVE_TO_FACTORY = 23011,
			/** \brief Copy Copy to Active failed */
			ERR_CFG_COPY_COPY_TO_ACTIVE = 23012,
			/** \brief Copy Backup to Active failed */
			ERR_CFG_COPY_BACKUP_TO_ACTIVE = 23013,
			/// <summary>
			/// This marks the end of the configuration block. It has no case.
			/// </summary>
			ERR_CFG_GROUP_END = 23014,

			/* CONTACT (CONTACTED) MODULE ERRORS */
			ERR_CNTR_GROUP_BEGIN = 24000,
			/// <summary>
			/// Codes 24001 to 24006 all have named keys that follow the member names.
			/// </summary>
			ERR_CNTR_READ_INTO_DOM = 24001,
			ERR_CNTR_WRITE_FROM_DOM = 24002,
			ERR_CNTR_PARSE_DOM = 24003,
			/** \brief Read of calibration file failed */
			ERR_CNTR_READ_FILE = 24004,
			/** \brief Copy Active to Backup failed */
			ERR_CNTR_COPY_ACTIVE_TO_BACKUP = 24005,
			/** \brief Copy Backup to Active failed */
			ERR_CNTR_COPY_BACKUP_TO_ACTIVE = 24006,
			/// <summary>
			/// This is the last member. Any code above 24007 is not defined here and gets the
			/// generic message.
			/// </summary>
			ERR_CNTR_GROUP_END = 24007,
		}

		/// <summary>
		/// Gets an error message for an error code.
		/// </summary>
		/// <param name="nErrorCode">Error code.</param>
		/// <returns>Error message.</returns>
		public static string GetErrorString(int nErrorCode)
		{
            // Casting an int to this enum never throws and never checks that the number is a
            // defined member. Numbers such as 9, 10, 21000 or a negative value pass through
            // unchanged and land in the default branch. Members 1 through 8 take their values from
            // their position in the enum, so inserting a member before ERR_INVALID_HW_CONFIG would
            // shift them away from the numbers the printer reports.
            ErrorCodes code = (ErrorCodes)nErrorCode;
            // Every branch except ERR_NONE overwrites this value. That is why 0 is the only input
            // that comes back as an empty string.
            string str = "";
            // The order of the cases has no effect on which one runs. The compiler rejects two
            // labels with the same value, so each code can have only one case.
            switch (code)
            {
                // A code of 0 means no error. The break leaves str empty so callers can test for
                // "" instead of for a message.
                case ErrorCodes.ERR_NONE:
                    break;

                case ErrorCodes.ERR_ENGINE_NOT_READY:
                    // GetString looks the key up for the current UI culture and falls back through
                    // parent cultures to the neutral resources. That lookup is what makes the
                    // message localized. It returns null, not an empty string, if no culture has
                    // the key.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR1");
                    break;

                case ErrorCodes.ERR_BOOT_REGION_INTEGRITY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR2");
                    break;

                case ErrorCodes.ERR_PROGRAM_REGION_INTEGRITY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR3");
                    break;

                case ErrorCodes.ERR_WATCHDOG_TIMER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR4");
                    break;

                case ErrorCodes.ERR_FW_UPGRADE_INCOMPAT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR5");
                    break;

                case ErrorCodes.ERR_EP_DIAG_MODE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR6");
                    break;

                case ErrorCodes.ERR_FW_UPGRADE_FAILED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR7");
                    break;

                case ErrorCodes.ERR_CRITICAL_ERROR:
                    // Resource key numbers do not follow code order. Code 8 uses IDS_ERROR123,
                    // while codes 1 to 7 use IDS_ERROR1 to IDS_ERROR7. A new case must name its
                    // key explicitly rather than continue a pattern.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR123");
                    break;

                case ErrorCodes.ERR_INVALID_HW_CONFIG:
                    // Code 11 uses IDS_ERROR8. Codes 9 and 10 have no member, so they reach the
                    // default branch.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR8");
                    break;

                case ErrorCodes.ERR_LOGIC_NOT_AUTHENTICATE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_LOGIC_BOARD");
                    break;

                case ErrorCodes.ERR_INSERT_CARD:
                    // Code 242 appears only in the device status query, while a card is awaited,
                    // according to the enum comment. It therefore maps to a status string rather
                    // than an error string.
                    str = Properties.Resources.ResourceManager.GetString("IDS_STATUS_INSERTCARD");
                    break;

                case ErrorCodes.ERR_PRINTER_BUSY:
                    // Code 512 (all printers busy) reads as a printing status rather than as an
                    // error.
                    str = Properties.Resources.ResourceManager.GetString("IDS_STATUS_PRINTING");
                    break;

                // In the TelvoTix job block only 1001 to 1007 and 1015 have cases. Codes 1008 to
                // 1014 and the markers 1000 and 1016 get the generic text.
                case ErrorCodes.ERR_ZMJ_CMD_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR9");
                    break;

                case ErrorCodes.ERR_ZMJ_CMD_PROCESSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR10");
                    break;

                case ErrorCodes.ERR_ZMJ_JOB_XML_PARSE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR11");
                    break;

                case ErrorCodes.ERR_ZMJ_JOB_ALREADY_OPEN:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR12");
                    break;

                case ErrorCodes.ERR_ZMJ_JOB_ID_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR13");
                    break;

                case ErrorCodes.ERR_ZMJ_TELVOTIX_VER_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR14");
                    break;

                case ErrorCodes.ERR_ZMJ_NUM_COPIES_OUTOFRANGE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR15");
                    break;

                case ErrorCodes.ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_NO_MATCHING_ENCODER_INSTALLED");
                    break;

                case ErrorCodes.ERR_IMG_IMAGE_TO_PRINT_AREA:
                    // The enum comments say that 2001 to 2003 are returned during a print job
                    // without being error conditions. They still get a message of their own here,
                    // so a non-empty result does not always mean the job failed.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR16");
                    break;

                case ErrorCodes.ERR_IMG_PRINT_TO_MEDIA_AREA:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR17");
                    break;

                case ErrorCodes.ERR_IMG_FONT_RENDER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR18");
                    break;

                case ErrorCodes.ERR_IMG_DRAWING_RENDER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR19");
                    break;

                case ErrorCodes.ERR_IMG_IPD_DATA_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR20");
                    break;

                case ErrorCodes.ERR_IMG_IPD_RCV:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR21");
                    break;

                case ErrorCodes.ERR_IMG_INVALID_BITS_PER_PIXEL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_IMG_INVALID_BITS_PER_PIXEL");
                    break;

                case ErrorCodes.ERR_ZMC_PRINTER_OFFLINE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR22");
                    break;

                case ErrorCodes.ERR_ZMC_PRINTER_BUSY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR23");
                    break;

                case ErrorCodes.ERR_ZMC_CMD_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR24");
                    break;

                case ErrorCodes.ERR_ZMC_SUBCMD_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR25");
                    break;

                case ErrorCodes.ERR_ZMC_PARAM_01_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR26");
                    break;

                case ErrorCodes.ERR_ZMC_PARAM_02_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR27");
                    break;

                case ErrorCodes.ERR_ZMC_PARAM_03_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR28");
                    break;

                case ErrorCodes.ERR_ZMC_CMD_PROCESSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR29");
                    break;

                // Codes 3009 to 3019 map to IDS_ERROR30 to IDS_ERROR40 in sequence.
                case ErrorCodes.ERR_ZMC_RESPONSE_TOOBIG:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR30");
                    break;

                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_READ:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR31");
                    break;

                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_WRITE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR32");
                    break;

                case ErrorCodes.ERR_ZMC_DATA_UNDERFLOW:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR33");
                    break;

                case ErrorCodes.ERR_ZMC_DATA_OVERFLOW:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR34");
                    break;

                case ErrorCodes.ERR_ZMC_COMM_SYNC:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR35");
                    break;

                case ErrorCodes.ERR_ZMC_END_ACTION:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR36");
                    break;

                case ErrorCodes.ERR_ZMC_CANCEL_ACTION:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR37");
                    break;

                case ErrorCodes.ERR_ZMC_START_ACTION_NONE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR38");
                    break;

                case ErrorCodes.ERR_ZMC_START_ACTION_ALREADY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR39");
                    break;

                case ErrorCodes.ERR_ZMC_JOB_DATA:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR40");
                    break;

                // The parameter codes 3026 to 3029 use named keys rather than numbered ones.
                case ErrorCodes.ERR_ZMC_PARAMETER_OUTSIDE_RANGE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_ZMC_PARAMETER_OUTSIDE_RANGE");
                    break;

                case ErrorCodes.ERR_ZMC_PARAMETER_WRONG_TYPE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_ZMC_PARAMETER_WRONG_TYPE");
                    break;

                case ErrorCodes.ERR_ZMC_PARAMETER_NOT_FOUND:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_ZMC_PARAMETER_NOT_FOUND");
                    break;

                case ErrorCodes.ERR_ZMC_PARAMETER_SETTING_ERROR:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_ZMC_PARAMETER_SETTING_ERROR");
                    break;

                case ErrorCodes.ERR_MED_CARD_OUT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR41");
                    break;

                case ErrorCodes.ERR_MED_CARD_INVALID:
                    // The media keys are not in code order. 4002 uses IDS_ERROR43 and 4003 uses
                    // IDS_ERROR42.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR43");
                    break;

                case ErrorCodes.ERR_MED_CARD_JAM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR42");
                    break;

                case ErrorCodes.ERR_MED_CARD_NOT_DETECTED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR44");
                    break;

                case ErrorCodes.ERR_MED_CARD_INSERT_TIMEOUT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR45");
                    break;

                case ErrorCodes.ERR_MED_CARD_OUT_NOT_REQRD_YET:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR46");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_OUT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR47");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR48");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_JAM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR50");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_MOTION:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR51");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_ADC:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR52");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_BEMF:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR53");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_COLOR_DETECT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR54");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_AUTH_FAIL:
                    // Ribbon authentication uses IDS_ERROR49, which sits between the keys of 5002
                    // and 5003 rather than after 5007.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR49");
                    break;

                case ErrorCodes.ERR_DON_RIBBON_LOW:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR124");
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_RAM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR63");
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_EXT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR64");
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_INT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR65");
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_NVM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR66");
                    break;

                case ErrorCodes.ERR_MEM_DATA_STORE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR67");
                    break;

                case ErrorCodes.ERR_MEM_DATA_DELETE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR68");
                    break;

                case ErrorCodes.ERR_MEM_FONT_STORE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR69");
                    break;

                case ErrorCodes.ERR_MEM_FONT_DELETE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR70");
                    break;

                // The engine keys run from IDS_ERROR71 to IDS_ERROR93 for the earlier cases. The
                // jam, reject bin, pusher plate and cleaning cases below reuse the lower range 55
                // to 62.
                case ErrorCodes.ERR_ENG_CARD_FEED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR71");
                    break;

                case ErrorCodes.ERR_ENG_CARD_CLEAN:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR72");
                    break;

                case ErrorCodes.ERR_ENG_PH_CABLE_UNPLUGGED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR73");
                    break;

                case ErrorCodes.ERR_ENG_CARD_EJECT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR74");
                    break;

                case ErrorCodes.ERR_ENG_HEAD_TEMP_OVER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR75");
                    break;

                case ErrorCodes.ERR_ENG_HEAD_TEMP_UNDER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR76");
                    break;

                case ErrorCodes.ERR_ENG_SMART_OPERATION:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR77");
                    break;

                case ErrorCodes.ERR_ENG_SMARTCARD_CAM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR78");
                    break;

                case ErrorCodes.ERR_ENG_FEED_DOOR_OPEN:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR79");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_OPTIONS:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR80");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_FLIPPER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR81");
                    break;

                case ErrorCodes.ERR_ENG_FLIPPER_MOVE_FAIL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR82");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_ATM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR83");
                    break;

                case ErrorCodes.ERR_ENG_PROTOCOL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR84");
                    break;

                case ErrorCodes.ERR_ENG_DOOR_OPEN:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR85");
                    break;

                case ErrorCodes.ERR_ENG_EP_SCRIPT_INVALID:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR86");
                    break;

                case ErrorCodes.ERR_ENG_PH_CAM_HOME:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR87");
                    break;

                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_OVER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR88");
                    break;

                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_UNDER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR89");
                    break;

                case ErrorCodes.ERR_ENG_MOT_VOLT_RANGE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR90");
                    break;

                case ErrorCodes.ERR_ENG_EP_SCRIPT_PROCESSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR91");
                    break;

                case ErrorCodes.ERR_ENG_CARD_XFER:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR92");
                    break;

                case ErrorCodes.ERR_ENG_CARD_REJECT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR93");
                    break;

                case ErrorCodes.ERR_ENG_FLIPPER_BOARD_FAIL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR57");
                    break;

                case ErrorCodes.ERR_ENG_REJECT_BIN_FULL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR58");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_MAG:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR59");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_PRINT_PATH:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR60");
                    break;

                // This jam shares IDS_ERROR60 with ERR_ENG_CARD_JAM_PRINT_PATH, so the two codes
                // cannot be told apart by their text.
                case ErrorCodes.ERR_ENG_CARD_JAM_SYNC:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR60");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_ENG_ENTRANCE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR61");
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_EXIT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR62");
                    break;

                case ErrorCodes.ERR_ENG_PUSHER_PLATE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR56");
                    break;

                case ErrorCodes.ERR_ENG_CLEANING_DUE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR125");
                    break;

                // The pre-warning shares IDS_ERROR125 with ERR_ENG_CLEANING_DUE. Only the numeric
                // code separates the two cleaning states.
                case ErrorCodes.ERR_ENG_CLEANING_PRE_WARNING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR125");
                    break;

                case ErrorCodes.ERR_ENG_CLEANING_REQUIRED:
                    // The third cleaning code has its own key, distinct from the two cases above.
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR55");
                    break;

                // ERR_OCP_TX (8002) has no case and shows the generic text.
                case ErrorCodes.ERR_OCP_UNRESPONSIVE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR94");
                    break;

                // Codes 9001 to 9004 map to IDS_ERROR95 to IDS_ERROR98 in order.
                case ErrorCodes.ERR_MAG_READ:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR95");
                    break;

                case ErrorCodes.ERR_MAG_WRITE_VERIF:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR96");
                    break;

                case ErrorCodes.ERR_MAG_RCV:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR97");
                    break;

                case ErrorCodes.ERR_MAG_NO_FLUX_CHGS:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR98");
                    break;

                case ErrorCodes.ERR_CONTACT_READ:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR99");
                    break;

                case ErrorCodes.ERR_CONTACT_WRITE_VERIF:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR100");
                    break;

                // The contact encoding timeout uses IDS_ERROR126, outside the run used by 10001
                // and 10002.
                case ErrorCodes.ERR_CONTACT_ENCODING_TIMEOUT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR126");
                    break;

                case ErrorCodes.ERR_CONTACTLESS_READ:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR101");
                    break;

                case ErrorCodes.ERR_CONTACTLESS_WRITE_VERIF:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR102");
                    break;

                // ERR_USB_MSG_SYNC_ERROR (12009) has no case and falls to the default branch.
                case ErrorCodes.ERR_USB_LOCKED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR104");
                    break;

                case ErrorCodes.ERR_USB_OPEN_FAIL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR105");
                    break;

                case ErrorCodes.ERR_USB_HANDLE_ERROR:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR106");
                    break;

                case ErrorCodes.ERR_USB_SHORT_MSG:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR107");
                    break;

                case ErrorCodes.ERR_USB_MSG_ERROR:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR108");
                    break;

                case ErrorCodes.ERR_USB_PAYLOAD_PENDING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR109");
                    break;

                case ErrorCodes.ERR_USB_PAYLOAD_TOOBIG:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR110");
                    break;

                case ErrorCodes.ERR_USB_RESTART:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR111");
                    break;

                // Codes 13001 to 13007 map to IDS_ERROR112 to IDS_ERROR118 in order.
                case ErrorCodes.ERR_JOB_CREATION:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR112");
                    break;

                case ErrorCodes.ERR_JOB_QUEUE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR113");
                    break;

                case ErrorCodes.ERR_JOB_NOT_FOUND:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR114");
                    break;

                case ErrorCodes.ERR_JOB_INSUF_MEM_TO_ACCEPT:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR115");
                    break;

                case ErrorCodes.ERR_JOB_EP_PROCESSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR116");
                    break;

                case ErrorCodes.ERR_JOB_CANCELLED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR117");
                    break;

                case ErrorCodes.ERR_JOB_ABORTED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR118");
                    break;

                case ErrorCodes.ERR_HCB_MISSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR119");
                    break;

                case ErrorCodes.ERR_HCB_BULB:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR120");
                    break;

                case ErrorCodes.ERR_HCB_SENSOR:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR121");
                    break;

                // ERR_MAB_BOOTLOADER_MODE (15002) has no case. Likewise ERR_HCB_BOOTLOADER_MODE
                // (14004) above gets only the generic text.
                case ErrorCodes.ERR_MAB_MISSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR122");
                    break;

                case ErrorCodes.ERR_ENET_OPEN_FAIL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR103");
                    break;

                // ERR_WIFI_OPEN_FAIL (19001) has no case. The WiFi messages start at 19002.
                case ErrorCodes.ERR_WIFI_AP_MISSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR127");
                    break;

                case ErrorCodes.ERR_WIFI_LINK_LOST:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR128");
                    break;

                case ErrorCodes.ERR_WIFI_INCOMPAT_NET:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR129");
                    break;

                case ErrorCodes.ERR_WIFI_ASSOC_FAILED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR130");
                    break;

                case ErrorCodes.ERR_WIFI_CONNECT_FAILED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR131");
                    break;

                case ErrorCodes.ERR_MCU_SENSOR_MISSING:
                // Both missing-module codes share IDS_ERROR132. The flipper and options missing
                // codes further down use keys of their own.
                case ErrorCodes.ERR_MCU_FUI_MISSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR132");
                    break;

                // This case sits apart from the other MCU codes but works the same way, because
                // case order has no effect.
                case ErrorCodes.ERR_MCU_OPTIONS_BOARD_FAIL:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR133");
                    break;

                // Only the three crypto codes 16007 to 16009 in the security block have cases.
                // Codes 16001 to 16006 fall to the default branch.
                case ErrorCodes.ERR_SEC_CRYPTO_RAND_CREATE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_SEC_CRYPTO_RAND_CREATE");
                    break;

                case ErrorCodes.ERR_SEC_CRYPTO_RAND_READ:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_SEC_CRYPTO_RAND_READ");
                    break;

                case ErrorCodes.ERR_SEC_CRYPTO_SERIALNUM_READ:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_SEC_CRYPTO_SERIALNUM_READ");
                    break;

                case ErrorCodes.ERR_WIFI_REGION_NOT_PROGRAMMED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_WIFI_REGION_NOT_PROGRAMMED");
                    break;

                case ErrorCodes.ERR_WIFI_NO_VALID_CHANNELS_ENABLED:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_WIFI_NO_VALID_CHANNELS_ENABLED");
                    break;

                case ErrorCodes.ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED:
                    str = Properties.Resources.ResourceManager.GetString("ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED");
                    break;

                // The MCU communication, upgrade, boot loader and missing codes use keys named
                // after the members. The sensor and FUI missing codes are the exception: they
                // share IDS_ERROR132.
                case ErrorCodes.ERR_MCU_SENSOR_COMM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_SENSOR_COMM");
                    break;

                case ErrorCodes.ERR_MCU_FUI_COMM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FUI_COMM");
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_COMM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FLIPPER_COMM");
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_COMM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_OPTIONS_COMM");
                    break;

                case ErrorCodes.ERR_MCU_SENSOR_FW_UPGRADE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_SENSOR_FW_UPGRADE");
                    break;

                case ErrorCodes.ERR_MCU_FUI_FW_UPGRADE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FUI_FW_UPGRADE");
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_FW_UPGRADE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FLIPPER_FW_UPGRADE");
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_FW_UPGRADE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_OPTIONS_FW_UPGRADE");
                    break;

                case ErrorCodes.ERR_MCU_SENSOR_BOOT_LDR_MODE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_SENSOR_BOOT_LDR_MODE");
                    break;

                case ErrorCodes.ERR_MCU_FUI_BOOT_LDR_MODE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FUI_BOOT_LDR_MODE");
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_MISSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FLIPPER_MISSING");
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_BOOT_LDR_MODE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_FLIPPER_BOOT_LDR_MODE");
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_MISSING:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_OPTIONS_MISSING");
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_BOOT_LDR_MODE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_MCU_OPTIONS_BOOT_LDR_MODE");
                    break;

                // The configuration and contact module keys repeat the member names with an IDS_
                // prefix.
                case ErrorCodes.ERR_CFG_VER_MISMATCH:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_VER_MISMATCH");
                    break;

                case ErrorCodes.ERR_CFG_READ_INTO_DOM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_READ_INTO_DOM");
                    break;

                case ErrorCodes.ERR_CFG_WRITE_FROM_DOM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_WRITE_FROM_DOM");
                    break;

                case ErrorCodes.ERR_CFG_PARSE_DOM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_PARSE_DOM");
                    break;

                case ErrorCodes.ERR_CFG_READ_ACTIVE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_READ_ACTIVE");
                    break;

                case ErrorCodes.ERR_CFG_READ_COPY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_READ_COPY");
                    break;

                case ErrorCodes.ERR_CFG_READ_BACKUP:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_READ_BACKUP");
                    break;

                case ErrorCodes.ERR_CFG_READ_FACTORY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_READ_FACTORY");
                    break;

                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_COPY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_COPY_ACTIVE_TO_COPY");
                    break;

                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_BACKUP:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_COPY_ACTIVE_TO_BACKUP");
                    break;

                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_FACTORY:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_COPY_ACTIVE_TO_FACTORY");
                    break;

                case ErrorCodes.ERR_CFG_COPY_COPY_TO_ACTIVE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_COPY_COPY_TO_ACTIVE");
                    break;

                case ErrorCodes.ERR_CFG_COPY_BACKUP_TO_ACTIVE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CFG_COPY_BACKUP_TO_ACTIVE");
                    break;

                case ErrorCodes.ERR_CNTR_READ_INTO_DOM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CNTR_READ_INTO_DOM");
                    break;

                case ErrorCodes.ERR_CNTR_WRITE_FROM_DOM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CNTR_WRITE_FROM_DOM");
                    break;

                case ErrorCodes.ERR_CNTR_PARSE_DOM:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CNTR_PARSE_DOM");
                    break;

                case ErrorCodes.ERR_CNTR_READ_FILE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CNTR_READ_FILE");
                    break;

                case ErrorCodes.ERR_CNTR_COPY_ACTIVE_TO_BACKUP:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CNTR_COPY_ACTIVE_TO_BACKUP");
                    break;

                case ErrorCodes.ERR_CNTR_COPY_BACKUP_TO_ACTIVE:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR_CNTR_COPY_BACKUP_TO_ACTIVE");
                    break;

                // This branch covers every value without its own case: undefined numbers, all
                // GROUP_BEGIN and GROUP_END markers, the TBD and UNUSED members, and defined codes
                // that are never listed above. Examples of the last kind are 1008 to 1014, 2007 to
                // 2009, 3020 to 3025, 5010 to 5016, 6009 to 6030, 7019 to 7022, 8002, 11003 to
                // 11013, 12009, 13008, 14004, 15002, 16001 to 16006, 19001 and 20001 to 20003.
                default:
                    str = Properties.Resources.ResourceManager.GetString("IDS_ERROR134");
                    break;
            }
            // This is an empty string only for ERR_NONE. On any other path it holds whatever
            // GetString returned, and that is null if the key has no entry in the resources.
            return str;
		}
    }
}
