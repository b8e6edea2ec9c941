/*
 * Drives the robot SDK on a mock robot without the game. A command's reply reaches
 * RobotReceivedResponse as its registered type. A session matches raw reply bytes to the callback
 * waiting on their sequence byte and rejects a bad checksum. A soul survives a round trip through
 * its byte form.
 */
using System.Collections.Generic;
using System.Linq;
using RennoVex;
using RennoVex.Internal;
using RennoVex.Internal.Mock;
using RennoVex.Internal.SytavanSoul.Software;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Responses;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RobotSdkTests
    {
        [Fact]
        public void ACommandIsAnsweredThroughTheBridgeWithItsRegisteredReplyType()
        {
            var robot = World.ConnectMockRobot();
            var replies = new List<Response>();
            robot.RobotReceivedResponse += (r, response) => replies.Add(response);

            robot.Sleep();
            // One engine frame lets the bridge deliver the reply, and Assert.Single then requires
            // exactly one.
            EngineLoop.RunFrame(1f / 60f);

            var reply = Assert.IsType<SleepResponse>(Assert.Single(replies));
            Assert.Equal(ResponseCode.Ok, reply.ResponseCode);
        }

        [Fact]
        public void APacketWithABadChecksumDecodesAsBadMessage()
        {
            var robot = World.ConnectMockRobot();
            var session = new RobotCommandProcessorSession(robot);
            var handled = new List<Response>();
            session.RegisterResponseType(new DeviceCommandId(0x00, 0x22), typeof(SleepResponse));

            // The test takes byte 4 of the outgoing packet as its sequence number and echoes it in
            // byte 3 of the reply, which is how the reply finds this callback; the last byte here
            // is zero, so the checksum fails.
            byte seq = session.GetPacketForMessage(new DeviceMessage(0x00, 0x22), (r, response) => handled.Add(response))[4];
            Assert.Equal(ResponseCode.BadMessage, session.ProcessRawBytes(new byte[] { 0xFF, 0xFF, 0x00, seq, 0x01, 0x00 }).ResponseCode);
            Assert.Empty(handled);

            seq = session.GetPacketForMessage(new DeviceMessage(0x00, 0x22), (r, response) => handled.Add(response))[4];
            // The checksum is the complement of the sum of the bytes after the two leading 0xFF
            // bytes, cut to a byte: for seq 5, ~(0x00 + 5 + 0x01) = ~6 = 0xF9.
            session.ProcessRawBytes(new byte[] { 0xFF, 0xFF, 0x00, seq, 0x01, (byte)~(seq + 0x01) });
            Assert.Equal(ResponseCode.Ok, Assert.IsType<SleepResponse>(Assert.Single(handled)).ResponseCode);
        }

        [Fact]
        public void ASoulSurvivesItsByteFormAndRejectsBadData()
        {
            var soul = Soul.DefaultSoul();
            soul.Cores = 42;
            soul.RobotXP = 1234;
            var copy = new Soul(soul.ToByteArray());
            Assert.Equal(42u, copy.Cores);
            Assert.Equal(1234u, copy.RobotXP);
            Assert.Equal(soul.ToByteArray(), copy.ToByteArray());
            // Ten zero bytes are refused with FormatException rather than read as a soul.
            Assert.Throws<System.FormatException>(() => new Soul(new byte[10]));
        }
    }
}
