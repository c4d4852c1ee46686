/*
 * Numbers printer states consecutively from 1, so a numeric status maps to a member by its
 * position in the list, and zero, the default of an unset value, matches no member.
 */
namespace XMLParser
{
    public enum ZMPrinterStatus
    {
        /// <summary>
        /// Each later member is one more than the one before it: IDLE is 2, PRINTING 5 and
        /// CARD_READY 35, so inserting a member renumbers every member after it.
        /// </summary>
        PRINTER_STATE_INITIALIZING = 1,
        PRINTER_STATE_IDLE,
        PRINTER_STATE_HEATING,
        PRINTER_STATE_STANDBY,
        PRINTER_STATE_PRINTING,
        PRINTER_STATE_ALARM_HANDLING,
        PRINTER_STATE_OFFLINE,
        PRINTER_STATE_CANCELING,
        PRINTER_STATE_TEMP_OUT_OF_RANGE,
        PRINTER_STATE_MAG_OPS,
        PRINTER_STATE_CONTACT_OPS,
        PRINTER_STATE_CONTACTLESS_OPS,
        PRINTER_STATE_CONFIG_DATA,
        PRINTER_STATE_JOB_DATA,
        PRINTER_STATE_DIAGNOSTIC_MODE,            
        PRINTER_STATE_TRANSFER_ROLLERS_COOLING,
        PRINTER_STATE_COOLING,
        PRINTER_STATE_INSERT_CARD,
        PRINTER_STATE_LAMINATING,
        PRINTER_STATE_LAMINATING_HEATING,
        PRINTER_STATE_LAMINATING_COOLING,
        PRINTER_STATE_PAUSING,
        PRINTER_STATE_PAUSED,
        PRINTER_STATE_UPGRADING_DUPLEX,
        PRINTER_STATE_BOOTING,
        PRINTER_STATE_CLEANING,
        PRINTER_STATE_CLEANING_START_CLEANING,
        PRINTER_STATE_CLEANING_REMOVE_RIBBON,
        PRINTER_STATE_CLEANING_REMOVE_CARDS,
        PRINTER_STATE_CLEANING_REMOVE_RIBBON_AND_CARDS,
        PRINTER_STATE_CLEANING_INSERT_CLEAN_CARD,
        PRINTER_STATE_CLEANING_RELOAD_RIBBON,
        PRINTER_STATE_CLEANING_ABORT_CLEANING_EARLY,
        PRINTER_STATE_CLEANING_ABORT_CLEANING,
        PRINTER_STATE_CARD_READY,
        PRINTER_STATE_UPGRADING_FIRMWARE,        
        /// <summary>
        /// ENTRIES is 37 and UNKNOWN 38, the two highest values.
        /// </summary>
        PRINTER_STATE_ENTRIES,
        PRINTER_STATE_UNKNOWN
    };
}
