/*
 * Upgrades a whole EPON system. It reads the OLT's information, pushes the ONU image to every ONU
 * listed there, then pushes the OLT image. Only after that does it reset each ONU, reset the OLT
 * and send a ready message. Every message goes through the OLT messaging object with a timeout
 * argument of 20000. Each FirmwareUpgrader borrows SendMsg through its sendMessage event for the
 * length of one upgrade.
 */
using System;
using Utilities;
using OltMessages;
using System.IO;
namespace OltCommunicationLib
{
    public class SystemFirmwareUpdater
    {
        OltMessaging myOlt;

        FileInfo onuFw;
        FileInfo oltFw;

        protected Message SendMsg(Message m)
        {
            if (myOlt != null)
                return myOlt.SendMessage(m, 20000);
            else throw new Exception("Requires Message Sender");
        }

        public SystemFirmwareUpdater(FileInfo onuFw, FileInfo oltFw, OltMessaging olt)
        {
            myOlt = olt;
            this.onuFw = onuFw;
            this.oltFw = oltFw;
        }

        public void DoUpgrade()
        {
            GetOltInformationMessage g8i = new GetOltInformationMessage(); 
            g8i = (GetOltInformationMessage)SendMsg(g8i);
            
            EponNetworkHolder info = new EponNetworkHolder(g8i);
            info.BuildNetworkHolder();
            foreach (MacAddress m in info.Onus.Keys)
            {
                FirmwareUpgrader fu = new FirmwareUpgrader(onuFw, "app", m);
                fu.sendMessage += new MessageSender(SendMsg);
                fu.Upgrade();
                fu.sendMessage -= new MessageSender(SendMsg);
            }
            //Now the OLT firmware
            FirmwareUpgrader fuo = new FirmwareUpgrader(oltFw, "app");
            fuo.sendMessage += new MessageSender(SendMsg);
            fuo.Upgrade();
            fuo.sendMessage -= new MessageSender(SendMsg);

            // Resets are sent only after every transfer above has returned.
            foreach (MacAddress m in info.Onus.Keys)
            {
                ResetOnuMessage reo = new ResetOnuMessage(m);
                SendMsg(reo);
            }

            ResetOltMessage rem = new ResetOltMessage();
            SendMsg(rem);

            Tk3721ReadyMessage t = new Tk3721ReadyMessage();
            SendMsg(t);
            
        }

    }
}
