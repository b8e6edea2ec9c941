using System.Collections.Generic;
using RennoVex.Utils;

namespace RennoVex.Language
{
	/// <summary>
	/// Wraps compiled chunks and turns them into ordered device messages for streaming to the
	/// robot.
	/// </summary>
	public class CompiledOvalProgram
	{
		public List<CompiledOvalChunk> _chunks;

		/// <summary>
		/// Sent with the final chunk.
		/// </summary>
		readonly DeviceCommandId _appendCompleteToStreamDci = new DeviceCommandId(0x02, 0x80);

		/// <summary>
		/// Sent with every chunk except the last.
		/// </summary>
		readonly DeviceCommandId _appendFragmentToStreamDci = new DeviceCommandId(0x02, 0x83);
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RennoVex.Language.CompiledOvalProgram"/> class.
		/// </summary>
		/// <param name="chunks">Chunks.</param>
		/// <exception cref="System.ArgumentNullException">chunks</exception>
		public CompiledOvalProgram (List<CompiledOvalChunk> chunks)
		{
            if ( chunks == null )
            {
                throw new System.ArgumentNullException( "chunks" );
            }
            
            // An empty list is allowed. It produces no messages.
            if ( chunks.Count == 0 )
            {
                DLog.Warn( "Just so you know... You're making a program with no chunks. You probably shouldn't do that." );
            }

            _chunks = chunks;
		}

        public List<DeviceMessage> GenerateDeviceMessages()
        {
            List<DeviceMessage> mList = new List<DeviceMessage>();
            if ( _chunks.Count == 0 )
            {
                // not sure why you want to send a program with no chunks
                return mList;
            }

            // Only the last chunk gets the complete command. A single chunk therefore produces one
            // complete message and no fragments.
            for ( int i = 0; i < _chunks.Count - 1; i++ )
            {
                mList.Add( new DeviceMessage( _appendFragmentToStreamDci, _chunks[ i ].Packet ) );
            }

            // Last DCI needs to be the _appendCompleteToStreamDci
            mList.Add( new DeviceMessage( _appendCompleteToStreamDci, _chunks[ _chunks.Count - 1 ].Packet ) );

            return mList;
        }
	}
}
