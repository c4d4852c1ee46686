/*
 * Turns XML responses from printer media queries into in-memory values. ParseMedia loads a media
 * document, finds its cards element, and ParseCards builds one CustomCardInfo per card child by
 * calling ParseCard. ParseCard fills that value from the optional information, transfer_temps,
 * transfer_speeds and laminator_adjustments subtrees. Exceptions raised while reading cards are
 * caught and their text is stored in the caller's errorText, while a document that fails to load
 * throws out of ParseMedia. ParseRibbonStatus reads the ribbon element of a get_media_status
 * response and maps each panel name through GetRibbonPanel into one sequence string.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;

namespace XMLParser
{
	/// <summary>
	/// Parser to be used in get_media_capabilities command
	/// </summary>
	public class MediaCapabilitiesXMLParser
	{
        /// <summary>
        /// Matching ignores case through ToLower, so "Low" gives 1 and "HIGH" gives 2. Any other
        /// text, including an empty string, gives 0.
        /// </summary>
        private byte StringToCoercivity(string coercivity)
            {
            switch (coercivity.ToLower())
            {
                case "low":
                    return 1;
                case "high":
                    return 2;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Every element is optional, and a missing one leaves its field as it was. The first value
        /// that fails to parse ends the method: fields set before it keep their new values, later
        /// ones are skipped, and errorText is overwritten.
        /// </summary>
        private void ParseCard(XmlNode xmlNode, ref CustomCardInfo customCardInfo, ref string errorText)
            {
            try
            {
                XmlNode information = xmlNode.SelectSingleNode("information");

                if (information != null)
                {
                    XmlNode node = information.SelectSingleNode("type");
                    if (node != null)
                    {
                        // int.Parse throws on empty or non-numeric text, which sends control to
                        // the catch below.
                        customCardInfo.type = int.Parse(node.InnerText);
                        node = null;
                    }

                    node = information.SelectSingleNode("zebra_part_number");
                    if (node != null)
                    {
                        customCardInfo.partNumber = node.InnerText;
                        node = null;
                    }
                    node = information.SelectSingleNode("description");
                    if (node != null)
                    {
                        customCardInfo.description = node.InnerText;
                        node = null;
                    }

                    node = information.SelectSingleNode("thickness");
                    if (node != null)
                    {
                        // The thickness is parsed with the invariant culture. For example, "0.76"
                        // reads the same on a machine that uses a comma as its decimal
                        // separator.
                        customCardInfo.thickness = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        node = null;
                    }

                    node = information.SelectSingleNode("mag_stripe");
                    if (node != null)
                    {
                        // The comparison is exact and case-sensitive, so "Yes" or " yes" sets
                        // false.
                        customCardInfo.magStripe = node.InnerText.Equals("yes");
                        node = null;
                    }

                    node = information.SelectSingleNode("contact_encode");
                    if (node != null)
                    {
                        customCardInfo.contactEncode = node.InnerText.Equals("yes");
                        node = null;
                    }

                    node = information.SelectSingleNode("contactless_encode");
                    if (node != null)
                    {
                        customCardInfo.contactlessEncode = node.InnerText.Equals("yes");
                        node = null;
                    }
                    // Both element names write contactlessEncode, and this one is read second, so
                    // it wins when both are present.
                    node = information.SelectSingleNode("non_contact_encode");
                    if (node != null)
                    {
                        customCardInfo.contactlessEncode = node.InnerText.Equals("yes");
                        node = null;
                    }

                    node = information.SelectSingleNode("coercivity");
                    if (node != null)
                        {
                        customCardInfo.coercivity = StringToCoercivity(node.InnerText);
                        node = null;
                    }

                    information = null;
                }

                XmlNode transferTemps = xmlNode.SelectSingleNode("transfer_temps");
                if (transferTemps != null)
                {
                    XmlNode node = transferTemps.SelectSingleNode("top_single");
                    if (node != null)
                    {
                        // A new MinMaxVal replaces whatever was in this slot before val is set on
                        // it, so only val is filled on the new object.
                        customCardInfo.transferTemp.topSingle = new MinMaxVal();
                        customCardInfo.transferTemp.topSingle.val = int.Parse(node.InnerText);
                        node = null;
                    }

                    node = transferTemps.SelectSingleNode("top_double");
                    if (node != null)
                    {
                        customCardInfo.transferTemp.topDouble = new MinMaxVal();
                        customCardInfo.transferTemp.topDouble.val = int.Parse(node.InnerText);
                    }

                    node = transferTemps.SelectSingleNode("bot_single");
                    if (node != null)
                    {
                        customCardInfo.transferTemp.bottomSingle = new MinMaxVal();
                        customCardInfo.transferTemp.bottomSingle.val = int.Parse(node.InnerText);
                    }

                    node = transferTemps.SelectSingleNode("bot_double");
                    if (node != null)
                    {
                        customCardInfo.transferTemp.bottomDouble = new MinMaxVal();
                        customCardInfo.transferTemp.bottomDouble.val = int.Parse(node.InnerText);
                    }
                    transferTemps = null;
                }

                XmlNode xferSpeed = xmlNode.SelectSingleNode("transfer_speeds");
                if (xferSpeed != null)
                {
                    XmlNode node = xferSpeed.SelectSingleNode("input_single");
                    if (node != null)
                    {
                        // Unlike the temperature entries, no MinMaxVal is created here: val is
                        // written into whatever transferSpeed.inputSingle already holds. The same
                        // holds for the other three speeds and for speedAdjust.
                        customCardInfo.transferSpeed.inputSingle.val = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        node = null;
                    }

                    node = xferSpeed.SelectSingleNode("input_double");
                    if (node != null)
                    {
                        customCardInfo.transferSpeed.inputDouble.val = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        node = null;
                    }

                    node = xferSpeed.SelectSingleNode("output_single");
                    if (node != null)
                    {
                        customCardInfo.transferSpeed.outputSingle.val = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        node = null;
                    }

                    node = xferSpeed.SelectSingleNode("output_double");
                    if (node != null)
                    {
                        customCardInfo.transferSpeed.outputDouble.val = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        node = null;
                    }

                    transferTemps = null;
                }

                XmlNode lamAdjust = xmlNode.SelectSingleNode("laminator_adjustments");
                if (lamAdjust != null)
                {
                    XmlNode node = lamAdjust.SelectSingleNode("top_temp_adjust");
                    if (node != null)
                    {
                        customCardInfo.lamAdjustments.topTempAdjust = new MinMaxVal();
                        customCardInfo.lamAdjustments.topTempAdjust.val = int.Parse(node.InnerText);
                        node = null;
                    }

                    node = lamAdjust.SelectSingleNode("bot_temp_adjust");
                    if (node != null)
                    {
                        customCardInfo.lamAdjustments.bottomTempAdjust = new MinMaxVal();
                        customCardInfo.lamAdjustments.bottomTempAdjust.val = int.Parse(node.InnerText);
                        node = null;
                    }

                    node = lamAdjust.SelectSingleNode("speed_adjust");
                    if (node != null)
                    {
                        customCardInfo.lamAdjustments.speedAdjust.val = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        node = null;
                    }

                    lamAdjust = null;
                }
            }
            catch (Exception e)
            {
                // Exception.ToString gives the exception type, message and stack trace, not just
                // the message.
                errorText = e.ToString();
            }
        }
		/// <summary>
		/// Each card element yields one entry, even when ParseCard stopped early on bad data, so a
		/// card can be added with only some fields filled.
		/// </summary>
		private void ParseCards( XmlNode xmlNode, 
									ref ZMMediaInfo mediaInfo, ref string errorText )
		{
            try
            {
                XmlNodeList cardList = xmlNode.SelectNodes( "card" );
                // The list is replaced on every call, so cards from an earlier parse into the same
                // mediaInfo are dropped. With no card children the result is an empty list, not
                // null.
                mediaInfo.cards = new List<XMLParser.CustomCardInfo>();

				for( int nCard = 0; nCard < cardList.Count; nCard ++ )
				{
                    CustomCardInfo cardInfo = new CustomCardInfo();
                    // ParseCard shares this errorText, so after several failing cards it holds
                    // only the last failure's text.
                    ParseCard( cardList.Item( nCard ), ref cardInfo, ref errorText );
                    mediaInfo.cards.Add( cardInfo ) ;                    
                }
            }
            catch (Exception e)
            {
                errorText = e.ToString();
            }

        }

		/// <summary>
		/// Nothing here catches a failed Load, so malformed XML throws to the caller and the reader
		/// is not closed on that path.
		/// </summary>
		public void ParseMedia(  string mediaXML,
											ref ZMMediaInfo mediaInfo,
											ref string errorText )
		{
			TextReader  txtReader;

			txtReader = new StringReader( mediaXML );
			XmlReader xr = XmlReader.Create( txtReader );

			XmlDocument xmlAbout = new XmlDocument();
			xmlAbout.Load( xr );

			XmlNode xmlRootNode = xmlAbout.DocumentElement;

			// The path is absolute, so it matches only when the root element is media with a cards
			// child. If it does not match, mediaInfo and errorText are left untouched.
			XmlNode xmlNode = xmlRootNode.SelectSingleNode("/media/cards");

			if( xmlNode != null )
			{
				ParseCards( xmlNode, ref mediaInfo,
										ref errorText );
				xmlNode = null;
			}

			xr.Close();
		}

		/// <summary>
		/// Reads the ribbon information from a get_media_status response
		/// </summary>
		/// <param name="mediaXML">Response of the get_media_status command</param>
		/// <param name="nInitialSize">Initial ribbon size</param>
		/// <param name="nPanelRemaining">Panels or ribbon remaining</param>
		/// <param name="PartNo">Ribbon part number</param>
		/// <returns>ribbon panel sequence, empty if the response cannot be read</returns>
		public static string ParseRibbonStatus( string mediaXML, ref int nInitialSize,
											ref int nPanelRemaining, ref string PartNo )
		{
			// Stays empty when there is no ribbon element or no recognised panels.
			string		sRibbonSequence		= "";
			TextReader	txtReader;

			txtReader = new StringReader( mediaXML );
			XmlReader xr = XmlReader.Create( txtReader );

			XmlDocument xmlAbout = new XmlDocument();
			try
			{
				xmlAbout.Load( xr );
			}
			catch (Exception)
			{
				// On unreadable XML the ref arguments keep the values the caller passed in, and
				// the reader is not closed on this path.
				return "";
			}

			XmlNode xmlRootNode = xmlAbout.DocumentElement;

			XmlNode xmlNode = xmlRootNode.SelectSingleNode("/get_media_status/ribbon");

			if( xmlNode != null )
			{
				XmlNode ribbonNode = xmlNode.SelectSingleNode("initial_size");
				if( ribbonNode != null )
				{
					// A non-numeric value throws out of this method, because only Load is guarded.
					nInitialSize = Int32.Parse( ribbonNode.InnerText );
					ribbonNode = null;
				}

				ribbonNode = xmlNode.SelectSingleNode("panels_remaining");
				if (ribbonNode != null)
				{
					nPanelRemaining = Int32.Parse(ribbonNode.InnerText);
					ribbonNode = null;
				}

				// Both element names write nPanelRemaining, and this one is read second. When both
				// are present, ribbon_remaining is the value returned.
				ribbonNode = xmlNode.SelectSingleNode("ribbon_remaining");
				if (ribbonNode != null)
				{
					nPanelRemaining = Int32.Parse(ribbonNode.InnerText);
					ribbonNode = null;
				}

				ribbonNode = xmlNode.SelectSingleNode("part_number");
				if (ribbonNode != null)
				{
					PartNo = ribbonNode.InnerText;
					ribbonNode = null;
				}
				// As above, zebra_part_number overrides part_number when both exist.
				ribbonNode = xmlNode.SelectSingleNode("zebra_part_number");
				if (ribbonNode != null)
				{
					PartNo = ribbonNode.InnerText;
					ribbonNode = null;
				}

				// Panels are concatenated in document order, with no separator. For example,
				// panels "Y", "M", "C", "K" give "ymck", and "1/2 Y", "M" gives "1/2 ym". An
				// unrecognised panel adds "" and is dropped without any error.
				XmlNodeList panelList = xmlRootNode.SelectNodes("/get_media_status/ribbon/sequence/panel");
				for( int nPanel = 0; nPanel < panelList.Count; nPanel ++ )
				{
					xmlNode = panelList.Item( nPanel );
					sRibbonSequence += GetRibbonPanel( xmlNode.InnerText );
				}


				xmlNode = null;
			}
			xmlAbout = null;

			xr.Close();

			return sRibbonSequence;
		}

		/// <summary>
		/// Matching is exact, with every accepted spelling listed, so text with extra spaces such
		/// as " Y" falls to the default and yields "". Half panels keep their prefix only for
		/// yellow ("1/2 y"), while half magenta and half cyan return plain "m" and "c". "Ovi" and
		/// "ovi" share "p" with P.
		/// </summary>
		public static string GetRibbonPanel( string sPanel )
		{
			switch(sPanel)
			{
				case "1/2 Y":
				case "1/2 y":
				case "1/2Y":
				case "1/2y":
					return "1/2 y";
				case "y":
				case "Y":
					return "y";
				case "1/2 M":
				case "1/2 m":
				case "1/2M":
				case "1/2m":
				case "m":
				case "M":
					return "m";
				case "1/2 C":
				case "1/2 c":
				case "1/2C":
				case "1/2c":
				case "c":
				case "C":
					return "c";
				case "K":
				case "k":
					return "k";
				case "O":
				case "o":
					return "o";
				case "L":
				case "l":
					return "l";
				case "P":
				case "p":
				case "Ovi":
				case "ovi":
					return "p";
				case "S":
				case "s":
					return "s";
				case "D":
				case "d":
					return "d";
				case "Kd":
				case "kd":
					return "kd";
                default:
                    return "";
            }
		}
	}
}
