/*
 * Initialization step that sends one device command and finishes when the matching reply arrives.
 * Perform registers the reply type, subscribes to the robot's responses and writes the message
 * with its optional data. The response handler then unsubscribes, runs the optional completion
 * handler and marks the step done. Abort unsubscribes if Perform has run and marks the step done
 * without a reply.
 */
using System;

namespace RennoVex.Internal.Initialization.Step
{
    internal class CommandInitializationStep : AbstractInitializationStep
    {
        private DeviceCommandId _dci;
        private Type _responseType;
        private CompletionHandlerDelegate _handler;
        private byte[] _data;

        private bool _registeredForResponse;
        
        public CommandInitializationStep(Robot robot, DeviceCommandId dci, 
            Type responseType, 
            CompletionHandlerDelegate handler = null, 
            byte[] data = null) :
            base(robot)
        {
            this._dci = dci;
            this._responseType = responseType;
            this._handler = handler;
            this._data = data;
        }

        public override void Perform() 
        {
            this._robot.RegisterResponseType(this._dci, this._responseType);
            this._robot.RobotReceivedResponse += this.RobotOnRobotReceivedResponse;

            this._registeredForResponse = true;

            DeviceMessage message = new DeviceMessage(this._dci, this._data);
            this._robot.WriteMessage(message);
        }
 
        public override void Abort()
        {
            if (this._registeredForResponse)
            {
                this._robot.RobotReceivedResponse -= this.RobotOnRobotReceivedResponse;
            }
            base.Abort();
        }
        
        private void RobotOnRobotReceivedResponse(Robot robot, Responses.Response response)
        {
            if (!robot.Identifier.Equals(this._robot.Identifier))
            {
                return;
            }
            
            // Exact type comparison, so a subclass of the expected response type does not complete
            // the step.
            if (response.GetType() != this._responseType)
            {
                return;
            }
            
            // Unsubscribing before the handler and MarkDone keeps a later reply of the same type
            // from completing the step a second time.
            this._robot.RobotReceivedResponse -= this.RobotOnRobotReceivedResponse;
            
            if (this._handler != null)
            {
                this._handler(robot, response);
            }
            
            this.MarkDone();
        }
    }
}
