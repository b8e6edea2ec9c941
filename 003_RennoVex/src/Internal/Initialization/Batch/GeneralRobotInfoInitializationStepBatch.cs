/*
 * Builds a fixed list of five command steps that query the robot for general information, in the
 * order Bluetooth info, persistent option flags, temporary option flags, SKU and auto-reconnect.
 * The engine runs them in list order, one at a time. Only the Bluetooth info and SKU steps carry
 * completion handlers, which copy the robot name and SKU string onto the robot; the other three
 * only wait for their reply.
 */
using System.Collections.Generic;
using RennoVex.Internal.Initialization.Step;
using RennoVex.Responses;
using RennoVex.Utils;

namespace RennoVex.Internal.Initialization.Batch
{
    internal class GeneralRobotInfoInitializationStepBatch : IInitializationStepBatch
    {
        public IList<AbstractInitializationStep> Steps { get; private set; }
        private readonly DeviceCommandId _getBluetoothInfoDci = new DeviceCommandId(0x00, 0x11);
        private readonly DeviceCommandId _readPersisitentOptionFlagsDci = new DeviceCommandId(0x02, 0x36);
        private readonly DeviceCommandId _readTemporaryOptionFlagsDci = new DeviceCommandId(0x02, 0x38);
        private readonly DeviceCommandId _getSkuDci = new DeviceCommandId(0x02, 0x3A);
        private readonly DeviceCommandId _readAutoReconnectDci = new DeviceCommandId(0x00, 0x13);

        public GeneralRobotInfoInitializationStepBatch(Robot robot)
        {
            this.Steps = new List<AbstractInitializationStep>();
            this.Steps.Add(new CommandInitializationStep(robot, 
                this._getBluetoothInfoDci, 
                typeof(GetBluetoothInfoResponse),
                this.GetBluetoothInfoStepCompleted));
            this.Steps.Add(new CommandInitializationStep(robot, 
                this._readPersisitentOptionFlagsDci, 
                typeof(GetPersistentOptionFlagsResponse)));
            this.Steps.Add(new CommandInitializationStep(robot, 
                this._readTemporaryOptionFlagsDci, 
                typeof(GetTemporaryOptionFlagsResponse)));
            this.Steps.Add(new CommandInitializationStep(robot, 
                this._getSkuDci, 
                typeof(GetSkuResponse),
                this.GetSkuStepCompleted));
            this.Steps.Add(new CommandInitializationStep(robot, 
                this._readAutoReconnectDci, 
                typeof(ReadAutoReconnectResponse)));
        }

        /// <summary>
        /// The as-cast cannot yield null here, because CommandInitializationStep calls this handler
        /// only for a response whose exact type is GetBluetoothInfoResponse.
        /// </summary>
        private void GetBluetoothInfoStepCompleted(Robot robot, Response response)
        {
            GetBluetoothInfoResponse gbiResp = response as GetBluetoothInfoResponse;
            robot.Name = gbiResp.Name;
        }

        private void GetSkuStepCompleted(Robot robot, Response response)
        {
            GetSkuResponse gskuResp = response as GetSkuResponse;
            // Same exact-type guarantee as above; the SKU string is stored on the robot's
            // configuration control.
            robot.ConfigurationControl.Sku = gskuResp.SkuString;
        }
    }
}
