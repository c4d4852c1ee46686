/*
 * Turns a numeric code from the printer side into user-facing text taken from the project's
 * localized resources. The one static method casts the integer to a private enum and picks a
 * resource string with a single large switch. Nothing is stored between calls, and no call has to
 * come before another. The enum groups codes into blocks of a thousand, each bracketed by BEGIN
 * and END markers, and only some of its members have their own case. Code 0 yields an empty
 * string, and every other value without a case yields one shared fallback message.
 */
namespace PrintingPreferences.Communication
{
    /// <summary>
    /// Holds no fields or instance state; the lookup lives entirely in the static method and the
    /// nested enum. The enum is private, so outside code can only pass plain integers and never
    /// sees the names.
    /// </summary>
    public class JaguarError
    {
        /// <summary>
        /// Maps an integer code to display text. The result comes from one of three paths: the
        /// empty string for 0, a named resource string for each value that has a case label, or the
        /// fallback resource IDS_ERROR134 for everything else. For example 5001 selects
        /// IDS_ERROR47, 0 returns an empty string, and 21000, which the enum does not name, reaches
        /// the fallback.
        /// </summary>
        public static string GetErrorString(int nErrorCode)
        {
            // Casting an int to an enum in C# never checks that the value is a defined member.
            // Negative numbers or values such as 9, 10 or 21000 pass through unchanged and simply
            // match no case label below.
            ErrorCodes nCode = (ErrorCodes)nErrorCode;
            // Starts empty so that the ERR_NONE branch, which assigns nothing, returns an empty
            // string; every other branch, default included, overwrites this value.
            string strText = "";

            // C# requires every case label to be a distinct constant, so adding a case for a value
            // that already appears is a compile error. The order of the cases has no effect on
            // which one matches, which is why several groups below can be listed out of numeric
            // order.
            switch (nCode)
            {
                // Code 0 is the only value whose result is the empty string rather than a
                // resource; without this case 0 would reach default and return the fallback
                // message.
                case ErrorCodes.ERR_NONE:
                    // no message for this
                    break;

                // Codes 1 to 8, 11 and 12 sit below the first thousand block and have no BEGIN or
                // END markers; each maps to its own resource.
                case ErrorCodes.ERR_ENGINE_NOT_READY:
                    strText = Properties.Resources.IDS_ERROR1;
                    break;

                case ErrorCodes.ERR_BOOT_REGION_INTEGRITY:
                    strText = Properties.Resources.IDS_ERROR2;
                    break;

                case ErrorCodes.ERR_PROGRAM_REGION_INTEGRITY:
                    strText = Properties.Resources.IDS_ERROR3;
                    break;

                case ErrorCodes.ERR_WATCHDOG_TIMER:
                    strText = Properties.Resources.IDS_ERROR4;
                    break;

                case ErrorCodes.ERR_FW_UPGRADE_INCOMPAT:
                    strText = Properties.Resources.IDS_ERROR5;
                    break;

                case ErrorCodes.ERR_EP_DIAG_MODE:
                    strText = Properties.Resources.IDS_ERROR6;
                    break;

                case ErrorCodes.ERR_FW_UPGRADE_FAILED:
                    strText = Properties.Resources.IDS_ERROR7;
                    break;

                // Resource names are not numbered in step with the codes: code 8 takes
                // IDS_ERROR123 while code 11 takes IDS_ERROR8. A new mapping must therefore be
                // checked against the resource names, not inferred from neighbouring cases.
                case ErrorCodes.ERR_CRITICAL_ERROR:
                    strText = Properties.Resources.IDS_ERROR123;
                    break;

                case ErrorCodes.ERR_INVALID_HW_CONFIG:
                    strText = Properties.Resources.IDS_ERROR8;
                    break;

                case ErrorCodes.ERR_LOGIC_NOT_AUTHENTICATE:
                    strText = Properties.Resources.IDS_ERROR_LOGIC_BOARD;
                    break;

                // Codes 242 and 512 map to resources whose names start with IDS_STATUS rather than
                // IDS_ERROR, so for these two values the method returns status text, not error
                // text.
                case ErrorCodes.ERR_INSERT_CARD:
                    strText = Properties.Resources.IDS_STATUS_INSERTCARD;
                    break;

                // Code 512 is a separate value from ERR_ZMC_PRINTER_BUSY (3002), and the two map
                // to different resources.
                case ErrorCodes.ERR_PRINTER_BUSY:
                    strText = Properties.Resources.IDS_STATUS_PRINTING;
                    break;

                // The ZMJ block covers 1001 to 1015. Only 1001 to 1007 and 1015 have cases here;
                // 1008 to 1014 match nothing and reach the default branch, as do the markers 1000
                // and 1016.
                case ErrorCodes.ERR_ZMJ_CMD_INVALID:
                    strText = Properties.Resources.IDS_ERROR9;
                    break;

                case ErrorCodes.ERR_ZMJ_CMD_PROCESSING:
                    strText = Properties.Resources.IDS_ERROR10;
                    break;

                case ErrorCodes.ERR_ZMJ_JOB_XML_PARSE:
                    strText = Properties.Resources.IDS_ERROR11;
                    break;

                case ErrorCodes.ERR_ZMJ_JOB_ALREADY_OPEN:
                    strText = Properties.Resources.IDS_ERROR12;
                    break;

                case ErrorCodes.ERR_ZMJ_JOB_ID_INVALID:
                    strText = Properties.Resources.IDS_ERROR13;
                    break;

                case ErrorCodes.ERR_ZMJ_TELVOTIX_VER_INVALID:
                    strText = Properties.Resources.IDS_ERROR14;
                    break;

                case ErrorCodes.ERR_ZMJ_NUM_COPIES_OUTOFRANGE:
                    strText = Properties.Resources.IDS_ERROR15;
                    break;

                // 1015 uses a resource named after the condition rather than a numbered IDS_ERROR
                // entry.
                case ErrorCodes.ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED:
                    strText = Properties.Resources.IDS_ERROR_NO_MATCHING_ENCODER_INSTALLED;
                    break;

                // The IMG block covers 2001 to 2010; 2007, 2008 and 2009 have no case and fall to
                // default.
                case ErrorCodes.ERR_IMG_IMAGE_TO_PRINT_AREA:
                    strText = Properties.Resources.IDS_ERROR16;
                    break;

                case ErrorCodes.ERR_IMG_PRINT_TO_MEDIA_AREA:
                    strText = Properties.Resources.IDS_ERROR17;
                    break;

                case ErrorCodes.ERR_IMG_FONT_RENDER:
                    strText = Properties.Resources.IDS_ERROR18;
                    break;

                case ErrorCodes.ERR_IMG_DRAWING_RENDER:
                    strText = Properties.Resources.IDS_ERROR19;
                    break;

                case ErrorCodes.ERR_IMG_IPD_DATA_INVALID:
                    strText = Properties.Resources.IDS_ERROR20;
                    break;

                case ErrorCodes.ERR_IMG_IPD_RCV:
                    strText = Properties.Resources.IDS_ERROR21;
                    break;

                // 2010 is the last IMG case and uses a resource named after the member.
                case ErrorCodes.ERR_IMG_INVALID_BITS_PER_PIXEL:
                    strText = Properties.Resources.IDS_ERROR_IMG_INVALID_BITS_PER_PIXEL;
                    break;

                // The ZMC block runs from 3001 to 3029. Cases cover 3001 to 3019 and 3026 to 3029;
                // the values 3020 to 3025 match no label and return the fallback text.
                case ErrorCodes.ERR_ZMC_PRINTER_OFFLINE:
                    strText = Properties.Resources.IDS_ERROR22;
                    break;

                case ErrorCodes.ERR_ZMC_PRINTER_BUSY:
                    strText = Properties.Resources.IDS_ERROR23;
                    break;

                case ErrorCodes.ERR_ZMC_CMD_INVALID:
                    strText = Properties.Resources.IDS_ERROR24;
                    break;

                case ErrorCodes.ERR_ZMC_SUBCMD_INVALID:
                    strText = Properties.Resources.IDS_ERROR25;
                    break;

                case ErrorCodes.ERR_ZMC_PARAM_01_INVALID:
                    strText = Properties.Resources.IDS_ERROR26;
                    break;

                case ErrorCodes.ERR_ZMC_PARAM_02_INVALID:
                    strText = Properties.Resources.IDS_ERROR27;
                    break;

                case ErrorCodes.ERR_ZMC_PARAM_03_INVALID:
                    strText = Properties.Resources.IDS_ERROR28;
                    break;

                case ErrorCodes.ERR_ZMC_CMD_PROCESSING:
                    strText = Properties.Resources.IDS_ERROR29;
                    break;

                case ErrorCodes.ERR_ZMC_RESPONSE_TOOBIG:
                    strText = Properties.Resources.IDS_ERROR30;
                    break;

                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_READ:
                    strText = Properties.Resources.IDS_ERROR31;
                    break;

                case ErrorCodes.ERR_ZMC_EXPECTED_HOST_WRITE:
                    strText = Properties.Resources.IDS_ERROR32;
                    break;

                case ErrorCodes.ERR_ZMC_DATA_UNDERFLOW:
                    strText = Properties.Resources.IDS_ERROR33;
                    break;

                case ErrorCodes.ERR_ZMC_DATA_OVERFLOW:
                    strText = Properties.Resources.IDS_ERROR34;
                    break;

                case ErrorCodes.ERR_ZMC_COMM_SYNC:
                    strText = Properties.Resources.IDS_ERROR35;
                    break;

                case ErrorCodes.ERR_ZMC_END_ACTION:
                    strText = Properties.Resources.IDS_ERROR36;
                    break;

                case ErrorCodes.ERR_ZMC_CANCEL_ACTION:
                    strText = Properties.Resources.IDS_ERROR37;
                    break;

                case ErrorCodes.ERR_ZMC_START_ACTION_NONE:
                    strText = Properties.Resources.IDS_ERROR38;
                    break;

                case ErrorCodes.ERR_ZMC_START_ACTION_ALREADY:
                    strText = Properties.Resources.IDS_ERROR39;
                    break;

                case ErrorCodes.ERR_ZMC_JOB_DATA:
                    strText = Properties.Resources.IDS_ERROR40;
                    break;

                // These four ZMC cases, 3026 to 3029, use resources named after the enum member
                // instead of numbered IDS_ERROR entries.
                case ErrorCodes.ERR_ZMC_PARAMETER_OUTSIDE_RANGE:
                    strText = Properties.Resources.IDS_ERROR_ZMC_PARAMETER_OUTSIDE_RANGE;
                    break;

                case ErrorCodes.ERR_ZMC_PARAMETER_WRONG_TYPE:
                    strText = Properties.Resources.IDS_ERROR_ZMC_PARAMETER_WRONG_TYPE;
                    break;

                case ErrorCodes.ERR_ZMC_PARAMETER_NOT_FOUND:
                    strText = Properties.Resources.IDS_ERROR_ZMC_PARAMETER_NOT_FOUND;
                    break;

                case ErrorCodes.ERR_ZMC_PARAMETER_SETTING_ERROR:
                    strText = Properties.Resources.IDS_ERROR_ZMC_PARAMETER_SETTING_ERROR;
                    break;

                // In the MED block the cases are written in the order 4001, 4003, 4002. Because
                // case order has no effect, 4002 still gets IDS_ERROR43 and 4003 gets IDS_ERROR42.
                case ErrorCodes.ERR_MED_CARD_OUT:
                    strText = Properties.Resources.IDS_ERROR41;
                    break;

                case ErrorCodes.ERR_MED_CARD_JAM:
                    strText = Properties.Resources.IDS_ERROR42;
                    break;

                case ErrorCodes.ERR_MED_CARD_INVALID:
                    strText = Properties.Resources.IDS_ERROR43;
                    break;

                // 4014 to 4016 are handled; the TBD values 4004 to 4013 and 4017 have no case and
                // return the fallback.
                case ErrorCodes.ERR_MED_CARD_NOT_DETECTED:
                    strText = Properties.Resources.IDS_ERROR44;
                    break;

                case ErrorCodes.ERR_MED_CARD_INSERT_TIMEOUT:
                    strText = Properties.Resources.IDS_ERROR45;
                    break;

                case ErrorCodes.ERR_MED_CARD_OUT_NOT_REQRD_YET:
                    strText = Properties.Resources.IDS_ERROR46;
                    break;

                // DON cases cover 5001 to 5010. 5008 is listed right after 5002, out of numeric
                // order, which changes nothing about matching.
                case ErrorCodes.ERR_DON_RIBBON_OUT:
                    strText = Properties.Resources.IDS_ERROR47;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_INVALID:
                    strText = Properties.Resources.IDS_ERROR48;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_AUTH_FAIL:
                    strText = Properties.Resources.IDS_ERROR49;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_JAM:
                    strText = Properties.Resources.IDS_ERROR50;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_MOTION:
                    strText = Properties.Resources.IDS_ERROR51;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_ADC:
                    strText = Properties.Resources.IDS_ERROR52;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_BEMF:
                    strText = Properties.Resources.IDS_ERROR53;
                    break;

                case ErrorCodes.ERR_DON_RIBBON_COLOR_DETECT:
                    strText = Properties.Resources.IDS_ERROR54;
                    break;

                // 5009 maps to IDS_ERROR124, another resource number far from its neighbours.
                case ErrorCodes.ERR_DON_RIBBON_LOW:
                    strText = Properties.Resources.IDS_ERROR124;
                    break;

                // 5010 is the last DON case; the values 5011 to 5016 that follow it in the enum
                // reach the default branch.
                case ErrorCodes.ERR_DON_RIBBON_CAL:
                    strText = Properties.Resources.IDS_RIBBON_CALIBRATION_FAIL;
                    break;

                // MEM cases cover 6001 to 6008 only; every MEM value from 6009 to 6029 returns the
                // fallback message.
                case ErrorCodes.ERR_MEM_OUT_OF_RAM:
                    strText = Properties.Resources.IDS_ERROR63;
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_EXT:
                    strText = Properties.Resources.IDS_ERROR64;
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_FLASH_INT:
                    strText = Properties.Resources.IDS_ERROR65;
                    break;

                case ErrorCodes.ERR_MEM_OUT_OF_NVM:
                    strText = Properties.Resources.IDS_ERROR66;
                    break;

                case ErrorCodes.ERR_MEM_DATA_STORE:
                    strText = Properties.Resources.IDS_ERROR67;
                    break;

                case ErrorCodes.ERR_MEM_DATA_DELETE:
                    strText = Properties.Resources.IDS_ERROR68;
                    break;

                case ErrorCodes.ERR_MEM_FONT_STORE:
                    strText = Properties.Resources.IDS_ERROR69;
                    break;

                case ErrorCodes.ERR_MEM_FONT_DELETE:
                    strText = Properties.Resources.IDS_ERROR70;
                    break;

                // ENG codes run from 7001 to 7048, but the cases below follow neither the enum
                // order nor the order of resource numbers. The values 7015, 7019 to 7022, 7025,
                // 7027, 7030, 7031 and 7040 to 7044 have no case and reach default.
                case ErrorCodes.ERR_ENG_CARD_FEED:
                    strText = Properties.Resources.IDS_ERROR71;
                    break;

                case ErrorCodes.ERR_ENG_CARD_CLEAN:
                    strText = Properties.Resources.IDS_ERROR72;
                    break;

                case ErrorCodes.ERR_ENG_PH_CABLE_UNPLUGGED:
                    strText = Properties.Resources.IDS_ERROR73;
                    break;

                case ErrorCodes.ERR_ENG_CARD_EJECT:
                    strText = Properties.Resources.IDS_ERROR74;
                    break;

                case ErrorCodes.ERR_ENG_HEAD_TEMP_OVER:
                    strText = Properties.Resources.IDS_ERROR75;
                    break;

                case ErrorCodes.ERR_ENG_HEAD_TEMP_UNDER:
                    strText = Properties.Resources.IDS_ERROR76;
                    break;

                // 7018 and 7023 are placed among the lower ENG codes, ahead of 7007; matching is
                // by value, so this placement has no effect.
                case ErrorCodes.ERR_ENG_SMART_OPERATION:
                    strText = Properties.Resources.IDS_ERROR77;
                    break;

                case ErrorCodes.ERR_ENG_SMARTCARD_CAM:
                    strText = Properties.Resources.IDS_ERROR78;
                    break;

                case ErrorCodes.ERR_ENG_FEED_DOOR_OPEN:
                    strText = Properties.Resources.IDS_ERROR79;
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_OPTIONS:
                    strText = Properties.Resources.IDS_ERROR80;
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_FLIPPER:
                    strText = Properties.Resources.IDS_ERROR81;
                    break;

                case ErrorCodes.ERR_ENG_FLIPPER_MOVE_FAIL:
                    strText = Properties.Resources.IDS_ERROR82;
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_ATM:
                    strText = Properties.Resources.IDS_ERROR83;
                    break;

                // 7033 to 7035 map to IDS_ERROR57 to IDS_ERROR59, lower resource numbers than the
                // case for 7032 just above.
                case ErrorCodes.ERR_ENG_FLIPPER_BOARD_FAIL:
                    strText = Properties.Resources.IDS_ERROR57;
                    break;

                case ErrorCodes.ERR_ENG_REJECT_BIN_FULL:
                    strText = Properties.Resources.IDS_ERROR58;
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_MAG:
                    strText = Properties.Resources.IDS_ERROR59;
                    break;

                // Two labels share one body, so 7036 and 7037 both return IDS_ERROR60. For example
                // GetErrorString(7037) casts to ERR_ENG_CARD_JAM_SYNC, matches the second label,
                // runs the shared assignment and returns the same text as 7036. Giving them
                // separate messages needs a second body with its own resource.
                case ErrorCodes.ERR_ENG_CARD_JAM_PRINT_PATH:
                case ErrorCodes.ERR_ENG_CARD_JAM_SYNC:
                    strText = Properties.Resources.IDS_ERROR60;
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_ENG_ENTRANCE:
                    strText = Properties.Resources.IDS_ERROR61;
                    break;

                case ErrorCodes.ERR_ENG_CARD_JAM_EXIT:
                    strText = Properties.Resources.IDS_ERROR62;
                    break;

                // 7045 maps to IDS_ERROR56, the lowest resource number in the ENG cases.
                case ErrorCodes.ERR_ENG_PUSHER_PLATE:
                    strText = Properties.Resources.IDS_ERROR56;
                    break;

                // 7046 and 7047 share IDS_ERROR125, while 7048 in the next case has its own
                // resource, so the three CLEANING codes produce two distinct messages.
                case ErrorCodes.ERR_ENG_CLEANING_DUE:
                case ErrorCodes.ERR_ENG_CLEANING_PRE_WARNING:
                    strText = Properties.Resources.IDS_ERROR125;
                    break;

                case ErrorCodes.ERR_ENG_CLEANING_REQUIRED:
                    strText = Properties.Resources.IDS_ERROR55;
                    break;

                // 7007 to 7014 are listed after the CLEANING codes although they are lower values;
                // 7015 is skipped and the list resumes at 7016.
                case ErrorCodes.ERR_ENG_PROTOCOL:
                    strText = Properties.Resources.IDS_ERROR84;
                    break;

                case ErrorCodes.ERR_ENG_DOOR_OPEN:
                    strText = Properties.Resources.IDS_ERROR85;
                    break;

                case ErrorCodes.ERR_ENG_EP_SCRIPT_INVALID:
                    strText = Properties.Resources.IDS_ERROR86;
                    break;

                case ErrorCodes.ERR_ENG_PH_CAM_HOME:
                    strText = Properties.Resources.IDS_ERROR87;
                    break;

                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_OVER:
                    strText = Properties.Resources.IDS_ERROR88;
                    break;

                case ErrorCodes.ERR_ENG_XFER_ROLLERS_TEMP_UNDER:
                    strText = Properties.Resources.IDS_ERROR89;
                    break;

                case ErrorCodes.ERR_ENG_MOT_VOLT_RANGE:
                    strText = Properties.Resources.IDS_ERROR90;
                    break;

                case ErrorCodes.ERR_ENG_EP_SCRIPT_PROCESSING:
                    strText = Properties.Resources.IDS_ERROR91;
                    break;

                case ErrorCodes.ERR_ENG_CARD_XFER:
                    strText = Properties.Resources.IDS_ERROR92;
                    break;

                case ErrorCodes.ERR_ENG_CARD_REJECT:
                    strText = Properties.Resources.IDS_ERROR93;
                    break;

                // The OCP block has one case, 8001; 8002 returns the fallback.
                case ErrorCodes.ERR_OCP_UNRESPONSIVE:
                    strText = Properties.Resources.IDS_ERROR94;
                    break;

                // All four MAG codes, 9001 to 9004, have a case.
                case ErrorCodes.ERR_MAG_READ:
                    strText = Properties.Resources.IDS_ERROR95;
                    break;

                case ErrorCodes.ERR_MAG_WRITE_VERIF:
                    strText = Properties.Resources.IDS_ERROR96;
                    break;

                case ErrorCodes.ERR_MAG_RCV:
                    strText = Properties.Resources.IDS_ERROR97;
                    break;

                case ErrorCodes.ERR_MAG_NO_FLUX_CHGS:
                    strText = Properties.Resources.IDS_ERROR98;
                    break;

                // CONTACT codes 10001 to 10003 are all handled; 10003 uses IDS_ERROR126.
                case ErrorCodes.ERR_CONTACT_READ:
                    strText = Properties.Resources.IDS_ERROR99;
                    break;

                case ErrorCodes.ERR_CONTACT_WRITE_VERIF:
                    strText = Properties.Resources.IDS_ERROR100;
                    break;

                case ErrorCodes.ERR_CONTACT_ENCODING_TIMEOUT:
                    strText = Properties.Resources.IDS_ERROR126;
                    break;

                // Only 11001 and 11002 of the CONTACTLESS block have cases; the UHF values 11003
                // to 11013 reach default.
                case ErrorCodes.ERR_CONTACTLESS_READ:
                    strText = Properties.Resources.IDS_ERROR101;
                    break;

                case ErrorCodes.ERR_CONTACTLESS_WRITE_VERIF:
                    strText = Properties.Resources.IDS_ERROR102;
                    break;

                // USB cases cover 12001 to 12008; 12009 has none and returns the fallback.
                case ErrorCodes.ERR_USB_LOCKED:
                    strText = Properties.Resources.IDS_ERROR104;
                    break;

                case ErrorCodes.ERR_USB_OPEN_FAIL:
                    strText = Properties.Resources.IDS_ERROR105;
                    break;

                case ErrorCodes.ERR_USB_HANDLE_ERROR:
                    strText = Properties.Resources.IDS_ERROR106;
                    break;

                case ErrorCodes.ERR_USB_SHORT_MSG:
                    strText = Properties.Resources.IDS_ERROR107;
                    break;

                case ErrorCodes.ERR_USB_MSG_ERROR:
                    strText = Properties.Resources.IDS_ERROR108;
                    break;

                case ErrorCodes.ERR_USB_PAYLOAD_PENDING:
                    strText = Properties.Resources.IDS_ERROR109;
                    break;

                case ErrorCodes.ERR_USB_PAYLOAD_TOOBIG:
                    strText = Properties.Resources.IDS_ERROR110;
                    break;

                case ErrorCodes.ERR_USB_RESTART:
                    strText = Properties.Resources.IDS_ERROR111;
                    break;

                // JOB cases cover 13001 to 13007; 13008 returns the fallback.
                case ErrorCodes.ERR_JOB_CREATION:
                    strText = Properties.Resources.IDS_ERROR112;
                    break;

                case ErrorCodes.ERR_JOB_QUEUE:
                    strText = Properties.Resources.IDS_ERROR113;
                    break;

                case ErrorCodes.ERR_JOB_NOT_FOUND:
                    strText = Properties.Resources.IDS_ERROR114;
                    break;

                case ErrorCodes.ERR_JOB_INSUF_MEM_TO_ACCEPT:
                    strText = Properties.Resources.IDS_ERROR115;
                    break;

                case ErrorCodes.ERR_JOB_EP_PROCESSING:
                    strText = Properties.Resources.IDS_ERROR116;
                    break;

                case ErrorCodes.ERR_JOB_CANCELLED:
                    strText = Properties.Resources.IDS_ERROR117;
                    break;

                case ErrorCodes.ERR_JOB_ABORTED:
                    strText = Properties.Resources.IDS_ERROR118;
                    break;

                // HCB codes 14001 to 14003 are handled; 14004 is not.
                case ErrorCodes.ERR_HCB_MISSING:
                    strText = Properties.Resources.IDS_ERROR119;
                    break;

                case ErrorCodes.ERR_HCB_BULB:
                    strText = Properties.Resources.IDS_ERROR120;
                    break;

                case ErrorCodes.ERR_HCB_SENSOR:
                    strText = Properties.Resources.IDS_ERROR121;
                    break;

                // 18001 from the ENET block is listed before 15001 from the MAB block; as with the
                // other groups, case order is irrelevant.
                case ErrorCodes.ERR_ENET_OPEN_FAIL:
                    strText = Properties.Resources.IDS_ERROR103;
                    break;

                // 15001 is the only MAB case; 15002 reaches default.
                case ErrorCodes.ERR_MAB_MISSING:
                    strText = Properties.Resources.IDS_ERROR122;
                    break;

                // WIFI cases here cover 19002 to 19006. 19001 has no case, and 19007 to 19009 are
                // handled further down, after the SEC cases.
                case ErrorCodes.ERR_WIFI_AP_MISSING:
                    strText = Properties.Resources.IDS_ERROR127;
                    break;

                case ErrorCodes.ERR_WIFI_LINK_LOST:
                    strText = Properties.Resources.IDS_ERROR128;
                    break;

                case ErrorCodes.ERR_WIFI_INCOMPAT_NET:
                    strText = Properties.Resources.IDS_ERROR129;
                    break;

                case ErrorCodes.ERR_WIFI_ASSOC_FAILED:
                    strText = Properties.Resources.IDS_ERROR130;
                    break;

                case ErrorCodes.ERR_WIFI_CONNECT_FAILED:
                    strText = Properties.Resources.IDS_ERROR131;
                    break;

                // 22009 and 22011 share IDS_ERROR132, so these two values produce identical text;
                // 22013 and 22015 each have their own resource further down.
                case ErrorCodes.ERR_MCU_SENSOR_MISSING:
                case ErrorCodes.ERR_MCU_FUI_MISSING:
                    strText = Properties.Resources.IDS_ERROR132;
                    break;

                // 22017 is handled here, apart from the other MCU cases that follow the SEC and
                // WIFI entries.
                case ErrorCodes.ERR_MCU_OPTIONS_BOARD_FAIL:
                    strText = Properties.Resources.IDS_ERROR133;
                    break;

                // SEC cases cover only 16007 to 16009; 16001 to 16006 reach the default branch.
                case ErrorCodes.ERR_SEC_CRYPTO_RAND_CREATE:
                    strText = Properties.Resources.IDS_ERROR_SEC_CRYPTO_RAND_CREATE;
                    break;

                case ErrorCodes.ERR_SEC_CRYPTO_RAND_READ:
                    strText = Properties.Resources.IDS_ERROR_SEC_CRYPTO_RAND_READ;
                    break;

                case ErrorCodes.ERR_SEC_CRYPTO_SERIALNUM_READ:
                    strText = Properties.Resources.IDS_ERROR_SEC_CRYPTO_SERIALNUM_READ;
                    break;

                // The remaining WIFI values, 19007 to 19009, each use a resource named after the
                // member.
                case ErrorCodes.ERR_WIFI_REGION_NOT_PROGRAMMED:
                    strText = Properties.Resources.IDS_ERROR_WIFI_REGION_NOT_PROGRAMMED;
                    break;

                case ErrorCodes.ERR_WIFI_NO_VALID_CHANNELS_ENABLED:
                    strText = Properties.Resources.IDS_ERROR_WIFI_NO_VALID_CHANNELS_ENABLED;
                    break;

                case ErrorCodes.ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED:
                    strText = Properties.Resources.IDS_ERROR_WIFI_VALID_COUNTRY_NOT_INSTALLED;
                    break;

                // Together with 22009, 22011 and 22017 above, these cases give every MCU value
                // from 22001 to 22017 its own match.
                case ErrorCodes.ERR_MCU_SENSOR_COMM:
                    strText = Properties.Resources.IDS_ERROR_MCU_SENSOR_COMM;
                    break;

                case ErrorCodes.ERR_MCU_FUI_COMM:
                    strText = Properties.Resources.IDS_ERROR_MCU_FUI_COMM;
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_COMM:
                    strText = Properties.Resources.IDS_ERROR_MCU_FLIPPER_COMM;
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_COMM:
                    strText = Properties.Resources.IDS_ERROR_MCU_OPTIONS_COMM;
                    break;

                case ErrorCodes.ERR_MCU_SENSOR_FW_UPGRADE:
                    strText = Properties.Resources.IDS_ERROR_MCU_SENSOR_FW_UPGRADE;
                    break;

                case ErrorCodes.ERR_MCU_FUI_FW_UPGRADE:
                    strText = Properties.Resources.IDS_ERROR_MCU_FUI_FW_UPGRADE;
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_FW_UPGRADE:
                    strText = Properties.Resources.IDS_ERROR_MCU_FLIPPER_FW_UPGRADE;
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_FW_UPGRADE:
                    strText = Properties.Resources.IDS_ERROR_MCU_OPTIONS_FW_UPGRADE;
                    break;

                case ErrorCodes.ERR_MCU_SENSOR_BOOT_LDR_MODE:
                    strText = Properties.Resources.IDS_ERROR_MCU_SENSOR_BOOT_LDR_MODE;
                    break;

                case ErrorCodes.ERR_MCU_FUI_BOOT_LDR_MODE:
                    strText = Properties.Resources.IDS_ERROR_MCU_FUI_BOOT_LDR_MODE;
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_MISSING:
                    strText = Properties.Resources.IDS_ERROR_MCU_FLIPPER_MISSING;
                    break;

                case ErrorCodes.ERR_MCU_FLIPPER_BOOT_LDR_MODE:
                    strText = Properties.Resources.IDS_ERROR_MCU_FLIPPER_BOOT_LDR_MODE;
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_MISSING:
                    strText = Properties.Resources.IDS_ERROR_MCU_OPTIONS_MISSING;
                    break;

                case ErrorCodes.ERR_MCU_OPTIONS_BOOT_LDR_MODE:
                    strText = Properties.Resources.IDS_ERROR_MCU_OPTIONS_BOOT_LDR_MODE;
                    break;

                // Every CFG value from 23001 to 23013 has a case, each with a resource named after
                // the member.
                case ErrorCodes.ERR_CFG_VER_MISMATCH:
                    strText = Properties.Resources.IDS_ERROR_CFG_VER_MISMATCH;
                    break;

                case ErrorCodes.ERR_CFG_READ_INTO_DOM:
                    strText = Properties.Resources.IDS_ERROR_CFG_READ_INTO_DOM;
                    break;

                case ErrorCodes.ERR_CFG_WRITE_FROM_DOM:
                    strText = Properties.Resources.IDS_ERROR_CFG_WRITE_FROM_DOM;
                    break;

                case ErrorCodes.ERR_CFG_PARSE_DOM:
                    strText = Properties.Resources.IDS_ERROR_CFG_PARSE_DOM;
                    break;

                case ErrorCodes.ERR_CFG_READ_ACTIVE:
                    strText = Properties.Resources.IDS_ERROR_CFG_READ_ACTIVE;
                    break;

                case ErrorCodes.ERR_CFG_READ_COPY:
                    strText = Properties.Resources.IDS_ERROR_CFG_READ_COPY;
                    break;

                case ErrorCodes.ERR_CFG_READ_BACKUP:
                    strText = Properties.Resources.IDS_ERROR_CFG_READ_BACKUP;
                    break;

                case ErrorCodes.ERR_CFG_READ_FACTORY:
                    strText = Properties.Resources.IDS_ERROR_CFG_READ_FACTORY;
                    break;

                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_COPY:
                    strText = Properties.Resources.IDS_ERROR_CFG_COPY_ACTIVE_TO_COPY;
                    break;

                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_BACKUP:
                    strText = Properties.Resources.IDS_ERROR_CFG_COPY_ACTIVE_TO_BACKUP;
                    break;

                case ErrorCodes.ERR_CFG_COPY_ACTIVE_TO_FACTORY:
                    strText = Properties.Resources.IDS_ERROR_CFG_COPY_ACTIVE_TO_FACTORY;
                    break;

                case ErrorCodes.ERR_CFG_COPY_COPY_TO_ACTIVE:
                    strText = Properties.Resources.IDS_ERROR_CFG_COPY_COPY_TO_ACTIVE;
                    break;

                case ErrorCodes.ERR_CFG_COPY_BACKUP_TO_ACTIVE:
                    strText = Properties.Resources.IDS_ERROR_CFG_COPY_BACKUP_TO_ACTIVE;
                    break;

                // Every CNTR value from 24001 to 24006 has a case, each with a resource named
                // after the member.
                case ErrorCodes.ERR_CNTR_READ_INTO_DOM:
                    strText = Properties.Resources.IDS_ERROR_CNTR_READ_INTO_DOM;
                    break;

                case ErrorCodes.ERR_CNTR_WRITE_FROM_DOM:
                    strText = Properties.Resources.IDS_ERROR_CNTR_WRITE_FROM_DOM;
                    break;

                case ErrorCodes.ERR_CNTR_PARSE_DOM:
                    strText = Properties.Resources.IDS_ERROR_CNTR_PARSE_DOM;
                    break;

                case ErrorCodes.ERR_CNTR_READ_FILE:
                    strText = Properties.Resources.IDS_ERROR_CNTR_READ_FILE;
                    break;

                case ErrorCodes.ERR_CNTR_COPY_ACTIVE_TO_BACKUP:
                    strText = Properties.Resources.IDS_ERROR_CNTR_COPY_ACTIVE_TO_BACKUP;
                    break;

                case ErrorCodes.ERR_CNTR_COPY_BACKUP_TO_ACTIVE:
                    strText = Properties.Resources.IDS_ERROR_CNTR_COPY_BACKUP_TO_ACTIVE;
                    break;

                // Catches every enum member without a case, every GROUP_BEGIN and GROUP_END
                // marker, and every integer the enum does not define, including negatives and
                // values between blocks. For example 6015 (ERR_MEM_POOL_ALLOC) and 17000 (a
                // marker) both return IDS_ERROR134.
                default:
                    strText = Properties.Resources.IDS_ERROR134;
                    break;
            }

            // strText now holds either the empty string for 0 or the resource chosen by the
            // switch.
            return strText;
        }

        /// <summary>
        /// Gives names to the numeric codes. Values are grouped in blocks of a thousand: each block
        /// starts with a GROUP_BEGIN at a multiple of 1000 and ends with a GROUP_END one past its
        /// last code. Appending a code to a block means moving its END marker up by one to keep
        /// that pattern. None of the markers has a case in the switch.
        /// </summary>
        private enum ErrorCodes
        {
            /// <summary>
            /// 0 is the one value that produces an empty string.
            /// </summary>
            ERR_NONE = (0),

            ERR_ENGINE_NOT_READY = (1),

            ERR_BOOT_REGION_INTEGRITY = (2),

            ERR_PROGRAM_REGION_INTEGRITY = (3),

            ERR_WATCHDOG_TIMER = (4),

            ERR_FW_UPGRADE_INCOMPAT = (5),

            ERR_EP_DIAG_MODE = (6),

            ERR_FW_UPGRADE_FAILED = (7),

            ERR_CRITICAL_ERROR = (8),

            /// <summary>
            /// No member has the value 9 or 10, so those codes reach the default branch.
            /// </summary>
            ERR_INVALID_HW_CONFIG = (11),

            ERR_LOGIC_NOT_AUTHENTICATE = (12),

            /// <summary>
            /// 242 and 512 stand alone outside any block.
            /// </summary>
            ERR_INSERT_CARD = (242),

            ERR_PRINTER_BUSY = (512),

            /// <summary>
            /// Each BEGIN marker sits on the round thousand, and the real codes of its block start
            /// one above it, here at 1001.
            /// </summary>
            ERR_ZMJ_GROUP_BEGIN = (1000),

            ERR_ZMJ_CMD_INVALID = (1001),

            ERR_ZMJ_CMD_PROCESSING = (1002),

            ERR_ZMJ_JOB_XML_PARSE = (1003),

            ERR_ZMJ_JOB_ALREADY_OPEN = (1004),

            ERR_ZMJ_JOB_ID_INVALID = (1005),

            ERR_ZMJ_TELVOTIX_VER_INVALID = (1006),

            ERR_ZMJ_NUM_COPIES_OUTOFRANGE = (1007),

            ERR_ZMJ_IDENT_ERR = (1008),

            ERR_ZMJ_NO_XML_ERR = (1009),

            ERR_ZMJ_NO_TYPE_ERR = (1010),

            ERR_ZMJ_UNKNOWN_TYPE_ERR = (1011),

            ERR_ZMJ_DECRYPT_ERR = (1012),

            ERR_ZMJ_NO_MAG_INSTALLED = (1013),

            ERR_ZMJ_NO_BAR_INSTALLED = (1014),

            ERR_ZMJ_NO_MATCHING_ENCODER_INSTALLED = (1015),

            /// <summary>
            /// END is one past 1015, the last ZMJ code.
            /// </summary>
            ERR_ZMJ_GROUP_END = (1016),

            ERR_IMG_GROUP_BEGIN = (2000),

            ERR_IMG_IMAGE_TO_PRINT_AREA = (2001),

            ERR_IMG_PRINT_TO_MEDIA_AREA = (2002),

            ERR_IMG_FONT_RENDER = (2003),

            ERR_IMG_DRAWING_RENDER = (2004),

            ERR_IMG_IPD_DATA_INVALID = (2005),

            ERR_IMG_IPD_RCV = (2006),

            ERR_IMG_IPD_TX_TO_JSCHED = (2007),

            ERR_IMG_ICOMP_RCV = (2008),

            ERR_IMG_IPD_ABORT = (2009),

            ERR_IMG_INVALID_BITS_PER_PIXEL = (2010),

            ERR_IMG_GROUP_END = (2011),

            /// <summary>
            /// The ZMC block spans 3001 to 3029, but only part of it has cases in the switch.
            /// </summary>
            ERR_ZMC_GROUP_BEGIN = (3000),

            ERR_ZMC_PRINTER_OFFLINE = (3001),

            ERR_ZMC_PRINTER_BUSY = (3002),

            ERR_ZMC_CMD_INVALID = (3003),

            ERR_ZMC_SUBCMD_INVALID = (3004),

            ERR_ZMC_PARAM_01_INVALID = (3005),

            ERR_ZMC_PARAM_02_INVALID = (3006),

            ERR_ZMC_PARAM_03_INVALID = (3007),

            ERR_ZMC_CMD_PROCESSING = (3008),

            ERR_ZMC_RESPONSE_TOOBIG = (3009),

            ERR_ZMC_EXPECTED_HOST_READ = (3010),

            ERR_ZMC_EXPECTED_HOST_WRITE = (3011),

            ERR_ZMC_DATA_UNDERFLOW = (3012),

            ERR_ZMC_DATA_OVERFLOW = (3013),

            ERR_ZMC_COMM_SYNC = (3014),

            ERR_ZMC_END_ACTION = (3015),

            ERR_ZMC_CANCEL_ACTION = (3016),

            ERR_ZMC_START_ACTION_NONE = (3017),

            ERR_ZMC_START_ACTION_ALREADY = (3018),

            ERR_ZMC_JOB_DATA = (3019),

            ERR_ZMC_MEMPOOL_ALLOC = (3020),

            ERR_ZMC_XML_PARSE = (3021),

            ERR_ZMC_PAYLOAD_LEN_INVALID = (3022),

            ERR_ZMC_HMAC_MISSING = (3023),

            ERR_ZMC_PAYLOAD_CONTENT_INVALID = (3024),

            ERR_ZMC_DEVICE_RESERVATION_FAIL = (3025),

            ERR_ZMC_PARAMETER_OUTSIDE_RANGE = (3026),

            ERR_ZMC_PARAMETER_WRONG_TYPE = (3027),

            ERR_ZMC_PARAMETER_NOT_FOUND = (3028),

            ERR_ZMC_PARAMETER_SETTING_ERROR = (3029),

            ERR_ZMC_GROUP_END = (3030),

            ERR_MED_GROUP_BEGIN = (4000),

            ERR_MED_CARD_OUT = (4001),

            ERR_MED_CARD_INVALID = (4002),

            ERR_MED_CARD_JAM = (4003),

            /// <summary>
            /// None of the TBD entries, 4004 to 4013 and 4017, has a case in the switch.
            /// </summary>
            ERR_MED_TBD1 = (4004),

            ERR_MED_TBD2 = (4005),

            ERR_MED_TBD3 = (4006),

            ERR_MED_TBD4 = (4007),

            ERR_MED_TBD5 = (4008),

            ERR_MED_TBD6 = (4009),

            ERR_MED_TBD7 = (4010),

            ERR_MED_TBD8 = (4011),

            ERR_MED_TBD9 = (4012),

            ERR_MED_TBD10 = (4013),

            ERR_MED_CARD_NOT_DETECTED = (4014),

            ERR_MED_CARD_INSERT_TIMEOUT = (4015),

            ERR_MED_CARD_OUT_NOT_REQRD_YET = (4016),

            ERR_MED_TBD11 = (4017),

            ERR_MED_GROUP_END = (4018),

            ERR_DON_GROUP_BEGIN = (5000),

            ERR_DON_RIBBON_OUT = (5001),

            ERR_DON_RIBBON_INVALID = (5002),

            ERR_DON_RIBBON_JAM = (5003),

            ERR_DON_RIBBON_MOTION = (5004),

            ERR_DON_RIBBON_ADC = (5005),

            ERR_DON_RIBBON_BEMF = (5006),

            ERR_DON_RIBBON_COLOR_DETECT = (5007),

            ERR_DON_RIBBON_AUTH_FAIL = (5008),

            ERR_DON_RIBBON_LOW = (5009),

            ERR_DON_RIBBON_CAL = (5010),

            /// <summary>
            /// The CAL entries 5011 to 5016 have no case.
            /// </summary>
            ERR_DON_CAL_DARK_FLOOR_HIGH = (5011),

            ERR_DON_CAL_WEAK_DETECTOR = (5012),

            ERR_DON_CAL_WEAK_EMITTER_LONG = (5013),

            ERR_DON_CAL_WEAK_EMITTER_SHORT = (5014),

            ERR_DON_CAL_UNSTABLE_SIG_LONG = (5015),

            ERR_DON_CAL_UNSTABLE_SIG_SHORT = (5016),

            ERR_DON_GROUP_END = (5017),

            ERR_MEM_GROUP_BEGIN = (6000),

            ERR_MEM_OUT_OF_RAM = (6001),

            ERR_MEM_OUT_OF_FLASH_EXT = (6002),

            ERR_MEM_OUT_OF_FLASH_INT = (6003),

            ERR_MEM_OUT_OF_NVM = (6004),

            ERR_MEM_DATA_STORE = (6005),

            ERR_MEM_DATA_DELETE = (6006),

            ERR_MEM_FONT_STORE = (6007),

            ERR_MEM_FONT_DELETE = (6008),

            ERR_MEM_FLASH_ERASE_FAIL = (6009),

            ERR_MEM_FLASH_ERASE_VERIFY_FAIL = (6010),

            ERR_MEM_FLASH_PROGRAM_FAIL = (6011),

            ERR_MEM_FLASH_COMPARE_FAIL = (6012),

            ERR_MEM_FLASH_INVALID_SRECORD = (6013),

            /// <summary>
            /// 6014 is a named placeholder with no case.
            /// </summary>
            ERR_MEM_UNUSED_1 = (6014),

            ERR_MEM_POOL_ALLOC = (6015),

            ERR_MEM_POOL_DEALLOC = (6016),

            ERR_MEM_NVM_EP_COMMS = (6017),

            ERR_MEM_NVM_CRC = (6018),

            ERR_MEM_NVM_ACCESS = (6019),

            ERR_MEM_NVM_INIT = (6020),

            ERR_MEM_NVM_BACKUP = (6021),

            ERR_MEM_NVM_RESTORE = (6022),

            ERR_MEM_FLASH_OPEN_OR_CLOSE = (6023),

            ERR_MEM_FLASH_PROG_NVM_BKUP = (6024),

            ERR_MEM_FILE_INVALID_PATH = (6025),

            ERR_MEM_FILE_ACCESS_RIGHT = (6026),

            ERR_MEM_FILE_READ = (6027),

            ERR_MEM_FILE_WRITE = (6028),

            ERR_MEM_FILE_DELETE = (6029),

            ERR_MEM_GROUP_END = (6030),

            /// <summary>
            /// ENG is the block with the most members, 7001 to 7048.
            /// </summary>
            ERR_ENG_GROUP_BEGIN = (7000),

            ERR_ENG_CARD_FEED = (7001),

            ERR_ENG_CARD_CLEAN = (7002),

            ERR_ENG_PH_CABLE_UNPLUGGED = (7003),

            ERR_ENG_CARD_EJECT = (7004),

            ERR_ENG_HEAD_TEMP_OVER = (7005),

            ERR_ENG_HEAD_TEMP_UNDER = (7006),

            ERR_ENG_PROTOCOL = (7007),

            ERR_ENG_DOOR_OPEN = (7008),

            ERR_ENG_EP_SCRIPT_INVALID = (7009),

            ERR_ENG_PH_CAM_HOME = (7010),

            ERR_ENG_XFER_ROLLERS_TEMP_OVER = (7011),

            ERR_ENG_XFER_ROLLERS_TEMP_UNDER = (7012),

            ERR_ENG_MOT_VOLT_RANGE = (7013),

            ERR_ENG_EP_SCRIPT_PROCESSING = (7014),

            ERR_ENG_MAG_MOTION = (7015),

            ERR_ENG_CARD_XFER = (7016),

            ERR_ENG_CARD_REJECT = (7017),

            ERR_ENG_SMART_OPERATION = (7018),

            ERR_ENG_EP_SCRIPT_CONTENT = (7019),

            ERR_ENG_EP_SCRIPT_TX = (7020),

            ERR_ENG_PRINT_PATH_INIT_JAM = (7021),

            ERR_ENG_FLIPPER_INIT_FAILURE = (7022),

            ERR_ENG_SMARTCARD_CAM = (7023),

            ERR_ENG_CARD_JAM_OPTIONS = (7024),

            /// <summary>
            /// 7025, 7030 and 7031 are named UNUSED and have no case.
            /// </summary>
            ERR_ENG_UNUSED_02 = (7025),

            ERR_ENG_CARD_JAM_FLIPPER = (7026),

            ERR_ENG_DRAWER_OPEN = (7027),

            ERR_ENG_FEED_DOOR_OPEN = (7028),

            ERR_ENG_FLIPPER_MOVE_FAIL = (7029),

            ERR_ENG_UNUSED_03 = (7030),

            ERR_ENG_UNUSED_04 = (7031),

            ERR_ENG_CARD_JAM_ATM = (7032),

            ERR_ENG_FLIPPER_BOARD_FAIL = (7033),

            ERR_ENG_REJECT_BIN_FULL = (7034),

            ERR_ENG_CARD_JAM_MAG = (7035),

            /// <summary>
            /// 7036 and 7037 share one resource in the switch.
            /// </summary>
            ERR_ENG_CARD_JAM_PRINT_PATH = (7036),

            ERR_ENG_CARD_JAM_SYNC = (7037),

            ERR_ENG_CARD_JAM_ENG_ENTRANCE = (7038),

            ERR_ENG_CARD_JAM_EXIT = (7039),

            ERR_ENG_INIT_FLIPPER = (7040),

            ERR_ENG_INIT_PH_CAM = (7041),

            ERR_ENG_INIT_PRINT_PATH = (7042),

            ERR_ENG_INIT_OPTIONS = (7043),

            ERR_ENG_INIT_SMARTCARD_CAM = (7044),

            ERR_ENG_PUSHER_PLATE = (7045),

            /// <summary>
            /// 7046 and 7047 share one resource; 7048 has its own.
            /// </summary>
            ERR_ENG_CLEANING_DUE = (7046),

            ERR_ENG_CLEANING_PRE_WARNING = (7047),

            ERR_ENG_CLEANING_REQUIRED = (7048),

            ERR_ENG_GROUP_END = (7049),

            /// <summary>
            /// OCP, MAG and CONTACT are small blocks with two to four codes each.
            /// </summary>
            ERR_OCP_GROUP_BEGIN = (8000),

            ERR_OCP_UNRESPONSIVE = (8001),

            ERR_OCP_TX = (8002),

            ERR_OCP_GROUP_END = (8003),

            ERR_MAG_GROUP_BEGIN = (9000),

            ERR_MAG_READ = (9001),

            ERR_MAG_WRITE_VERIF = (9002),

            ERR_MAG_RCV = (9003),

            ERR_MAG_NO_FLUX_CHGS = (9004),

            ERR_MAG_GROUP_END = (9005),

            ERR_CONTACT_GROUP_BEGIN = (10000),

            ERR_CONTACT_READ = (10001),

            ERR_CONTACT_WRITE_VERIF = (10002),

            ERR_CONTACT_ENCODING_TIMEOUT = (10003),

            ERR_CONTACT_GROUP_END = (10004),

            /// <summary>
            /// CONTACTLESS covers 11001 to 11013; only the first two values have cases.
            /// </summary>
            ERR_CONTACTLESS_GROUP_BEGIN = (11000),

            ERR_CONTACTLESS_READ = (11001),

            ERR_CONTACTLESS_WRITE_VERIF = (11002),

            ERR_CONTACTLESS_UHF_MISSING = (11003),

            ERR_CONTACTLESS_UHF_REGION = (11004),

            ERR_CONTACTLESS_UHF_CHECKSUM = (11005),

            ERR_CONTACTLESS_UHF_READ_FLASH = (11006),

            ERR_CONTACTLESS_UHF_WRITE_FLASH = (11007),

            ERR_CONTACTLESS_UHF_RF_CONFIG = (11008),

            ERR_CONTACTLESS_UHF_UNKNOWN = (11009),

            ERR_CONTACTLESS_UHF_TBD1 = (11010),

            ERR_CONTACTLESS_UHF_TBD2 = (11011),

            ERR_CONTACTLESS_UHF_TBD3 = (11012),

            ERR_CONTACTLESS_UHF_TBD4 = (11013),

            ERR_CONTACTLESS_GROUP_END = (11014),

            /// <summary>
            /// USB codes run from 12001 to 12009; 12009 is the one without a case.
            /// </summary>
            ERR_USB_GROUP_BEGIN = (12000),

            ERR_USB_LOCKED = (12001),

            ERR_USB_OPEN_FAIL = (12002),

            ERR_USB_HANDLE_ERROR = (12003),

            ERR_USB_SHORT_MSG = (12004),

            ERR_USB_MSG_ERROR = (12005),

            ERR_USB_PAYLOAD_PENDING = (12006),

            ERR_USB_PAYLOAD_TOOBIG = (12007),

            ERR_USB_RESTART = (12008),

            ERR_USB_MSG_SYNC_ERROR = (12009),

            ERR_USB_GROUP_END = (12010),

            ERR_JOB_GROUP_BEGIN = (13000),

            ERR_JOB_CREATION = (13001),

            ERR_JOB_QUEUE = (13002),

            ERR_JOB_NOT_FOUND = (13003),

            ERR_JOB_INSUF_MEM_TO_ACCEPT = (13004),

            ERR_JOB_EP_PROCESSING = (13005),

            ERR_JOB_CANCELLED = (13006),

            ERR_JOB_ABORTED = (13007),

            ERR_JOB_ALREADY_MAX_NUM = (13008),

            ERR_JOB_GROUP_END = (13009),

            ERR_HCB_GROUP_BEGIN = (14000),

            ERR_HCB_MISSING = (14001),

            ERR_HCB_BULB = (14002),

            ERR_HCB_SENSOR = (14003),

            ERR_HCB_BOOTLOADER_MODE = (14004),

            ERR_HCB_GROUP_END = (14005),

            ERR_MAB_GROUP_BEGIN = (15000),

            ERR_MAB_MISSING = (15001),

            ERR_MAB_BOOTLOADER_MODE = (15002),

            ERR_MAB_GROUP_END = (15003),

            /// <summary>
            /// SEC codes run from 16001 to 16009; only the last three are handled in the switch.
            /// </summary>
            ERR_SEC_GROUP_BEGIN = (16000),

            ERR_SEC_PASSKEY_INVALID = (16001),

            ERR_SEC_INVALID_CRYPTO_KEY = (16002),

            ERR_SEC_AUTHENTICATION_FAIL = (16003),

            ERR_SEC_INVALID_PRINTER_DATA = (16004),

            ERR_SEC_INVALID_HMAC = (16005),

            ERR_SEC_UNSUPPORTED_ACTION = (16006),

            ERR_SEC_CRYPTO_RAND_CREATE = (16007),

            ERR_SEC_CRYPTO_RAND_READ = (16008),

            ERR_SEC_CRYPTO_SERIALNUM_READ = (16009),

            ERR_SEC_GROUP_END = (16010),

            /// <summary>
            /// The LAM block has a BEGIN and an END marker and no codes between them, so 17000 and
            /// 17001 both reach default.
            /// </summary>
            ERR_LAM_GROUP_BEGIN = (17000),

            ERR_LAM_GROUP_END = (17001),

            /// <summary>
            /// ENET holds a single code, 18001.
            /// </summary>
            ERR_ENET_GROUP_BEGIN = (18000),

            ERR_ENET_OPEN_FAIL = (18001),

            ERR_ENET_GROUP_END = (18002),

            ERR_WIFI_GROUP_BEGIN = (19000),

            ERR_WIFI_OPEN_FAIL = (19001),

            ERR_WIFI_AP_MISSING = (19002),

            ERR_WIFI_LINK_LOST = (19003),

            ERR_WIFI_INCOMPAT_NET = (19004),

            ERR_WIFI_ASSOC_FAILED = (19005),

            ERR_WIFI_CONNECT_FAILED = (19006),

            ERR_WIFI_REGION_NOT_PROGRAMMED = (19007),

            ERR_WIFI_NO_VALID_CHANNELS_ENABLED = (19008),

            ERR_WIFI_VALID_COUNTRY_NOT_INSTALLED = (19009),

            ERR_WIFI_GROUP_END = (19010),

            /// <summary>
            /// SCAN codes 20001 to 20003 have no case and return the fallback.
            /// </summary>
            ERR_SCAN_GROUP_BEGIN = (20000),

            ERR_SCAN_BARCODE_INIT = (20001),

            ERR_SCAN_BARCODE_READ = (20002),

            ERR_SCAN_BARCODE_NODATA = (20003),

            ERR_SCAN_GROUP_END = (20004),

            /// <summary>
            /// No block is declared at 21000, so values there reach default like any other
            /// undefined number.
            /// </summary>
            ERR_MCU_GROUP_BEGIN = (22000),

            ERR_MCU_SENSOR_COMM = (22001),

            ERR_MCU_FUI_COMM = (22002),

            ERR_MCU_FLIPPER_COMM = (22003),

            ERR_MCU_OPTIONS_COMM = (22004),

            ERR_MCU_SENSOR_FW_UPGRADE = (22005),

            ERR_MCU_FUI_FW_UPGRADE = (22006),

            ERR_MCU_FLIPPER_FW_UPGRADE = (22007),

            ERR_MCU_OPTIONS_FW_UPGRADE = (22008),

            /// <summary>
            /// 22009 and 22011 share one resource in the switch.
            /// </summary>
            ERR_MCU_SENSOR_MISSING = (22009),

            ERR_MCU_SENSOR_BOOT_LDR_MODE = (22010),

            ERR_MCU_FUI_MISSING = (22011),

            ERR_MCU_FUI_BOOT_LDR_MODE = (22012),


            ERR_MCU_FLIPPER_MISSING = (22013),

            ERR_MCU_FLIPPER_BOOT_LDR_MODE = (22014),

            ERR_MCU_OPTIONS_MISSING = (22015),

            ERR_MCU_OPTIONS_BOOT_LDR_MODE = (22016),

            ERR_MCU_OPTIONS_BOARD_FAIL = (22017),

            ERR_MCU_GROUP_END = (22018),

            /// <summary>
            /// CFG and CNTR codes are all handled by cases whose resources are named after each
            /// member.
            /// </summary>
            ERR_CFG_GROUP_BEGIN = (23000),

            ERR_CFG_VER_MISMATCH = (23001),

            ERR_CFG_READ_INTO_DOM = (23002),

            ERR_CFG_WRITE_FROM_DOM = (23003),

            ERR_CFG_PARSE_DOM = (23004),

            ERR_CFG_READ_ACTIVE = (23005),

            ERR_CFG_READ_COPY = (23006),

            ERR_CFG_READ_BACKUP = (23007),

            ERR_CFG_READ_FACTORY = (23008),

            ERR_CFG_COPY_ACTIVE_TO_COPY = (23009),

            ERR_CFG_COPY_ACTIVE_TO_BACKUP = (23010),

            ERR_CFG_COPY_ACTIVE_TO_FACTORY = (23011),

            ERR_CFG_COPY_COPY_TO_ACTIVE = (23012),

            ERR_CFG_COPY_BACKUP_TO_ACTIVE = (23013),

            ERR_CFG_GROUP_END = (23014),

            ERR_CNTR_GROUP_BEGIN = (24000),

            ERR_CNTR_READ_INTO_DOM = (24001),

            ERR_CNTR_WRITE_FROM_DOM = (24002),

            ERR_CNTR_PARSE_DOM = (24003),

            ERR_CNTR_READ_FILE = (24004),

            ERR_CNTR_COPY_ACTIVE_TO_BACKUP = (24005),

            ERR_CNTR_COPY_BACKUP_TO_ACTIVE = (24006),

            /// <summary>
            /// 24007 is the highest value; a larger integer is still accepted by the cast and
            /// returns the fallback.
            /// </summary>
            ERR_CNTR_GROUP_END = (24007)
        }
    }
}
