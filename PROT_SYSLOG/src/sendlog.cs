/*
 * Builds a syslog message from a severity, facility, device name, tag and text, then sends it as
 * one ASCII UDP datagram. Settings come either from constructor arguments or from a key=value file
 * read by the first constructor. The syslog class joins a Header, which stamps the local time when
 * it is built, and a Message into "<priority> header message", so the timestamp is the
 * construction time, not the send time. Callers construct an object, then call SendSyslogMessage,
 * which builds the packet through SyslogMessage and MakePacket.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TOOL_STRING;

namespace PROT_SYSLOG
{
	/// <summary>
	/// Holds one message's settings; priority is computed once in each constructor, so later
	/// changes to severity or facility are not reflected unless priority is recomputed as well.
	/// </summary>
	public class syslog
	{
	    public ushort severity;
	    public ushort facility;
	    public Header header;
	    public Message msg;
	    public int port;
	    public string dest;
        public int priority;

        /// <summary>
        /// Reads settings from the file at chemin, ignoring unknown keys and keeping the last value
        /// of a repeated key; port starts at 514 unless a Port line overrides it. If the file does
        /// not exist, header and msg stay null and a later SyslogMessage call throws.
        /// </summary>
        public syslog(string chemin, string m)
        {
            port = 514;
            TextReader Tf = null;
            string[] split;
            string app = "";
            string source = "";
            string line = "";

            if (File.Exists(chemin))
            {
                try
                {
                    Tf = new StreamReader(new FileStream(chemin, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.Default);
                  
                    line = Tf.ReadLine();

                    while (line != null)
                    {
                        // Lines beginning with "#" are comments and are skipped without being
                        // split.
                        if (line.StartsWith("#"))
                            line = Tf.ReadLine();
                        else
                        {
                            // The limit of 2 keeps any further "=" inside the value; a line
                            // without "=" yields one element, so a known key with no value throws
                            // at split[1] and parsing ends in the catch below.
                            split = line.Split("=".ToCharArray(), 2);
                            switch (split[0])
                            {
                                case "Destination":
                                    dest = split[1];
                                    break;
                                case "Severity":
                                    severity = UInt16.Parse(split[1]);
                                    break;
                                case "Facility":
                                    facility = UInt16.Parse(split[1]);
                                    break;
                                case "Source":
                                    source = split[1];
                                    break;
                                case "Application":
                                   app = split[1];
                                   break;
                                case "Port":
                                    port = Int32.Parse(split[1]);
                                    break;
                            }
                            line = Tf.ReadLine();
                        }
                    }

                    header = new Header(source);
                    msg = new Message(app, m);
                    // Standard syslog priority: facility 4 with severity 2 gives 4*8+2 = 34,
                    // written as "<34>".
                    priority = facility * 8 + severity;
                }
                catch (Exception e)
                {
                    // Parse or I/O errors are written to the Windows event log and the object is
                    // left partly built; header and msg are null if the error came before they
                    // were set.
                    string logMessage = "Problem occurs with file : " + chemin + "\n" + e.Message;
                    ToolString.EvLogPut((int)EventLogEntryType.Error, logMessage, "HDC Connector", "Application");
                }
                finally
                {
                    try
                    {
                        // Tf is still null when opening the file threw, and the empty catch
                        // absorbs the resulting exception.
                        Tf.Close();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Same as the next constructor, but with an explicit port instead of 514.
        /// </summary>
        public syslog(string destination, ushort sev, ushort fac, string dev, string app, string m, int p)
        {
            severity = sev;
            facility = fac;
            header = new Header(dev);
            msg = new Message(app, m);
            dest = destination;
            priority = facility * 8 + severity;
            port = p;
        }

        public syslog(string destination, ushort sev, ushort fac, string dev, string app, string m)
        {
            severity = sev;
            facility = fac;
            header = new Header(dev);
            msg = new Message(app, m);
            dest = destination;
            priority = facility * 8 + severity;
            port = 514;
        }

        public string SyslogMessage()
        {
            string message;
            // Example: priority 34, header "Oct  5 09:07:03 host", tag "app" and content "hi" give
            // "<34> Oct  5 09:07:03 host app hi", with a space after ">".
            message = "<" + priority + "> " + header.Chaine() + " " + msg.Chaine();
            return message;
        }

        public byte[] MakePacket()
        {
            string message = SyslogMessage();
            // ASCII encoding turns every non-ASCII character into "?".
            byte[] packet = Encoding.ASCII.GetBytes(message);
            return packet;
        }

        public void SendSyslogMessage()
        {
            byte[] packet = MakePacket();
            // The UdpClient constructor resolves dest outside the try, so its errors reach the
            // caller, while send errors are shown in a message box.
            UdpClient client = new UdpClient(dest, port);
            try
            {
                client.Send(packet, packet.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                try { client.Close();  }
                catch { }
            }
        }  
    }

    public class Header
    {
        protected string TimeStamp;
        public string Device;

        public Header(string dev)
        {
            Device = dev;
            TimeStamp = Time_Info();
        }

        private string Time_Info()
        {
            DateTime Date = DateTime.Now;

            string month = "";
            string hou, min, sec;

            int intvar;
            intvar = Date.Hour;
            hou = intvar.ToString();
            intvar = Date.Minute;
            min = intvar.ToString();
            intvar = Date.Second;
            sec = intvar.ToString();

            // Hour, minute and second are padded to two digits; the day below with a space.
            if (hou.Length == 1)
                hou = "0" + hou;
            if (min.Length == 1)
                min = "0" + min;
            if (sec.Length == 1)
                sec = "0" + sec;

            intvar = Date.Month;

            // Month names are fixed English abbreviations, independent of the current culture.
            switch (intvar)
            {
                case 01:
                    month = "Jan";
                    break;
                case 02:
                    month = "Feb";
                    break;
                case 03:
                    month = "Mar";
                    break;
                case 04:
                    month = "Apr";
                    break;
                case 05:
                    month = "May";
                    break;
                case 06:
                    month = "Jun";
                    break;
                case 07:
                    month = "Jul";
                    break;
                case 08:
                    month = "Aug";
                    break;
                case 09:
                    month = "Sep";
                    break;
                case 10:
                    month = "Oct";
                    break;
                case 11:
                    month = "Nov";
                    break;
                case 12:
                    month = "Dec";
                    break;
            }

            // Yields the syslog timestamp "Mmm dd hh:mm:ss" in local time.
            return month + " " + Date.Day.ToString().PadLeft(2) + " " + hou + ":" + min + ":" + sec;
        }

        public string Chaine()
        {
            // An empty Device drops the hostname field; a null Device is not equal to "" and
            // leaves a trailing space after the timestamp.
            if (Device != "")
                return TimeStamp + " " + Device;
            else
                return TimeStamp;

        }
    }

    public class Message
    {
        public string Tag;
        public string Content;

        public Message(string t, string c)
        {
            Tag = t;
            Content = c;
        }

        public string Chaine()
        {
            // An empty Tag drops the tag field; a null Tag is not equal to "" and leaves a leading
            // space before the content.
            if (Tag != "")
                return Tag + " " + Content;
            else
                return Content;
        }
        
    }
}
