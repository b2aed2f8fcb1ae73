/*
 * Checks email addresses with a regular-expression format test, helpers that split an address into
 * mailbox and domain, and a live probe of the domain's mail server. The probe finds the MX host by
 * running nslookup and connects on port 25. It then walks an SMTP dialogue through TalkToServer,
 * SendData and GetData, and ValidResponse judges each reply. Any failure in the probe yields
 * false.
 */
using System;
using System.Net.Sockets;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MyControls
{
    public class MailManager : BaseManagerClass
    {
        public MailManager(MyHelperData h) : base(h)
        {

        }
        public bool IsMailAddress(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            string sFormat = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            return Regex.IsMatch(value, sFormat);
        }
        public bool validateMail(string MailServer,string From, string ControlMail)
        {
            if (MailServer.Length == 0 | From.Length == 0)
                return false;
            // A CR or LF in any value would end an SMTP command line early and start another, so
            // such input is refused before connecting.
            if (HasLineBreak(MailServer) || HasLineBreak(From) || HasLineBreak(ControlMail))
                return false;
            NetworkStream oStream = null;
            string sFrom = null;
            string sTo = null;
            string sResult = null;
            string sLocalDNS = null;
            string sMailSvrDns = null;
            string[] sVDomain = null;
            sTo = "<" + ControlMail + ">";
            sVDomain = ControlMail.Split(Convert.ToChar("@"));
            // The part after the first @ names the domain whose MX host is looked up; an empty
            // lookup result ends the check.
            sMailSvrDns = NSLookup(sVDomain[1]);
            if (string.IsNullOrEmpty(sMailSvrDns))
                return false;
            sLocalDNS = MailServer;
            sFrom = "<" + From + ">";
            using TcpClient oTcpClient = new TcpClient();
            //TALK TO DESTINATION MAIL SERVER
            try
            {
                oTcpClient.SendTimeout = 3000;
                oTcpClient.Connect(sMailSvrDns, 25);
                oStream = oTcpClient.GetStream();
                // The server's greeting is read and discarded so that the next read returns the
                // reply to HELO.
                sResult = GetData(ref oStream);
                //Say Hello...
                sResult = TalkToServer(oStream, "HELO " + sLocalDNS + Environment.NewLine);
                //Who's From...
                sResult = TalkToServer(oStream, "MAIL FROM: " + sFrom + Environment.NewLine);
                // The recipient is tried only when the sender is accepted, and the result is true
                // only when RCPT TO also gets a success reply.
                if (ValidResponse(sResult) == true)
                {
                    //And the one we're sending to...
                    sResult = TalkToServer(oStream, "RCPT TO: " + sTo + Environment.NewLine);
                    if (ValidResponse(sResult) == true)
                    {
                        return true; //address exists on destination email server
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A refused sender gets QUIT before the connection closes, and control falls
                    // through to the false return below.
                    TalkToServer(oStream, "QUIT" + Environment.NewLine);
                    oTcpClient.Close();
                    oStream = null;
                }
            }
            catch (System.Exception)
            {
                // Connection failures, timeouts and a reply whose first character is not a digit
                // all end here as false.
                return false;
            }
            return false;
        }
        private static bool HasLineBreak(string value)
        {
            return value != null && value.IndexOfAny(new[] { '\r', '\n' }) != -1;
        }
        private string GetData(ref NetworkStream oStream)
        {
            byte[] bResult = new byte[1025];
            //MAKE SURE WE CAN READ SOME DATA
            string sResult = "";
            // One Read returns at most 1024 bytes of whatever has arrived; anything further stays
            // in the stream for the next read.
            int iBytesRead = oStream.Read(bResult, 0, 1024);
            if (iBytesRead > 0)
                sResult = System.Text.Encoding.ASCII.GetString(bResult, 0, iBytesRead);
            return sResult;
        }
        private string SendData(ref NetworkStream oStream, string sToSend)
        {
            //MAKE SURE THEY WANT TO SEND ... BUT DON'T JUST 
            //RETURN, BECAUSE THAT WOULD INDICATE FALSE TO CALLER
            if (sToSend != null)
            {
                //SEND THE DATA THEY ARE SENDING
                byte[] bSend = System.Text.Encoding.ASCII.GetBytes(sToSend.ToCharArray());
                // The command is encoded as ASCII, so each non-ASCII character becomes '?'.
                oStream.Write(bSend, 0, bSend.Length);
            }
            //GET SERVER RESPONSE
            return GetData(ref oStream);
        }
        private bool ValidResponse(string sResult)
        {
            bool bValidResponse = false;
            long iServerResp = 0;
            if (sResult.Length > 1)
            {
                // Only the first character counts. "250 OK" gives 2 and passes; "550 No such user"
                // gives 5 and fails. Codes 1xx and 2xx pass unless the reply contains "unknown".
                iServerResp = Convert.ToInt32(sResult.Substring(0, 1));
                if (iServerResp < 3 & sResult.IndexOf("unknown") == -1)
                {
                    bValidResponse = true;
                }
            }
            return bValidResponse;
        }
        private string TalkToServer(NetworkStream oStream, string sToSend)
        {
            return SendData(ref oStream, sToSend);
        }
        private string NSLookup(string sDomain)
        {
            // The domain must start with a letter or digit and contain only letters, digits, dots
            // and hyphens, because it is placed into the nslookup argument string.
            if (string.IsNullOrEmpty(sDomain) || !Regex.IsMatch(sDomain.Trim(), @"^[A-Za-z0-9][A-Za-z0-9.\-]*$"))
                return "";
            ProcessStartInfo oInfo = new ProcessStartInfo();
            oInfo.UseShellExecute = false;
            oInfo.RedirectStandardInput = true;
            oInfo.RedirectStandardOutput = true;
            oInfo.FileName = "nslookup";
            oInfo.Arguments = "-type=MX " + sDomain.Trim().ToUpper();
            using Process p = Process.Start(oInfo);
            StreamReader srOutput = p.StandardOutput;

            //Create a regular expression to parse the

            //mail exchange server out of the

            //result of running the process

            Regex re = new Regex("mail exchanger = (?<server>[^\\\\\\s]+)");

            //Create somewhere to put the result

            string result = "";

            //Create somewhere to hold the string off to 1 side
            //(for speed)

            string strOutputLine = "";

            //Read the output until there is no more output

            while (!srOutput.EndOfStream)
            {
                //Get the line from the output stream
                strOutputLine = srOutput.ReadLine();

                // The first "mail exchanger = host" line wins, whatever its preference. The host
                // name stops at whitespace or a backslash, and "" is returned when no line
                // matches.
                System.Text.RegularExpressions.Match m = re.Match(strOutputLine);
                if (m.Success == true)
                {
                    result =m.Groups["server"].Value;
                    break;
                }
            }
            //Return the result

            return result;
        }

        public string GetMailBoxName(string mailAdress)
        {
            if (string.IsNullOrEmpty(mailAdress) || mailAdress.IndexOf("@") == -1)
                return string.Empty;
            return mailAdress.Split("@".ToCharArray())[0];
        }
        public string GetDomainName(string mailAdress)
        {
            if (string.IsNullOrEmpty(mailAdress) || mailAdress.IndexOf("@") == -1)
                return string.Empty;
            return mailAdress.Split(Convert.ToChar("@"))[1];
        }
        public string GetSmtpHostName(string mailAdress)
        {
            string sResult = null;
            sResult = GetDomainName(mailAdress);
            if (string.IsNullOrEmpty(sResult))
                return string.Empty;
            return string.Format("mail.{0}",sResult);
        }

        public int Count { get; set; }
        public int index { get; set; }
        public bool completed { get; set; }
    }
}
