/*
 * Converts soul reads, whole-soul writes, modifier writes, secret-flag writes and soul resets into
 * messages sent through the Sytavan connection. It turns the replies that arrive on
 * RobotReceivedResponse into ReadSoul, WroteSoul and ReincarnateCompleted events. Every write
 * payload starts with the manager's 4-byte SoulPassword, followed by the soul data. ResetSoul and
 * the handler share the m_resettingSoul flag. Because of that flag, the next soul read after a
 * reset causes a full soul write before ReadSoul subscribers are told.
 */
using RennoVex.Utils;
using RennoVex.Responses;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class FwReadWriteHandler : IReadWriteHandler
    {
        private Sytavan _sytavan;
        /// <summary>
        /// Cast to the concrete SoulManager to reach SoulPassword and the live Soul, which the
        /// write methods here read and update.
        /// </summary>
        private SoulManager m_privateSoulManager;
        private ReadSoulDelegate _readSoulInvoker;
        private WroteSoulDelegate _wroteSoulInvoker;
        private ReincarnateCompletedDelegate _reincarnateCompletedInvoker;
        /// <summary>
        /// Raised by ResetSoul and cleared by the next SoulReadNotification, which then triggers
        /// one WriteSoul on the manager.
        /// </summary>
        bool m_resettingSoul;
        /// <summary>
        /// Static, so all instances share it; Read sends it unchanged, and it carries no payload.
        /// </summary>
        static DeviceMessage readSSBCommand = new DeviceMessage(0x02, 0x46, new byte[0]);

        static DeviceCommandId s_secretsCmdId = new DeviceCommandId(0x02, 0x72);
        static DeviceCommandId s_resetSoulCmdId = new DeviceCommandId(0x02, 0x73);

        #region Events

        /// <summary>
        /// Called when a soul is retrieved from the robot
        /// </summary>
        public event ReadSoulDelegate ReadSoul
        {
            add { _readSoulInvoker += value; }
            remove { _readSoulInvoker -= value; }
        }

        /// <summary>
        /// Called when a soul is successfully written to the robot
        /// </summary>
        public event WroteSoulDelegate WroteSoul
        {
            add { _wroteSoulInvoker += value; }
            remove { _wroteSoulInvoker -= value; }
        }

        public event ReincarnateCompletedDelegate ReincarnateCompleted
        {
            add { _reincarnateCompletedInvoker += value; }
            remove { _reincarnateCompletedInvoker -= value; }
        }

        #endregion

        public FwReadWriteHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;
            _sytavan.RobotReceivedResponse += HandleRobotReceivedResponse;
            // Registering 0x02/0x41 makes the modifier-write reply arrive as
            // SoulBlockWriteModifiersResponse, which HandleRobotReceivedResponse reports through
            // WroteSoul.
            _sytavan.RegisterResponseType(new DeviceCommandId(0x02, 0x41), typeof(SoulBlockWriteModifiersResponse));
            m_privateSoulManager = (SoulManager)_sytavan.SoulManager;
        }

        /// <summary>
        /// Read the soul from the robot
        /// </summary>
        public void Read()
        {
            _sytavan.WriteMessage(readSSBCommand);
        }

        public void Write(Soul soul)
        {
            byte[] soulBytes = soul.ToByteArray();
            // Only a 1024-byte image is sent; any other length is logged and dropped, and no
            // WroteSoul event follows.
            if(soulBytes.Length != 1024)
            {
                DLog.Error("Soul raw bytes must be length 1024");
                return;
            }
            DLog.Verbose("About to write Soul");
            WriteSoulWithPassword(soulBytes, m_privateSoulManager.SoulPassword);
        }
        public void ResetSoul()
        {
            if (_sytavan == null)
            {
                return;
            }

            // The flag is raised before the reset message goes out, so the soul read that follows
            // is recognised as part of the reset.
            m_resettingSoul = true;
            _sytavan.RegisterResponseType(s_resetSoulCmdId, typeof(ResetSoulResponse));
            DeviceMessage message = new DeviceMessage(s_resetSoulCmdId, new byte[] { });
            _sytavan.WriteMessage(message);
        }
  
    
      /// <summary>
      /// Both levels are filled to their tuning at the current skill level before
      /// GetModifersDeviceMessage serializes the soul, so the message is built from the refilled
      /// values.
      /// </summary>
      public void WriteModifiers(Soul soul)
      {
          // Update the modifier values
        soul.ShieldBankLevel =  soul.ModifierValues.Shield.GetTuningAtCurrentSkillLevel();
        soul.BoostMeterLevel =  soul.ModifierValues.Boost.GetTuningAtCurrentSkillLevel();
        _sytavan.WriteMessage(GetModifersDeviceMessage(m_privateSoulManager.SoulPassword, soul));
      }

      private void WriteSoulWithPassword(byte[] soulBytes, uint password)
      {
          // Layout: the password fills bytes 0 to 3 and the soul starts at byte 4, so a 1024-byte
          // soul gives a 1028-byte payload, sent as a long message.
          byte[] data = new byte[soulBytes.Length + 4]; // First 4 bytes represent Soul Password
          System.Array.Copy(BitUtils.ConvertToByteArray(password, 4), data, 4);
          System.Array.Copy(soulBytes, 0, data, 4, soulBytes.Length);
          DeviceMessage m = new DeviceMessage(0x02, 0x47, data);
          m.IsLong = true;
          _sytavan.WriteMessage(m);
      }

      public void SaveSuperSecretFlags(ulong[] bankArray)
      {
          SaveSuperSecretFlagsWithPassword(bankArray, m_privateSoulManager.SoulPassword);
      }

      private void SaveSuperSecretFlagsWithPassword(ulong[] bankArray, uint password)
      {
          // Exactly four 64-bit masks are required; any other count leaves the soul unchanged and
          // sends nothing.
          if (bankArray.Length != 4)
          {
              DLog.Error("Secret flags write failed, length mismatch");
              return;
          }
          // The local soul takes the new masks before the message is sent, whatever the robot
          // later answers.
          m_privateSoulManager.Soul.SuperSecretBitMask1 = bankArray[0];
          m_privateSoulManager.Soul.SuperSecretBitMask2 = bankArray[1];
          m_privateSoulManager.Soul.SuperSecretBitMask3 = bankArray[2];
          m_privateSoulManager.Soul.SuperSecretBitMask4 = bankArray[3];

          byte[] outOfBandFlag = BitUtils.ConvertToByteArray(password, 4);
          byte[] data = BitUtils.ConvertToByteArray(bankArray);
          // The payload is the 4-byte password followed by the masks in the form BitUtils
          // serializes them.
          byte[] packedData = new byte[outOfBandFlag.Length + data.Length];
          System.Buffer.BlockCopy(outOfBandFlag, 0, packedData, 0, outOfBandFlag.Length);
          System.Buffer.BlockCopy(data, 0, packedData, outOfBandFlag.Length, data.Length);
          _sytavan.WriteMessage(new DeviceMessage(s_secretsCmdId, packedData));
      }

        public void Reincarnate()
        {
        }

        /// <summary>
        /// One-shot handler. On success it installs the soul and hooks ReincarnateComplete to
        /// WroteSoul before SaveSoul, so the reply to that write finishes the reincarnation. On
        /// null it only logs. In both cases it detaches itself from SoulFetchedFromWeb.
        /// </summary>
        private void OnSoulFetchedFromWeb(Robot robot, Soul soul)
        {
            Soul refSoul = soul;
            DLog.Verbose("Reincarnate - Soul fetched from web with success " + (refSoul != null));

            if(soul == null)
            {
                DLog.Verbose("Reincarnation failed");
            }
            else
            {
                m_privateSoulManager.Soul = soul;
                DLog.Verbose("Reincarnated soul retreived from web " + soul);
                WroteSoul += ReincarnateComplete;
                m_privateSoulManager.SaveSoul();
            }

            _sytavan.SoulManager.SoulFetchedFromWeb -= OnSoulFetchedFromWeb;
        }

        /// <summary>
        /// ReincarnateCompleted is raised only for a successful write, but the handler always
        /// detaches itself, so a failed write ends the reincarnation without any event.
        /// </summary>
        private void ReincarnateComplete(Robot robot, bool success)
        {
            if(success)
            {
                if (_reincarnateCompletedInvoker != null)
                {
                    _reincarnateCompletedInvoker(_sytavan);
                }
            }
            WroteSoul -= ReincarnateComplete;
        }

        private void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            // Whole-soul writes and modifier writes both report through WroteSoul with the
            // response's IsOK, so a subscriber cannot tell which kind of write finished.
            if (response is SoulBlockWriteResponse)
            {
                if (!response.IsOK)
                {
                    DLog.Error("Write soul failed");
                }

                if (_wroteSoulInvoker != null)
                {
                    _wroteSoulInvoker(robot, response.IsOK);
                }

            }
            else if (response is SoulBlockWriteModifiersResponse)
            {
                if (!response.IsOK)
                {
                    DLog.Error("Soul write modifiers failed");
                }

                if (_wroteSoulInvoker != null)
                {
                    _wroteSoulInvoker(robot, response.IsOK);
                }

            }
            else if (response is RennoVex.Responses.Notifications.SoulReadNotification)
            {
                // After a reset, the robot's next soul read makes the manager write the soul, and
                // the flag is cleared so later reads don't write again; this runs before ReadSoul
                // subscribers are called.
                if (m_resettingSoul)
                {
                    _sytavan.SoulManager.WriteSoul();
                    m_resettingSoul = false;
                }

                if (_readSoulInvoker != null)
                {
                    _readSoulInvoker
                        (
                        _sytavan,
                        ((RennoVex.Responses.Notifications.SoulReadNotification)response).Soul
                        );
                }


            }
            else if (response is ResetSoulResponse)
            {
                DLog.Verbose("Got reset soul response.");
            }
        }

        /// <summary>
        /// Sends only part of the soul image: the 272 bytes starting at offset 128 (bytes 128 to
        /// 399), after the 4-byte password, for a 276-byte long message; an image shorter than 400
        /// bytes makes Array.Copy throw.
        /// </summary>
        internal static DeviceMessage GetModifersDeviceMessage(uint password, Soul soul)
        {

            byte[] soulBytes = soul.ToByteArray();
            byte[] data = new byte[4 + 272];
            System.Array.Copy(BitUtils.ConvertToByteArray(password, 4), data, 4);
            System.Array.Copy(soulBytes, 128, data, 4, 272);
            DeviceMessage m = new DeviceMessage(0x02, 0x41, data);
            m.IsLong = true;

            return m;
        }
    }
}
