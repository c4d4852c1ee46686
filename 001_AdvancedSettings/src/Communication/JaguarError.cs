using System;
using System.Linq;
using System.Text;
using System.Resources;

using AdvancedSettings.Properties;


namespace AdvancedSettings.Communication
{
    /// <summary>
    /// Holds only the code list and a lookup method with no state, so it needs no instance.
    /// </summary>
    public class JaguarError
    {



        /// <summary>
        /// Values must match the numbers the printer reports, because GetErrorString casts the raw
        /// code straight to this type. Each group starts at an explicit multiple of 1000, and its
        /// members count up from there by one. An explicit GROUP_END value is only a label; the
        /// compiler does not check it. For example, the ZMJ group starts at 1000, so its fifteen
        /// members take 1001 to 1015, and the END value of 1016 sits one past the last. Inserting a
        /// member in the middle of a group renumbers every later member in that group, so new codes
        /// go just before the group's END. Where the END has an explicit value, it must then be
        /// raised by one. Otherwise the new last member and the END share a number, which C#
        /// accepts without warning.
        /// </summary>
        public enum ErrorCodes
        {
            ERR_NONE = 0,

            ERR_ENGINE_NOT_READY,
            ERR_BOOT_REGION_INTEGRITY,
            ERR_PROGRAM_REGION_INTEGRITY,
            ERR_WATCHDOG_TIMER,
            ERR_FW_UPGRADE_INCOMPAT,
            ERR_EP_DIAG_MODE,
            ERR_FW_UPGRADE_FAILED,
            ERR_CRITICAL_ERROR,
            /// <summary>
            /// Values 8, 9 and 10 have no name. The explicit 11 restarts the count, so
            /// ERR_LOGIC_NOT_AUTHENTICATE is 12. An unnamed value that reaches GetErrorString gets
            /// the default message.
            /// </summary>
            ERR_INVALID_HW_CONFIG = 11,
            ERR_LOGIC_NOT_AUTHENTICATE,
            /// <summary>
            /// 0xf2 is 242. It lies between the low codes and 512, outside every thousand-based
            /// group.
            /// </summary>
            ERR_INSERT_CARD = 0xf2,

            /// <summary>
            /// This is separate from ERR_ZMC_PRINTER_BUSY (3002). Only 3002 has a case with its own
            /// message; 512 falls to the default.
            /// </summary>
            ERR_PRINTER_BUSY = 512,           //printer busy

            /// <summary>
            /// Only 1001 to 1007 and 1015 have cases below. Codes 1008 to 1014 show the default
            /// message.
            /// </summary>
            ERR_ZMJ_GROUP_BEGIN = 1000,
            ERR_ZMJ_CMD_INVALID,                //Unsupported or invalid ZMJob command
            ERR_ZMJ_CMD_PROCESSING,             //Command in process
            ERR_ZMJ_JOB_XML_PARSE,              //Job invalid XML format
            ERR_ZMJ_JOB_ALREADY_OPEN,           //Job already open
            ERR_ZMJ_JOB_ID_INVALID,             //Job requested not found
            ERR_ZMJ_TELVOTIX_VER_INVALID,         //Job TELVOTIX_VER not supported request from host
            ERR_ZMJ_NUM_COPIES_OUTOFRANGE,      //Invalid number of copies request from host
            ERR_ZMJ_IDENT_ERR,                  // Printer does not recognize passkey
            ERR_ZMJ_NO_XML_ERR,                 // XML invalid or missing.
            ERR_ZMJ_NO_TYPE_ERR,                // Job XML missing type
            ERR_ZMJ_UNKNOWN_TYPE_ERR,           // Encoding Decoder sim error
            ERR_ZMJ_DECRYPT_ERR,                // XML/Payload Decryption Error
            ERR_ZMJ_NO_MAG_INSTALLED,           // Magnetic encoded card not installed
            ERR_ZMJ_NO_BAR_INSTALLED,           // Barcode encoder not installed
            ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED,  //Job encoding type and installed encode not matching
            ERR_ZMJ_GROUP_END = 1016,

            /// <summary>
            /// Members run from 2001 to 2010. Codes 2007, 2008 and 2009 have no case below and show
            /// the default message.
            /// </summary>
            ERR_IMG_GROUP_BEGIN = 2000,
            ERR_IMG_IMAGE_TO_PRINT_AREA,                    //Printed image filling margins
            ERR_IMG_PRINT_TO_MEDIA_AREA,                    //Printed image filling margins
            ERR_IMG_FONT_RENDER,                            //Rendering of smart font element encountered an error
            ERR_IMG_DRAWING_RENDER,                         //Rendering of drawing element encountered an error
            ERR_IMG_IPD_DATA_INVALID,                       //Message passed to image processing task with illegal arguments
            ERR_IMG_IPD_RCV,                                //Error receiving data for image processing
            ERR_IMG_IPD_TX_TO_JSCHED,                       //Error sending data for image processing to Job Scheduler
            ERR_IMG_ICOMP_RCV,                              //Error receiving image decompressor results from Job Scheduler
            ERR_IMG_IPD_ABORT,                              //Error indicating the image processor was sent an abort 
            ERR_IMG_INVALID_BITS_PER_PIXEL,                 //Image was processed with an unexpected bits per pixel value
            /// <summary>
            /// Implicit END: 2010 + 1 = 2011.
            /// </summary>
            ERR_IMG_GROUP_END,

            /// <summary>
            /// The explicit END of 3030 is one past ERR_ZMC_PARAMETER_SETTING_ERROR at 3029. Codes
            /// 3020 to 3025 have no case below.
            /// </summary>
            ERR_ZMC_GROUP_BEGIN = 3000,
            ERR_ZMC_PRINTER_OFFLINE,            //Printer offline
            ERR_ZMC_PRINTER_BUSY,               //Printer busy
            ERR_ZMC_CMD_INVALID,                //Unsupported or invalid ZMCommand command
            ERR_ZMC_SUBCMD_INVALID,             //Unsupported or invalid ZMCommand sub-command
            ERR_ZMC_PARAM_01_INVALID,           //Unsupported or invalid ZMCommand param 1
            ERR_ZMC_PARAM_02_INVALID,           //Unsupported or invalid ZMCommand param 2
            ERR_ZMC_PARAM_03_INVALID,           //Unsupported or invalid ZMCommand param 3
            ERR_ZMC_CMD_PROCESSING,             //Command in process
            ERR_ZMC_RESPONSE_TOOBIG,            //Command received response too big for software
            ERR_ZMC_EXPECTED_HOST_READ,         //Expected to receive a host read command
            ERR_ZMC_EXPECTED_HOST_WRITE,        //Expected to receive a host write command
            ERR_ZMC_DATA_UNDERFLOW,             //Not enough data sent to printer
            ERR_ZMC_DATA_OVERFLOW,              //Too much data sent to printer
            ERR_ZMC_COMM_SYNC,                  //Command synchronization error
            ERR_ZMC_END_ACTION,                 //Transfer engine error, card ended in wrong position
            ERR_ZMC_CANCEL_ACTION,              //Transfer engine error, card cancelled in wrong position
            ERR_ZMC_START_ACTION_NONE,          //Start action error, attempted encode but no data received
            ERR_ZMC_START_ACTION_ALREADY,       //Start action error, attempted encode but card already fed
            ERR_ZMC_JOB_DATA,                   //Track data received from host is bad
            ERR_ZMC_MEMPOOL_ALLOC,              //Memory allocation failed
            ERR_ZMC_XML_PARSE,                  //XML parser had a problem
            ERR_ZMC_PAYLOAD_LEN_INVALID,        //Request received with in invalid length of payload
            ERR_ZMC_HMAC_MISSING,               //The request received with an encryption type request but the HMAC to validate the message is missing
            ERR_ZMC_PAYLOAD_CONTENT_INVALID,    //Payload is valid XML but the content within the tags is incorrect
            ERR_ZMC_DEVICE_RESERVATION_FAIL,    //Overall system error, requested device not reserved
            ERR_ZMC_PARAMETER_OUTSIDE_RANGE,    // Parameter setting outside of range.
            ERR_ZMC_PARAMETER_WRONG_TYPE,       // Wrong type for parameter
            ERR_ZMC_PARAMETER_NOT_FOUND,        // Parameter does not exist in the printer
            ERR_ZMC_PARAMETER_SETTING_ERROR,    // The parameter setting received has an error.
            ERR_ZMC_GROUP_END = 3030,

            /// <summary>
            /// Only 4001 to 4003 and 4014 to 4016 have their own messages. The placeholder numbers
            /// fall to the default.
            /// </summary>
            ERR_MED_GROUP_BEGIN = 4000,
            ERR_MED_CARD_OUT,  // 4001 Card feeder/storage out of cards
            ERR_MED_CARD_INVALID,   // 4002 Card was a pass j - p port card when pass j - p transport wasn't present
            ERR_MED_CARD_JAM,                  // 4003 Card get paperjam  /**< 4003 Card jam within print path    */
            /// <summary>
            /// The TBD members hold 4004 to 4013 so that ERR_MED_CARD_NOT_DETECTED stays at 4014.
            /// Removing any of them would shift every later member down by one and break the match
            /// with the printer's numbers. Renaming one in place keeps all numbers as they are.
            /// </summary>
            ERR_MED_TBD1,   // 4004
            ERR_MED_TBD2,   // 4005
            ERR_MED_TBD3,   // 4006
            ERR_MED_TBD4,   // 4007
            ERR_MED_TBD5,   // 4008
            ERR_MED_TBD6,   // 4009
            ERR_MED_TBD7,   // 4010
            ERR_MED_TBD8,   // 4011
            ERR_MED_TBD9,   // 4012
            ERR_MED_TBD10,  // 4013
            ERR_MED_CARD_NOT_DETECTED,   // 4014 A card was not detected when a feed was commanded and they feeder is not empty.
            ERR_MED_CARD_INSERT_TIMEOUT,    // 4015 A feed sensor detected a card but no card was in the print path and 1 card in the card storage device.
            ERR_MED_CARD_OUT_NOT_REQRD_YET, // 4016 All the cards were fed out of the printer but the media hasn't reached the post transfer sensor.  
            /// <summary>
            /// Holds 4017, which keeps the explicit END of 4018 one past the last member.
            /// </summary>
            ERR_MED_TBD11,  // 4017
            ERR_MED_GROUP_END = 4018,

            /// <summary>
            /// Only 5001 to 5009 have cases below. The calibration codes from 5010 to 5016 show the
            /// default message.
            /// </summary>
            ERR_DON_GROUP_BEGIN = 5000,
            ERR_DON_RIBBON_OUT,
            ERR_DON_RIBBON_INVALID,
            ERR_DON_RIBBON_JAM,
            ERR_DON_RIBBON_MOTION,
            ERR_DON_RIBBON_ADC,
            ERR_DON_RIBBON_BEMF,        // 5006 Ribbon back EMF error, could be out, low, or misloaded
            ERR_DON_RIBBON_COLOR_DETECT,
            ERR_DON_RIBBON_AUTH_FAIL,
            ERR_DON_RIBBON_LOW,
            ERR_DON_RIBBON_CAL,         // 5010 Ribbon  Calibration Failed
            ERR_DON_CAL_DARK_FLOOR_HIGH,        //5011
            ERR_DON_CAL_WEAK_DETECTOR,          //5012
            ERR_DON_CAL_WEAK_EMITTER_LONG,      //5013
            ERR_DON_CAL_WEAK_EMITTER_SHORT,     //5014
            ERR_DON_CAL_UNSTABLE_SIG_LONG,      //5015
            ERR_DON_CAL_UNSTABLE_SIG_SHORT,     //5016
            /// <summary>
            /// No explicit value, so the END follows the last member: 5016 + 1 = 5017. A member
            /// added before it moves the END up automatically, unlike groups whose END is explicit.
            /// </summary>
            ERR_DON_GROUP_END,

            /// <summary>
            /// Members run from 6001 to 6029 with an explicit END of 6030. Only 6001 to 6008 have
            /// their own messages below.
            /// </summary>
            ERR_MEM_GROUP_BEGIN = 6000,
            ERR_MEM_OUT_OF_RAM,
            ERR_MEM_OUT_OF_FLASH_EXT,           //6002 External QSPI out of space
            ERR_MEM_OUT_OF_FLASH_INT,           //6003 Internal flash out of space
            ERR_MEM_OUT_OF_NVM,
            ERR_MEM_DATA_STORE,                 // 6005
            ERR_MEM_DATA_DELETE,
            ERR_MEM_FONT_STORE,
            ERR_MEM_FONT_DELETE,
            ERR_MEM_FLASH_ERASE_FAIL,
            ERR_MEM_FLASH_ERASE_VERIFY_FAIL,
            ERR_MEM_FLASH_PROGRAM_FAIL,
            ERR_MEM_FLASH_COMPARE_FAIL,
            ERR_MEM_FLASH_INVALID_SRECORD,
            /// <summary>
            /// Holds 6014 so that ERR_MEM_POOL_ALLOC keeps the 6015 shown beside it.
            /// </summary>
            ERR_MEM_UNUSED_1,
            ERR_MEM_POOL_ALLOC,                 //6015 Memory pool allocation failed
            ERR_MEM_POOL_DEALLOC,               //6016 Memory pool deallocation failed
            ERR_MEM_NVM_EP_COMMS,               //6017 NVM EP communication error
            ERR_MEM_NVM_CRC,    // 6018
            ERR_MEM_NVM_ACCESS, // 6019
            ERR_MEM_NVM_INIT,   // 6020
            ERR_MEM_NVM_BACKUP, // 6021
            ERR_MEM_NVM_RESTORE,    // 6022
            ERR_MEM_FLASH_OPEN_OR_CLOSE,    // 6023
            ERR_MEM_FLASH_PROG_NVM_BKUP,    // 6024
            ERR_MEM_FILE_INVALID_PATH,      // 6025 Invalid path and/or file name string
            ERR_MEM_FILE_ACCESS_RIGHT,      // 6026 File access right is not allowed for the file (ex. read only file for write).
            ERR_MEM_FILE_READ,              // 6027 An error was encountered during the reading of the file
            ERR_MEM_FILE_WRITE,             // 6028 An error was encountered during the writing of the file
            ERR_MEM_FILE_DELETE,            // 6029 An error was encountered during the deleting of the file
            ERR_MEM_GROUP_END = 6030,

            /// <summary>
            /// Members run from 7001 to 7048. The explicit END of 7049 stays correct only while the
            /// three unused members remain in place.
            /// </summary>
            ERR_ENG_GROUP_BEGIN = 7000,
            ERR_ENG_CARD_FEED,      //7001 Unable to feed a card.
            ERR_ENG_CARD_CLEAN,     //7002 Unable to feed a cleaning card.
            ERR_ENG_PH_CABLE_UNPLUGGED, //7003 Thermal printhead cable is unplugged
            ERR_ENG_CARD_EJECT,     //7004 Unable to eject a card.
            ERR_ENG_HEAD_TEMP_OVER,     //7005Thermal printhead is too hot.
            ERR_ENG_HEAD_TEMP_UNDER,    //7006 Thermal printhead is too cold.
            ERR_ENG_PROTOCOL,       //7007 Engine PIC communication failure.
            ERR_ENG_DOOR_OPEN,      //7008 Printer access door is open.
            ERR_ENG_EP_SCRIPT_INVALID,  //7009 Variable output scripts haven't been generated for the given media.
            ERR_ENG_PH_CAM_HOME,        //7010 Unable to get card in PH area to home the rollers.
            ERR_ENG_XFER_ROLLERS_TEMP_OVER,     //7011 Transfer rollers are running too hot.
            ERR_ENG_XFER_ROLLERS_TEMP_UNDER,    //7012 Transfer rollers are running too cold.
            ERR_ENG_MOT_VOLT_RANGE,     //7013 Engine motors have failed.
            ERR_ENG_EP_SCRIPT_PROCESSING,   //7014 Variable output scripts are running on the EP and can't start any new requests.
            ERR_ENG_MAG_MOTION,             //7015 ERR_ENG_MAG_MOTION Unable to independently control the print path or transfer rollers motors. (NOTE: Any stepper motor position/mag error always generates a 7029)
            ERR_ENG_CARD_XFER,              //7016 Communication error between EP and HP.
            ERR_ENG_CARD_REJECT,            //7017 Card entrance sensors were activated.
            ERR_ENG_SMART_OPERATION,        //7018 An unexpected operation error was encountered.
            ERR_ENG_EP_SCRIPT_CONTENT,      //7019 Variable output scripts built by Host contains an invalid operation.
            ERR_ENG_EP_SCRIPT_TX,           //7020 Variable output scripts weren't successfully transferred from Host to MCU.
            ERR_ENG_PRINT_PATH_INIT_JAM,    //7021 A card is sitting at the entrance of the engine when a print job startup is commanded
            ERR_ENG_FLIPPER_INIT_FAILURE,   //7022 Flipper failed to home properly
            ERR_ENG_SMARTCARD_CAM,          //7023 Unable to control the Smart Card module EP Cam
            ERR_ENG_CARD_JAM_OPTIONS,       //7024 Card is in options area jamming it
            /// <summary>
            /// Unused members stay in the list because they hold their numbers. Dropping
            /// ERR_ENG_UNUSED_02 would move ERR_ENG_CARD_JAM_FLIPPER from 7026 to 7025, and every
            /// later engine code would shift with it. That includes ERR_ENG_CLEANING_REQUIRED at
            /// 7048 and the explicit END of 7049.
            /// </summary>
            ERR_ENG_UNUSED_02,              //7025 unused (DO NOT USE THIS NUMBER)
            ERR_ENG_CARD_JAM_FLIPPER,       //7026 Unable to initialize flipper or card got jammed during turn / eject
            ERR_ENG_DRAWER_OPEN,            //7027 Cassette drawer is open
            ERR_ENG_FEED_DOOR_OPEN,         //7028 feeder door is open
            ERR_ENG_FLIPPER_MOVE_FAIL,      //7029 Flipper failed to move into position (Stepper motor position / Mag error)
            /// <summary>
            /// Together with the next member, this holds 7030 and 7031 so that ERR_ENG_CARD_JAM_ATM
            /// stays at 7032.
            /// </summary>
            ERR_ENG_UNUSED_03,              //7030 unused (DO NOT USE THIS NUMBER)
            ERR_ENG_UNUSED_04,              //7031 unused (DO NOT USE THIS NUMBER)
            ERR_ENG_CARD_JAM_ATM,           //7032 Card jam at non-print side of engine
            ERR_ENG_FLIPPER_BOARD_FAIL,     //7033 Flipper Board communication error
            ERR_ENG_REJECT_BIN_FULL,        //7034 Reject Bin is full
            ERR_ENG_CARD_JAM_MAG,           //7035 Card jam and damaged stripe
            ERR_ENG_CARD_JAM_PRINT_PATH,    //7036 Card jam in print path
            ERR_ENG_CARD_JAM_SYNC,          //7037 Card jam, features not checking out, probably out of sync
            ERR_ENG_CARD_JAM_ENG_ENTRANCE,  //7038 Card jam in entrance of engine
            ERR_ENG_CARD_JAM_EXIT,          //7039 Card jam in exit of engine
            ERR_ENG_INIT_FLIPPER,           //7040 Flipper failed to home properly
            ERR_ENG_INIT_PH_CAM,            //7041 Thermal printhead cam failed to move to the home position
            ERR_ENG_INIT_PRINT_PATH,        //7042 Print path mechanism failed to initialize
            ERR_ENG_INIT_OPTIONS,           //7043 Options module failed to initialize
            ERR_ENG_INIT_SMARTCARD_CAM,     //7044 Smart Card module cam failed to move to the home position
            ERR_ENG_PUSHER_PLATE,           //7045 Pusher plate is in the wrong place
            ERR_ENG_CLEANING_DUE,           //7046 Printer is due for maintenance due to XFER card counter exceeding target
            ERR_ENG_CLEANING_PRE_WARNING,   //7047 Printer is due for maintenance due to TIMER counter exceeding target
            ERR_ENG_CLEANING_REQUIRED,      //7048 Printer is required for maintenance due to XFER card counter exceeding the max
            ERR_ENG_GROUP_END = 7049,

            ERR_OCP_GROUP_BEGIN = 8000,
            ERR_OCP_UNRESPONSIVE, //8001 Operator not responsive (no button pressed or smart card extracted)
            ERR_OCP_TX, //8002 Error transmitting state to OCP
            /// <summary>
            /// Implicit END: 8002 + 1 = 8003, matching the number beside it.
            /// </summary>
            ERR_OCP_GROUP_END, //8003

            ERR_MAG_GROUP_BEGIN = 9000,
            ERR_MAG_READ,       //9001 Track 1,2, or 3 read failed
            ERR_MAG_WRITE_VERIF,    //9002 Track 1,2, or 3 write/verify failed
            ERR_MAG_RCV,            //9003 Received bad encode data
            ERR_MAG_NO_FLUX_CHGS,   //9004 No flux changes
            ERR_MAG_GROUP_END = 9005,

            ERR_CONTACT_GROUP_BEGIN = 10000,
            ERR_CONTACT_READ,   // 10001 Contacts read failed
            ERR_CONTACT_WRITE_VERIF,    // 10002 Contacts write/verify failed
            ERR_CONTACT_ENCODING_TIMEOUT,   // 10003 No contact encoded data within time interval
            ERR_CONTACT_GROUP_END = 10004,

            /// <summary>
            /// Only 11001 and 11002 have cases below. The UHF codes from 11003 show the default
            /// message.
            /// </summary>
            ERR_CONTACTLESS_GROUP_BEGIN = 11000,
            ERR_CONTACTLESS_READ,   // 11001 Contactless read failed
            ERR_CONTACTLESS_WRITE_VERIF,    // 11002 Contactless write/verify failed
            ERR_CONTACTLESS_UHF_MISSING,    //11003 uhf module is not installed
			ERR_CONTACTLESS_UHF_REGION,  //11004 unsupported uhf region detected or configured
            ERR_CONTACTLESS_UHF_CHECKSUM,  //11005 Reader checksum failed
            ERR_CONTACTLESS_UHF_READ_FLASH, //11006 Error load flash image
            ERR_CONTACTLESS_UHF_WRITE_FLASH, //11007 Error programming flash
            ERR_CONTACTLESS_UHF_RF_CONFIG, //11008 Error configuring UHF RF setup
            ERR_CONTACTLESS_UHF_UNKNOWN, //11009 Unexpected firmware error type
            /// <summary>
            /// The TBD members hold 11010 to 11013, so the explicit END of 11014 stays one past the
            /// last member.
            /// </summary>
            ERR_CONTACTLESS_UHF_TBD1, //11010
            ERR_CONTACTLESS_UHF_TBD2, //11011
            ERR_CONTACTLESS_UHF_TBD3, //11012
            ERR_CONTACTLESS_UHF_TBD4, //11013
            ERR_CONTACTLESS_GROUP_END = 11014,

            /// <summary>
            /// 12001 to 12008 have cases below. ERR_USB_MSG_SYNC_ERROR (12009) shows the default
            /// message.
            /// </summary>
            ERR_USB_GROUP_BEGIN = 12000,
            ERR_USB_LOCKED, //12001 USB already in use by another thread
            ERR_USB_OPEN_FAIL, //12002 USB driver failed to open communications
            ERR_USB_HANDLE_ERROR, //12003 USB driver failed to open a vendor handle
            ERR_USB_SHORT_MSG, //12004 USB driver received a short message
            ERR_USB_MSG_ERROR, //12005 USB critical error in an incoming a message packet
            ERR_USB_PAYLOAD_PENDING, //12006 USB message has a payload still pending, not completed to send
            ERR_USB_PAYLOAD_TOOBIG, //12007 USB payload is too big to accept
            ERR_USB_RESTART,  //12008 USB received corrupt / unexpected sync message, send a restart request
            ERR_USB_MSG_SYNC_ERROR, //12009 USB message had an unexpected / out of sync state
            ERR_USB_GROUP_END = 12010,

            /// <summary>
            /// 13001 to 13007 have cases below. ERR_JOB_ALREADY_MAX_NUM (13008) shows the default
            /// message.
            /// </summary>
            ERR_JOB_GROUP_BEGIN = 13000,
            ERR_JOB_CREATION,   //13001 Attempted to create a job when no additional jobs can be allocated
            ERR_JOB_QUEUE,      //13002 Attempted to queue a job that wasn't created
            ERR_JOB_NOT_FOUND,  //13003 Attempted to find a job that hasn't been created
            ERR_JOB_INSUF_MEM_TO_ACCEPT, //13004 Insufficient memory to accept the job
            ERR_JOB_EP_PROCESSING, //13005 Slot currently being processed by EP
            ERR_JOB_CANCELLED, //13006 job has been requested to cancel
            ERR_JOB_ABORTED, //13007 job has been forced to stop
            ERR_JOB_ALREADY_MAX_NUM, //13008 Attempted to re-allocate a job and there are no more job creation slots available
            ERR_JOB_GROUP_END = 13009,

            /// <summary>
            /// 14001 to 14003 have cases below. The bootloader code at 14004 shows the default
            /// message.
            /// </summary>
            ERR_HCB_GROUP_BEGIN = 14000,
            ERR_HCB_MISSING,    //14001 Standby Lamp Board Missing
            ERR_HCB_BULB,       //14002 Standby Lamp Board Lamp Bulb Bad
            ERR_HCB_SENSOR,     //14003 Standby Lamp Board Ambient Sensor Bad
            ERR_HCB_BOOTLOADER_MODE,  //14004 HCB device is in bootloader mode
            ERR_HCB_GROUP_END = 14005,

            ERR_MAB_GROUP_BEGIN = 15000,
            ERR_MAB_MISSING,    // The MAB module is not installed. - Not error, but used for status.
            ERR_MAB_BOOTLOADER_MODE,    // Mechanism Assist Board Device is in Bootloader Mode
            /// <summary>
            /// Implicit END: 15000 + 3 = 15003.
            /// </summary>
            ERR_MAB_GROUP_END,

            /// <summary>
            /// Only 16007 to 16009 have cases below. Codes 16001 to 16006 show the default message.
            /// </summary>
            ERR_SEC_GROUP_BEGIN = 16000,
            ERR_SEC_PASSKEY_INVALID,                //Passkey doesn't match secure processor
            ERR_SEC_INVALID_CRYPTO_KEY,             //Cryptokey doesn't match secure processor
            ERR_SEC_AUTHENTICATION_FAIL,            //Host to printer authentication process failed
            ERR_SEC_INVALID_PRINTER_DATA,           //Invalid chip data, can this chip be used as a security processor
            ERR_SEC_INVALID_HMAC,                   //Invalid HMAC
            ERR_SEC_UNSUPPORTED_ACTION,             //Security processor does not contain the correct action to authenticate
            ERR_SEC_CRYPTO_RAND_CREATE,             //Random Number generator couldn't create the specified number of bytes
            ERR_SEC_CRYPTO_RAND_READ,               //Random Number generator couldn't copy the specified number of bytes
            ERR_SEC_CRYPTO_SERIALNUM_READ,          //Serial number couldn't be copied
            ERR_SEC_GROUP_END = 16010,


            /// <summary>
            /// The LAM group has no members. 17000 and 17001 are only markers, and both fall to the
            /// default message.
            /// </summary>
            ERR_LAM_GROUP_BEGIN = 17000,
            ERR_LAM_GROUP_END = 17001,

            /******************************ERRORS THAT APPLY TO ALL NETWORKING DEVICES BEGIN/END**********************************/

            //Ethernet USB based errors
            ERR_ENET_GROUP_BEGIN = 18000,
            ERR_ENET_OPEN_FAIL,                         //Ethernet driver failed to open
            /// <summary>
            /// With a single member at 18001, the explicit END of 18002 is one past it.
            /// </summary>
            ERR_ENET_GROUP_END = 18002,

            //WiFi USB based errors
            ERR_WIFI_GROUP_BEGIN = 19000,
            /// <summary>
            /// 19001 has no case below. 19002 to 19009 have their own messages.
            /// </summary>
            ERR_WIFI_OPEN_FAIL,                         //Wifi driver failed to open
            ERR_WIFI_AP_MISSING,                        //Wifi Access Point not found
            ERR_WIFI_LINK_LOST,                         //Wifi Link lost
            ERR_WIFI_INCOMPAT_NET,                      //Wifi found an incompatible network
            ERR_WIFI_ASSOC_FAILED,                      //Wifi failed to create an association with the access point
            ERR_WIFI_CONNECT_FAILED,                    //Wifi failed to create an connection
            ERR_WIFI_REGION_NOT_PROGRAMMED,             //Wifi region programming, has not been completed
            ERR_WIFI_NO_VALID_CHANNELS_ENABLED,         //Wifi region programming incomplete
            ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED,       //Wifi country for current region not
            ERR_WIFI_GROUP_END = 19010,

            /******************************ERRORS THAT APPLY TO ALL NETWORKING DEVICES BEGIN/END**********************************/


            ERR_SCAN_GROUP_BEGIN = 20000,
            /// <summary>
            /// None of the scan codes from 20001 to 20003 has a case below, so all of them show the
            /// default message.
            /// </summary>
            ERR_SCAN_BARCODE_INIT,                  //20001 Barcode hardware initialization failed
            ERR_SCAN_BARCODE_READ,                  //20002 Barcode read a barcode failed
            ERR_SCAN_BARCODE_NODATA,                //20003 Barcode read, but no data
            ERR_SCAN_GROUP_END = 20004,

            /// <summary>
            /// No group starts at 21000. Codes from 21000 to 21999 have no names and get the
            /// default message.
            /// </summary>
            ERR_MCU_GROUP_BEGIN = 22000,
            /// <summary>
            /// Every member from 22001 to 22017 has a case below. Two of them share a message.
            /// </summary>
            ERR_MCU_SENSOR_COMM,            //22001 Sensor board communication failed
            ERR_MCU_FUI_COMM,               //22002 Emboss FUI board communication failed
            ERR_MCU_FLIPPER_COMM,           //22003 Flipper motor communication failed
            ERR_MCU_OPTIONS_COMM,           //22004 Options board communication failed
            ERR_MCU_SENSOR_FW_UPGRADE,      //22005 Sensor board firmware update failed
            ERR_MCU_FUI_FW_UPGRADE,         //22006 Emboss FUI board firmware update failed
            ERR_MCU_FLIPPER_FW_UPGRADE,     //22007 Flipper board firmware update failed
            ERR_MCU_OPTIONS_FW_UPGRADE,     //22008 Options board firmware update failed
            ERR_MCU_SENSOR_MISSING,         //22009 Device not detected, this card is not populated
            ERR_MCU_SENSOR_BOOT_LDR_MODE,   //22010 Device is in boot loader mode
            ERR_MCU_FUI_MISSING,            //22011 Device not detected, this card is not populated
            ERR_MCU_FUI_BOOT_LDR_MODE,      //22012 Device is in boot loader mode
            ERR_MCU_FLIPPER_MISSING,        //22013 Device not detected, this card is not populated
            ERR_MCU_FLIPPER_BOOT_LDR_MODE,  //22014 Device is in boot loader mode
            ERR_MCU_OPTIONS_MISSING,        //22015 Device not detected, this card is not populated
            ERR_MCU_OPTIONS_BOOT_LDR_MODE,  //22016 Device is in boot loader mode
            ERR_MCU_OPTIONS_BOARD_FAIL,     //22017 Options board communication error

            ERR_MCU_GROUP_END = 22018,

            ERR_CFG_GROUP_BEGIN = 23000,
            /// <summary>
            /// Every member from 23001 to 23013 has its own case and resource below.
            /// </summary>
            ERR_CFG_VER_MISMATCH,               //23001 Attempt to interface with printer config when it wasn't configured to accept the version that was posted, external host needs to upgrade or printer needs to be setup only for version accepted
            ERR_CFG_READ_INTO_DOM,              //23002 
            ERR_CFG_WRITE_FROM_DOM,             //23003
            ERR_CFG_PARSE_DOM,                  //23004 Error with DOM when parsing the config file
            ERR_CFG_READ_ACTIVE,                //23005 Device not found
            ERR_CFG_READ_COPY,                  //23006 Device not found
            ERR_CFG_READ_BACKUP,                //23007 Device not found
            ERR_CFG_READ_FACTORY,               //23008 Device not found
            ERR_CFG_COPY_ACTIVE_TO_COPY,        //23009 The merge did not complete for active->copy
            ERR_CFG_COPY_ACTIVE_TO_BACKUP,      //23010 The merge did not complete for active->backup
            ERR_CFG_COPY_ACTIVE_TO_FACTORY,     //23011 The merge did not complete for active->factory
            ERR_CFG_COPY_COPY_TO_ACTIVE,        //23012 The merge did not complete for copy->active
            ERR_CFG_COPY_BACKUP_TO_ACTIVE,      //23013 The merge did not complete for backup->active
            ERR_CFG_GROUP_END = 23014,

            ERR_CNTR_GROUP_BEGIN = 24000,
            /// <summary>
            /// Every member from 24001 to 24006 has its own case and resource below.
            /// </summary>
            ERR_CNTR_READ_INTO_DOM,             //24001 
            ERR_CNTR_WRITE_FROM_DOM,            //24002
            ERR_CNTR_PARSE_DOM,                 //24003
            ERR_CNTR_READ_FILE,                 //24004
            ERR_CNTR_COPY_ACTIVE_TO_BACKUP,     //24005 Error copying active to backup
            ERR_CNTR_COPY_BACKUP_TO_ACTIVE,     //24006 Error copying backup to active
            /// <summary>
            /// Implicit END: 24006 + 1 = 24007.
            /// </summary>
            ERR_CNTR_GROUP_END,

        };



        /// <summary>
        /// Maps a raw printer code to a localized message from the project resources. Any int is
        /// accepted. The cast never throws, so a value with no name, a negative value or a group
        /// marker simply matches no case and gets the default message. Zero gives an empty string
        /// instead of a message, so callers can treat an empty result as no error. Some named codes
        /// have no case here, for example ERR_PRINTER_BUSY (512), ERR_ZMJ_IDENT_ERR (1008) and
        /// ERR_SEC_PASSKEY_INVALID (16001). These also get the default message, so adding a name to
        /// the enum does not by itself give it a readable text.
        /// </summary>
        public static string GetErrorString(int nErrorCode)
        {
            // Stays empty only for ERR_NONE. Every other path assigns a resource string.
            string strError = "";
            // The cast keeps the number whatever it is. No exception is raised for a value outside
            // the enum.
            ErrorCodes eError = (ErrorCodes) nErrorCode;

            // Case labels are compared by numeric value. If two enum names ever share a number,
            // for example a new last member that collides with an explicit GROUP_END, only one of
            // them can appear as a case here. C# rejects a second label with the same constant
            // value.
            switch (eError)
            {
                // Zero keeps the empty string set at the start and returns it.
                case ErrorCodes.ERR_NONE:
                    break;
                case ErrorCodes.ERR_ENGINE_NOT_READY:
                    // Properties on the generated Resources class read through its resource
                    // manager with the current UI culture. The language of the returned text
                    // therefore follows the calling thread's UI culture at the time of the call.
                    strError = Resources.IDS_ERROR1;
                    break;
                case ErrorCodes.ERR_BOOT_REGION_INTEGRITY:
                    strError = Resources.IDS_ERROR2;
                    break;
                case ErrorCodes.ERR_PROGRAM_REGION_INTEGRITY:
                    strError = Resources.IDS_ERROR3;
                    break;
                case ErrorCodes.ERR_WATCHDOG_TIMER:
                    strError = Resources.IDS_ERROR4;
                    break;
                case ErrorCodes.ERR_FW_UPGRADE_INCOMPAT:
                    strError = Resources.IDS_ERROR5;
                    break;
                case ErrorCodes.ERR_EP_DIAG_MODE:
                    strError = Resources.IDS_ERROR6;
                    break;
                case ErrorCodes.ERR_FW_UPGRADE_FAILED:
                    strError = Resources.IDS_ERROR7;
                    break;
                case ErrorCodes.ERR_CRITICAL_ERROR:
                    // Resource names do not follow enum order. ERR_CRITICAL_ERROR uses
                    // IDS_ERROR123 while its neighbours use IDS_ERROR1 to IDS_ERROR7, so check
                    // each case against its own resource rather than counting along.
                    strError = Resources.IDS_ERROR123;
                    break;
                case ErrorCodes.ERR_INVALID_HW_CONFIG:
                     strError = Resources.IDS_ERROR8;
                    break;
                case ErrorCodes.ERR_LOGIC_NOT_AUTHENTICATE:
                    strError = Resources.IDS_ERROR_LOGIC_BOARD;
                    break;
                case ErrorCodes.ERR_INSERT_CARD:
                    // The insert-card code uses a status text from the resources, not one of the
                    // numbered error texts.
                    strError = Resources.IDS_STATUS_INSERTCARD;
                    break;
                case ErrorCodes.ERR_ZMJ_CMD_INVALID:
                    strError = Resources.IDS_ERROR9;
                    break;
                case ErrorCodes.ERR_ZMJ_CMD_PROCESSING:
                    strError = Resources.IDS_ERROR10;
                    break;
                case ErrorCodes.ERR_ZMJ_JOB_XML_PARSE:
                    strError = Resources.IDS_ERROR11;
                    break;
                case ErrorCodes.ERR_ZMJ_JOB_ALREADY_OPEN:
                    strError = Resources.IDS_ERROR12;
                    break;
                case ErrorCodes.ERR_ZMJ_JOB_ID_INVALID:
                    strError = Resources.IDS_ERROR13;
                    break;
                case ErrorCodes.ERR_ZMJ_TELVOTIX_VER_INVALID:
                    strError = Resources.IDS_ERROR14;
                    break;
                case ErrorCodes.ERR_ZMJ_NUM_COPIES_OUTOFRANGE:
                    strError = Resources.IDS_ERROR15;
                    break;
                case ErrorCodes.ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED:
                    strError = Resources.IDS_ERROR_NO_MATCHING_ENCODER_INSTALLED;
                    break;
                case ErrorCodes.ERR_IMG_IMAGE_TO_PRINT_AREA:
                    strError = Resources.IDS_ERROR16;
                    break;
                case ErrorCodes.ERR_IMG_PRINT_TO_MEDIA_AREA:
                    strError = Resources.IDS_ERROR17;
                    break;
                case ErrorCodes.ERR_IMG_FONT_RENDER:
                    strError = Resources.IDS_ERROR18;
                    break;
                case ErrorCodes.ERR_IMG_DRAWING_RENDER:
                    strError = Resources.IDS_ERROR19;
                    break;
                case ErrorCodes.ERR_IMG_IPD_DATA_INVALID:
                    strError = Resources.IDS_ERROR20;
                    break;
                case ErrorCodes.ERR_IMG_IPD_RCV:
                    strError = Resources.IDS_ERROR21;
                    break;
                case ErrorCodes.ERR_IMG_INVALID_BITS_PER_PIXEL:
                    strError = Resources.IDS_ERROR_IMG_INVALID_BITS_PER_PIXEL;
                    break;
                case ErrorCodes.ERR_ZMC_PRINTER_OFFLINE:
                    strError = Resources.IDS_ERROR22;
                    break;
                case ErrorCodes.ERR_ZMC_PRINTER_BUSY:
                    strError = Resources.IDS_ERROR23;
                    break;
                case ErrorCodes.ERR_ZMC_CMD_INVALID:
                    strError = Resources.IDS_ERROR24;
                    break;
                case ErrorCodes.ERR_ZMC_SUBCMD_INVALID:
                    strError = Resources.IDS_ERROR25;
                    break;
                case ErrorCodes.ERR_ZMC_PARAM_01_INVALID:
                    strError = Resources.IDS_ERROR26;
                    break;
                case ErrorCodes.ERR_ZMC_PARAM_02_INVALID:
                    strError = Resources.IDS_ERROR27;
                    break;
                case ErrorCodes.ERR_ZMC_PARAM_03_INVALID:
                    strError = Resources.IDS_ERROR28;
                    break;
                case ErrorCodes.ERR_ZMC_CMD_PROCESSING:
                    strError = Resources.IDS_ERROR29;
                    break;
                case ErrorCodes.ERR_ZMC_RESPONSE_TOOBIG:
                    strError = Resources.IDS_ERROR30;
                    break;
                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_READ:
                    strError = Resources.IDS_ERROR31;
                    break;
                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_WRITE:
                    strError = Resources.IDS_ERROR32;
                    break;
                case ErrorCodes.ERR_ZMC_DATA_UNDERFLOW:
                    strError = Resources.IDS_ERROR33;
                    break;
                case ErrorCodes.ERR_ZMC_DATA_OVERFLOW:
                    strError = Resources.IDS_ERROR34;
                    break;
                case ErrorCodes.ERR_ZMC_COMM_SYNC:
                    strError = Resources.IDS_ERROR35;
                    break;
                case ErrorCodes.ERR_ZMC_END_ACTION:
                    strError = Resources.IDS_ERROR36;
                    break;
                case ErrorCodes.ERR_ZMC_CANCEL_ACTION:
                    strError = Resources.IDS_ERROR37;
                    break;
                case ErrorCodes.ERR_ZMC_START_ACTION_NONE:
                    strError = Resources.IDS_ERROR38;
                    break;
                case ErrorCodes.ERR_ZMC_START_ACTION_ALREADY:
                    strError = Resources.IDS_ERROR39;
                    break;
                case ErrorCodes.ERR_ZMC_JOB_DATA:
                    strError = Resources.IDS_ERROR40;
                    break;
                case ErrorCodes.ERR_ZMC_PARAMETER_OUTSIDE_RANGE:
                    strError = Resources.IDS_ERROR_ZMC_PARAMETER_OUTSIDE_RANGE;
                    break;
                case ErrorCodes.ERR_ZMC_PARAMETER_WRONG_TYPE:
                    strError = Resources.IDS_ERROR_ZMC_PARAMETER_WRONG_TYPE;
                    break;
                case ErrorCodes.ERR_ZMC_PARAMETER_NOT_FOUND:
                    strError = Resources.IDS_ERROR_ZMC_PARAMETER_NOT_FOUND;
                    break;
                case ErrorCodes.ERR_ZMC_PARAMETER_SETTING_ERROR:
                    strError = Resources.IDS_ERROR_ZMC_PARAMETER_SETTING_ERROR;
                    break;
                case ErrorCodes.ERR_MED_CARD_OUT:
                    strError = Resources.IDS_ERROR41;
                    break;
                case ErrorCodes.ERR_MED_CARD_INVALID:
                    strError = Resources.IDS_ERROR43;
                    break;
                case ErrorCodes.ERR_MED_CARD_JAM:
                    strError = Resources.IDS_ERROR42;
                    break;
                case ErrorCodes.ERR_MED_CARD_NOT_DETECTED:
                    strError = Resources.IDS_ERROR44;
                    break;
                case ErrorCodes.ERR_MED_CARD_INSERT_TIMEOUT:
                    strError = Resources.IDS_ERROR45;
                    break;
                case ErrorCodes.ERR_MED_CARD_OUT_NOT_REQRD_YET:
                    strError = Resources.IDS_ERROR46;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_OUT:
                    strError = Resources.IDS_ERROR47;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_INVALID:
                    strError = Resources.IDS_ERROR48;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_JAM:
                    strError = Resources.IDS_ERROR50;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_MOTION:
                    strError = Resources.IDS_ERROR51;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_ADC:
                    strError = Resources.IDS_ERROR52;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_BEMF:
                    strError = Resources.IDS_ERROR53;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_COLOR_DETECT:
                    strError = Resources.IDS_ERROR54;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_AUTH_FAIL:
                    strError = Resources.IDS_ERROR49;
                    break;
                case ErrorCodes.ERR_DON_RIBBON_LOW:
                    strError = Resources.IDS_ERROR124;
                    break;
                case ErrorCodes.ERR_MEM_OUT_OF_RAM:
                    strError = Resources.IDS_ERROR63;
                    break;
                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_EXT:
                    strError = Resources.IDS_ERROR64;
                    break;
                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_INT:
                    strError = Resources.IDS_ERROR65;
                    break;
                case ErrorCodes.ERR_MEM_OUT_OF_NVM:
                    strError = Resources.IDS_ERROR66;
                    break;
                case ErrorCodes.ERR_MEM_DATA_STORE:
                    strError = Resources.IDS_ERROR67;
                    break;
                case ErrorCodes.ERR_MEM_DATA_DELETE:
                    strError = Resources.IDS_ERROR68;
                    break;
                case ErrorCodes.ERR_MEM_FONT_STORE:
                    strError = Resources.IDS_ERROR69;
                    break;
                case ErrorCodes.ERR_MEM_FONT_DELETE:
                    strError = Resources.IDS_ERROR70;
                    break;
                case ErrorCodes.ERR_ENG_CARD_FEED:
                    strError = Resources.IDS_ERROR71;
                    break;
                case ErrorCodes.ERR_ENG_CARD_CLEAN:
                    strError = Resources.IDS_ERROR72;
                    break;
                case ErrorCodes.ERR_ENG_PH_CABLE_UNPLUGGED:
                    strError = Resources.IDS_ERROR73;
                    break;
                case ErrorCodes.ERR_ENG_CARD_EJECT:
                    strError = Resources.IDS_ERROR74;
                    break;
                case ErrorCodes.ERR_ENG_HEAD_TEMP_OVER:
                    strError = Resources.IDS_ERROR75;
                    break;
                case ErrorCodes.ERR_ENG_HEAD_TEMP_UNDER:
                    strError = Resources.IDS_ERROR76;
                    break;
                case ErrorCodes.ERR_ENG_PROTOCOL:
                    strError = Resources.IDS_ERROR84;
                    break;
                case ErrorCodes.ERR_ENG_DOOR_OPEN:
                    strError = Resources.IDS_ERROR85;
                    break;
                case ErrorCodes.ERR_ENG_EP_SCRIPT_INVALID:
                    strError = Resources.IDS_ERROR86;
                    break;
                case ErrorCodes.ERR_ENG_PH_CAM_HOME:
                    strError = Resources.IDS_ERROR87;
                    break;
                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_OVER:
                    strError = Resources.IDS_ERROR88;
                    break;
                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_UNDER:
                    strError = Resources.IDS_ERROR89;
                    break;
                case ErrorCodes.ERR_ENG_MOT_VOLT_RANGE:
                    strError = Resources.IDS_ERROR90;
                    break;
                case ErrorCodes.ERR_ENG_EP_SCRIPT_PROCESSING:
                    strError = Resources.IDS_ERROR91;
                    break;
                case ErrorCodes.ERR_ENG_CARD_XFER:
                    strError = Resources.IDS_ERROR92;
                    break;
                case ErrorCodes.ERR_ENG_CARD_REJECT:
                    strError = Resources.IDS_ERROR93;
                    break;
                case ErrorCodes.ERR_ENG_SMART_OPERATION:
                    strError = Resources.IDS_ERROR77;
                    break;
                case ErrorCodes.ERR_ENG_SMARTCARD_CAM:
                    strError = Resources.IDS_ERROR78;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_OPTIONS:
                    strError = Resources.IDS_ERROR80;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_FLIPPER:
                    strError = Resources.IDS_ERROR81;
                    break;
                case ErrorCodes.ERR_ENG_FEED_DOOR_OPEN:
                    strError = Resources.IDS_ERROR79;
                    break;
                case ErrorCodes.ERR_ENG_FLIPPER_MOVE_FAIL:
                    strError = Resources.IDS_ERROR82;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_ATM:
                    strError = Resources.IDS_ERROR83;
                    break;
                case ErrorCodes.ERR_ENG_FLIPPER_BOARD_FAIL:
                    strError = Resources.IDS_ERROR57;
                    break;
                case ErrorCodes.ERR_ENG_REJECT_BIN_FULL:
                    strError = Resources.IDS_ERROR58;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_MAG:
                    strError = Resources.IDS_ERROR59;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_PRINT_PATH:
                    strError = Resources.IDS_ERROR60;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_SYNC:
                    strError = Resources.IDS_ERROR60;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_ENG_ENTRANCE:
                    strError = Resources.IDS_ERROR61;
                    break;
                case ErrorCodes.ERR_ENG_CARD_JAM_EXIT:
                    strError = Resources.IDS_ERROR62;
                    break;
                case ErrorCodes.ERR_ENG_PUSHER_PLATE:
                    strError = Resources.IDS_ERROR56;
                    break;
                // ERR_ENG_CLEANING_DUE (7046) and the pre-warning below (7047) both show
                // IDS_ERROR125. The required case (7048) shows a different message.
                case ErrorCodes.ERR_ENG_CLEANING_DUE:
                    strError = Resources.IDS_ERROR125;
                    break;
                case ErrorCodes.ERR_ENG_CLEANING_PRE_WARNING:
                    strError = Resources.IDS_ERROR125;
                    break;
                case ErrorCodes.ERR_ENG_CLEANING_REQUIRED:
                    strError = Resources.IDS_ERROR55;
                    break;
                case ErrorCodes.ERR_OCP_UNRESPONSIVE:
                    strError = Resources.IDS_ERROR94;
                    break;
                case ErrorCodes.ERR_MAG_READ:
                    strError = Resources.IDS_ERROR95;
                    break;
                case ErrorCodes.ERR_MAG_WRITE_VERIF:
                    strError = Resources.IDS_ERROR96;
                    break;
                case ErrorCodes.ERR_MAG_RCV:
                    strError = Resources.IDS_ERROR97;
                    break;
                case ErrorCodes.ERR_MAG_NO_FLUX_CHGS:
                    strError = Resources.IDS_ERROR98;
                    break;
                case ErrorCodes.ERR_CONTACT_READ:
                    strError = Resources.IDS_ERROR99;
                    break;
                case ErrorCodes.ERR_CONTACT_WRITE_VERIF:
                    strError = Resources.IDS_ERROR100;
                    break;
                case ErrorCodes.ERR_CONTACT_ENCODING_TIMEOUT:
                    strError = Resources.IDS_ERROR126;
                    break;
                case ErrorCodes.ERR_CONTACTLESS_READ:
                    strError = Resources.IDS_ERROR101;
                    break;
                case ErrorCodes.ERR_CONTACTLESS_WRITE_VERIF:
                    strError = Resources.IDS_ERROR102;
                    break;
                case ErrorCodes.ERR_USB_LOCKED:
                    strError = Resources.IDS_ERROR104;
                    break;
                case ErrorCodes.ERR_USB_OPEN_FAIL:
                    strError = Resources.IDS_ERROR105;
                    break;
                case ErrorCodes.ERR_USB_HANDLE_ERROR:
                    strError = Resources.IDS_ERROR106;
                    break;
                case ErrorCodes.ERR_USB_SHORT_MSG:
                    strError = Resources.IDS_ERROR107;
                    break;
                case ErrorCodes.ERR_USB_MSG_ERROR:
                    strError = Resources.IDS_ERROR108;
                    break;
                case ErrorCodes.ERR_USB_PAYLOAD_PENDING:
                    strError = Resources.IDS_ERROR109;
                    break;
                case ErrorCodes.ERR_USB_PAYLOAD_TOOBIG:
                    strError = Resources.IDS_ERROR110;
                    break;
                case ErrorCodes.ERR_USB_RESTART:
                    strError = Resources.IDS_ERROR111;
                    break;
                case ErrorCodes.ERR_JOB_CREATION:
                    strError = Resources.IDS_ERROR112;
                    break;
                case ErrorCodes.ERR_JOB_QUEUE:
                    strError = Resources.IDS_ERROR113;
                    break;
                case ErrorCodes.ERR_JOB_NOT_FOUND:
                    strError = Resources.IDS_ERROR114;
                    break;
                case ErrorCodes.ERR_JOB_INSUF_MEM_TO_ACCEPT:
                    strError = Resources.IDS_ERROR115;
                    break;
                case ErrorCodes.ERR_JOB_EP_PROCESSING:
                    strError = Resources.IDS_ERROR116;
                    break;
                case ErrorCodes.ERR_JOB_CANCELLED:
                    strError = Resources.IDS_ERROR117;
                    break;
                case ErrorCodes.ERR_JOB_ABORTED:
                    strError = Resources.IDS_ERROR118;
                    break;
                case ErrorCodes.ERR_HCB_MISSING:
                    strError = Resources.IDS_ERROR119;
                    break;
                case ErrorCodes.ERR_HCB_BULB:
                    strError = Resources.IDS_ERROR120;
                    break;
                case ErrorCodes.ERR_HCB_SENSOR:
                    strError = Resources.IDS_ERROR121;
                    break;
                case ErrorCodes.ERR_MAB_MISSING:
                    strError = Resources.IDS_ERROR122;
                    break;
                case ErrorCodes.ERR_ENET_OPEN_FAIL:
                    strError = Resources.IDS_ERROR103;
                    break;
                case ErrorCodes.ERR_WIFI_AP_MISSING:
                    strError = Resources.IDS_ERROR127;
                    break;
                case ErrorCodes.ERR_WIFI_LINK_LOST:
                    strError = Resources.IDS_ERROR128;
                    break;
                case ErrorCodes.ERR_WIFI_INCOMPAT_NET:
                    strError = Resources.IDS_ERROR129;
                    break;
                case ErrorCodes.ERR_WIFI_ASSOC_FAILED:
                    strError = Resources.IDS_ERROR130;
                    break;
                case ErrorCodes.ERR_WIFI_CONNECT_FAILED:
                    strError = Resources.IDS_ERROR131;
                    break;
                // Fall-through. The sensor and FUI "missing" codes (22009 and 22011) share one
                // message. The flipper and options "missing" codes have their own.
                case ErrorCodes.ERR_MCU_SENSOR_MISSING:
                case ErrorCodes.ERR_MCU_FUI_MISSING:
                    strError = Resources.IDS_ERROR132;
                    break;
                case ErrorCodes.ERR_MCU_OPTIONS_BOARD_FAIL:
                    strError = Resources.IDS_ERROR133;
                    break;
                case ErrorCodes.ERR_SEC_CRYPTO_RAND_CREATE:
                    strError = Resources.IDS_ERROR_SEC_CRYPTO_RAND_CREATE;
                    break;
                case ErrorCodes.ERR_SEC_CRYPTO_RAND_READ:
                    strError = Resources.IDS_ERROR_SEC_CRYPTO_RAND_READ;
                    break;
                case ErrorCodes.ERR_SEC_CRYPTO_SERIALNUM_READ:
                    strError = Resources.IDS_ERROR_SEC_CRYPTO_SERIALNUM_READ;
                    break;
                case ErrorCodes.ERR_WIFI_REGION_NOT_PROGRAMMED:
                    strError = Resources.IDS_ERROR_WIFI_REGION_NOT_PROGRAMMED;
                    break;
                case ErrorCodes.ERR_WIFI_NO_VALID_CHANNELS_ENABLED:
                    strError = Resources.IDS_ERROR_WIFI_NO_VALID_CHANNELS_ENABLED;
                    break;
                case ErrorCodes.ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED:
                    strError = Resources.IDS_ERROR_WIFI_VALID_COUNTRY_NOT_INSTALLED;
                    break;
                case ErrorCodes.ERR_MCU_SENSOR_COMM:
                    strError = Resources.IDS_ERROR_MCU_SENSOR_COMM;
                    break;
                case ErrorCodes.ERR_MCU_FUI_COMM:
                    strError = Resources.IDS_ERROR_MCU_FUI_COMM;
                    break;
                case ErrorCodes.ERR_MCU_FLIPPER_COMM:
                    strError = Resources.IDS_ERROR_MCU_FLIPPER_COMM;
                    break;
                case ErrorCodes.ERR_MCU_OPTIONS_COMM:
                    strError = Resources.IDS_ERROR_MCU_OPTIONS_COMM;
                    break;
                case ErrorCodes.ERR_MCU_SENSOR_FW_UPGRADE:
                    strError = Resources.IDS_ERROR_MCU_SENSOR_FW_UPGRADE;
                    break;
                case ErrorCodes.ERR_MCU_FUI_FW_UPGRADE:
                    strError = Resources.IDS_ERROR_MCU_FUI_FW_UPGRADE;
                    break;
                case ErrorCodes.ERR_MCU_FLIPPER_FW_UPGRADE:
                    strError = Resources.IDS_ERROR_MCU_FLIPPER_FW_UPGRADE;
                    break;
                case ErrorCodes.ERR_MCU_OPTIONS_FW_UPGRADE:
                    strError = Resources.IDS_ERROR_MCU_OPTIONS_FW_UPGRADE;
                    break;
                case ErrorCodes.ERR_MCU_SENSOR_BOOT_LDR_MODE:
                    strError = Resources.IDS_ERROR_MCU_SENSOR_BOOT_LDR_MODE;
                    break;
                case ErrorCodes.ERR_MCU_FUI_BOOT_LDR_MODE:
                    strError = Resources.IDS_ERROR_MCU_FUI_BOOT_LDR_MODE;
                    break;
                case ErrorCodes.ERR_MCU_FLIPPER_MISSING:
                    strError = Resources.IDS_ERROR_MCU_FLIPPER_MISSING;
                    break;
                case ErrorCodes.ERR_MCU_FLIPPER_BOOT_LDR_MODE:
                    strError = Resources.IDS_ERROR_MCU_FLIPPER_BOOT_LDR_MODE;
                    break;
                case ErrorCodes.ERR_MCU_OPTIONS_MISSING:
                    strError = Resources.IDS_ERROR_MCU_OPTIONS_MISSING;
                    break;
                case ErrorCodes.ERR_MCU_OPTIONS_BOOT_LDR_MODE:
                    strError = Resources.IDS_ERROR_MCU_OPTIONS_BOOT_LDR_MODE;
                    break;
                case ErrorCodes.ERR_CFG_VER_MISMATCH:
                    strError = Resources.IDS_ERROR_CFG_VER_MISMATCH;
                    break;
                case ErrorCodes.ERR_CFG_READ_INTO_DOM:
                    strError = Resources.IDS_ERROR_CFG_READ_INTO_DOM;
                    break;
                case ErrorCodes.ERR_CFG_WRITE_FROM_DOM:
                    strError = Resources.IDS_ERROR_CFG_WRITE_FROM_DOM;
                    break;
                case ErrorCodes.ERR_CFG_PARSE_DOM:
                    strError = Resources.IDS_ERROR_CFG_PARSE_DOM;
                    break;
                case ErrorCodes.ERR_CFG_READ_ACTIVE:
                    strError = Resources.IDS_ERROR_CFG_READ_ACTIVE;
                    break;
                case ErrorCodes.ERR_CFG_READ_COPY:
                    strError = Resources.IDS_ERROR_CFG_READ_COPY;
                    break;
                case ErrorCodes.ERR_CFG_READ_BACKUP:
                    strError = Resources.IDS_ERROR_CFG_READ_BACKUP;
                    break;
                case ErrorCodes.ERR_CFG_READ_FACTORY:
                    strError = Resources.IDS_ERROR_CFG_READ_FACTORY;
                    break;
                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_COPY:
                    strError = Resources.IDS_ERROR_CFG_COPY_ACTIVE_TO_COPY;
                    break;
                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_BACKUP:
                    strError = Resources.IDS_ERROR_CFG_COPY_ACTIVE_TO_BACKUP;
                    break;
                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_FACTORY:
                    strError = Resources.IDS_ERROR_CFG_COPY_ACTIVE_TO_FACTORY;
                    break;
                case ErrorCodes.ERR_CFG_COPY_COPY_TO_ACTIVE:
                    strError = Resources.IDS_ERROR_CFG_COPY_COPY_TO_ACTIVE;
                    break;
                case ErrorCodes.ERR_CFG_COPY_BACKUP_TO_ACTIVE:
                    strError = Resources.IDS_ERROR_CFG_COPY_BACKUP_TO_ACTIVE;
                    break;
                case ErrorCodes.ERR_CNTR_READ_INTO_DOM:
                    strError = Resources.IDS_ERROR_CNTR_READ_INTO_DOM;
                    break;
                case ErrorCodes.ERR_CNTR_WRITE_FROM_DOM:
                    strError = Resources.IDS_ERROR_CNTR_WRITE_FROM_DOM;
                    break;
                case ErrorCodes.ERR_CNTR_PARSE_DOM:
                    strError = Resources.IDS_ERROR_CNTR_PARSE_DOM;
                    break;
                case ErrorCodes.ERR_CNTR_READ_FILE:
                    strError = Resources.IDS_ERROR_CNTR_READ_FILE;
                    break;
                case ErrorCodes.ERR_CNTR_COPY_ACTIVE_TO_BACKUP:
                    strError = Resources.IDS_ERROR_CNTR_COPY_ACTIVE_TO_BACKUP;
                    break;
                case ErrorCodes.ERR_CNTR_COPY_BACKUP_TO_ACTIVE:
                    strError = Resources.IDS_ERROR_CNTR_COPY_BACKUP_TO_ACTIVE;
                    break;
                // Catches every value without a case. That covers named members, unnamed numbers,
                // group markers and negative numbers alike. IDS_ERROR134 is the generic message.
                default:
                    strError = Resources.IDS_ERROR134;
                    break;
            }

            return strError;
        }
    }
}
