using System;
using System.Collections.Generic;
using UnityEngine;

namespace RennoVex.Language
{
    /// <summary>
    /// Orb basic program.
    /// </summary>
	public class OrbBasicProgram
	{
        /// <summary>
        /// Size of each byte chunk.
        /// </summary>
        const int kChunkSize = 252;

        /// <summary>
        /// The starting line number.
        /// </summary>
		public Int32 StartingLineNumber = 0;

        /// <summary>
        /// The bytes
        /// </summary>
        byte[] m_bytes;
		
        /// <summary>
        /// Initializes a new instance of the <see cref="RennoVex.Language.OrbBasicProgram"/> class.
        /// </summary>
        /// <param name="path">Path.</param>
		public OrbBasicProgram (String path)
		{
			var orbData = Resources.Load (path) as TextAsset;
            Set(orbData, path);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RennoVex.Language.OrbBasicProgram"/> class.
        /// </summary>
        /// <param name="orbData">Orb data.</param>
        public OrbBasicProgram( TextAsset orbData )
        {
            Set(orbData, orbData.name);
        }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <value>The bytes.</value>
        public byte[] Bytes 
        { 
            get 
            { 
                if ( m_bytes == null )
                {
                    return new byte[0];
                }
                
                return m_bytes; 
            }
            private set
            {
                m_bytes = value;
            }
        }
        
        /// <summary>
        /// Gets the byte chunks.
        /// </summary>
        /// <value>The byte chunks.</value>
        public List<List<byte>> ByteChunks { get; private set; }

        public UInt64 ID { get; private set; }
        
        /// <summary>
        /// Set the orb basic byte array for this program
        /// </summary>
        /// <param name="orbData">text asset containing all orb data `__`s</param>
        /// <param name="idSrc">string source to derive unique id</param>
        void Set(TextAsset orbData, string idSrc)
        {
            // The starting line number is the text before the first space. If there is no space,
            // or the text begins with a space, it is 0. A non-numeric prefix makes Int32.Parse
            // throw.
            int endIndex = orbData.text.IndexOf (" ");
            if ( endIndex > 0 )
            {
                string snum = orbData.text.Substring (0, endIndex);
                StartingLineNumber = Int32.Parse (snum);
            }
            else
            {
                // does not specify line number, default to 0
                
                StartingLineNumber = 0;
            }

            // The whole raw asset is stored, including the leading line number text.
            Bytes = orbData.bytes;
            ByteChunks = Chunk (Bytes);
            // The ID comes from the path or the asset name, not from the content, so the same name
            // gives the same ID.
            ID = GenerateID(idSrc);
        }
		
        /// <summary>
        /// Chunk the specified bytes.
        /// </summary>
        /// <returns>The chunk.</returns>
        /// <param name="bytes">Bytes.</param>
		List<List<byte>> Chunk(byte[] bytes)
		{
			// Rounds up. For example, 600 bytes gives 252, 252 and 96. Empty input gives no
			// chunks.
			var fullChunks = bytes.Length / kChunkSize;
			var remainder = bytes.Length % kChunkSize;
			if ( remainder > 0)
			{
				fullChunks ++;
			}
			
			List<List<byte>> fullList = new List<List<byte>>(fullChunks);
			
			for ( int i = 0; i < fullChunks; i ++ )
			{
				// For all chunks other than the last one, add full chunk size bytes.
				// For the last one, add the remainder because they aren't an even multiple.
				int chunkSize = (i == fullChunks - 1 && remainder > 0) ? remainder : kChunkSize;
				
				var currentList = new List<byte> (chunkSize);
				for ( int j = 0; j < chunkSize; j ++ )
				{
					currentList.Add(bytes[i * kChunkSize + j]);
				}
				fullList.Add(currentList);
			}
			
			return fullList;
		}

        /// <summary>
        /// Generates the id.
        /// </summary>
        /// <returns>The id.</returns>
        /// <param name="seed">Seed.</param>
        UInt64 GenerateID( string seed )
        {
            // Fixed starting value and multiplier. Arithmetic wraps modulo 2^64 because the code
            // is unchecked. An empty seed returns A unchanged.
            ulong A = 3074457345618258791;
            ulong B = 3074457345618258799;

            ulong pseudo1 = A;
            for ( var i = 0; i < seed.Length; i++ )
            {
                pseudo1 += seed[ i ];
                pseudo1 *= B;
            }
            return pseudo1;
        }
	}
}
