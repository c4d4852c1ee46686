/*
 * Turns a numeric printer status code into a short English message for display. GetErrorString
 * casts the integer to the nested ErrorCodes enum, picks a message in a single switch and returns
 * it. Code 0 comes back as an empty string. Any code without a case, including the group marker
 * members and numbers with no named member at all, comes back as "Printer error". Most codes sit
 * in blocks of a thousand, each bounded by a _GROUP_BEGIN and a _GROUP_END member, and the class
 * keeps no state between calls.
 */
using System;

namespace PrintingPreferences.Communication
{
    /// <summary>
    /// Holds only the static lookup and the nested code table, so callers need not create an
    /// instance to get a message.
    /// </summary>
    public class JaguarError
    {
        /// <summary>
        /// The constructor does nothing because the class has no fields. Creating an instance gives
        /// no extra behaviour over calling GetErrorString directly on the type.
        /// </summary>
        public JaguarError()
        {
        }

        /// <summary>
        /// Maps a raw integer status code to its display text and never returns null. Every input
        /// ends up in exactly one branch: 0 gives "", a code with a case gives that case's text,
        /// and anything else gives "Printer error". For example, 4001 gives "Out of cards", 1008
        /// (ERR_ZMJ_IDENT_ERR, which has no case) gives "Printer error", and 99999 also gives
        /// "Printer error". Several codes share one message, so the code cannot be recovered from
        /// the returned string.
        /// </summary>
        public static String GetErrorString(int nErrorCode)
        {
            // The empty starting value is what code 0 returns, because the ERR_NONE case breaks
            // without assigning anything. It also gives the variable a definite value before the
            // switch, as the compiler requires.
            String csErrorDesc = "";
            // Casting an int to an enum never throws, even when the number matches no named
            // member. Negative values, values between groups such as 21500, and values past the
            // last group all reach the switch unchanged and fall to the default branch.
            ErrorCodes eErrorCode = (ErrorCodes)nErrorCode;

            // Case order has no effect on the result, since C# forbids duplicate case labels and
            // each enum value can match at most one case. Adding a new code therefore needs both
            // an enum member and a case here; with only the enum member, the code still yields
            // "Printer error".
            switch (eErrorCode)
            {

                // Code 0 is the only input that yields an empty string, so callers can treat an
                // empty result as meaning there is no error text to show.
                case ErrorCodes.ERR_NONE: break;
                // Codes 1 to 8, 11 and 12 lie outside any numbered group, and each has its own
                // case. The case for code 8 appears further down.
                case ErrorCodes.ERR_ENGINE_NOT_READY: csErrorDesc = "Printer not ready"; break;
                case ErrorCodes.ERR_BOOT_REGION_INTEGRITY: csErrorDesc = "Boot region integrity error"; break;
                case ErrorCodes.ERR_PROGRAM_REGION_INTEGRITY: csErrorDesc = "Program region integrity error"; break;
                case ErrorCodes.ERR_WATCHDOG_TIMER: csErrorDesc = "Watchdog timer error."; break;
                case ErrorCodes.ERR_FW_UPGRADE_INCOMPAT: csErrorDesc = "Invalid firmware"; break;
                case ErrorCodes.ERR_EP_DIAG_MODE: csErrorDesc = "EP diagnostic mode error"; break;
                case ErrorCodes.ERR_FW_UPGRADE_FAILED: csErrorDesc = "Firmware upgrade failed"; break;
                case ErrorCodes.ERR_INVALID_HW_CONFIG: csErrorDesc = "Invalid hardware"; break;
                // The 1000 block covers job-level failures. Of its members, 1008 to 1014 and the
                // 1000 and 1016 markers have no case and give "Printer error", while 1015 has its
                // own case further down.
                case ErrorCodes.ERR_ZMJ_CMD_INVALID: csErrorDesc = "Invalid zmj command"; break;
                case ErrorCodes.ERR_ZMJ_CMD_PROCESSING: csErrorDesc = "ZMJ command processing error"; break;
                case ErrorCodes.ERR_ZMJ_JOB_XML_PARSE: csErrorDesc = "Invalid job control xml"; break;
                case ErrorCodes.ERR_ZMJ_JOB_ALREADY_OPEN: csErrorDesc = "Job already open"; break;
                case ErrorCodes.ERR_ZMJ_JOB_ID_INVALID: csErrorDesc = "Unrecognized job ID"; break;
                case ErrorCodes.ERR_ZMJ_TELVOTIX_VER_INVALID: csErrorDesc = "Invalid zmj version"; break;
                case ErrorCodes.ERR_ZMJ_NUM_COPIES_OUTOFRANGE: csErrorDesc = "No of copies out of range"; break;
                // The 2000 block covers image and rendering failures. Codes 2007 to 2009 have no
                // case and give "Printer error", and 2010 is handled further down.
                case ErrorCodes.ERR_IMG_IMAGE_TO_PRINT_AREA: csErrorDesc = "Print area too big"; break;
                case ErrorCodes.ERR_IMG_PRINT_TO_MEDIA_AREA: csErrorDesc = "Print media area too big"; break;
                case ErrorCodes.ERR_IMG_FONT_RENDER: csErrorDesc = "Font rendering error"; break;
                case ErrorCodes.ERR_IMG_DRAWING_RENDER: csErrorDesc = "Image drawing error"; break;
                case ErrorCodes.ERR_IMG_IPD_DATA_INVALID: csErrorDesc = "Invalid IPD data"; break;
                // IPD_RCV (2006) shares its text with IPD_DATA_INVALID (2005), so both codes show
                // "Invalid IPD data".
                case ErrorCodes.ERR_IMG_IPD_RCV: csErrorDesc = "Invalid IPD data"; break;
                // The 3000 block runs from 3001 to 3019 here. Codes 3020 to 3025 have no case, and
                // 3026 to 3029 are handled further down.
                case ErrorCodes.ERR_ZMC_PRINTER_OFFLINE: csErrorDesc = "Printer offline"; break;
                // This 3002 code shows "Printer busy", while the separate top-level code 512 shows
                // "Printing". The two are distinct codes with distinct texts.
                case ErrorCodes.ERR_ZMC_PRINTER_BUSY: csErrorDesc = "Printer busy"; break;
                case ErrorCodes.ERR_ZMC_CMD_INVALID: csErrorDesc = "Invalid command"; break;
                case ErrorCodes.ERR_ZMC_SUBCMD_INVALID: csErrorDesc = "Invalid subcommand"; break;
                case ErrorCodes.ERR_ZMC_PARAM_01_INVALID: csErrorDesc = "Invalid parameter 1"; break;
                case ErrorCodes.ERR_ZMC_PARAM_02_INVALID: csErrorDesc = "Invalid parameter 2"; break;
                case ErrorCodes.ERR_ZMC_PARAM_03_INVALID: csErrorDesc = "Invalid parameter 3"; break;
                case ErrorCodes.ERR_ZMC_CMD_PROCESSING: csErrorDesc = "Command processing error"; break;
                case ErrorCodes.ERR_ZMC_RESPONSE_TOOBIG: csErrorDesc = "Response too large"; break;
                // These two cases set the texts exactly as written, so a change to either message
                // affects only its own code.
                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_READ: csErrorDesc = "Write error"; break;
                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_WRITE: csErrorDesc = "Read error"; break;
                case ErrorCodes.ERR_ZMC_DATA_UNDERFLOW: csErrorDesc = "Less data"; break;
                case ErrorCodes.ERR_ZMC_DATA_OVERFLOW: csErrorDesc = "More data"; break;
                case ErrorCodes.ERR_ZMC_COMM_SYNC: csErrorDesc = "Communication sync error"; break;
                case ErrorCodes.ERR_ZMC_END_ACTION: csErrorDesc = "End action"; break;
                case ErrorCodes.ERR_ZMC_CANCEL_ACTION: csErrorDesc = "Cancel action"; break;
                case ErrorCodes.ERR_ZMC_START_ACTION_NONE: csErrorDesc = "No job in progress"; break;
                case ErrorCodes.ERR_ZMC_START_ACTION_ALREADY: csErrorDesc = "Job already in progress"; break;
                case ErrorCodes.ERR_ZMC_JOB_DATA: csErrorDesc = "Invalid job data"; break;
                // The 4000 block concerns card media. The TBD members from 4004 to 4013 and 4017
                // have no case and give "Printer error".
                case ErrorCodes.ERR_MED_CARD_OUT: csErrorDesc = "Out of cards"; break;
                case ErrorCodes.ERR_MED_CARD_JAM: csErrorDesc = "Card jam"; break;
                case ErrorCodes.ERR_MED_CARD_INVALID: csErrorDesc = "Invalid card type"; break;
                // Both 4014 here and ERR_ENG_CARD_FEED (7001) further down show "Card feeding
                // failed".
                case ErrorCodes.ERR_MED_CARD_NOT_DETECTED: csErrorDesc = "Card feeding failed"; break;
                case ErrorCodes.ERR_MED_CARD_INSERT_TIMEOUT: csErrorDesc = "Card not inserted"; break;
                // Code 4016 shows the same "Out of cards" text as 4001, so the two cannot be told
                // apart by message.
                case ErrorCodes.ERR_MED_CARD_OUT_NOT_REQRD_YET: csErrorDesc = "Out of cards"; break;
                // The 5000 block concerns the ribbon. Codes 5011 to 5016 have no case, and 5009
                // and 5010 are handled further down.
                case ErrorCodes.ERR_DON_RIBBON_OUT: csErrorDesc = "Out of ribbon"; break;
                case ErrorCodes.ERR_DON_RIBBON_INVALID: csErrorDesc = "Incompatible ribbon"; break;
                case ErrorCodes.ERR_DON_RIBBON_AUTH_FAIL: csErrorDesc = "Ribbon authentication failed"; break;
                case ErrorCodes.ERR_DON_RIBBON_JAM: csErrorDesc = "Ribbon jam"; break;
                case ErrorCodes.ERR_DON_RIBBON_MOTION: csErrorDesc = "Ribbon motion error"; break;
                // The ADC (5005) and BEMF (5006) codes both reuse "Ribbon jam", the same text as
                // ERR_DON_RIBBON_JAM (5003).
                case ErrorCodes.ERR_DON_RIBBON_ADC: csErrorDesc = "Ribbon jam"; break;
                case ErrorCodes.ERR_DON_RIBBON_BEMF: csErrorDesc = "Ribbon jam"; break;
                case ErrorCodes.ERR_DON_RIBBON_COLOR_DETECT: csErrorDesc = "Ribbon color detection failed"; break;
                // Code 7048 shows "Clean printer", as do 7046 and 7047 further down, so all three
                // cleaning codes look the same to the user.
                case ErrorCodes.ERR_ENG_CLEANING_REQUIRED: csErrorDesc = "Clean printer"; break;
                case ErrorCodes.ERR_ENG_PUSHER_PLATE: csErrorDesc = "Pusher plate jam"; break;
                case ErrorCodes.ERR_ENG_FLIPPER_BOARD_FAIL: csErrorDesc = "Flipper PCBA failed"; break;
                case ErrorCodes.ERR_ENG_REJECT_BIN_FULL: csErrorDesc = "Reject bin full"; break;
                case ErrorCodes.ERR_ENG_CARD_JAM_MAG: csErrorDesc = "Card jam in encoder"; break;
                // This case label has no body of its own, so 7036 falls into the next label and
                // shares "Card jam in printer" with 7037.
                case ErrorCodes.ERR_ENG_CARD_JAM_PRINT_PATH:
                case ErrorCodes.ERR_ENG_CARD_JAM_SYNC: csErrorDesc = "Card jam in printer"; break;
                case ErrorCodes.ERR_ENG_CARD_JAM_ENG_ENTRANCE: csErrorDesc = "Card entrance jam"; break;
                case ErrorCodes.ERR_ENG_CARD_JAM_EXIT: csErrorDesc = "Card exit jam"; break;
                // The memory codes 6001 to 6003 and 6005 to 6007 all collapse to "General memory
                // error". Only 6004 and 6008 get their own texts, and 6009 to 6029 have no case.
                case ErrorCodes.ERR_MEM_OUT_OF_RAM: csErrorDesc = "General memory error"; break;
                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_EXT: csErrorDesc = "General memory error"; break;
                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_INT: csErrorDesc = "General memory error"; break;
                case ErrorCodes.ERR_MEM_OUT_OF_NVM: csErrorDesc = "EEPROM access failure"; break;
                case ErrorCodes.ERR_MEM_DATA_STORE: csErrorDesc = "General memory error"; break;
                case ErrorCodes.ERR_MEM_DATA_DELETE: csErrorDesc = "General memory error"; break;
                case ErrorCodes.ERR_MEM_FONT_STORE: csErrorDesc = "General memory error"; break;
                case ErrorCodes.ERR_MEM_FONT_DELETE: csErrorDesc = "Font delete error"; break;
                // The 7000 engine block is spread across this switch in no numeric order. Its
                // codes without a case, such as 7015, 7019 to 7022, 7025, 7027, 7030, 7031 and
                // 7040 to 7044, give "Printer error".
                case ErrorCodes.ERR_ENG_CARD_FEED: csErrorDesc = "Card feeding failed"; break;
                case ErrorCodes.ERR_ENG_CARD_CLEAN: csErrorDesc = "Card clean error"; break;
                case ErrorCodes.ERR_ENG_PH_CABLE_UNPLUGGED: csErrorDesc = "Check printhead cable"; break;
                case ErrorCodes.ERR_ENG_CARD_EJECT: csErrorDesc = "Card eject error"; break;
                // The head temperature codes give progress-style texts: 7005 shows "Printhead
                // cooling" and 7006 shows "Printhead warming".
                case ErrorCodes.ERR_ENG_HEAD_TEMP_OVER: csErrorDesc = "Printhead cooling"; break;
                case ErrorCodes.ERR_ENG_HEAD_TEMP_UNDER: csErrorDesc = "Printhead warming"; break;
                case ErrorCodes.ERR_ENG_SMART_OPERATION: csErrorDesc = "Smart card encoding failed"; break;
                case ErrorCodes.ERR_ENG_SMARTCARD_CAM: csErrorDesc = "Encoding cam blocked"; break;
                case ErrorCodes.ERR_ENG_FEED_DOOR_OPEN: csErrorDesc = "Input hopper open"; break;
                case ErrorCodes.ERR_ENG_CARD_JAM_OPTIONS: csErrorDesc = "Rear deck card jam"; break;
                case ErrorCodes.ERR_ENG_CARD_JAM_FLIPPER: csErrorDesc = "Card jam in flipper"; break;
                case ErrorCodes.ERR_ENG_FLIPPER_MOVE_FAIL: csErrorDesc = "Flipper rotation failed"; break;
                case ErrorCodes.ERR_ENG_CARD_JAM_ATM: csErrorDesc = "Manual feed failed"; break;
                case ErrorCodes.ERR_ENG_PROTOCOL: csErrorDesc = "Protocol error"; break;
                case ErrorCodes.ERR_ENG_DOOR_OPEN: csErrorDesc = "Print cover open"; break;
                case ErrorCodes.ERR_ENG_EP_SCRIPT_INVALID: csErrorDesc = "Invalid ep script"; break;
                case ErrorCodes.ERR_ENG_PH_CAM_HOME: csErrorDesc = "Printhead motion blocked"; break;
                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_OVER: csErrorDesc = "Rollers over temp"; break;
                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_UNDER: csErrorDesc = "Rollers under temp"; break;
                case ErrorCodes.ERR_ENG_MOT_VOLT_RANGE: csErrorDesc = "Motor voltage out of range"; break;
                case ErrorCodes.ERR_ENG_EP_SCRIPT_PROCESSING: csErrorDesc = "EP script processing error"; break;
                case ErrorCodes.ERR_ENG_CARD_XFER: csErrorDesc = "Card transfer error"; break;
                case ErrorCodes.ERR_ENG_CARD_REJECT: csErrorDesc = "Card reject error"; break;
                // Only 8001 in the 8000 block has a case, so 8002 gives "Printer error".
                case ErrorCodes.ERR_OCP_UNRESPONSIVE: csErrorDesc = "OCP no response"; break;
                // Codes 9001 to 9004 each have their own case, covering every member of the 9000
                // block apart from its markers.
                case ErrorCodes.ERR_MAG_READ: csErrorDesc = "Magnetic read failed"; break;
                case ErrorCodes.ERR_MAG_WRITE_VERIF: csErrorDesc = "Magnetic encoding failed"; break;
                case ErrorCodes.ERR_MAG_RCV: csErrorDesc = "Mag receive error"; break;
                case ErrorCodes.ERR_MAG_NO_FLUX_CHGS: csErrorDesc = "No magnetic stripe"; break;
                case ErrorCodes.ERR_CONTACT_READ: csErrorDesc = "Contact chip read failed"; break;
                case ErrorCodes.ERR_CONTACT_WRITE_VERIF: csErrorDesc = "Contact chip encoding failed"; break;
                // In the 11000 block only 11001 and 11002 have cases. All the UHF members from
                // 11003 to 11013 give "Printer error".
                case ErrorCodes.ERR_CONTACTLESS_READ: csErrorDesc = "RFID read failed"; break;
                case ErrorCodes.ERR_CONTACTLESS_WRITE_VERIF: csErrorDesc = "RFID encoding failed"; break;
                // Code 18001 is the only Ethernet member with a text.
                case ErrorCodes.ERR_ENET_OPEN_FAIL: csErrorDesc = "Ethernet communication"; break;
                // The 12000 block has cases for 12001 to 12008, while 12009 gives "Printer error".
                case ErrorCodes.ERR_USB_LOCKED: csErrorDesc = "USB locked"; break;
                case ErrorCodes.ERR_USB_OPEN_FAIL: csErrorDesc = "USB open failed"; break;
                case ErrorCodes.ERR_USB_HANDLE_ERROR: csErrorDesc = "USB handle error"; break;
                case ErrorCodes.ERR_USB_SHORT_MSG: csErrorDesc = "Short usb message"; break;
                case ErrorCodes.ERR_USB_MSG_ERROR: csErrorDesc = "USB message error"; break;
                case ErrorCodes.ERR_USB_PAYLOAD_PENDING: csErrorDesc = "USB payload pending"; break;
                case ErrorCodes.ERR_USB_PAYLOAD_TOOBIG: csErrorDesc = "USB payload too big"; break;
                case ErrorCodes.ERR_USB_RESTART: csErrorDesc = "USB restart failure"; break;
                // The 13000 block has cases for 13001 to 13007. Code 13008 gives "Printer error".
                case ErrorCodes.ERR_JOB_CREATION: csErrorDesc = "Job creation failure"; break;
                case ErrorCodes.ERR_JOB_QUEUE: csErrorDesc = "Print job queuing failure"; break;
                case ErrorCodes.ERR_JOB_NOT_FOUND: csErrorDesc = "Job not found"; break;
                case ErrorCodes.ERR_JOB_INSUF_MEM_TO_ACCEPT: csErrorDesc = "Insufficient memory to accept"; break;
                case ErrorCodes.ERR_JOB_EP_PROCESSING: csErrorDesc = "Job ep processing"; break;
                case ErrorCodes.ERR_JOB_CANCELLED: csErrorDesc = "Cancelled at ocp"; break;
                case ErrorCodes.ERR_JOB_ABORTED: csErrorDesc = "Aborted by error"; break;
                // The 14000 and 15000 blocks each have cases only for their first members. The
                // bootloader-mode codes 14004 and 15002 give "Printer error".
                case ErrorCodes.ERR_HCB_MISSING: csErrorDesc = "HCB initialization error"; break;
                case ErrorCodes.ERR_HCB_BULB: csErrorDesc = "HCB bulb error"; break;
                case ErrorCodes.ERR_HCB_SENSOR: csErrorDesc = "HCB sensor error."; break;
                case ErrorCodes.ERR_MAB_MISSING: csErrorDesc = "RFID initialization error"; break;
                // Code 8 shares "Critical error" with the two microcontroller codes 22009 and
                // 22011 further down.
                case ErrorCodes.ERR_CRITICAL_ERROR: csErrorDesc = "Critical error"; break;
                case ErrorCodes.ERR_DON_RIBBON_LOW: csErrorDesc = "Ribbon low"; break;
                case ErrorCodes.ERR_DON_RIBBON_CAL: csErrorDesc = "Ribbon calibration failed"; break;
                // This label has no body, so 7046 falls into the next label and shares "Clean
                // printer" with 7047 and with 7048 above.
                case ErrorCodes.ERR_ENG_CLEANING_DUE:
                case ErrorCodes.ERR_ENG_CLEANING_PRE_WARNING: csErrorDesc = "Clean printer"; break;
                case ErrorCodes.ERR_CONTACT_ENCODING_TIMEOUT: csErrorDesc = "Contact chip encoding timeout"; break;
                // In the 19000 block, 19002 to 19009 have cases. Code 19001 has no case and gives
                // "Printer error".
                case ErrorCodes.ERR_WIFI_AP_MISSING: csErrorDesc = "Wi-Fi network not found"; break;
                case ErrorCodes.ERR_WIFI_LINK_LOST: csErrorDesc = "Wi-Fi link lost"; break;
                case ErrorCodes.ERR_WIFI_INCOMPAT_NET: csErrorDesc = "Check Wi-Fi settings"; break;
                case ErrorCodes.ERR_WIFI_ASSOC_FAILED: csErrorDesc = "Wi-Fi association failed"; break;
                case ErrorCodes.ERR_WIFI_CONNECT_FAILED: csErrorDesc = "Wi-Fi connection failed"; break;
                // This label has no body, so 22009 falls into the next one and shows "Critical
                // error", not a microcontroller-specific text.
                case ErrorCodes.ERR_MCU_SENSOR_MISSING:
                case ErrorCodes.ERR_MCU_FUI_MISSING: csErrorDesc = "Critical error"; break;
                case ErrorCodes.ERR_MCU_OPTIONS_BOARD_FAIL: csErrorDesc = "Options PCBA failed"; break;
                // Code 512 sits outside every numbered group and shows "Printing".
                case ErrorCodes.ERR_PRINTER_BUSY: csErrorDesc = "Printing"; break;
                // Code 242 is another top-level code outside the numbered groups.
                case ErrorCodes.ERR_INSERT_CARD: csErrorDesc = "Insert Card"; break;
                case ErrorCodes.ERR_LOGIC_NOT_AUTHENTICATE: csErrorDesc = "Main logic board not authenticated"; break;
                case ErrorCodes.ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED: csErrorDesc = "Job requires a type of SmartCard Encoding Hardware that is not installed"; break;
                case ErrorCodes.ERR_IMG_INVALID_BITS_PER_PIXEL: csErrorDesc = "Image file encoding format bits per pixel is incorrect"; break;
                // These four cases complete the 3000 block with the setting-related codes 3026 to
                // 3029.
                case ErrorCodes.ERR_ZMC_PARAMETER_OUTSIDE_RANGE: csErrorDesc = "Setting bigger or smaller than allowed"; break;
                case ErrorCodes.ERR_ZMC_PARAMETER_WRONG_TYPE: csErrorDesc = "Setting is wrong type"; break;
                case ErrorCodes.ERR_ZMC_PARAMETER_NOT_FOUND: csErrorDesc = "Setting is not found"; break;
                case ErrorCodes.ERR_ZMC_PARAMETER_SETTING_ERROR: csErrorDesc = "Setting error"; break;
                // Codes 16007 to 16009 are the only 16000 members with text, and 16001 to 16006
                // give "Printer error". These strings contain an en dash rather than an ASCII
                // hyphen, so any display or encoding used for them must handle non-ASCII
                // characters.
                case ErrorCodes.ERR_SEC_CRYPTO_RAND_CREATE: csErrorDesc = "Security chip error – random number creation error"; break;
                case ErrorCodes.ERR_SEC_CRYPTO_RAND_READ: csErrorDesc = "Security chip error – random number read error"; break;
                case ErrorCodes.ERR_SEC_CRYPTO_SERIALNUM_READ: csErrorDesc = "Security chip error – serial number read error"; break;
                case ErrorCodes.ERR_WIFI_REGION_NOT_PROGRAMMED: csErrorDesc = "A valid wifi region has not been programmed (derived from factory_part_number)"; break;
                // This message is far longer than the others and contains curly quotation marks.
                // Any UI that shows it must allow for wrapping and non-ASCII text.
                case ErrorCodes.ERR_WIFI_NO_VALID_CHANNELS_ENABLED: csErrorDesc = "The intersection of the “permitted_channel_list” setting (derived from the region/country code settings) and the “user_channel_list” setting (where the user can select which channel(s) he/she wants to be active) resulted in no valid channels being enabled."; break;
                case ErrorCodes.ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED: csErrorDesc = "A valid wireless country has not been programmed (required for “rest of world” region)"; break;
                // The microcontroller messages follow one pattern across the four modules:
                // communication (22001 to 22004), upgrade (22005 to 22008), then missing and
                // bootloader states (22009 to 22016). Code 22017 is handled separately above.
                case ErrorCodes.ERR_MCU_SENSOR_COMM: csErrorDesc = "Main board microcontroller communication error"; break;
                case ErrorCodes.ERR_MCU_FUI_COMM: csErrorDesc = "Feeder module microcontroller communication error"; break;
                case ErrorCodes.ERR_MCU_FLIPPER_COMM: csErrorDesc = "Flipper module microcontroller communication error"; break;
                case ErrorCodes.ERR_MCU_OPTIONS_COMM: csErrorDesc = "Encoding module microcontroller communication error"; break;
                case ErrorCodes.ERR_MCU_SENSOR_FW_UPGRADE: csErrorDesc = "Main board microcontroller upgrade error"; break;
                case ErrorCodes.ERR_MCU_FUI_FW_UPGRADE: csErrorDesc = "Feeder module microcontroller upgrade error"; break;
                case ErrorCodes.ERR_MCU_FLIPPER_FW_UPGRADE: csErrorDesc = "Flipper module microcontroller upgrade error"; break;
                case ErrorCodes.ERR_MCU_OPTIONS_FW_UPGRADE: csErrorDesc = "Encoding module microcontroller upgrade error"; break;
                case ErrorCodes.ERR_MCU_SENSOR_BOOT_LDR_MODE: csErrorDesc = "Main board microcontroller bootloader mode error"; break;
                case ErrorCodes.ERR_MCU_FUI_BOOT_LDR_MODE: csErrorDesc = "Feeder module microcontroller bootloader mode error"; break;
                case ErrorCodes.ERR_MCU_FLIPPER_MISSING: csErrorDesc = "Flipper module microcontroller not detected error"; break;
                case ErrorCodes.ERR_MCU_FLIPPER_BOOT_LDR_MODE: csErrorDesc = "Flipper module microcontroller bootloader mode error"; break;
                case ErrorCodes.ERR_MCU_OPTIONS_MISSING: csErrorDesc = "Encoding module microcontroller not detected error"; break;
                case ErrorCodes.ERR_MCU_OPTIONS_BOOT_LDR_MODE: csErrorDesc = "Encoding module microcontroller bootloader mode error"; break;
                // Every member of the 23000 configuration block, from 23001 to 23013, has its own
                // case.
                case ErrorCodes.ERR_CFG_VER_MISMATCH: csErrorDesc = "Versions do not match"; break;
                case ErrorCodes.ERR_CFG_READ_INTO_DOM: csErrorDesc = "Error loading file(s)"; break;
                case ErrorCodes.ERR_CFG_WRITE_FROM_DOM: csErrorDesc = "Error writing file(s)"; break;
                case ErrorCodes.ERR_CFG_PARSE_DOM: csErrorDesc = "Error parsing file(s)"; break;
                case ErrorCodes.ERR_CFG_READ_ACTIVE: csErrorDesc = "Error reading active file"; break;
                case ErrorCodes.ERR_CFG_READ_COPY: csErrorDesc = "Error reading active copy file"; break;
                case ErrorCodes.ERR_CFG_READ_BACKUP: csErrorDesc = "Error reading backup file"; break;
                case ErrorCodes.ERR_CFG_READ_FACTORY: csErrorDesc = "Error reading factory settings file"; break;
                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_COPY: csErrorDesc = "Error copying active settings to copy file"; break;
                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_BACKUP: csErrorDesc = "Error copying active settings to backup file"; break;
                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_FACTORY: csErrorDesc = "Error copying active settings to factory settings file"; break;
                case ErrorCodes.ERR_CFG_COPY_COPY_TO_ACTIVE: csErrorDesc = "Error restoring active file from copy file"; break;
                case ErrorCodes.ERR_CFG_COPY_BACKUP_TO_ACTIVE: csErrorDesc = "Error restoring active file from backup file"; break;
                // Every member of the 24000 counters block, from 24001 to 24006, has its own case.
                // The texts for 24002 to 24005 end with a space, so exact string comparisons must
                // include it.
                case ErrorCodes.ERR_CNTR_READ_INTO_DOM: csErrorDesc = "Error loading counters file"; break;
                case ErrorCodes.ERR_CNTR_WRITE_FROM_DOM: csErrorDesc = "Error writing counters file "; break;
                case ErrorCodes.ERR_CNTR_PARSE_DOM: csErrorDesc = "Error parsing counters file "; break;
                case ErrorCodes.ERR_CNTR_READ_FILE: csErrorDesc = "Error reading counters file "; break;
                case ErrorCodes.ERR_CNTR_COPY_ACTIVE_TO_BACKUP: csErrorDesc = "Error copying active counters file to backup file "; break;
                case ErrorCodes.ERR_CNTR_COPY_BACKUP_TO_ACTIVE: csErrorDesc = "Error backup active counters file to active file"; break;
                // This branch catches every value not listed above. That includes all _GROUP_BEGIN
                // and _GROUP_END markers, the whole 20000 scan block and any number with no named
                // member.
                default: csErrorDesc = "Printer error"; break;
            }
            // The result is never null: it is either the initial empty string, for code 0, or one
            // of the literals assigned above.
            return csErrorDesc;
        }

        /// <summary>
        /// The enum is nested without an access modifier, so it is private to the class and callers
        /// must pass plain integers. Its underlying type is int, and every member has an explicit
        /// value, so reordering members does not change any code.
        /// </summary>
        enum ErrorCodes
        {
            /// <summary>
            /// ERR_NONE is 0, which is also the default value of the enum type.
            /// </summary>
            ERR_NONE = 0,
            /// <summary>
            /// The values from 1 to 12 are not contiguous: 9 and 10 have no member and fall to the
            /// default message.
            /// </summary>
            ERR_ENGINE_NOT_READY = 1,
            ERR_BOOT_REGION_INTEGRITY = 2,
            ERR_PROGRAM_REGION_INTEGRITY = 3,
            ERR_WATCHDOG_TIMER = 4,
            ERR_FW_UPGRADE_INCOMPAT = 5,
            ERR_EP_DIAG_MODE = 6,
            ERR_FW_UPGRADE_FAILED = 7,
            ERR_CRITICAL_ERROR = 8,
            ERR_INVALID_HW_CONFIG = 11,
            ERR_LOGIC_NOT_AUTHENTICATE = 12,
            /// <summary>
            /// These two members have values outside any thousand-based block and are placed before
            /// the first group.
            /// </summary>
            ERR_INSERT_CARD = 242,
            ERR_PRINTER_BUSY = 512,
            /// <summary>
            /// Each block starts with a _GROUP_BEGIN member at a multiple of 1000. Its _GROUP_END
            /// member is one past the last real code, so a range test such as begin &lt; code &lt;
            /// end covers exactly the codes of that block.
            /// </summary>
            ERR_ZMJ_GROUP_BEGIN = 1000,
            ERR_ZMJ_CMD_INVALID = 1001,
            ERR_ZMJ_CMD_PROCESSING = 1002,
            ERR_ZMJ_JOB_XML_PARSE = 1003,
            ERR_ZMJ_JOB_ALREADY_OPEN = 1004,
            ERR_ZMJ_JOB_ID_INVALID = 1005,
            ERR_ZMJ_TELVOTIX_VER_INVALID = 1006,
            ERR_ZMJ_NUM_COPIES_OUTOFRANGE = 1007,
            ERR_ZMJ_IDENT_ERR = 1008,
            ERR_ZMJ_NO_XML_ERR = 1009,
            ERR_ZMJ_NO_TYPE_ERR = 1010,
            ERR_ZMJ_UNKNOWN_TYPE_ERR = 1011,
            ERR_ZMJ_DECRYPT_ERR = 1012,
            ERR_ZMJ_NO_MAG_INSTALLED = 1013,
            ERR_ZMJ_NO_BAR_INSTALLED = 1014,
            ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED = 1015,
            /// <summary>
            /// ERR_ZMJ_GROUP_END is 1016, one past the highest job code, 1015.
            /// </summary>
            ERR_ZMJ_GROUP_END = 1016,

            ERR_IMG_GROUP_BEGIN = 2000,
            ERR_IMG_IMAGE_TO_PRINT_AREA = 2001,
            ERR_IMG_PRINT_TO_MEDIA_AREA = 2002,
            ERR_IMG_FONT_RENDER = 2003,
            ERR_IMG_DRAWING_RENDER = 2004,
            ERR_IMG_IPD_DATA_INVALID = 2005,
            ERR_IMG_IPD_RCV = 2006,
            ERR_IMG_IPD_TX_TO_JSCHED = 2007,
            ERR_IMG_ICOMP_RCV = 2008,
            ERR_IMG_IPD_ABORT = 2009,
            ERR_IMG_INVALID_BITS_PER_PIXEL = 2010,
            /// <summary>
            /// ERR_IMG_GROUP_END is 2011, one past ERR_IMG_INVALID_BITS_PER_PIXEL (2010).
            /// </summary>
            ERR_IMG_GROUP_END = 2011,

            ERR_ZMC_GROUP_BEGIN = 3000,
            ERR_ZMC_PRINTER_OFFLINE = 3001,
            ERR_ZMC_PRINTER_BUSY = 3002,
            ERR_ZMC_CMD_INVALID = 3003,
            ERR_ZMC_SUBCMD_INVALID = 3004,
            ERR_ZMC_PARAM_01_INVALID = 3005,
            ERR_ZMC_PARAM_02_INVALID = 3006,
            ERR_ZMC_PARAM_03_INVALID = 3007,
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
            ERR_ZMC_JOB_DATA = 3019,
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
            /// <summary>
            /// The 3000 block ends at 3030, one past the last setting code, 3029.
            /// </summary>
            ERR_ZMC_GROUP_END = 3030,

            ERR_MED_GROUP_BEGIN = 4000,
            ERR_MED_CARD_OUT = 4001,
            ERR_MED_CARD_INVALID = 4002,
            ERR_MED_CARD_JAM = 4003,
            /// <summary>
            /// The numbered TBD members from 4004 to 4013 and 4017 have no case, so they all return
            /// "Printer error".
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
            ERR_MED_CARD_NOT_DETECTED = 4014,
            ERR_MED_CARD_INSERT_TIMEOUT = 4015,
            ERR_MED_CARD_OUT_NOT_REQRD_YET = 4016,
            ERR_MED_TBD11 = 4017,
            /// <summary>
            /// ERR_MED_GROUP_END is 4018, one past ERR_MED_TBD11 (4017).
            /// </summary>
            ERR_MED_GROUP_END = 4018,

            ERR_DON_GROUP_BEGIN = 5000,
            ERR_DON_RIBBON_OUT = 5001,
            ERR_DON_RIBBON_INVALID = 5002,
            ERR_DON_RIBBON_JAM = 5003,
            ERR_DON_RIBBON_MOTION = 5004,
            ERR_DON_RIBBON_ADC = 5005,
            ERR_DON_RIBBON_BEMF = 5006,
            ERR_DON_RIBBON_COLOR_DETECT = 5007,
            ERR_DON_RIBBON_AUTH_FAIL = 5008,
            ERR_DON_RIBBON_LOW = 5009,
            ERR_DON_RIBBON_CAL = 5010,
            ERR_DON_CAL_DARK_FLOOR_HIGH = 5011,
            ERR_DON_CAL_WEAK_DETECTOR = 5012,
            ERR_DON_CAL_WEAK_EMITTER_LONG = 5013,
            ERR_DON_CAL_WEAK_EMITTER_SHORT = 5014,
            ERR_DON_CAL_UNSTABLE_SIG_LONG = 5015,
            ERR_DON_CAL_UNSTABLE_SIG_SHORT = 5016,
            /// <summary>
            /// The calibration members 5011 to 5016 have no case, so they return "Printer error".
            /// </summary>
            ERR_DON_GROUP_END = 5017,

            ERR_MEM_GROUP_BEGIN = 6000,
            ERR_MEM_OUT_OF_RAM = 6001,
            ERR_MEM_OUT_OF_FLASH_EXT = 6002,
            ERR_MEM_OUT_OF_FLASH_INT = 6003,
            ERR_MEM_OUT_OF_NVM = 6004,
            ERR_MEM_DATA_STORE = 6005,
            ERR_MEM_DATA_DELETE = 6006,
            ERR_MEM_FONT_STORE = 6007,
            ERR_MEM_FONT_DELETE = 6008,
            ERR_MEM_FLASH_ERASE_FAIL = 6009,
            ERR_MEM_FLASH_ERASE_VERIFY_FAIL = 6010,
            ERR_MEM_FLASH_PROGRAM_FAIL = 6011,
            ERR_MEM_FLASH_COMPARE_FAIL = 6012,
            ERR_MEM_FLASH_INVALID_SRECORD = 6013,
            /// <summary>
            /// This member still holds value 6014. Removing it would not shift later values,
            /// because every value is written out explicitly.
            /// </summary>
            ERR_MEM_UNUSED_1 = 6014,
            ERR_MEM_POOL_ALLOC = 6015,
            ERR_MEM_POOL_DEALLOC = 6016,
            ERR_MEM_NVM_EP_COMMS = 6017,
            ERR_MEM_NVM_CRC = 6018,
            ERR_MEM_NVM_ACCESS = 6019,
            ERR_MEM_NVM_INIT = 6020,
            ERR_MEM_NVM_BACKUP = 6021,
            ERR_MEM_NVM_RESTORE = 6022,
            ERR_MEM_FLASH_OPEN_OR_CLOSE = 6023,
            ERR_MEM_FLASH_PROG_NVM_BKUP = 6024,
            ERR_MEM_FILE_INVALID_PATH = 6025,
            ERR_MEM_FILE_ACCESS_RIGHT = 6026,
            ERR_MEM_FILE_READ = 6027,
            ERR_MEM_FILE_WRITE = 6028,
            ERR_MEM_FILE_DELETE = 6029,
            /// <summary>
            /// ERR_MEM_GROUP_END is 6030, one past ERR_MEM_FILE_DELETE (6029).
            /// </summary>
            ERR_MEM_GROUP_END = 6030,

            ERR_ENG_GROUP_BEGIN = 7000,
            ERR_ENG_CARD_FEED = 7001,
            ERR_ENG_CARD_CLEAN = 7002,
            ERR_ENG_PH_CABLE_UNPLUGGED = 7003,
            ERR_ENG_CARD_EJECT = 7004,
            ERR_ENG_HEAD_TEMP_OVER = 7005,
            ERR_ENG_HEAD_TEMP_UNDER = 7006,
            ERR_ENG_PROTOCOL = 7007,
            ERR_ENG_DOOR_OPEN = 7008,
            ERR_ENG_EP_SCRIPT_INVALID = 7009,
            ERR_ENG_PH_CAM_HOME = 7010,
            ERR_ENG_XFER_ROLLERS_TEMP_OVER = 7011,
            ERR_ENG_XFER_ROLLERS_TEMP_UNDER = 7012,
            ERR_ENG_MOT_VOLT_RANGE = 7013,
            ERR_ENG_EP_SCRIPT_PROCESSING = 7014,
            ERR_ENG_MAG_MOTION = 7015,
            ERR_ENG_CARD_XFER = 7016,
            ERR_ENG_CARD_REJECT = 7017,
            ERR_ENG_SMART_OPERATION = 7018,
            ERR_ENG_EP_SCRIPT_CONTENT = 7019,
            ERR_ENG_EP_SCRIPT_TX = 7020,
            ERR_ENG_PRINT_PATH_INIT_JAM = 7021,
            ERR_ENG_FLIPPER_INIT_FAILURE = 7022,
            ERR_ENG_SMARTCARD_CAM = 7023,
            ERR_ENG_CARD_JAM_OPTIONS = 7024,
            ERR_ENG_UNUSED_02 = 7025,
            ERR_ENG_CARD_JAM_FLIPPER = 7026,
            ERR_ENG_DRAWER_OPEN = 7027,
            ERR_ENG_FEED_DOOR_OPEN = 7028,
            ERR_ENG_FLIPPER_MOVE_FAIL = 7029,
            ERR_ENG_UNUSED_03 = 7030,
            ERR_ENG_UNUSED_04 = 7031,
            ERR_ENG_CARD_JAM_ATM = 7032,
            ERR_ENG_FLIPPER_BOARD_FAIL = 7033,
            ERR_ENG_REJECT_BIN_FULL = 7034,
            ERR_ENG_CARD_JAM_MAG = 7035,
            ERR_ENG_CARD_JAM_PRINT_PATH = 7036,
            ERR_ENG_CARD_JAM_SYNC = 7037,
            ERR_ENG_CARD_JAM_ENG_ENTRANCE = 7038,
            ERR_ENG_CARD_JAM_EXIT = 7039,
            ERR_ENG_INIT_FLIPPER = 7040,
            ERR_ENG_INIT_PH_CAM = 7041,
            ERR_ENG_INIT_PRINT_PATH = 7042,
            ERR_ENG_INIT_OPTIONS = 7043,
            ERR_ENG_INIT_SMARTCARD_CAM = 7044,
            ERR_ENG_PUSHER_PLATE = 7045,
            ERR_ENG_CLEANING_DUE = 7046,
            ERR_ENG_CLEANING_PRE_WARNING = 7047,
            ERR_ENG_CLEANING_REQUIRED = 7048,
            /// <summary>
            /// The engine block is the largest, with codes from 7001 to 7048 and its end marker at
            /// 7049.
            /// </summary>
            ERR_ENG_GROUP_END = 7049,

            ERR_OCP_GROUP_BEGIN = 8000,
            ERR_OCP_UNRESPONSIVE = 8001,
            ERR_OCP_TX = 8002,
            /// <summary>
            /// The OCP, MAG and CONTACT blocks are small, holding two to four codes each between
            /// their markers.
            /// </summary>
            ERR_OCP_GROUP_END = 8003,

            ERR_MAG_GROUP_BEGIN = 9000,
            ERR_MAG_READ = 9001,
            ERR_MAG_WRITE_VERIF = 9002,
            ERR_MAG_RCV = 9003,
            ERR_MAG_NO_FLUX_CHGS = 9004,
            ERR_MAG_GROUP_END = 9005,

            ERR_CONTACT_GROUP_BEGIN = 10000,
            ERR_CONTACT_READ = 10001,
            ERR_CONTACT_WRITE_VERIF = 10002,
            ERR_CONTACT_ENCODING_TIMEOUT = 10003,
            ERR_CONTACT_GROUP_END = 10004,

            ERR_CONTACTLESS_GROUP_BEGIN = 11000,
            ERR_CONTACTLESS_READ = 11001,
            ERR_CONTACTLESS_WRITE_VERIF = 11002,
            ERR_CONTACTLESS_UHF_MISSING = 11003,
            ERR_CONTACTLESS_UHF_REGION = 11004,
            ERR_CONTACTLESS_UHF_CHECKSUM = 11005,
            ERR_CONTACTLESS_UHF_READ_FLASH = 11006,
            ERR_CONTACTLESS_UHF_WRITE_FLASH = 11007,
            ERR_CONTACTLESS_UHF_RF_CONFIG = 11008,
            ERR_CONTACTLESS_UHF_UNKNOWN = 11009,
            ERR_CONTACTLESS_UHF_TBD1 = 11010,
            ERR_CONTACTLESS_UHF_TBD2 = 11011,
            ERR_CONTACTLESS_UHF_TBD3 = 11012,
            ERR_CONTACTLESS_UHF_TBD4 = 11013,
            /// <summary>
            /// ERR_CONTACTLESS_GROUP_END is 11014, one past the last UHF TBD member.
            /// </summary>
            ERR_CONTACTLESS_GROUP_END = 11014,

            ERR_USB_GROUP_BEGIN = 12000,
            ERR_USB_LOCKED = 12001,
            ERR_USB_OPEN_FAIL = 12002,
            ERR_USB_HANDLE_ERROR = 12003,
            ERR_USB_SHORT_MSG = 12004,
            ERR_USB_MSG_ERROR = 12005,
            ERR_USB_PAYLOAD_PENDING = 12006,
            ERR_USB_PAYLOAD_TOOBIG = 12007,
            ERR_USB_RESTART = 12008,
            ERR_USB_MSG_SYNC_ERROR = 12009,
            /// <summary>
            /// ERR_USB_GROUP_END is 12010, one past ERR_USB_MSG_SYNC_ERROR (12009).
            /// </summary>
            ERR_USB_GROUP_END = 12010,

            ERR_JOB_GROUP_BEGIN = 13000,
            ERR_JOB_CREATION = 13001,
            ERR_JOB_QUEUE = 13002,
            ERR_JOB_NOT_FOUND = 13003,
            ERR_JOB_INSUF_MEM_TO_ACCEPT = 13004,
            ERR_JOB_EP_PROCESSING = 13005,
            ERR_JOB_CANCELLED = 13006,
            ERR_JOB_ABORTED = 13007,
            ERR_JOB_ALREADY_MAX_NUM = 13008,
            ERR_JOB_GROUP_END = 13009,

            ERR_HCB_GROUP_BEGIN = 14000,
            ERR_HCB_MISSING = 14001,
            ERR_HCB_BULB = 14002,
            ERR_HCB_SENSOR = 14003,
            ERR_HCB_BOOTLOADER_MODE = 14004,
            ERR_HCB_GROUP_END = 14005,

            ERR_MAB_GROUP_BEGIN = 15000,
            ERR_MAB_MISSING = 15001,
            ERR_MAB_BOOTLOADER_MODE = 15002,
            /// <summary>
            /// ERR_MAB_GROUP_END is 15003, one past ERR_MAB_BOOTLOADER_MODE (15002).
            /// </summary>
            ERR_MAB_GROUP_END = 15003,

            ERR_SEC_GROUP_BEGIN = 16000,
            ERR_SEC_PASSKEY_INVALID = 16001,
            ERR_SEC_INVALID_CRYPTO_KEY = 16002,
            ERR_SEC_AUTHENTICATION_FAIL = 16003,
            ERR_SEC_INVALID_PRINTER_DATA = 16004,
            ERR_SEC_INVALID_HMAC = 16005,
            ERR_SEC_UNSUPPORTED_ACTION = 16006,
            ERR_SEC_CRYPTO_RAND_CREATE = 16007,
            ERR_SEC_CRYPTO_RAND_READ = 16008,
            ERR_SEC_CRYPTO_SERIALNUM_READ = 16009,
            /// <summary>
            /// ERR_SEC_GROUP_END is 16010, one past the serial number read code (16009).
            /// </summary>
            ERR_SEC_GROUP_END = 16010,

            /// <summary>
            /// The 17000 block has no members between its markers, so a begin-to-end range test
            /// finds no codes in it.
            /// </summary>
            ERR_LAM_GROUP_BEGIN = 17000,
            ERR_LAM_GROUP_END = 17001,

            ERR_ENET_GROUP_BEGIN = 18000,
            ERR_ENET_OPEN_FAIL = 18001,
            ERR_ENET_GROUP_END = 18002,

            ERR_WIFI_GROUP_BEGIN = 19000,
            ERR_WIFI_OPEN_FAIL = 19001,
            ERR_WIFI_AP_MISSING = 19002,
            ERR_WIFI_LINK_LOST = 19003,
            ERR_WIFI_INCOMPAT_NET = 19004,
            ERR_WIFI_ASSOC_FAILED = 19005,
            ERR_WIFI_CONNECT_FAILED = 19006,
            ERR_WIFI_REGION_NOT_PROGRAMMED = 19007,
            ERR_WIFI_NO_VALID_CHANNELS_ENABLED = 19008,
            ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED = 19009,
            /// <summary>
            /// ERR_WIFI_GROUP_END is 19010, one past the country code (19009).
            /// </summary>
            ERR_WIFI_GROUP_END = 19010,

            /// <summary>
            /// No member of the 20000 block has a case, so every scan code returns "Printer error".
            /// </summary>
            ERR_SCAN_GROUP_BEGIN = 20000,
            ERR_SCAN_BARCODE_INIT = 20001,
            ERR_SCAN_BARCODE_READ = 20002,
            ERR_SCAN_BARCODE_NODATA = 20003,
            ERR_SCAN_GROUP_END = 20004,

            /// <summary>
            /// No member lies between 20004 and 22000, so any code in that range falls to the
            /// default message.
            /// </summary>
            ERR_MCU_GROUP_BEGIN = 22000,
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
            /// ERR_MCU_GROUP_END is 22018, one past ERR_MCU_OPTIONS_BOARD_FAIL (22017).
            /// </summary>
            ERR_MCU_GROUP_END = 22018,

            ERR_CFG_GROUP_BEGIN = 23000,
            ERR_CFG_VER_MISMATCH = 23001,
            ERR_CFG_READ_INTO_DOM = 23002,
            ERR_CFG_WRITE_FROM_DOM = 23003,
            ERR_CFG_PARSE_DOM = 23004,
            ERR_CFG_READ_ACTIVE = 23005,
            ERR_CFG_READ_COPY = 23006,
            ERR_CFG_READ_BACKUP = 23007,
            ERR_CFG_READ_FACTORY = 23008,
            ERR_CFG_COPY_ACTIVE_TO_COPY = 23009,
            ERR_CFG_COPY_ACTIVE_TO_BACKUP = 23010,
            ERR_CFG_COPY_ACTIVE_TO_FACTORY = 23011,
            ERR_CFG_COPY_COPY_TO_ACTIVE = 23012,
            ERR_CFG_COPY_BACKUP_TO_ACTIVE = 23013,
            /// <summary>
            /// ERR_CFG_GROUP_END is 23014, one past ERR_CFG_COPY_BACKUP_TO_ACTIVE (23013).
            /// </summary>
            ERR_CFG_GROUP_END = 23014,

            ERR_CNTR_GROUP_BEGIN = 24000,
            ERR_CNTR_READ_INTO_DOM = 24001,
            ERR_CNTR_WRITE_FROM_DOM = 24002,
            ERR_CNTR_PARSE_DOM = 24003,
            ERR_CNTR_READ_FILE = 24004,
            ERR_CNTR_COPY_ACTIVE_TO_BACKUP = 24005,
            ERR_CNTR_COPY_BACKUP_TO_ACTIVE = 24006,
            /// <summary>
            /// This is the highest named value. Any code above 24007 has no member and gets
            /// "Printer error".
            /// </summary>
            ERR_CNTR_GROUP_END = 24007
        };
    }
}
