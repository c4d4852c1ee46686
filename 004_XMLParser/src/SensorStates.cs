/*
 * Fills a SensorValue from a get_sensor_status document by reading each child of sensor_states
 * through its absolute path. Yes/no elements become booleans, and the tricolor, ribbon encoder and
 * feeder-mode elements are copied as raw text. Elements that are not present leave the passed-in
 * value as it was, and so do empty input and XML that fails to load.
 */
using System;
using System.Xml;
using System.IO;

namespace XMLParser {
    public class SensorStates {
        public SensorStates() {

        }

        /// <summary>
        /// argSensorValue is passed by reference so the updates reach the caller's variable;
        /// nothing tells the caller whether parsing succeeded.
        /// </summary>
        public void ParseSensorXML(string strXML, ref SensorValue argSensorValue) {
            if (strXML.Length == 0) {
                return;
            }

            XmlReader xml = XmlReader.Create(new StringReader(strXML));

            //Create a new empty XmlDocument
            XmlDocument doc = new XmlDocument();
            try {
                doc.Load(xml);
            }
            catch (Exception) {
                return;
            }

            XmlNode sensorStates;

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/feeder_door_open");
            if (sensorStates != null) {
                // CompareTo with "yes" is case-sensitive, so only "yes" gives true, while "Yes",
                // "no" or empty text all give false. Every flag below uses the same rule.
                argSensorValue.FeederCover = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/out_of_cards");
            if (sensorStates != null) {
                // CardPresent takes out_of_cards as it stands, so it is true when the printer
                // reports yes for out_of_cards.
                argSensorValue.CardPresent = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/card_edge_blocked");
            if (sensorStates != null) {
                argSensorValue.CardSync = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/tricolor_state");
            if (sensorStates != null) {
                // The text is copied verbatim with no checking; an empty element sets an empty
                // string.
                argSensorValue.RibbonColorDetect = sensorStates.InnerText;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/door_open");
            if (sensorStates != null) {
                argSensorValue.PrintCover = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }
            
            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/head_cam_blocked");
            if (sensorStates != null) {
                argSensorValue.PrintheadCam = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/ribbon_takeup_encoder");
            if (sensorStates != null) {
                argSensorValue.RibbonTakeup = sensorStates.InnerText;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/ribbon_payout_encoder");
            if (sensorStates != null) {
                argSensorValue.RibbonPayout = sensorStates.InnerText;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/pusher_plate_blocked");
            if (sensorStates != null) {
                argSensorValue.Pusherplate = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/feeder_mode");
            if (sensorStates != null) {
                // feeder_mode text is stored unchanged in ManualFeed, with no yes/no conversion.
                argSensorValue.ManualFeed = sensorStates.InnerText;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/option_cam_blocked");
            if (sensorStates != null) {
                // option_cam_blocked sets MagSmartcardCam, and option_mag_blocked below sets
                // MagEncoder, both under the same "yes" rule.
                argSensorValue.MagSmartcardCam = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }

            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/option_mag_blocked");
            if (sensorStates != null) {
                argSensorValue.MagEncoder = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }
            sensorStates = doc.DocumentElement.SelectSingleNode("/get_sensor_status/sensor_states/flipper_sensor_blocked");
            if (sensorStates != null) {
                argSensorValue.Flipper = (sensorStates.InnerText.CompareTo("yes") == 0) ? true : false;
                sensorStates = null;
            }
        }
    }
}
